// The menu screens of MenuSystem (SettingMenuState = SettingScript, AchievementState = AchievementsState).
public enum StateID
{
	MainMenuState, CitySelectionState, LevelSelectionState, UpgradeMenuState, ExteriorUpgradeState, AchievementState, InGameState, PauseMenuState, LevelResultState, SlotMachineState, SettingMenuState, CareerState, StoreMenuState
}
