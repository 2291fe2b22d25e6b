using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

// The screens' state machine, on the GameObject that carries the screens. changeState leaves the
// current screen (OnExit) and opens the one whose stateID matches (OnEnter); a StateID with no screen
// here only becomes CurrentStateID. CloudStateTransition covers the screen with cloudObject and then
// opens what Global's load* flags or isGamePlayState name: a kitchen scene, the menu scene, or a
// screen of this scene (the street map when nothing is named).
public class MenuSystem : MonoBehaviour
{
	public static MenuSystem instance;
	public static bool isBackDisabled;
	public static bool isLevelClicked;
	public static float gameTimer;
	public StateID CurrentStateID;
	public StateID previousStateID;
	public GameObject cloudObject;
	MenuState currentState;
	MenuState backState;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		isBackDisabled = false;
		if (SceneManager.GetActiveScene().name == "MainMenu") {
			Global.isGamePlayState = false;
			changeState(FlaggedState());
			ClearLoadFlags();
		} else {
			changeState(StateID.InGameState);
		}
	}

	// The back key, before the other screens' Update (this component comes first), so the settings
	// screen's own Escape check sees its language list still open: CitySelectionState, LevelSelection
	// and LevelResultState read it themselves, and a screen opened during this frame does not get it too.
	void Update()
	{
		gameTimer += Time.deltaTime;
		if (Input.GetKeyDown(KeyCode.Escape) && !isBackDisabled && currentState != null && currentState == backState
			&& !(currentState is CitySelectionState || currentState is LevelSelection || currentState is LevelResultState)) {
			currentState.OnBack();
		}
		backState = currentState;
	}

	public static bool CheckInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public void changeState(StateID newState, bool flag = false)
	{
		if (currentState != null) {
			currentState.OnExit();
		}
		previousStateID = CurrentStateID;
		CurrentStateID = newState;
		currentState = FindState(newState);
		if (currentState != null) {
			currentState.OnEnter();
		}
	}

	MenuState FindState(StateID id)
	{
		foreach (MenuState state in GetComponents<MenuState>()) {
			if (state.stateID == id) {
				return state;
			}
		}
		return null;
	}

	public void CloudStateTransition(int index)
	{
		isBackDisabled = true;
		Time.timeScale = 1f;
		cloudObject.SetActive(true);
		StartCoroutine(CloudTransition());
	}

	// The flags are read once the cloud covers the screen (the settings reset sets its flag after the call).
	IEnumerator CloudTransition()
	{
		yield return new WaitForSeconds(0.5f);
		if (Global.loadLevelResetScreen) {
			// The reset reloads "MainMenu" itself.
		} else if (Global.isGamePlayState && !Global.loadCitySelectionStateFromIngame) {
			SceneManager.LoadScene("City" + (Global.cityID + 1));
		} else if (SceneManager.GetActiveScene().name != "MainMenu") {
			// Back to the menus: the street map, or the screen the load* flags name (MenuSystem.Start).
			SceneManager.LoadScene("MainMenu");
		} else {
			StateID next = FlaggedState();
			ClearLoadFlags();
			Invoke("EndCloudTransition", 0.5f);
			changeState(next);
		}
	}

	void EndCloudTransition()
	{
		cloudObject.SetActive(false);
		isBackDisabled = false;
	}

	StateID FlaggedState()
	{
		if (Global.loadLevelSelectionScreen) {
			return StateID.LevelSelectionState;
		}
		if (Global.loadInteriorUpgradeScreen) {
			return StateID.UpgradeMenuState;
		}
		if (Global.loadExteriorUpgradeScreen) {
			return StateID.ExteriorUpgradeState;
		}
		return StateID.CitySelectionState;
	}

	void ClearLoadFlags()
	{
		Global.loadLevelSelectionScreen = false;
		Global.loadInteriorUpgradeScreen = false;
		Global.loadExteriorUpgradeScreen = false;
		Global.loadCitySelectionState = false;
		Global.loadCitySelectionStateFromIngame = false;
		Global.loadLevelResetScreen = false;
	}
}
