/*
 * Opens help popups. Each handler instantiates either the standard or the big generic window
 * prefab from AssetBundleManager and prints a TextManager title and description on it, with no
 * sound and no follow-up message. Handlers that take a string or an EmployeeType use that argument
 * to pick topic-specific text.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
    public void MainSkillHelpButton()
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.PCSkillsHelpTitle(), TextManager.PCSkillsDescription());
    }

    public void SkillHelpButton(string skill)
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        // The skill name passed from the button becomes a PCSkill, which selects both the title
        // and the description.
        PCSkill pcSkill = PCSkillMethods.getPCSkillFromDescription(skill);
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.PCSingleSkillTitle(pcSkill), TextManager.PCSingleSkillDescription(pcSkill));
    }

    public void MyStoryHelpButton()
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.MyStoryHelpTitle(), TextManager.MyStoryHelpDescription());
    }

    public void GPGMenuHelpButton()
    {
        // The big window variant is used here and for the employee record and reputation help.
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericBigWindow());
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.GPGMenuHelpTitle(), TextManager.GPGMenuHelpDescription());
    }

    public void EmployeeRecordHelpButton(EmployeeType empType)
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericBigWindow());
        // The title is the employee name with its first letter capitalised; the job description
        // comes from the same EmployeeType.
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.ToUpperCaseFirstLetter(TextManager.GetEmployeeName(empType)), TextManager.GetJobDescription(empType));
    }

    public void PCReputationLevelHelpButton()
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericBigWindow());
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.PCLevRepHelpTitle(), TextManager.PCLevRepHelpDescription());
    }

    public void NPCScanHelpButton()
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.ScanNPCHelpTitle(), TextManager.ScanNPCHelpDescription());
    }

    public void NPCTraitHelpButton(string trait)
    {
        GameObject popup = Instantiate(AssetBundleManager.Instance.GetGenericWindow());
        // The trait string is converted with NPCSkillMethods.getNPCSkill twice, once for the title
        // and once for the description.
        popup.GetComponent<GenericWindow>().PrintOnWindow(TextManager.NPCDetailSingleTitle(NPCSkillMethods.getNPCSkill(trait)), TextManager.NPCDetailSingleDescription(NPCSkillMethods.getNPCSkill(trait)));
    }
}
