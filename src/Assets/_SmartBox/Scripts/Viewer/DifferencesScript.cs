/*
 * Runs a spot-the-differences game over one page. Start sets up the card and pages, shows the
 * elements, starts the counter and opens the info box. All touchables are shown and marked
 * correct, and the goal is half their count. selectedIsCorrect counts each hit, shows the check on
 * the matching touchable and turns off the colliders of every touchable in any objective that
 * lists that id, so the group can't be hit again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DifferencesScript : ViewerController
{
	public GameObject sprBackground;
	public GameObject sprBackground2;

	public AudioClip audioClipSuccess;

	private const int kPagesToShow = 0;

	// Use this for initialization
	void Start()
	{
		initCard();
		initPages();
		showElements();
		initCounter(kCounterInitTime, true, false);
		showInfoBox();
	}

	void initPages()
	{
		selectRandomPages(kPagesToShow);
		listPages = new List<Page>(listPages);

		currentPage = listPages[0];
		currentPage.Showing = true;
	}

	public override void Update() {
		if (SuccessSplashShowing) {
			return;
		}

		GameState.Instance.getGameOver();

		if (GameState.Instance.getGamePaused()) {
			return;
		}

		base.Update();
	}

	protected override void showElements() {
		// The background is replaced only when the card names an image.
		if (card.ImageBackGround.Length > 0) {
			sprBackground.GetComponent<tk2dSprite> ().SetSprite (
				spriteCollectionData,
				UtilitiesViewers.stringWithoutExtension (card.ImageBackGround));
		}

		foreach (var item in currentPage.ListTouchablesPrefabs) {
			item.GetComponent<TouchableScript>().showTouchable();
			item.GetComponent<TouchableScript>().CorrectOne = true;
			item.GetComponent<TouchableScript>().viewerController = this;
			item.SetActive(true);
			item.GetComponent<TouchableScript>().MainController = controller;
		}

		// Integer division, so 7 touchables give a goal of 3.
		currentPage.SuccessGoals = (currentPage.ListTouchablesPrefabs.Count)/2;
	}

	/// <summary>
	/// Return from selectedisCorrect function in touchable class determining if 
	/// the selected is correct or not
	/// </summary>
	public IEnumerator selectedIsCorrect(string touchableIdentifier) {
		// Waits one frame before counting the hit.
		yield return 0;

		currentPage.SuccessCounter++;

		foreach (var item in currentPage.ListTouchablesPrefabs) {
			if (item.GetComponent<TouchableScript>().Touchable.Id.Equals(touchableIdentifier)) {
				item.GetComponent<TouchableScript>().showCheck();
				item.GetComponent<TouchableScript>().playAudioSuccess();
				break;
			}
		}

		foreach (GameObject objective in currentPage.ListObjectivesPrefabs) {
			foreach (string idTouchable in objective.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds) {
				if (idTouchable.Equals(touchableIdentifier)) {
					foreach (string idTouchableObjective in objective.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds) {
						foreach (var item in currentPage.ListTouchablesPrefabs) {
							if (item.GetComponent<TouchableScript>().Touchable.Id.Equals (idTouchableObjective)) {
								item.GetComponent<BoxCollider>().enabled = false;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// One star needs more than one success. With 6 goals: 6 give 3 stars, 3 to 5 give 2, 2 gives
	/// 1, and 0 or 1 give 0.
	/// </summary>
	private int calculateStars() {

		if (currentPage.SuccessCounter == currentPage.SuccessGoals) {
			stars = 3;
			return stars;
		}
		else {
			if (currentPage.SuccessCounter >= (currentPage.SuccessGoals / 2)) {
				stars = 2;
				return stars;
			}
			else {
				if (currentPage.SuccessCounter > 1) {
					stars = 1;
					return stars;
				}
				else {
					stars = 0;
					return stars;
				}
			}
		}
	}

	protected override void showExitoSplash()
	{
		StartCoroutine(showExitoSplashWithStarsAndDelay(calculateStars(), 1.5f));
	}


	public void clickInfoBox()
	{
		hideInfoBox();
		resumeCounter();
	}
}
