using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The tutorial messages: one message object whose text is the localized step name. A step plays
// from Display until its Hide; hiding a step that ends a tutorial marks that tutorial done. The
// welcome tutorial starts on the street map of a new player and a tap moves it to "our first stop".
public class OnBoarding : MonoBehaviour
{
	public static OnBoarding instance;
	public bool onBoardingPlaying;
	public InGameBoardingIDs currentBoardingID = (InGameBoardingIDs)(-1);
	public float timeBeforeOnBoarding;
	public bool disableTimer;
	public GameObject onBoardingObject;
	public Text messageText;

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (!Global.isWelcomingOnBoardingDone && !onBoardingPlaying && MenuSystem.instance.CurrentStateID == StateID.CitySelectionState) {
			CitySelectionState.instance.ShowOnBoarding();
		}
		if (Global.isTapped) {
			Global.isTapped = false;
			if (currentBoardingID == InGameBoardingIDs.welcomeToFoodTruckStory) {
				HideInGameOnBoarding(InGameBoardingIDs.welcomeToFoodTruckStory);
				CitySelectionState.instance.foodonboarding.SetActive(false);
				CitySelectionState.instance.foodonboardingText.SetActive(false);
				DisplayInGameOnBoarding(InGameBoardingIDs.ourFirstStop);
			}
		}
	}

	public void DisplayInGameOnBoarding(InGameBoardingIDs id)
	{
		currentBoardingID = id;
		onBoardingPlaying = true;
		timeBeforeOnBoarding = Time.time;
		messageText.text = Localization.Get(id.ToString());
		onBoardingObject.SetActive(true);
	}

	public void HideInGameOnBoarding(InGameBoardingIDs id)
	{
		if (id != currentBoardingID) {
			return;
		}
		currentBoardingID = (InGameBoardingIDs)(-1);
		onBoardingPlaying = false;
		onBoardingObject.SetActive(false);
		messageText.text = string.Empty;
		switch (id) {
		case InGameBoardingIDs.takeATripOnCruiseRoyaleMsg:
			Global.isCruiseRoyaleOnBoardingDone = true;
			break;
		case InGameBoardingIDs.statsEarningInfo:
			Global.isStatEarningInfoOnBoardingDone = true;
			break;
		case InGameBoardingIDs.statsInteriorUpgradeInfo:
			Global.isStatUpgradeInfoOnBoardingDone = true;
			break;
		case InGameBoardingIDs.achievementClaimBtn:
			Global.isAchievementOnBoardingDone = true;
			break;
		case InGameBoardingIDs.missionTapHereMsg1:
			Global.isMissionOnBoardingDone = true;
			break;
		case InGameBoardingIDs.tapHereForExteriorUpgrade:
			Global.isExteriorUpgradeOnBoardingDone = true;
			break;
		}
	}

	// The step counts as playing while it waits, so nothing else starts meanwhile.
	public IEnumerator DisplayOnBoardingAfterDelay(InGameBoardingIDs id, float delay)
	{
		onBoardingPlaying = true;
		yield return new WaitForSeconds(delay);
		DisplayInGameOnBoarding(id);
	}

	public void LocalizeAgainOnboarding()
	{
		if (onBoardingObject.activeSelf) {
			messageText.text = Localization.Get(currentBoardingID.ToString());
		}
	}
}
