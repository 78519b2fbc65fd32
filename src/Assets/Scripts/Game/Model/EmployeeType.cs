using System;
using UnityEngine;

public enum EmployeeType
{
    ANALYST, BRAINWASHER, CLERK, EXPERT, FORGER, LUCK, PROFILER, RESTORER
}

public static class EmployeeTypeMethods
{
    // Competence of the expert called by phone from the scan window (PC skills range from 0 to PCManager.SKILL_MAXIMUM_POINTS).
    public const int EXPERT_QUICK_ESTIMATE_COMPETENCE = 6;

    private const string PORTRAITS_PATH = "portraits/";
    private const string SMALL_PORTRAITS_PATH = "portraits_small/";

    public static EmployeeType getEmployeeType(string employeeType)
    {
        return (EmployeeType)Enum.Parse(typeof(EmployeeType), employeeType);
    }

    public static string getDescription(this EmployeeType employeeType)
    {
        return TextManager.GetEmployeeName(employeeType);
    }

    // Active employees work on tasks (items), passive ones add their level to a PC skill.
    public static bool IsEmployeeActive(this EmployeeType employeeType)
    {
        switch (employeeType)
        {
            case EmployeeType.EXPERT:
            case EmployeeType.RESTORER:
            case EmployeeType.BRAINWASHER:
            case EmployeeType.FORGER:
                return true;
        }
        return false;
    }

    public static PCSkill GetRelativePCSkill(this EmployeeType employeeType)
    {
        switch (employeeType)
        {
            case EmployeeType.ANALYST:
                return PCSkill.COMPETENCE;
            case EmployeeType.CLERK:
                return PCSkill.CHARISMA;
            case EmployeeType.LUCK:
                return PCSkill.LUCK;
            case EmployeeType.PROFILER:
                return PCSkill.INSIGHT;
        }
        throw new UnityException("EmployeeType " + employeeType + " has no relative PC skill");
    }

    public static string GetRelativeSkillLocalized(EmployeeType employeeType)
    {
        return employeeType.GetRelativePCSkill().getLocalizedDescription();
    }

    // One spritesheet per employee type with a portrait per level; the notebook record uses the small ones.
    public static Sprite GetEmployeePortrait(this EmployeeType employeeType, int level, bool small)
    {
        return AssetBundleManager.Instance.GetNPCSpritesheet((small ? SMALL_PORTRAITS_PATH : PORTRAITS_PATH) + employeeType)[level - 1];
    }
}
