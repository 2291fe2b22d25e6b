using UnityEngine;

// The kitchen's pause menu: the game stands still (timeScale 0, kitchen effects muted) while it is
// open. Its buttons are the result screen's Retry/CitySelectionStateButton and the settings.
public class PauseMenuState : MenuState
{
	public static bool isGamePause;
	public GameObject pauseMenu;

	void Awake()
	{
		stateID = StateID.PauseMenuState;
		isGamePause = false;
	}

	public override void OnEnter()
	{
		Global.isGamePlayState = true;
		isGamePause = true;
		pauseMenu.SetActive(true);
		Time.timeScale = 0f;
		SoundManager.instance.MuteAllSFXFromList(true);
	}

	public override void OnExit()
	{
		isGamePause = false;
		pauseMenu.SetActive(false);
		Time.timeScale = 1f;
		SoundManager.instance.MuteAllSFXFromList(!Global.isSfxOn);
	}

	public override void OnBack()
	{
		if (GetComponent<SettingScript>().enabled) {
			GetComponent<SettingScript>().OnSettingsBack();
		} else {
			MenuSystem.instance.changeState(StateID.InGameState);
		}
	}
}
