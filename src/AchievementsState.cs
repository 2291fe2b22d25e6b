using UnityEngine;

// The achievements screen: one card per CustomAchievementsManager achievement, whose claim button
// shows while the achievement is reached and not yet claimed.
public class AchievementsState : MenuState
{
	public GameObject achievementScreen;
	public AchievementUI[] achievementUI;

	void Awake()
	{
		stateID = StateID.AchievementState;
	}

	public override void OnEnter()
	{
		achievementScreen.SetActive(true);
		UpdateUI();
	}

	public override void OnExit()
	{
		achievementScreen.SetActive(false);
	}

	public override void OnBack()
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		OnBoarding.instance.HideInGameOnBoarding(InGameBoardingIDs.achievementClaimBtn);
		MenuSystem.instance.changeState(MenuSystem.instance.previousStateID);
	}

	public void UpdateUI()
	{
		for (int i = 0; i < achievementUI.Length && i < CustomAchievementsManager.noOfAchievements; i++) {
			CustomAchievement achievement = CustomAchievementsManager.customAchievements[i];
			achievementUI[i].claimButtonObject.SetActive(achievement.isUnlocked && !achievement.isClaimed);
		}
	}
}
