using UnityEngine;
using System.Collections;
using UnityEngine.UI;
#if FB_POST_FEED || FB_POST_THROUGH_WALL_POST
using Facebook.Unity;
#endif
public class LevelSelection : MenuState
{
	public LevelDetails[] levelDetails;
	public LevelDetails[] challengeLevelDetails;
	public GameObject levelSelectScreen;
	public GameObject levelSelectChallangeScreen;
	public GameObject menuHUD;
	public GameObject upgradeButton;
	public GameObject exteriorUpgradeButton;
	public Sprite disabledButtonSprite;
	public Sprite enabledButtonSprite;
	public Sprite unlockedButtonSprite;
	public static GameObject[] levelButtons;
	public static GameObject[] levelButtonsChallenge;
	public Transform levelGlow;
	public Transform smokeEffect;
	public Transform foodTruckObj;
	public Transform arrowPointer;
	private float arrowPosOffset=65f;
    public ParticleSystem teleportEffect;
    public GameObject exteriorUpgradeButtonHighlightObject;
    public Text exteriorUpgradeButtonHighlightObjectText;
    public Text tutorialExteriorUpgradeButtonHighlightObjectText;

	public GameObject exteriorChallengeUpgradeButtonHighlightObject;
	public Text exteriorChallengeUpgradeButtonHighlightObjectText;

    public ParticleSystem challengeCompletedParticle;
    public GameObject challengeRewardPopup;
    public Text challengeRewardCoinText;
    public Text challengeRewardGemText;
    public Transform challengeRewardCoinTarget;
    public Transform challengeRewardGemTarget;
    public GameObject productObjects;
	private bool playParticleOnce = false;
	//Scroll Feature
	private int maxFriendsToBeShownPerCity = 3;
	public RectTransform scrollGrid;
	public RectTransform challangeScrollGrid;
	private float[] scrollXPos = new float[]{2377,1865,1263,650,-5,-546,-1186,-1754,-2393};  // 1 st pos to 9th decoration right limit
	private float[] challangeScrollXPos = new float[] {727,364,-171,-663};
	public static string challengeTimeRemaining = string.Empty;
	public Text levelSelectChallangerTimer;
	public ScrollRect levelSelectionScrollRect;
	//FriendUI
	public FbFriendUI fbFriendUI;
	private System.Collections.Generic.List<int> textID = new System.Collections.Generic.List<int>();
	public ItemUnlockDetails itemUnlockDetails;
	public Sprite autoCookerCallOutImg;
	public bool isFriendSet = false;
	public Button[] iapButtons;

	void Awake ()
	{
		enabled = false;
		stateID = StateID.LevelSelectionState;
	}
	void Start ()
	{	

		if (Global.isPlayerLevelUp) {
			StartCoroutine (MainMenuState.instance.ShowPlayerLevelUp ());
		}
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) {

			OnBack ();
		}
		if (!string.IsNullOrEmpty (challengeTimeRemaining)) {
			levelSelectChallangerTimer.text = challengeTimeRemaining;
		}
	}

	public override void OnEnter ()
	{
		CloudLoadingTextScript.isBackPressedForLoading = false;
		//Exterior Upgrade
		SetExteriorUpgradeButtonIndicator ();
		CustSupport.SavePlayerLostData ();
		GPAchievementManager.instance.CheckGPAchievement(GPAchievementID.playFor1HourStraight);
		enabled = true;
		menuHUD.SetActive (true);
		//Challenge
		if (Global.isChallangeUnlocked [Global.cityID] && Global.isChallengeEnabled [Global.cityID]) {

			Global.LoadChallangeStarsAchievedPerLevel ();
			Global.LoadChallangeCurrentLevelOfCities ();			
			levelSelectChallangeScreen.SetActive (true);
			CheckChallengeLevelProgression ();
			if (!playParticleOnce)	StartCoroutine (EnableChallengeCompletedParticle ());
		} else {
				
			Global.LoadStarsAchievedPerLevel ();
			Global.LoadCurrentLevelOfCities ();
			levelSelectScreen.SetActive (true);
			CheckLevelProgression ();
		}

        if (MenuSystem.CheckInternetConnection())
        {
            //Friend UI
            if (!isFriendSet)
            {
                SetFriendUI();
                isFriendSet = true;
            }
            else
            {
                SetFriendPictures();
            }
        }

		GetComponent<UpgradeMenuState> ().CheckLockedItems ();
		GetComponent<UpgradeMenuState> ().UpdateUpgradeItems ();
		if (!Global.isLetsStartCookingOnBoardingDone) {
			levelSelectionScrollRect.enabled = false;
			OnBoarding.instance.onBoardingPlaying = true;
			Invoke ("InvokeOnBoarding", 1f);
		}
		SoundManager.instance.PlayBGSound (SoundState.BG_MUSIC_MAIN);

		for(int i=0; i<CustomAchievementsManager.noOfAchievements; i++)
		{
			CustomAchievementsManager.instance.CheckAchievements ((CustomAchievementsIDs)i);
		}
		CustomAchievementsManager.instance.SaveCustomAchievements ();
		GetComponent<AchievementsState>().UpdateUI();

		if (!Global.isPlayerLevelUp && Global.cityID == 0) {
			if (!Global.isAchievementOnBoardingDone && CustomAchievementsManager.customAchievements [0].isUnlocked) {
				OnBoarding.instance.onBoardingPlaying = true;
				OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.achievementTapOnMissionBtn);
			} else if (!Global.isMissionOnBoardingDone && Global.showOnBoardingForMissions && Global.isLetsStartCookingOnBoardingDone) {
				OnBoarding.instance.onBoardingPlaying = true;
				OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.missionTapHereMsg1);
			} else if (!Global.isUpgradeScreenOnBoardingDone && Global.latestLevelUnlocked [Global.cityID] > 1 && GameManager.TC >= UpgradeManager.applianceUpgradePerCity [Global.cityID].applianceUpgrade [2].upgradeCostCoins [1]) {
				OnBoarding.instance.onBoardingPlaying = true;
				OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.tapHereForUpgrade);
			} else if (!Global.isExteriorUpgradeOnBoardingDone && Global.latestLevelUnlocked [Global.cityID] > 4) {
				OnBoarding.instance.onBoardingPlaying = true;
				OnBoarding.instance.DisplayInGameOnBoarding (InGameBoardingIDs.tapHereForExteriorUpgrade);
			}
		}
		if(Global.isUpgradeScreenOnBoardingDone){
			upgradeButton.SetActive (true);
			exteriorUpgradeButton.SetActive (true);
		}
		else {
			upgradeButton.SetActive (false);
			exteriorUpgradeButton.SetActive (false);
		}

		for (int i = 0; i < Global.isChallangeUnlocked.Length; i++) {
			if (Global.isChallangeUnlocked [i] && !CitySelectionState.instance.isChallangedtimerstarted && !string.IsNullOrEmpty (Global.challangeTimer [i])) {
				CitySelectionState.instance.isChallangedtimerRunning = true;

				StartCoroutine (CitySelectionState.instance.StartChallangeTimer (Global.cityID));
			}
		}

		if (!OnBoarding.instance.onBoardingPlaying) {

			if (Global.latestLevelUnlocked[0] > 1) {

				if( Global.latestLevelUnlocked[0]>= 19  || Global.noOfDaysPlayerPlayed>= 1){
				PitchSystem.canShowStarterPack = true;
				
				}
				
			}

		}
	}

	void CheckLevelProgression ()
	{
		levelButtons = GameObject.FindGameObjectsWithTag ("Level Button City 1");

        int tempIndex = Global.cityID * Global.totalLevelsPerCity[Global.cityID];
		for (int i = (tempIndex); i < levelDetails.Length + tempIndex; i++) 
        {
			levelDetails[i - tempIndex].truckObj.SetActive(false);
			for (int j=0; j<3; j++){
				levelDetails[i-tempIndex].starsAchieved[j].SetActive(false);
			}
			for (int j=0; j<Global.starsAchievedPerLevel[i]; j++){
				levelDetails[i-tempIndex].starsAchieved[j].SetActive(true);
			}
			if(i-tempIndex != 0) {
				if(Global.starsAchievedPerLevel[i-1] > 0){
					
					if( levelButtons[i-tempIndex]!= null){
						if(Global.starsAchievedPerLevel[i] > 0){
							levelButtons[i-tempIndex].GetComponent<Image>().sprite = enabledButtonSprite;
							if(i == (tempIndex + Global.totalLevelsPerCity[Global.cityID]-1)){
				
								SetScrollPosition(i-tempIndex);
								
								levelGlow.gameObject.SetActive(false);
								smokeEffect.gameObject.SetActive(false);
								levelDetails[i-tempIndex].truckObj.SetActive(false);
							}
						}
						else{
							levelButtons[i-tempIndex].GetComponent<Image>().sprite = unlockedButtonSprite;
							Global.nextLevelNo[Global.cityID]  = i-tempIndex;
							
							//Setting the Glow
							Vector2 tempPos = new Vector2(levelGlow.localPosition.x, levelGlow.localPosition.y);
							levelGlow.parent = levelButtons[i-tempIndex].transform.parent;
							levelGlow.SetAsFirstSibling();
							levelGlow.localPosition = tempPos;

							levelGlow.gameObject.SetActive(true);

							SetScrollPosition(i-tempIndex);
						}
					}
					levelDetails[i-tempIndex].disabledStars.SetActive(true);
				}
				else
				{
					if( levelButtons[i-tempIndex]!= null){
						levelButtons[i-tempIndex].GetComponent<Image>().sprite = disabledButtonSprite;
					}
					levelDetails[i-tempIndex].disabledStars.SetActive(false);
					levelDetails[i-tempIndex].truckObj.SetActive(false);
				}
			} 
			else {
				if( levelButtons[i-tempIndex]!= null){
					if(Global.starsAchievedPerLevel[i] > 0){
						levelButtons[i-tempIndex].GetComponent<Image>().sprite = enabledButtonSprite;
						Debug.Log("levelDetails [i - index].truckObj"+ levelDetails[i - tempIndex].truckObj);
						levelDetails [i - tempIndex].truckObj.SetActive (false);
					}
					else{
						levelButtons[i-tempIndex].GetComponent<Image>().sprite = unlockedButtonSprite;
						Global.nextLevelNo[Global.cityID] = Global.currentLevelNo[Global.cityID] = 0;
						if(!OnBoarding.instance.onBoardingPlaying){
							//glow
							Vector2 tempPos = new Vector2(levelGlow.localPosition.x, levelGlow.localPosition.y);
							levelGlow.parent = levelButtons[i-tempIndex].transform.parent;
							levelGlow.SetAsFirstSibling();
							levelGlow.localPosition = tempPos;
							
							levelGlow.gameObject.SetActive(true);
						}
						SetScrollPosition(0);
					}
				}
				levelDetails[i-tempIndex].disabledStars.SetActive(true);
			}
		}
		
		if (CitySelectionState.levelCompleted != Global.totalLevelsPerCity [Global.cityID]) {			
			if(Global.currentLevelNo[Global.cityID] != Global.totalLevelsPerCity[Global.cityID]){
				//setting smoke pos to truck sprite
				if(Global.currentLevelNo[Global.cityID] != Global.nextLevelNo[Global.cityID] && Global.nextLevelNo[Global.cityID] > 0)
				{
					Global.currentLevelNo[Global.cityID] = Global.nextLevelNo[Global.cityID]-1;
				}

				Vector2 tempPos = new Vector2(smokeEffect.localPosition.x, smokeEffect.localPosition.y);//pos of the smoke effect
				smokeEffect.parent = levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform;
				smokeEffect.localPosition = tempPos;//becs smoke child of truck--> for containing spawned level
				smokeEffect.gameObject.SetActive(true);

				levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.SetActive(true);
				levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.GetComponent<Image>().sprite =	
					levelDetails[Global.currentLevelNo[Global.cityID]].truckImage;
				tempPos = new Vector2(levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform.localPosition.x,
									  levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform.localPosition.y+26);
				teleportEffect.transform.parent = levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform.parent;
				teleportEffect.transform.localPosition = tempPos;

				tempPos = new Vector2(0, arrowPosOffset);

				if(Global.currentLevelNo[Global.cityID] != Global.nextLevelNo[Global.cityID])
					StartCoroutine(TruckTeleportEffect());
			}
			else {
				smokeEffect.gameObject.SetActive(false);
				levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.SetActive(false);
				teleportEffect.gameObject.SetActive(false);
			}
		}
		else {
			smokeEffect.gameObject.SetActive(false);
			levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.SetActive(false);
			teleportEffect.gameObject.SetActive(false);
			Global.currentLevelNo[Global.cityID] = Global.totalLevelsPerCity[Global.cityID];
			Global.nextLevelNo[Global.cityID] = Global.totalLevelsPerCity[Global.cityID];
		}
		SetItemUnlockUI (Global.cityID);
	}

	void CheckChallengeLevelProgression ()
	{
		levelButtonsChallenge = GameObject.FindGameObjectsWithTag ("Challange Level Button City 1");
		int tempIndex = Global.cityID * Global.totalChallengeLevelsPerCity [Global.cityID];
		for (int i = (tempIndex); i < challengeLevelDetails.Length + tempIndex; i++) {
			challengeLevelDetails [i - tempIndex].truckObj.SetActive (false);

			challengeLevelDetails [i - tempIndex].starsAchieved [0].SetActive (false);
			if (Global.starsAchievedPerChallangeLevel [i] > 0) {
				challengeLevelDetails [i - tempIndex].starsAchieved [0].SetActive (true);
			}

			if (i - tempIndex != 0) {
				if (Global.starsAchievedPerChallangeLevel [i - 1] > 0) {
					
					if (levelButtonsChallenge [i - tempIndex] != null) {
						if (Global.starsAchievedPerChallangeLevel [i] > 0) {
							levelButtonsChallenge [i - tempIndex].GetComponent<Image> ().sprite = enabledButtonSprite;
							if (i == (tempIndex + Global.totalChallengeLevelsPerCity [Global.cityID] - 1)) {
								SetScrollPositionForChallangeLevel (i - tempIndex);
								levelGlow.gameObject.SetActive (false);
								smokeEffect.gameObject.SetActive (false);
								challengeLevelDetails [i - tempIndex].truckObj.SetActive (false);
							}
						} else {
							levelButtonsChallenge [i - tempIndex].GetComponent<Image> ().sprite = unlockedButtonSprite;
							Global.challangeNextLevelNo [Global.cityID] = i - tempIndex;

							//Setting the Glow
							Vector2 tempPos = new Vector2 (levelGlow.localPosition.x, levelGlow.localPosition.y);
							levelGlow.parent = levelButtonsChallenge [i - tempIndex].transform.parent;
							levelGlow.SetAsFirstSibling ();
							levelGlow.localPosition = tempPos;

							levelGlow.gameObject.SetActive (true);

							SetScrollPositionForChallangeLevel (i - tempIndex);
						}
					}
					challengeLevelDetails [i - tempIndex].disabledStars.SetActive (true);
				} else {
					if (levelButtonsChallenge [i - tempIndex] != null) {
						levelButtonsChallenge [i - tempIndex].GetComponent<Image> ().sprite = disabledButtonSprite;
					}
					challengeLevelDetails [i - tempIndex].disabledStars.SetActive (false);
					challengeLevelDetails [i - tempIndex].truckObj.SetActive (false);
				}
			} else {
				if (levelButtonsChallenge [i - tempIndex] != null) {
					if (Global.starsAchievedPerChallangeLevel [i] > 0) {
						levelButtonsChallenge [i - tempIndex].GetComponent<Image> ().sprite = enabledButtonSprite;
						challengeLevelDetails [i - tempIndex].truckObj.SetActive (false);
					} 
					else {
						levelButtonsChallenge [i - tempIndex].GetComponent<Image> ().sprite = unlockedButtonSprite;
						Global.challangeNextLevelNo [Global.cityID] = Global.challangeCurrentLevelNo [Global.cityID] = 0;
						if (!OnBoarding.instance.onBoardingPlaying) {
						//glow
							Vector2 tempPos = new Vector2 (levelGlow.localPosition.x, levelGlow.localPosition.y);
							levelGlow.parent = levelButtonsChallenge [i - tempIndex].transform.parent;
							levelGlow.SetAsFirstSibling ();
							levelGlow.localPosition = tempPos;
							
							levelGlow.gameObject.SetActive (true);
						}
						SetScrollPositionForChallangeLevel (0);
					}
				}
				challengeLevelDetails [i - tempIndex].disabledStars.SetActive (true);
			}
		}
		if (Global.challangeCurrentLevelNo [Global.cityID] != Global.totalChallengeLevelsPerCity [Global.cityID]) {			
			//setting smoke pos to truck sprite
			if (Global.challangeCurrentLevelNo [Global.cityID] != Global.challangeNextLevelNo [Global.cityID] && Global.challangeNextLevelNo [Global.cityID] > 0) {
				Global.challangeCurrentLevelNo [Global.cityID] = Global.challangeNextLevelNo [Global.cityID] - 1;
			}

			Vector2 tempPos = new Vector2 (smokeEffect.localPosition.x, smokeEffect.localPosition.y);//pos of the smoke effect
			smokeEffect.parent = challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform;
			smokeEffect.localPosition = tempPos;//becs smoke child of truck--> for containing spawned level
			smokeEffect.gameObject.SetActive (true);
						
			challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.SetActive (true);
			challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.GetComponent<Image> ().sprite = 
					challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckImage;
			tempPos = new Vector2 (challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform.localPosition.x,
							challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform.localPosition.y + 26);
			teleportEffect.transform.parent = challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform.parent;
			teleportEffect.transform.localPosition = tempPos;

			tempPos = new Vector2 (0, arrowPosOffset);
		
			if (Global.challangeCurrentLevelNo [Global.cityID] != Global.challangeNextLevelNo [Global.cityID])
				StartCoroutine (ChallangeTruckTeleportEffect ());
		} else {
			smokeEffect.gameObject.SetActive (false);
			challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.SetActive (false);
			teleportEffect.gameObject.SetActive (false);
		}
	}

	IEnumerator TruckTeleportEffect ()
	{
		yield return new WaitForSeconds (0.500F);
		yield return new WaitUntil(() => !MenuSystem.isBackDisabled);
		yield return new WaitForSeconds (0.200F);
		teleportEffect.gameObject.SetActive (true);
		teleportEffect.Play ();


		if(MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState && !Global.isPlayerLevelUp && !MenuSystem.isBackDisabled)
			SoundManager.instance.PlaySFX (SoundState.SFX_TRUCK_POOF);
			
		levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.SetActive(false);
		yield return new WaitForSeconds (1.200F);
			
		Global.currentLevelNo[Global.cityID] = Global.nextLevelNo[Global.cityID];		

		Vector2 tempPos = new Vector2(levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform.localPosition.x,
							  levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform.localPosition.y+26);
		teleportEffect.transform.parent = levelDetails[Global.nextLevelNo[Global.cityID]].truckObj.transform.parent;
		teleportEffect.transform.localPosition = tempPos;
		teleportEffect.gameObject.SetActive(true);
		teleportEffect.Stop();
		teleportEffect.Play();
		if(MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState && !Global.isPlayerLevelUp  && !MenuSystem.isBackDisabled)
			SoundManager.instance.PlaySFX (SoundState.SFX_TRUCK_POOF);
		

		yield return new WaitForSeconds(0.100F);

		tempPos = new Vector2(smokeEffect.localPosition.x, smokeEffect.localPosition.y);
		smokeEffect.parent = levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.transform;
		smokeEffect.localPosition = tempPos;
		smokeEffect.gameObject.SetActive(true);

		tempPos = new Vector2(0, arrowPosOffset);


		levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.SetActive(true);
		levelDetails[Global.currentLevelNo[Global.cityID]].truckObj.GetComponent<Image>().sprite = 
				levelDetails[Global.currentLevelNo[Global.cityID]].truckImage;
		
		yield return new WaitForSeconds(teleportEffect.duration);
		teleportEffect.Stop();
		teleportEffect.gameObject.SetActive(false);
		for(int i=0; i<levelDetails.Length; i++){
			if(levelDetails[i].truckObj.activeSelf && i!= Global.currentLevelNo[Global.cityID]){
				levelDetails[i].truckObj.SetActive(false);
				break;
			}
		}
		Global.SaveCurrentLevelOfCities ();
	}

	IEnumerator ChallangeTruckTeleportEffect ()
	{
		yield return new WaitForSeconds (0.500F);
		yield return new WaitUntil(() => !MenuSystem.isBackDisabled);
		yield return new WaitForSeconds (0.200F);

		teleportEffect.gameObject.SetActive (true);
		teleportEffect.Play ();		
		if(MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState && !Global.isPlayerLevelUp && !MenuSystem.isBackDisabled)
			SoundManager.instance.PlaySFX (SoundState.SFX_TRUCK_POOF);
			
		challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.SetActive(false);
		yield return new WaitForSeconds (1.200F);
			
		Global.challangeCurrentLevelNo[Global.cityID] = Global.challangeNextLevelNo[Global.cityID];		

		Vector2 tempPos = new Vector2(challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.transform.localPosition.x,
							  challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.transform.localPosition.y+26);
		teleportEffect.transform.parent = challengeLevelDetails[Global.challangeNextLevelNo[Global.cityID]].truckObj.transform.parent;
		teleportEffect.transform.localPosition = tempPos;
		teleportEffect.gameObject.SetActive(true);
		teleportEffect.Stop();
		teleportEffect.Play();
		if(MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState && !Global.isPlayerLevelUp && !MenuSystem.isBackDisabled)
			SoundManager.instance.PlaySFX (SoundState.SFX_TRUCK_POOF);

		yield return new WaitForSeconds(0.100F);

		tempPos = new Vector2(smokeEffect.localPosition.x, smokeEffect.localPosition.y);
		smokeEffect.parent = challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.transform;
		smokeEffect.localPosition = tempPos;
		smokeEffect.gameObject.SetActive(true);

		tempPos = new Vector2(0, arrowPosOffset);


		challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.SetActive(true);
		challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckObj.GetComponent<Image>().sprite = 
			challengeLevelDetails[Global.challangeCurrentLevelNo[Global.cityID]].truckImage;
		yield return new WaitForSeconds(teleportEffect.main.duration);
		teleportEffect.Stop();
		teleportEffect.gameObject.SetActive(false);
		for(int i=0; i<challengeLevelDetails.Length; i++){
			if(challengeLevelDetails[i].truckObj.activeSelf && i!= Global.challangeCurrentLevelNo[Global.cityID]){
				challengeLevelDetails[i].truckObj.SetActive(false);
				break;
			}
		}

		Global.SaveChallangeCurrentLevelOfCities ();
	}

	public void InvokeOnBoarding ()
	{
		if (!Global.isLetsStartCookingOnBoardingDone && OnBoarding.instance.onBoardingPlaying) {
			StartCoroutine (OnBoarding.instance.DisplayOnBoardingAfterDelay (InGameBoardingIDs.letsStartCooking, 1));
		}
	}

	void SetScrollPosition (int levelID)
	{
		Vector2 newScrollPos = Vector2.zero;
		if (Global.latestLevelUnlocked [Global.cityID] >= 36) {
			newScrollPos = new Vector2 (scrollXPos [8], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 31) {
			newScrollPos = new Vector2 (scrollXPos [7], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} 
		else if (Global.latestLevelUnlocked [Global.cityID] >= 27) {
			newScrollPos = new Vector2 (scrollXPos [6], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 24) {
			newScrollPos = new Vector2 (scrollXPos [5], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 19) {
			newScrollPos = new Vector2 (scrollXPos [4], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 15) {
			newScrollPos = new Vector2 (scrollXPos [3], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 11) {
			newScrollPos = new Vector2 (scrollXPos [2], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else if (Global.latestLevelUnlocked [Global.cityID] >= 5) {
			newScrollPos = new Vector2 (scrollXPos [1], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else {
			newScrollPos = new Vector2 (scrollXPos [0], scrollGrid.GetComponent<RectTransform> ().localPosition.y);
		}
		scrollGrid.GetComponent<RectTransform> ().localPosition = newScrollPos;
	}

	void SetScrollPositionForChallangeLevel (int levelID)
	{
		Vector2 newScrollPos = Vector2.zero;
		if (levelID >= 13) {
			newScrollPos = new Vector2 (challangeScrollXPos [3], challangeScrollGrid.GetComponent<RectTransform> ().localPosition.y); 
		} else if (levelID >= 8) {
			newScrollPos = new Vector2 (challangeScrollXPos [2], challangeScrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} 
		else if (levelID >= 3) {
			newScrollPos = new Vector2 (challangeScrollXPos [1], challangeScrollGrid.GetComponent<RectTransform> ().localPosition.y);
		} else {
			newScrollPos = new Vector2 (challangeScrollXPos [0], challangeScrollGrid.GetComponent<RectTransform> ().localPosition.y);
		}
		challangeScrollGrid.GetComponent<RectTransform> ().localPosition = newScrollPos;
	}

	public override void OnExit ()
	{
		enabled = false;
		if (Global.isChallangeUnlocked [Global.cityID] && Global.isChallengeEnabled [Global.cityID]) {
		
			teleportEffect.transform.localPosition = new Vector2 (challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform.localPosition.x,
				challengeLevelDetails [Global.challangeCurrentLevelNo [Global.cityID]].truckObj.transform.localPosition.y + 26);
		} else {
			if (CitySelectionState.levelCompleted != Global.totalLevelsPerCity [Global.cityID]) {
				teleportEffect.transform.localPosition = new Vector2 (levelDetails [Global.currentLevelNo [Global.cityID]].truckObj.transform.localPosition.x,
					levelDetails [Global.currentLevelNo [Global.cityID]].truckObj.transform.localPosition.y + 26);
			}
		}

		levelSelectScreen.SetActive(false);
		levelSelectChallangeScreen.SetActive (false);
	}

	public override void OnBack ()
	{
		CloudLoadingTextScript.isBackPressedForLoading = true;
		if (CitySelectionState.instance.ChallangeModeFineshPopup.activeSelf == true) {
			CitySelectionState.instance.closeChallengeOverPopUp();
			return;
		}
		if (MenuSystem.isBackDisabled)return;

		if (challengeRewardPopup.activeSelf)
		{
			ClaimChallangeReward();
			return;
		}
        
		if(OnBoarding.instance.onBoardingPlaying)
	    {
		    Global.isTapped = true;
		    return;
	    }

		if (!OnBoarding.instance.onBoardingPlaying) {

			SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP);
			if (Global.isPlayerLevelUp || MainMenuState.instance.playerLevelUpScreen.activeSelf || MainMenuState.instance.newCityUnlockLevelUpScreen.activeSelf) {
				MenuSystem.instance.GetComponent<MainMenuState> ().DisableLevelUpScreen ();
			} else {
				MenuSystem.instance.CloudStateTransition(0);
			}
		}
	}

	public void SelectLevel (int levelNo)
	{
        print("Djhfjugf");
		MenuSystem.isLevelClicked=true;
		if(MenuSystem.isBackDisabled || levelNo<0)return;
		if (!Global.isPlayerLevelUp) 
		{
			Global.noOfCustomersServedInCurrentLevel = 0;
			Global.tipEarnedInCurrentLevel = 0;
			GetComponent<InGameState>().bgOverlay.SetActive(true);
			
			if (Global.isChallengeEnabled [Global.cityID] && Global.isChallangeUnlocked [Global.cityID]) {
				Global.challangeLevelNumber = levelNo + 1;
				Debug.Log ("Global.cityID :" + Global.cityID);
				GameManager.challangeLevelNumber = levelNo + (Global.cityID * Global.totalChallengeLevelsPerCity [Global.cityID]);
			} else {
				Global.levelNumber = levelNo + 1;
				GameManager.levelNumber = levelNo + (Global.cityID * Global.totalLevelsPerCity [Global.cityID]);
			}
			if(levelNo != 0){
				if (Global.isChallengeEnabled [Global.cityID] && Global.isChallangeUnlocked [Global.cityID]) {
					if (Global.starsAchievedPerChallangeLevel [GameManager.challangeLevelNumber - 1] > 0) {
						
						SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP);
						Global.isGamePlayState = true;
						 MenuSystem.instance.CloudStateTransition(0);
						StartCoroutine (SoundManager.instance.GraduallyReduceBGVol ());
						Global.loadDelay = Time.realtimeSinceStartup;
					
					} else {
						SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP_DISABLE);
					}
				} else {
					if (Global.starsAchievedPerLevel [GameManager.levelNumber - 1] > 0) {
						
						SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP);
						Global.isGamePlayState = true;
						 MenuSystem.instance.CloudStateTransition(0);
						StartCoroutine (SoundManager.instance.GraduallyReduceBGVol ());
						Global.loadDelay = Time.realtimeSinceStartup;
					
					} else {
						SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP_DISABLE);
					}
				}
			} else {
				if((!OnBoarding.instance.onBoardingPlaying) || (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.letsStartCooking)){
					SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP);
					if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.letsStartCooking) {
						levelSelectionScrollRect.enabled = true;
						OnBoarding.instance.HideInGameOnBoarding (InGameBoardingIDs.letsStartCooking);
						Global.isLetsStartCookingOnBoardingDone= true;
						OnBoarding.instance.onBoardingPlaying = false;
					}
					Global.isGamePlayState = true;
					 MenuSystem.instance.CloudStateTransition(0);
					StartCoroutine (SoundManager.instance.GraduallyReduceBGVol ());
					Global.loadDelay = Time.realtimeSinceStartup;
				
				}
			}
		}
		else
		{
			SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP_DISABLE);
		}
        
	}

	public void OnClickLevelSelectionEvents(int buttonIndex)
	{
		CloudLoadingTextScript.isBackPressedForLoading = true;
		if (MenuSystem.isBackDisabled)
			return;
        
        if(FacebookFriendDisplaySorter.instance != null && FacebookFriendDisplaySorter.instance.isSort
          && MenuSystem.instance.CurrentStateID == StateID.LevelSelectionState)
        {
	        
            FacebookFriendDisplaySorter.instance.ReSet(FacebookFriendDisplaySorter.instance.currentIndex);
        }

        if(!OnBoarding.instance.onBoardingPlaying ||
            (OnBoarding.instance.onBoardingPlaying &&
            ((OnBoarding.instance.currentBoardingID == InGameBoardingIDs.achievementTapOnMissionBtn && !Global.isAchievementOnBoardingDone)||
            OnBoarding.instance.currentBoardingID == InGameBoardingIDs.missionTapHereMsg1) ||
            OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForUpgrade ||
            OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForExteriorUpgrade)){ 
		if (!Global.isPlayerLevelUp) {
			if (MainMenuState.instance.notificationPopUp.activeInHierarchy) {
				MainMenuState.instance.notificationPopUp.SetActive (false);
				MainMenuState.instance.notificationText.text = string.Empty;
				MainMenuState.instance.notificationTitleText.text = string.Empty;
			}
			if (MainMenuState.instance.textPopUp.activeInHierarchy) {
				MainMenuState.instance.textPopUp.SetActive (false);
				MainMenuState.instance.popupText.text = string.Empty;
			}

			SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP);
			switch (buttonIndex) {
			case 0:
				MenuSystem.instance.GetComponent<SettingScript>().enabled = true;
				break;

			case 1:
				MenuSystem.instance.changeState (StateID.UpgradeMenuState, true);
				break;

			case 2:
				break;

			case 3:
				    MenuSystem.instance.CloudStateTransition(0);

				break;
			case 4:
				MenuSystem.instance.changeState (StateID.AchievementState, true);
				if (OnBoarding.instance.onBoardingPlaying && OnBoarding.instance.currentBoardingID == InGameBoardingIDs.achievementTapOnMissionBtn && !Global.isAchievementOnBoardingDone) {
					OnBoarding.instance.HideInGameOnBoarding (InGameBoardingIDs.achievementTapOnMissionBtn);
					for (int i=0; i<MenuSystem.instance.GetComponent<AchievementsState>().achievementUI.Length; i++) {	
						MenuSystem.instance.GetComponent<AchievementsState>().achievementUI [i].claimButtonObject.transform.GetChild (0).GetComponent<Button> ().enabled = false;
					}
					StartCoroutine (OnBoarding.instance.DisplayOnBoardingAfterDelay (InGameBoardingIDs.achievementClaimBtn, 1));
				}
				break;

			case 5:
				if (OnBoarding.instance.currentBoardingID == InGameBoardingIDs.tapHereForExteriorUpgrade && OnBoarding.instance.onBoardingPlaying) {
					OnBoarding.instance.HideInGameOnBoarding (InGameBoardingIDs.tapHereForExteriorUpgrade);

				}
				MenuSystem.instance.changeState (StateID.ExteriorUpgradeState, true);
				break;
			}
		} else {
			SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP_DISABLE);
		}
      }
	}

	public void OnClickTruck(){

		if (Global.isChallangeUnlocked [Global.cityID] && Global.isChallengeEnabled [Global.cityID]) {
			SelectLevel (Global.latestChallangeLevelUnlocked [Global.cityID] - 1);
		} else {
			SelectLevel (Global.latestLevelUnlocked [Global.cityID] - 1);
		}
	}

	public void SetExteriorUpgradeButtonIndicator()
	{
		int numberOfUpgradeAvailable = 0;
		for (int i = 0; i < UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade.Length; i++)
		{
			InteriorUpgrade interior = UpgradeManager.exteriorUpgradePerCity[Global.cityID].interiorUpgrade[i];
			int currentLevel = interior.upgradeLevel;
			int maxLevel = interior.maxUpgradeLevel;
			if (currentLevel < maxLevel && interior.upgradeCostCoins[currentLevel + 1] <= GameManager.TC && interior.upgradeCostGolds[currentLevel + 1] <= GameManager.TG)
			{
				numberOfUpgradeAvailable++;
			}
		}
		if (numberOfUpgradeAvailable == 0)
		{
			exteriorUpgradeButtonHighlightObject.SetActive(false);
			exteriorChallengeUpgradeButtonHighlightObject.SetActive(false);
		}
		else
		{
			exteriorUpgradeButtonHighlightObject.SetActive(true);
			if (Global.cityID == 0)
			{
				tutorialExteriorUpgradeButtonHighlightObjectText.text = numberOfUpgradeAvailable.ToString();
			}
			exteriorUpgradeButtonHighlightObjectText.text = numberOfUpgradeAvailable.ToString();
			exteriorChallengeUpgradeButtonHighlightObject.SetActive(true);
			exteriorChallengeUpgradeButtonHighlightObjectText.text = numberOfUpgradeAvailable.ToString();
		}
	}

    public void DisableChallangeRewardPopup()
    {
        challengeRewardPopup.SetActive(false);
        MenuSystem.instance.CloudStateTransition(0);
    }

    public void EnableChallangeRewardPopup()
    {
	    if (Global.isChallangeCompleted[Global.cityID] && !Global.isChallangeRewardClaimed[Global.cityID])
        {
            challengeRewardPopup.SetActive(true);
            productObjects.SetActive(true);
            challengeRewardCoinText.text = Global.challengeCoinRewarded[Global.cityID].ToString();
            challengeRewardGemText.text = Global.challengeGemRewarded[Global.cityID].ToString();
        }
    }
	void SetFriendPictures()
	{
		for (int i = 0; i < CareerState.levelPlayerList.Length; i++) 
		{
			System.Collections.Generic.List<PlayerFbData> levelFriends = CareerState.levelPlayerList[i];
			textID.Clear ();
			for (int j = 0; j < levelFriends.Count && j < maxFriendsToBeShownPerCity; j++) 
			{
				string tempName = string.Empty;
				int index=i*maxFriendsToBeShownPerCity+j;
				if(levelFriends.Count<=maxFriendsToBeShownPerCity)
				{
					tempName = levelFriends [j].firstName + " " + levelFriends [j].lastName;
					if(tempName.Length>11)
						tempName = tempName.Substring(0,7) + "...";
					fbFriendUI.name[index].text = tempName;
					StartCoroutine (ConverUrlToTexture (levelFriends[j].profilePicUrl, index, levelFriends[j].levelReached, j, tempName));
					
				}
				else
				{
					int  randomInt = GetRandomNo(0, levelFriends.Count);
					tempName = levelFriends [randomInt].firstName + " " + levelFriends [randomInt].lastName;
					if(tempName.Length > 11)
						tempName = tempName.Substring(0, 7) + "...";
					
					StartCoroutine (ConverUrlToTexture (levelFriends [randomInt].profilePicUrl, index, levelFriends[randomInt].levelReached,j, tempName));
				}
			}
		}
	}



	private int GetRandomNo(int min, int max)
	{
		int randomInt = Random.Range (min, max);
		if (!textID.Contains (randomInt)) {
			textID.Add (randomInt);
		} else {
			if (textID.Count == max) {
				textID.Clear ();
			}
			randomInt = GetRandomNo (0, max);
		}
		return randomInt;
	}

	private void SetFriendUI()
	{
		for (int i = 0; i < CareerState.levelPlayerList.Length; i++) 
		{
			if(CareerState.levelPlayerList[i]!=null)
			CareerState.levelPlayerList[i].Clear ();
		}
		switch (Global.cityID) {
		case 0:
			for(int i=0; i < FacebookManager.city1Friends.Count; i++)
			{				
				SortPlayerListAccordingToLevelReached(FacebookManager.city1Friends[i].levelReached ,  FacebookManager.city1Friends[i]);
				SetFriendPictures();
			}
			break;
		case 1:
			for (int i=0; i < FacebookManager.city2Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city2Friends[i].levelReached ,  FacebookManager.city2Friends[i]);
				SetFriendPictures();
			}
			break;
		case 2:
			for (int i=0; i < FacebookManager.city3Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city3Friends[i].levelReached ,  FacebookManager.city3Friends[i]);
				SetFriendPictures();
			}
			break;
		case 3:
			for (int i=0; i < FacebookManager.city4Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city4Friends[i].levelReached ,  FacebookManager.city4Friends[i]);
				SetFriendPictures();
			}
			break;
		case 4:
			for (int i=0; i < FacebookManager.city5Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city5Friends[i].levelReached ,  FacebookManager.city5Friends[i]);
				SetFriendPictures();
			}
			break;
		case 5:
			for (int i = 0; i < FacebookManager.city6Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city6Friends[i].levelReached,  FacebookManager.city6Friends[i]);
				SetFriendPictures();
			}
			break;
		case 6:
			for (int i = 0; i < FacebookManager.city7Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city7Friends[i].levelReached,  FacebookManager.city7Friends[i]);
				SetFriendPictures();
			}
			break;
		case 7:
			for (int i = 0; i < FacebookManager.city8Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city8Friends[i].levelReached,  FacebookManager.city8Friends[i]);
				SetFriendPictures();
			}
			break;
		case 8:
			for (int i = 0; i < FacebookManager.city9Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city9Friends[i].levelReached,  FacebookManager.city9Friends[i]);
				SetFriendPictures();
			}
			break;
		case 9:
			for (int i = 0; i < FacebookManager.city10Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city10Friends[i].levelReached ,  FacebookManager.city10Friends[i]);
				SetFriendPictures();
			}
			break;
		case 10:
			for (int i = 0; i < FacebookManager.city11Friends.Count; i++)
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city11Friends[i].levelReached ,  FacebookManager.city11Friends[i]);
				SetFriendPictures();
			}
			break;
		case 11:
			for (int i = 0; i < FacebookManager.city12Friends.Count; i++) 
			{
				SortPlayerListAccordingToLevelReached(FacebookManager.city12Friends[i].levelReached ,  FacebookManager.city12Friends[i]);
				SetFriendPictures();
			}
			break;
		}
	}

	public IEnumerator ConverUrlToTexture(string url, int index, int levelReached, int friendIndexInLevel, string name) // index is for level[Used to retrieve texture and name] , friendIndexInLevel is the which friendIndex in a level it is
	{
		WWW www = new WWW(url);
		yield return www;
		if (friendIndexInLevel == 2) { 
			index = index- 2;
		} 
		else if (friendIndexInLevel == 0) 
		{
			index = index+ 2;
		}

		//Set the lvl UI - profile UI
		fbFriendUI.name[index].text = name;

		//Activate and show profile pic
		fbFriendUI.profilePics[index].transform.parent.gameObject.SetActive (true);

		fbFriendUI.profilePics [index].gameObject.SetActive (true);

		//Set profile pic texture
		fbFriendUI.profilePics [index].texture = www.texture;
		www.Dispose ();
	}

	public void SetItemUnlockUI(int cityID)
	{
		int noOfLevelCompleted = 0;
		int cityStartLevel = Global.cityID * Global.totalLevelsPerCity [Global.cityID];
		for (int i = cityStartLevel; i < cityStartLevel + Global.totalLevelsPerCity [Global.cityID]; i++)   {
			switch (Global.starsAchievedPerLevel [i]) {
			case 3:
			case 2:
			case 1:
				noOfLevelCompleted++;
				break;
			}
		}
		int[] itemUnlockLevels = new int[6];
		switch (cityID) {
		case 0:
			itemUnlockLevels = new int[] { 4,8,11,12,18,22 };
			itemUnlockDetails.itemUnlockImage[0].GetComponent<RectTransform>().localScale = new Vector3(1f, 1.4f, 1f);
			itemUnlockDetails.itemUnlockImage[0].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
			break;
		case 1:
			itemUnlockLevels = new int[] { 5,9,13,15,20,23 };
			break;
		case 2:
			itemUnlockLevels = new int[] { 6,9,16,22,23,25 };
			for (int j=0; j<itemUnlockDetails.itemSpritesName.Length; j++) {
				if (Game.spriteDict [Global.cityID].ContainsKey (itemUnlockDetails.itemSpritesName [j])) {
					if (j == 0){
						itemUnlockDetails.itemUnlockImage [0].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						itemUnlockDetails.itemUnlockImage [0].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
					}
					itemUnlockDetails.itemSprites [j] = Game.spriteDict [Global.cityID] [itemUnlockDetails.itemSpritesName [j]];

				}
			}
			break;
		case 3:
			itemUnlockLevels = new int[] { 4,7,12,18,24,25,29 };
			for (int j=0; j<itemUnlockDetails.itemSpritesName.Length; j++) {
				if (Game.spriteDict [Global.cityID].ContainsKey (itemUnlockDetails.itemSpritesName [j])) {
					if (j == 0){
						itemUnlockDetails.itemUnlockImage [0].GetComponent<RectTransform>().localScale = new Vector3(1f, 1.4f, 1f);
						itemUnlockDetails.itemUnlockImage [0].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
					}
					if (j == 6){
						itemUnlockDetails.itemUnlockImage [6].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						itemUnlockDetails.itemUnlockImage [6].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
					}	
					itemUnlockDetails.itemSprites [j] = Game.spriteDict [Global.cityID] [itemUnlockDetails.itemSpritesName [j]];
				}
			}
			break;
		case 4:
			itemUnlockLevels = new int[] { 4, 7, 11, 16, 21, 37 };
			for (int j=0; j<itemUnlockDetails.itemSpritesName.Length; j++) {
				if (Game.spriteDict [Global.cityID].ContainsKey (itemUnlockDetails.itemSpritesName [j])) {
					if (j == 0){
						itemUnlockDetails.itemUnlockImage [0].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
						itemUnlockDetails.itemUnlockImage[0].GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, -26f);
					}
					itemUnlockDetails.itemSprites [j] = Game.spriteDict [Global.cityID] [itemUnlockDetails.itemSpritesName [j]];
				}
			}
			break;
		case 5:
			itemUnlockLevels = new int[] { 5, 7, 17,26 };
			for (int j=0; j<itemUnlockDetails.itemSpritesName.Length; j++) {
				if (Game.spriteDict [Global.cityID].ContainsKey (itemUnlockDetails.itemSpritesName [j])) {
					itemUnlockDetails.itemSprites [j] = Game.spriteDict [Global.cityID] [itemUnlockDetails.itemSpritesName [j]];
				}
			}
			break;
		case 6:
			itemUnlockLevels = new int[] { 3, 5, 7, 9, 11, 15, 17, 20, 22, 27, 30 };
			for (int j=0; j<itemUnlockDetails.itemSpritesName.Length; j++) {
				if (j == 0){
					itemUnlockDetails.itemUnlockImage [0].transform.localScale = new Vector3(1f, 1f, 1f);
				}
				if (j == 5){
					itemUnlockDetails.itemUnlockImage [5].transform.localScale = new Vector3(1f, 1f, 1f);
				}
				
				itemUnlockDetails.itemUnlockImage [j].sprite = itemUnlockDetails.itemSprites [j];
			}
			break;
		}



		for (int i = 0; i < itemUnlockLevels.Length; i++) {			
			if (noOfLevelCompleted + 1 < itemUnlockLevels [i]) {
				itemUnlockDetails.itemUnlockParent [i].gameObject.SetActive (true);
				itemUnlockDetails.itemUnlockParent [i].SetParent (levelButtons [itemUnlockLevels [i] - 1].transform);
				itemUnlockDetails.itemUnlockParent [i].localPosition = new Vector3 (40, 50, itemUnlockDetails.itemUnlockParent [i].localPosition.z);

				itemUnlockDetails.itemUnlockImage [i].sprite = itemUnlockDetails.itemSprites [i];
				itemUnlockDetails.itemUnlockImage [i].preserveAspect = true;
			} else {
				itemUnlockDetails.itemUnlockParent [i].gameObject.SetActive (false);
			}
		}
		if (cityID == 0){
			Image img = itemUnlockDetails.itemUnlockParent [4].GetComponent<Image> ();
			img.sprite = autoCookerCallOutImg;

			if (Global.IsSpecialItem_2_Unlocked != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 1].gameObject.SetActive (false);
			}
		}
		if (cityID == 1)
		{
			if (Global.ChocolateTruffleUnlocked != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 3].gameObject.SetActive (false);
			}
		}
		if (cityID == 2) {
			Image img = itemUnlockDetails.itemUnlockParent [3].GetComponent<Image> ();
			img.sprite = autoCookerCallOutImg;

			if (Global.ChurrosUnlocked != 0) {
				
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 1].gameObject.SetActive (false);
			}
		}
		if (cityID == 3) {
			if ( Global.DonutUnlocked != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 2].gameObject.SetActive (false);
			}
		}

		if (cityID == 4) {
			if (Global.CookiesUnlocked != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 1].gameObject.SetActive (false);
			}
		}
		if (cityID == 5) {
			if (Global.AsianPuddingUnlocked != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 1].gameObject.SetActive (false);
			}
		}
		if (cityID == 6) {
			if (Global.BBQKeyLimePieUnlock != 0) {
				itemUnlockDetails.itemUnlockParent [itemUnlockLevels.Length - 1].gameObject.SetActive (false);
			}
		}
		SetUnlockImagePosition ();
	}

	void SetUnlockImagePosition()
	{
		for(int i=0; i<=itemUnlockDetails.itemUnlockImageXYPos.Length-1;i++){
			itemUnlockDetails.itemUnlockImage[i].GetComponent<RectTransform> ().localPosition = new Vector2 (itemUnlockDetails.itemUnlockImageXYPos [i].x, itemUnlockDetails.itemUnlockImageXYPos [i].y);
			itemUnlockDetails.itemUnlockImage[i].GetComponent<RectTransform> ().sizeDelta= new Vector2 (itemUnlockDetails.itemUnlockImageHeightWidth[i].x, itemUnlockDetails.itemUnlockImageHeightWidth[i].y);

		}
	}

	void SortPlayerListAccordingToLevelReached(int levelReached, PlayerFbData playerFBData)
	{
		if (levelReached >= 0 && levelReached < 40) {
			if (!CareerState.levelPlayerList [levelReached].Contains (playerFBData))
				CareerState.levelPlayerList [levelReached].Add (playerFBData);
		}
		switch (levelReached) {
		case 0: { if (!CareerState.levelPlayerList [0].Contains (playerFBData)) {
					CareerState.levelPlayerList [0].Add (playerFBData);
				} 				break; 			}
		case 1: { if (!CareerState.levelPlayerList [1].Contains (playerFBData)) {
					CareerState.levelPlayerList [1].Add (playerFBData);
				} 				break; 			}
		case 2: { if (!CareerState.levelPlayerList [2].Contains (playerFBData)) {
					CareerState.levelPlayerList [2].Add (playerFBData);
				} 				break; 			}
		case 3: { if (!CareerState.levelPlayerList [3].Contains (playerFBData)) {
					CareerState.levelPlayerList [3].Add (playerFBData);
				} 				break; 			}
		case 4: { if (!CareerState.levelPlayerList [4].Contains (playerFBData)) {
					CareerState.levelPlayerList [4].Add (playerFBData);
				} 				break; 			}
		case 5: { if (!CareerState.levelPlayerList [5].Contains (playerFBData)) {
					CareerState.levelPlayerList [5].Add (playerFBData);
				} 				break; 			}
		case 6: { if (!CareerState.levelPlayerList [6].Contains (playerFBData)) {
					CareerState.levelPlayerList [6].Add (playerFBData);
				} 				break; 			}
		case 7: { if (!CareerState.levelPlayerList [7].Contains (playerFBData)) {
					CareerState.levelPlayerList [7].Add (playerFBData);
				} 				break; 			}
		case 8: { if (!CareerState.levelPlayerList [8].Contains (playerFBData)) {
					CareerState.levelPlayerList [8].Add (playerFBData);
				} 				break; 			}
		case 9: { if (!CareerState.levelPlayerList [9].Contains (playerFBData)) {
					CareerState.levelPlayerList [9].Add (playerFBData);
				} 				break; 			}
		case 10: { if (!CareerState.levelPlayerList [10].Contains (playerFBData)) {
					 CareerState.levelPlayerList [10].Add (playerFBData);
				 } 				break; 			}
		case 11: { if (!CareerState.levelPlayerList [11].Contains (playerFBData)) {
					 CareerState.levelPlayerList [11].Add (playerFBData);
				 } 				break; 			}
		case 12: { if (!CareerState.levelPlayerList [12].Contains (playerFBData)) {
					 CareerState.levelPlayerList [12].Add (playerFBData);
				 } 				break; 			}
		case 13: { if (!CareerState.levelPlayerList [13].Contains (playerFBData)) {
					 CareerState.levelPlayerList [13].Add (playerFBData);
				 } 				break; 			}
		case 14: { if (!CareerState.levelPlayerList [14].Contains (playerFBData)) {
					 CareerState.levelPlayerList [14].Add (playerFBData);
				 } 				break; 			}
		case 15: { if (!CareerState.levelPlayerList [15].Contains (playerFBData)) {
					 CareerState.levelPlayerList [15].Add (playerFBData);
				 } 				break; 			}
		case 16: { if (!CareerState.levelPlayerList [16].Contains (playerFBData)) {
					 CareerState.levelPlayerList [16].Add (playerFBData);
				 } 				break; 			}
		case 17: { if (!CareerState.levelPlayerList [17].Contains (playerFBData)) {
					 CareerState.levelPlayerList [17].Add (playerFBData);
				 } 				break; 			}
		case 18: { if (!CareerState.levelPlayerList [18].Contains (playerFBData)) {
					 CareerState.levelPlayerList [18].Add (playerFBData);
				 } 				break; 			}
		case 19: { if (!CareerState.levelPlayerList [19].Contains (playerFBData)) {
					 CareerState.levelPlayerList [19].Add (playerFBData);
				 } 				break; 			}
		case 20: { if (!CareerState.levelPlayerList [20].Contains (playerFBData)) {
					 CareerState.levelPlayerList [20].Add (playerFBData);
				 } 				break; 			}
		case 21: { if (!CareerState.levelPlayerList [21].Contains (playerFBData)) {
					 CareerState.levelPlayerList [21].Add (playerFBData);
				 } 				break; 			}
		case 22: { if (!CareerState.levelPlayerList [22].Contains (playerFBData)) {
					 CareerState.levelPlayerList [22].Add (playerFBData);
				 } 				break; 			}
		case 23: { if (!CareerState.levelPlayerList [23].Contains (playerFBData)) {
					 CareerState.levelPlayerList [23].Add (playerFBData);
				 } 				break; 			}
		case 24: { if (!CareerState.levelPlayerList [24].Contains (playerFBData)) {
					 CareerState.levelPlayerList [24].Add (playerFBData);
				 } 				break; 			}
		case 25: { if (!CareerState.levelPlayerList [25].Contains (playerFBData)) {
					 CareerState.levelPlayerList [25].Add (playerFBData);
				 } 				break; 			}
		case 26: { if (!CareerState.levelPlayerList [26].Contains (playerFBData)) {
					 CareerState.levelPlayerList [26].Add (playerFBData);
				 } 				break; 			}
		case 27: { if (!CareerState.levelPlayerList [27].Contains (playerFBData)) {
					 CareerState.levelPlayerList [27].Add (playerFBData);
				 } 				break; 			}
		case 28: { if (!CareerState.levelPlayerList [28].Contains (playerFBData)) {
					 CareerState.levelPlayerList [28].Add (playerFBData);
				 } 				break; 			}
		case 29: { if (!CareerState.levelPlayerList [29].Contains (playerFBData)) {
					 CareerState.levelPlayerList [29].Add (playerFBData);
				 } 				break; 			}
		case 30: { if (!CareerState.levelPlayerList [30].Contains (playerFBData)) {
					 CareerState.levelPlayerList [30].Add (playerFBData);
				 } 				break; 			}
		case 31: { if (!CareerState.levelPlayerList [31].Contains (playerFBData)) {
					 CareerState.levelPlayerList [31].Add (playerFBData);
				 } 				break; 			}
		case 32: { if (!CareerState.levelPlayerList [32].Contains (playerFBData)) {
					 CareerState.levelPlayerList [32].Add (playerFBData);
				 } 				break; 			}
		case 33: { if (!CareerState.levelPlayerList [33].Contains (playerFBData)) {
					 CareerState.levelPlayerList [33].Add (playerFBData);
				 } 				break; 			}
		case 34: { if (!CareerState.levelPlayerList [34].Contains (playerFBData)) {
					 CareerState.levelPlayerList [34].Add (playerFBData);
				 } 				break; 			}
		case 35: { if (!CareerState.levelPlayerList [35].Contains (playerFBData)) {
					 CareerState.levelPlayerList [35].Add (playerFBData);
				 } 				break; 			}
		case 36: { if (!CareerState.levelPlayerList [36].Contains (playerFBData)) {
					 CareerState.levelPlayerList [36].Add (playerFBData);
				 } 				break; 			}
		case 37: { if (!CareerState.levelPlayerList [37].Contains (playerFBData)) {
					 CareerState.levelPlayerList [37].Add (playerFBData);
				 } 				break; 			}
		case 38: { if (!CareerState.levelPlayerList [38].Contains (playerFBData)) {
					 CareerState.levelPlayerList [38].Add (playerFBData);
				 } 				break; 			}
		case 39: { if (!CareerState.levelPlayerList [39].Contains (playerFBData)) {
					 CareerState.levelPlayerList [39].Add (playerFBData);
				 } 				break; 			}
		}
	}

	public void ClaimChallangeReward(){

		try {
		if (Global.isChallangeCompleted [Global.cityIDForEnableChallenge] && !Global.isChallangeRewardClaimed [Global.cityIDForEnableChallenge]) {
			Global.levelGamedata = null;
			//Analytics
			AnalyticsManager.instance.SendAnalyticsEvent(AnalyticsManager.AnalyticsEventName.challenge_completed);
			Global.isChallengeEnabled [Global.cityIDForEnableChallenge] = false;
			Global.isChallangeUnlocked [Global.cityIDForEnableChallenge] = false;
			CitySelectionState.isChallengeForCurrentWeekCompleted = true;
			Global.isChallangeRewardClaimed [Global.cityIDForEnableChallenge] = true;
			GameManager.TC += Global.challengeCoinRewarded [Global.cityIDForEnableChallenge];
			GameManager.TG += Global.challengeGemRewarded [Global.cityIDForEnableChallenge];
				MainMenuState.instance.UpdateTreasury();
				GenerateCollectableCoins.instance.isMenuHUD = true;
				InAppPurchaseScript.instance.isGoldHUDAnim = true;
				GenerateCollectableCoins.instance.GenerateCoins (10, challengeRewardCoinText.transform.position, challengeRewardCoinTarget.position);
				GenerateCollectableCoins.instance.GenerateGolds (10, challengeRewardGemText.transform.position, challengeRewardGemTarget.position);
				
			SoundManager.instance.PlaySFX (SoundState.SFX_REWARD_CLAIM);	

			if(MenuSystem.instance.CurrentStateID == StateID.CitySelectionState){
				CitySelectionState.instance.stats.challangestatScreen.SetActive(false);
				CitySelectionState.instance.cities[Global.cityIDForEnableChallenge].challangeImage.SetActive(false);
				FacebookManager.instance.SetCityFriendsUI ();
				CitySelectionState.instance.cities[Global.cityIDForEnableChallenge].totalLevelsText.transform.parent.transform.gameObject.SetActive(true);
			}
						
			Global.cityIDForEnableChallenge = -1;			
			Global.SaveChallangeTimer ();
			Global.SaveCityDetails();
			Global.SaveChallengeCityDetails();
			Invoke ("DisableChallangeRewardPopup", 1f);

		}
		} catch (System.Exception e) {
			Debug.Log ("Exception:  " + e.Message);
		}
        
    }
	IEnumerator EnableChallengeCompletedParticle(){
		yield return new WaitForSeconds (0.5f);
		if (Global.isChallangeCompleted [Global.cityID] && !Global.isChallangeRewardClaimed [Global.cityID]) {
			challengeCompletedParticle.gameObject.SetActive (true);
			challengeCompletedParticle.Play ();
			playParticleOnce = true;
			yield return new WaitForSeconds (3);
			challengeCompletedParticle.Stop ();
			challengeCompletedParticle.gameObject.SetActive (false);
			EnableChallangeRewardPopup ();
		}
	}
}
