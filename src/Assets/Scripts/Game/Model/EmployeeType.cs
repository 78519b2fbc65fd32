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

    private const int MAXIMUM_EMPLOYEE_LEVEL = 3;
    private const string PORTRAITS_SPRITESHEET = "employee_portraits";
    private const string SMALL_PORTRAITS_SPRITESHEET = "employee_portraits_small";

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

    // One portrait per employee type and level, in enum order; the notebook record uses the small set.
    public static Sprite GetEmployeePortrait(this EmployeeType employeeType, int level, bool small)
    {
        Sprite[] portraits = AssetBundleManager.Instance.GetNPCSpritesheet(small ? SMALL_PORTRAITS_SPRITESHEET : PORTRAITS_SPRITESHEET);
        int index = (int)employeeType * MAXIMUM_EMPLOYEE_LEVEL + level - 1;
        return portraits != null && index < portraits.Length ? portraits[index] : null;
    }
}
