/*
 * Confirmation window for raising a PCSkill: Initialize plays the sound, stores the skill and
 * fills the title and description text, and OkButton hands the stored skill to the scene's
 * PCSkillsManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmSkillIncrementWindowCanvas : MonoBehaviour {
	
	private PCSkill skill;
	
	
	public void Initialize(PCSkill pcSkill) {
		
	    Utils.PlayEffectAudioSource(GetComponent<AudioSource>());
		skill = pcSkill; 
		
		transform.Find("GenericWindow/Title").GetComponent<Text>().text = TextManager.ConfirmSkillIncrementTitle();
		transform.Find("GenericWindow/Description").GetComponent<Text>().text = TextManager.ConfirmSkillIncrementDescription(pcSkill);		

	}
	
	//--------------------------------------------------------------------------------------
	// EVENTS

	public void OkButton() {
		// Destroy only takes effect at the end of the frame, so the stored skill is still usable
		// on the next line.
		Destroy(gameObject);
		GameObject.FindObjectOfType<PCSkillsManager>().ExecuteSkillIncrement(skill);
	}
}
