/*
 * Converts PCSkill values to and from text. One direction yields the lower-case enum name, which
 * the reverse lookup accepts; the other yields a localized label keyed per skill in
 * LocalizationService. Each conversion throws on a value it does not know instead of returning a
 * default.
 */
using System;
using Localization;

public static class PCSkillMethods
{
    /// <summary>
    /// The lower-case names produced here are exactly the strings getPCSkillFromDescription
    /// accepts, so the two round-trip.
    /// </summary>
    public static string getDescription(this PCSkill pcSkill)
    {
        return pcSkill.ToString().ToLower();
    }

    public static string getLocalizedDescription(this PCSkill pcSkill)
    {
        switch (pcSkill)
        {
            case PCSkill.CHARISMA :
                return LocalizationService.Instance.GetTextByKey("pcSkillCharisma"); 
            case PCSkill.COMPETENCE: 
                 return LocalizationService.Instance.GetTextByKey("pcSkillCompetence"); 
            case PCSkill.INSIGHT : 
                 return LocalizationService.Instance.GetTextByKey("pcSkillInsight"); 
            case PCSkill.LUCK: 
                 return LocalizationService.Instance.GetTextByKey("pcSkillLuck"); 
        }
        // Reached only for a value outside the four named skills, such as an integer cast to
        // PCSkill.
        throw new UnityEngine.UnityException($"Errore getLocalizedDescription - valore pcSkill {pcSkill} non valido");
    }

    /// <summary>
    /// Matching is case-sensitive, so "Luck" or null throws.
    /// </summary>
    public static PCSkill getPCSkillFromDescription(string pcSkill)
    {
        switch (pcSkill)
        {
            case "competence":
                return PCSkill.COMPETENCE;
            case "charisma":
                return PCSkill.CHARISMA;
            case "insight":
                return PCSkill.INSIGHT;
            case "luck":
                return PCSkill.LUCK;
        }
        throw new UnityEngine.UnityException($"Errore getPCSkillFromName - valore pcSkill {pcSkill} non valido");
    }
}

public enum PCSkill
{
    CHARISMA, COMPETENCE, INSIGHT, LUCK
}
