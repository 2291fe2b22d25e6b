using UnityEngine;
using UnityEngine.UI;

// The kitchen screen: its HUD and gameplay objects and the special dish's refill popup. The cooking
// itself belongs to the kitchen managers; back opens the pause menu.
public class InGameState : MenuState
{
	public static InGameState instance;
	public static bool isFromGamePlay;
	public GameObject inGameHUD;
	public GameObject gamePlay;
	public GameObject bgOverlay;
	public GameObject refillSpecialItem2;
	public GameObject refillPopup;
	public Transform refillPopupPos;
	public GameObject refillButton;
	public Text refillButtonGemCostText;

	void Awake()
	{
		instance = this;
		stateID = StateID.InGameState;
	}

	public override void OnEnter()
	{
		Global.isGamePlayState = true;
		isFromGamePlay = true;
		MissionSystemManager.instance.missionRelatedToLevelsInPerInGameSession = true;
		bgOverlay.SetActive(false);
		inGameHUD.SetActive(true);
		gamePlay.SetActive(true);
	}

	public override void OnExit()
	{
		Global.isGamePlayState = false;
		inGameHUD.SetActive(false);
		refillPopup.SetActive(false);
	}

	public override void OnBack()
	{
		if (OnBoarding.instance.onBoardingPlaying) {
			Global.isTapped = true;
		} else if (MainMenuState.instance.textPopUp.activeSelf) {
			MainMenuState.instance.DisableTextPopUp();
		} else if (refillPopup.activeSelf) {
			refillPopup.SetActive(false);
		} else {
			MenuSystem.instance.changeState(StateID.PauseMenuState);
		}
	}
}
