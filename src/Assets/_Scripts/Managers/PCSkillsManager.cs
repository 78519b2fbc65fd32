using UnityEngine;

public class PCSkillsManager : MonoBehaviour
{
    [SerializeField]
    private GameObject confirmSkillIncrementWindowPrefab;

    // The +1 button of a skill on the PC page (argument: the skill's description): in the morning, below the maximum, asks to confirm the raise
    public void SkillIncrementButton(string skillDescription)
    {
        PCSkill skill = PCSkillMethods.getPCSkillFromDescription(skillDescription);
        bool startDay = MainGameDirector.Instance.IsStartDay();
        int value = GameManager.Instance.Game.Pc.GetPCSkillValue(skill);
        bool affordable = GameManager.Instance.Game.Cash >= PCManager.Instance.GetSkillIncrementPrice(value); // as hiring, renting and tasks: no raise on credit
        if (!startDay || value >= PCManager.SKILL_MAXIMUM_POINTS || !affordable)
        {
            Instantiate(AssetBundleManager.Instance.GetGenericWindow()).GetComponent<GenericWindow>().PrintOnWindow(TextManager.Warning(), !startDay ? TextManager.AvailableInStartDay() : value >= PCManager.SKILL_MAXIMUM_POINTS ? TextManager.MaxPCSkillLevelReached() : TextManager.NotEnoughMoney(), false, false);
            return;
        }
        Instantiate(confirmSkillIncrementWindowPrefab).GetComponent<ConfirmSkillIncrementWindowCanvas>().Initialize(skill);
    }

    // Raises a PC skill by one point for its price (ConfirmSkillIncrementWindowCanvas)
    public void ExecuteSkillIncrement(PCSkill skill)
    {
        Game game = GameManager.Instance.Game;
        int currentValue = game.Pc.GetPCSkillValue(skill);
        PCLevel oldLevel = game.Level;
        game.Pay(PCManager.Instance.GetSkillIncrementPrice(currentValue));
        PCManager.Instance.SetSkill(skill, currentValue + 1);
        Instantiate(AssetBundleManager.Instance.GetGenericWindow()).GetComponent<GenericWindow>().PrintOnWindow(TextManager.CongratsTitle(), TextManager.SkillIncrementSuccess(skill.getLocalizedDescription()), true, game.Level > oldLevel);

        // Level and fame shown on the PC page follow the skills
        FindObjectOfType<PCInfo>().SetCurrentLevelSlider();
    }
}
