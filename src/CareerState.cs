using System.Collections.Generic;
using UnityEngine;

// The career (friends' progress) screen. levelPlayerList[n] holds the Facebook friends who reached
// level n of the shown street (filled by LevelSelection).
public class CareerState : MenuState
{
	public static List<PlayerFbData>[] levelPlayerList = CreateLists();
	public GameObject careerScreen;

	static List<PlayerFbData>[] CreateLists()
	{
		List<PlayerFbData>[] lists = new List<PlayerFbData>[40];
		for (int i = 0; i < lists.Length; i++) {
			lists[i] = new List<PlayerFbData>();
		}
		return lists;
	}

	void Awake()
	{
		stateID = StateID.CareerState;
	}

	public override void OnEnter()
	{
		careerScreen.SetActive(true);
	}

	public override void OnExit()
	{
		careerScreen.SetActive(false);
	}

	public override void OnBack()
	{
		SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP);
		MenuSystem.instance.changeState(MenuSystem.instance.previousStateID);
	}
}
