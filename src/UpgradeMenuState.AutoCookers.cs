using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public partial class UpgradeMenuState : MenuState {

    public void UnlockAutoCookerForPasta() {
		int purchasePrice = 15;
		int xp = 100;
		if (GameManager.TG < purchasePrice) {
			MainMenuState.instance.DisplayTextPopUp (true, Localization.Get ("notEnoughGems"), true, 0);
			storeOkButton.SetActive (true);
			CitySelectionState.instance.storeID = 1;
			Global.ctaSource = "AutoCooker_";
			SoundManager.instance.PlaySFX (SoundState.SFX_BUTTON_TAP_DISABLE);	
			return;
		}
		GameManager.TG -= purchasePrice;
		MainMenuState.instance.UpdateTreasury ();
		
		Global.isAutoCookerPurchased = true;
		Global.isAutoCookerEnabledForPasta = true;
		timerObject.SetActive(false);
		autoCookerGemCost.SetActive(false);
		
		SetUIForAutoCooker (Global.isAutoCookerEnabledForPasta);

		if (autoCookerPanel.activeSelf) {
			autoCookerPanel.transform.SetAsFirstSibling ();
		}

		Global.totalGemsSpent += purchasePrice;
		CheckAchievement ();

		Global.totalXPEarned += xp;
		PlayerExperience.PX += xp;
		PlayerExperience.CalculatePlayerExperience ();
		SoundManager.instance.PlaySFX (SoundState.SFX_ITEM_PURCHASE_SUCCESS);
		
		if (autoCookerUnlockInfoPopup.activeSelf) {
			timerObjectUnlockInfoPopup.SetActive(false);
			Invoke("DisableAutoCookerUnlockInfoPopup", 0.5f);
			GenerateCollectableCoins.instance.GenerateXP (20, autoCookerUnlockInfoPopupXPObj.position, xpHUDTargetPos.position);
		} else {
			GenerateCollectableCoins.instance.GenerateXP (20, autoCookerXPObj.position, xpHUDTargetPos.position);
		}
		UpdateUpgradeItems ();

		if (Global.isPlayerLevelUp) {
			StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
		}
    }

    public void UnlockAutoCookerForTexMex() {
        int purchasePrice = 30;
        int xp = 200;

        if (GameManager.TG < purchasePrice) {
            MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("notEnoughGems"), true, 0);
            storeOkButton.SetActive(true);
            CitySelectionState.instance.storeID = 1;
            Global.ctaSource = "AutoCookerTexMex_";
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);   
            return;
        }
        GameManager.TG -= purchasePrice;
        MainMenuState.instance.UpdateTreasury();
        
        Global.isAutoCookerPurchasedForMaxicon = true;
        Global.isAutoCookerEnabledForMaxicon = true;
        autoCookerTexMex.timerObjectTexMex.SetActive(false);
        autoCookerTexMex.autoCookerGemCostTexMex.SetActive(false);

        SetUIForAutoCooker(Global.isAutoCookerEnabledForMaxicon);

        if (autoCookerTexMex.autoCookerPanelTexMex.activeSelf) {
            autoCookerTexMex.autoCookerPanelTexMex.transform.SetAsFirstSibling();
        }

        Global.totalGemsSpent += purchasePrice;
        CheckAchievement();

        Global.totalXPEarned += xp;
        PlayerExperience.PX += xp;
        PlayerExperience.CalculatePlayerExperience();
        SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
        
        if (autoCookerTexMex.autoCookerUnlockInfoPopupTexMex.activeSelf) {
            autoCookerTexMex.timerObjectUnlockInfoPopupTexMex.SetActive(false);
            Invoke("DisableAutoCookerUnlockInfoPopupTexMex", 0.5f);
            GenerateCollectableCoins.instance.GenerateXP (20, autoCookerTexMex.autoCookerUnlockInfoPopupXPObjTexMex.position, xpHUDTargetPos.position);
        } else {
            GenerateCollectableCoins.instance.GenerateXP (20, autoCookerTexMex.autoCookerXPObjTexMex.position, xpHUDTargetPos.position);
        }

        UpdateUpgradeItems();

        if (Global.isPlayerLevelUp) {
            StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
        }
    }

    public void UnlockAutoCookerForAsian() {
        int purchasePrice = 30;
        int xp = 200;
        
        if (GameManager.TG < purchasePrice) {
            MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("notEnoughGems"), true, 0);
            storeOkButton.SetActive(true);
            CitySelectionState.instance.storeID = 1;
            Global.ctaSource = "AutoCookerAsian_";
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);   
            return;
        }
        GameManager.TG -= purchasePrice;
        MainMenuState.instance.UpdateTreasury();
        
        Global.isAutoCookerPurchasedForAsian = true;
        Global.isAutoCookerEnabledForAsian = true;
        autoCookerAsian.timerObjectAsian.SetActive(false);
        autoCookerAsian.autoCookerGemCostAsian.SetActive(false);
        
        SetUIForAutoCooker (Global.isAutoCookerEnabledForAsian);
        

        if (autoCookerAsian.autoCookerPanelAsian.activeSelf) {
            autoCookerAsian.autoCookerPanelAsian.transform.SetAsFirstSibling();
        }

        Global.totalGemsSpent += purchasePrice;
        CheckAchievement();

        Global.totalXPEarned += xp;
        PlayerExperience.PX += xp;
        PlayerExperience.CalculatePlayerExperience();
        SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
        
        if (autoCookerAsian.autoCookerUnlockInfoPopupAsian.activeSelf) {
            autoCookerAsian.timerObjectUnlockInfoPopupAsian.SetActive(false);
            Invoke("DisableAutoCookerUnlockInfoPopupAsian", 0.5f);
            GenerateCollectableCoins.instance.GenerateXP (20, autoCookerAsian.autoCookerUnlockInfoPopupXPObjAsian.position, xpHUDTargetPos.position);
        } else {
            GenerateCollectableCoins.instance.GenerateXP (20, autoCookerAsian.autoCookerXPObjAsian.position, xpHUDTargetPos.position);
        }
        
        UpdateUpgradeItems ();
        
        if (Global.isPlayerLevelUp) {
            StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
        }
    }

    public void UnlockAutoOvenForBBQ() {
        int purchasePrice = 15;
        int xp = 125;
        
        if (GameManager.TG < purchasePrice) {
            MainMenuState.instance.DisplayTextPopUp(true, Localization.Get("notEnoughGems"), true, 0);
            storeOkButton.SetActive(true);
            CitySelectionState.instance.storeID = 1;
            Global.ctaSource = "AutoOvenBBQ_";
            SoundManager.instance.PlaySFX(SoundState.SFX_BUTTON_TAP_DISABLE);   
            return;
        }
        GameManager.TG -= purchasePrice;
        MainMenuState.instance.UpdateTreasury();
        
        Global.isAutoOvenPurchasedForBBQ = true;
        Global.isAutoOvenEnabledForBBQ = true;
        autoOvenBBQ.timerObjectBBQ.SetActive(false);
        autoOvenBBQ.autoOvenGemCostBBQ.SetActive(false);
        
        SetUIForAutoCooker (Global.isAutoOvenEnabledForBBQ);
        

        if (autoOvenBBQ.autoOvenPanel.activeSelf) {
            autoOvenBBQ.autoOvenPanel.transform.SetAsFirstSibling();
        }

        Global.totalGemsSpent += purchasePrice;
        CheckAchievement();

        Global.totalXPEarned += xp;
        PlayerExperience.PX += xp;
        PlayerExperience.CalculatePlayerExperience();
        SoundManager.instance.PlaySFX(SoundState.SFX_ITEM_PURCHASE_SUCCESS);
        
        if (autoOvenBBQ.autoOvenUnlockInfoPopupBBQ.activeSelf) {
            autoOvenBBQ.timerObjectUnlockInfoPopupBBQ.SetActive(false);
            Invoke("DisableAutoOvenUnlockInfoPopupBBQ", 0.5f);
            GenerateCollectableCoins.instance.GenerateXP (20, autoOvenBBQ.autoOvenUnlockInfoPopupXPObjBBQ.position, xpHUDTargetPos.position);
        } else {
            GenerateCollectableCoins.instance.GenerateXP (20, autoOvenBBQ.autoOvenXPObjBBQ.position, xpHUDTargetPos.position);
        }
        
        UpdateUpgradeItems ();
        
        if (Global.isPlayerLevelUp) {
            StartCoroutine(MainMenuState.instance.ShowPlayerLevelUp());
        }
    }
	
	private void SaveDate() {
		PlayerPrefs.SetString ("startDateAutoCookerTimer", startDateAutoCookerAvailableForPasta.ToString());
	}

    private void SaveDateTexMex() {
        PlayerPrefs.SetString ("startDateAutoCookerTimerTexMex", startDateAutoCookerAvailableForTexMex.ToString());
    }

    private void SaveDateAsian() {
        PlayerPrefs.SetString ("startDateAutoCookerTimerAsian", startDateAutoCookerAvailableForAsian.ToString());
    }

    private void SaveDateBBQ() {
        PlayerPrefs.SetString ("startDateAutoOvenTimerBBQ", startDateAutoOvenAvailableForBBQ.ToString());
    }
	
	private void LoadDate() {
		string date = PlayerPrefs.GetString ("startDateAutoCookerTimer", string.Empty);
		if (!string.IsNullOrEmpty (date)) {
			startDateAutoCookerAvailableForPasta = Convert.ToDateTime (date);
		}	
	}

    private void LoadDateTexMex() {
        string date = PlayerPrefs.GetString ("startDateAutoCookerTimerTexMex", string.Empty);
        if (!string.IsNullOrEmpty (date)) {
            startDateAutoCookerAvailableForTexMex = Convert.ToDateTime (date);
        }   
    }

    private void LoadDateAsian() {
        print ("LoadDateAsian");
        string date = PlayerPrefs.GetString ("startDateAutoCookerTimerAsian", string.Empty);
        if (!string.IsNullOrEmpty (date)) {
            startDateAutoCookerAvailableForAsian = Convert.ToDateTime (date);
        }   
    }

    private void LoadDateBBQ() {
        string date = PlayerPrefs.GetString ("startDateAutoOvenTimerBBQ", string.Empty);
        if (!string.IsNullOrEmpty (date)) {
            startDateAutoOvenAvailableForBBQ = Convert.ToDateTime (date);
        }   
    }
	
	private void CheckForAutoCookerUnlocked() {
		LoadDate ();
		
		if (!Global.isAutoCookerPurchasedTimerEnd) {
			
			int cityIndex = 0;
			int levelIndex = cityIndex * Global.totalLevelsPerCity[cityIndex];
			int levelCount = 0;
			bool allLevelsArentPlayedYet = false;
			for (int i = levelIndex; i <  levelIndex + Global.totalLevelsPerCity[cityIndex]; i++) {
				switch(Global.starsAchievedPerLevel[i]) {
				case 1:
				case 2:
				case 3:
					levelCount ++;
					break;
				case 0:
					allLevelsArentPlayedYet = true;
					break;
				}
				
				if (allLevelsArentPlayedYet)
					break;
			}
			
			int levelCountForUnlockComparison = 5;
			if (Global.isCheatEnabled) {
				levelCountForUnlockComparison = 5;
			} else {
				#if UNITY_ANDROID
				levelCountForUnlockComparison = 17;
				#else
				levelCountForUnlockComparison = 17;
				#endif
			}
			
			if (levelCount >= levelCountForUnlockComparison) {
				if (!Global.isAutoCookerUnlockedForPasta && !Global.isAutoCookerPurchased) {
					startDateAutoCookerAvailableForPasta = DateTime.Now;
					SaveDate();
					autoCookerUnlockInfoPopup.SetActive(true);
				}	
				
				Global.isAutoCookerUnlockedForPasta = true;
			}
		}
		
		if (Global.isAutoCookerUnlockedForPasta && !Global.isAutoCookerPurchased) {
			double expireInterval = 72;
			endDate = startDateAutoCookerAvailableForPasta.AddHours(expireInterval);
			StartCoroutine(CheckTimer());
		}
	}

    private void CheckForAutoCookerUnlockedTexMex() {
        LoadDateTexMex();   
        
        if (!Global.isAutoCookerPurchasedTimerEndTexMex) {
            
            int cityIndex = 2;
            int levelIndex = cityIndex * Global.totalLevelsPerCity[cityIndex];
            int levelCount = 0;
            bool allLevelsArentPlayedYet = false;
            for (int i = levelIndex; i <  levelIndex + Global.totalLevelsPerCity[cityIndex]; i++) {
                switch(Global.starsAchievedPerLevel[i]) {
                case 1:
                case 2:
                case 3:
                    levelCount ++;
                    break;
                case 0:
                    allLevelsArentPlayedYet = true;
                    break;
                }
                
                if (allLevelsArentPlayedYet)
                    break;
            }
            
            int levelCountForUnlockComparison = 2;
            if (Global.isCheatEnabled) {
                levelCountForUnlockComparison = 2;
            } else {
                #if UNITY_ANDROID
                levelCountForUnlockComparison = 21;
                #else
                levelCountForUnlockComparison = 19;
                #endif
            }
            
            if (levelCount >= levelCountForUnlockComparison) {
                if (!Global.isAutoCookerUnlockedForMaxicon) {
                    startDateAutoCookerAvailableForTexMex = DateTime.Now;
                    SaveDateTexMex();
                    autoCookerTexMex.autoCookerUnlockInfoPopupTexMex.SetActive(true);
                }   
                
                Global.isAutoCookerUnlockedForMaxicon = true;
            }
        }
        
        if (Global.isAutoCookerUnlockedForMaxicon && !Global.isAutoCookerPurchasedForMaxicon) {
            double expireInterval = 72;
            endDateTexMex = startDateAutoCookerAvailableForTexMex.AddHours(expireInterval);
            StartCoroutine(CheckTimerTexMex());
        }
    }

    private void CheckForAutoCookerUnlockedAsian() {
        LoadDateAsian();
        
        if (!Global.isAutoCookerPurchasedTimerEndAsian) {
            
            int cityIndex = 5;
            int levelIndex = cityIndex * Global.totalLevelsPerCity[cityIndex];
            int levelCount = 0;
            bool allLevelsArentPlayedYet = false;
            for (int i = levelIndex; i <  levelIndex + Global.totalLevelsPerCity[cityIndex]; i++) {
                switch(Global.starsAchievedPerLevel[i]) {
                case 1:
                case 2:
                case 3:
                    levelCount ++;
                    break;
                case 0:
                    allLevelsArentPlayedYet = true;
                    break;
                }
                
                if (allLevelsArentPlayedYet)
                    break;
            }
            
            int levelCountForUnlockComparison = 2;
            if (Global.isCheatEnabled) {
                levelCountForUnlockComparison = 2;
            } else {
                #if UNITY_ANDROID
                levelCountForUnlockComparison = 31;
                #else
                levelCountForUnlockComparison = 30;
                #endif
            }
            
            if (levelCount >= levelCountForUnlockComparison) {
                if (!Global.isAutoCookerUnlockedForAsian) {
                    startDateAutoCookerAvailableForAsian = DateTime.Now;
                    SaveDateAsian();
                    autoCookerAsian.autoCookerUnlockInfoPopupAsian.SetActive(true);
                }   
                
                Global.isAutoCookerUnlockedForAsian = true;
            }
        }
        
        if (Global.isAutoCookerUnlockedForAsian && !Global.isAutoCookerPurchasedForAsian) {
            double expireInterval = 72;
            endDateAsian = startDateAutoCookerAvailableForAsian.AddHours(expireInterval);
            StartCoroutine(CheckTimerAsian());
        }
    }

    private void CheckForAutoOvenUnlockedBBQ() {
        LoadDateBBQ();
        
        if (!Global.isAutoOvenPurchasedTimerEndBBQ) {
            
            int cityIndex = 6;
            int levelIndex = cityIndex * Global.totalLevelsPerCity[cityIndex];
            int levelCount = 0;
            bool allLevelsArentPlayedYet = false;
            for (int i = levelIndex; i <  levelIndex + Global.totalLevelsPerCity[cityIndex]; i++) {
                switch(Global.starsAchievedPerLevel[i]) {
                case 1:
                case 2:
                case 3:
                    levelCount ++;
                    break;
                case 0:
                    allLevelsArentPlayedYet = true;
                    break;
                }
                
                if (allLevelsArentPlayedYet)
                    break;
            }
            
            int levelCountForUnlockComparison = 2;
            if (Global.isCheatEnabled) {
                levelCountForUnlockComparison = 2;
            } else {
                #if UNITY_ANDROID
                levelCountForUnlockComparison = 29;
                #else
                levelCountForUnlockComparison = 29;
                #endif
            }
            
            if (levelCount >= levelCountForUnlockComparison) {
                if (!Global.isAutoOvenUnlockedForBBQ) {
                    startDateAutoOvenAvailableForBBQ = DateTime.Now;
                    SaveDateBBQ();
                    autoOvenBBQ.autoOvenUnlockInfoPopupBBQ.SetActive(true);
                }   
                
                Global.isAutoOvenUnlockedForBBQ = true;
            }
        }
        
        if (Global.isAutoOvenUnlockedForBBQ && !Global.isAutoOvenPurchasedForBBQ) {
            double expireInterval = 72;
            endDateBBQ = startDateAutoOvenAvailableForBBQ.AddHours(expireInterval);
            StartCoroutine(CheckTimerBBQ());
        }
    }
	
	
	public void DisableAutoCookerUnlockInfoPopup() {
		autoCookerUnlockInfoPopup.SetActive (false);
	}

    public void DisableAutoCookerUnlockInfoPopupTexMex() {
        autoCookerTexMex.autoCookerUnlockInfoPopupTexMex.SetActive (false);
    }

    public void DisableAutoCookerUnlockInfoPopupAsian() {
        autoCookerAsian.autoCookerUnlockInfoPopupAsian.SetActive (false);
    }

    public  IEnumerator CheckTimer() {
		while( Global.isAutoCookerUnlockedForPasta && !Global.isAutoCookerPurchased) {
			yield return new WaitForSeconds(0.2f);
			
			var remaingTime = endDate - System.DateTime.Now;
			
			int hour = remaingTime.Hours + remaingTime.Days*24;
			int min = remaingTime.Minutes;
			int sec = remaingTime.Seconds;		
			string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
			autoCookerTimerLable.text = timeRemaining;
			autoCookerUnlockInfoPopupTimerLable.text = timeRemaining;
			
			if (hour <= 0 && min <= 0 && sec <= 0) {
				Global.isAutoCookerUnlockedForPasta = false;
				Global.isAutoCookerPurchasedTimerEnd = true;
				SetUIForAutoCooker (Global.isAutoCookerUnlockedForPasta);
				UpdateApplianceUI ();
			}
		}
	}

    public void DisableAutoOvenUnlockInfoPopupBBQ() {
        autoOvenBBQ.autoOvenUnlockInfoPopupBBQ.SetActive (false);
    }
	
	public  IEnumerator CheckTimerTexMex() {
		while( Global.isAutoCookerUnlockedForMaxicon && !Global.isAutoCookerPurchasedForMaxicon) {
			yield return new WaitForSeconds(0.2f);
			
			var remaingTime = endDateTexMex - System.DateTime.Now;
			
			int hour = remaingTime.Hours + remaingTime.Days*24;
			int min = remaingTime.Minutes;
			int sec = remaingTime.Seconds;
			
			string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
			autoCookerTexMex.autoCookerTimerLableTexMex.text = timeRemaining;
			autoCookerTexMex.autoCookerUnlockInfoPopupTimerLableTexMex.text = timeRemaining;

			if (hour <= 0 && min <= 0 && sec <= 0) {
				Global.isAutoCookerUnlockedForMaxicon = false;
				Global.isAutoCookerPurchasedTimerEndTexMex= true;
				SetUIForAutoCooker (Global.isAutoCookerUnlockedForMaxicon);
				UpdateApplianceUI ();
			}
		}
	}

	private IEnumerator CheckTimerAsian() {
		while( Global.isAutoCookerUnlockedForAsian && !Global.isAutoCookerPurchasedForAsian) {
			yield return new WaitForSeconds(0.2f);
			
			var remaingTime = endDateAsian - System.DateTime.Now;
			
			int hour = remaingTime.Hours + remaingTime.Days*24;
			int min = remaingTime.Minutes;
			int sec = remaingTime.Seconds;
			
			string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
			autoCookerAsian.autoCookerTimerLableAsian.text = timeRemaining;
			autoCookerAsian.autoCookerUnlockInfoPopupTimerLableAsian.text = timeRemaining;
			
			if (hour <= 0 && min <= 0 && sec <= 0) {
				Global.isAutoCookerUnlockedForAsian = false;
				Global.isAutoCookerPurchasedTimerEndAsian = true;
				SetUIForAutoCooker (Global.isAutoCookerUnlockedForAsian);
				UpdateApplianceUI ();
			}
		}
	}

	private IEnumerator CheckTimerBBQ() {
		while( Global.isAutoOvenUnlockedForBBQ && !Global.isAutoOvenPurchasedForBBQ) {
			yield return new WaitForSeconds(0.2f);
			
			var remaingTime = endDateBBQ - System.DateTime.Now;
			
			int hour = remaingTime.Hours + remaingTime.Days*24;
			int min = remaingTime.Minutes;
			int sec = remaingTime.Seconds;
			
			string timeRemaining = string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
			autoOvenBBQ.autoOvenTimerLableBBQ.text = timeRemaining;
			autoOvenBBQ.autoOvenUnlockInfoPopupTimerLableBBQ.text = timeRemaining;
			
			if (hour <= 0 && min <= 0 && sec <= 0) {
				Global.isAutoOvenUnlockedForBBQ = false;
				Global.isAutoOvenPurchasedTimerEndBBQ = true;
				SetUIForAutoCooker (Global.isAutoOvenUnlockedForBBQ);
				UpdateApplianceUI ();
			}
		}
	}
	
	
	static int availableKitchenItems = 0;
}
