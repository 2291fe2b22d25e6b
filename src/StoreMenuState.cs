using UnityEngine;

// The in-app store panel, opened over the current screen (not a screen of its own): coins tab
// (storeID 0) and gems tab (1). Nothing is bought here.
public class StoreMenuState : MenuState
{
	public static bool isTwitterFollowed;
	public static bool twitterFollowedPopShown;
	public static bool isFBPageLiked;
	public GameObject storePanel;
	public GameObject[] storeTabs;

	void Awake()
	{
		stateID = StateID.StoreMenuState;
	}

	public void OnClickStoreState()
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		storePanel.SetActive(true);
	}

	public void OnClickChooseInApp(int storeID)
	{
		for (int i = 0; i < storeTabs.Length; i++) {
			storeTabs[i].SetActive(i == storeID);
		}
	}
}
