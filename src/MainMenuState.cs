using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The HUD and the shared popups over every screen: coins and gems, the text popup (shortages), the
// notification popup (no internet) and the player level-up screens.
public class MainMenuState : MenuState
{
	public static MainMenuState instance;
	public static bool dontUpdateHUD;
	public Text coinsText;
	public Text gemsText;
	public GameObject notificationPopUp;
	public Text notificationText;
	public Text notificationTitleText;
	public GameObject textPopUp;
	public Text popupText;
	public GameObject playerLevelUpScreen;
	public Text playerLevelUpText;
	public GameObject newCityUnlockLevelUpScreen;
	public Text newCityUnlockLevelUpText;
	public LocalizedText nextRewardText;

	void Awake()
	{
		instance = this;
		stateID = StateID.MainMenuState;
	}

	// The HUD follows TC/TG every frame unless a reward animation holds it (dontUpdateHUD).
	void Update()
	{
		if (!dontUpdateHUD) {
			UpdateTreasury();
		}
	}

	public void UpdateTreasury()
	{
		coinsText.text = GameManager.TC.ToString();
		gemsText.text = GameManager.TG.ToString();
	}

	public void DisplayTextPopUp(bool show, string text, bool flag, int popupType)
	{
		popupText.text = text;
		textPopUp.SetActive(show);
	}

	// In a kitchen the shortage popup froze the game and muted its effects: closing it resumes.
	public void DisableTextPopUp()
	{
		textPopUp.SetActive(false);
		popupText.text = string.Empty;
		if (MenuSystem.instance.CurrentStateID == StateID.InGameState) {
			Time.timeScale = 1f;
			SoundManager.instance.MuteAllSFXFromList(!Global.isSfxOn);
		}
	}

	public void ShowNoInternetPopup()
	{
		notificationTitleText.text = Localization.Get("noInternetTitle");
		notificationText.text = Localization.Get("noInternet");
		notificationPopUp.SetActive(true);
	}

	public void DisableNotificationPopUp()
	{
		notificationPopUp.SetActive(false);
		notificationText.text = string.Empty;
		notificationTitleText.text = string.Empty;
	}

	// A street whose unlock level is the new level gets the "new street" version of the screen.
	public IEnumerator ShowPlayerLevelUp()
	{
		yield return new WaitForSeconds(0.5f);
		if (Global.isPlayerLevelUp) {
			bool newCity = false;
			for (int i = 1; i < Global.unlockCityExperienceLevel.Length; i++) {
				if (Global.unlockCityExperienceLevel[i] == PlayerExperience.PL && !Global.citiesUnlocked[i]) {
					newCity = true;
				}
			}
			(newCity ? newCityUnlockLevelUpText : playerLevelUpText).text = PlayerExperience.PL.ToString();
			playerLevelUpScreen.SetActive(!newCity);
			newCityUnlockLevelUpScreen.SetActive(newCity);
			SoundManager.instance.PlaySFX(SoundState.SFX_GREAT_WIN);
		}
	}

	public void DisableLevelUpScreen()
	{
		Global.isPlayerLevelUp = false;
		playerLevelUpScreen.SetActive(false);
		newCityUnlockLevelUpScreen.SetActive(false);
	}
}
