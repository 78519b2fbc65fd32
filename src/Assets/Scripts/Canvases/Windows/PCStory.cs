using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class PCStory : MonoBehaviour {

	public static int STORIES_PER_PAGE = 3;

	public PCStory() {
	}

	public void Initialize(int page, int face) {
		List<EncounterOutcome> encounterOutcomeList = GameManager.Instance.Game.GetVisibleEncounterOutcomeList();
		
		// The help button shows only on page 2, face 1.
		transform.Find("HelpButton").gameObject.SetActive(page == 2 && face == 1);

		// An empty list writes the placeholder into Story0 only and leaves the other slots
		// untouched.
		if (encounterOutcomeList.Count == 0) {
			transform.Find("Story0/Description").GetComponent<Text>().text = TextManager.PCStoryNoStory();
			return;
		}

		// There are 2 pages, each page has 2 faces and each of them has a maximum of STORIES_PER_PAGE stories.
		// Page 2
		// * Face 0: stories starting from index 0
		// * Face 1: stories starting from index 3
		// Page 3
		// * Face 0: stories starting from index 6
		// * Face 1: stories starting from index 9

		int outcomeIndex = STORIES_PER_PAGE * 2 * (page - 2) + STORIES_PER_PAGE * (face - 1);
		
		int toProcessInPage;
		// The last face may be partial. With 7 outcomes and outcomeIndex 6, only Story0 is filled,
		// and Story1 and Story2 keep whatever they held.
		if ((outcomeIndex + STORIES_PER_PAGE) > encounterOutcomeList.Count) {
			toProcessInPage = (encounterOutcomeList.Count - outcomeIndex);
		} else {
			toProcessInPage = STORIES_PER_PAGE;
		}

		for (int i = 0; i < toProcessInPage; i++) {
			GameObject story = transform.Find("Story" + i.ToString()).gameObject;
			EncounterOutcome encounterOutcome = encounterOutcomeList.ElementAt(outcomeIndex + i);
			
			story.transform.Find("Title").GetComponent<Text>().text = TextManager.OutcomeTitle(encounterOutcome);
			story.transform.Find("Description").GetComponent<Text>().text = TextManager.OutcomeDescription(encounterOutcome);
		}
	}
}
