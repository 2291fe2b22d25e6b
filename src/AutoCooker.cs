/*
 * Four serializable classes group scene references for automatic cooking stations: three
 * per-restaurant sets of panels, buttons, timer labels, transforms and gem-cost objects, plus one
 * pairing of a UI image with a sprite name. They hold no logic. Their public fields can be filled
 * in the Unity Inspector wherever a component declares one of these classes as a field. Each
 * reference stays null until it is assigned there or by code.
 */
using System;
using UnityEngine;

// AUTO COOKER 1: TEXAN + MEXICAN RESTAURANT
[System.Serializable]
public class AutoCookerTexMex
{
    public GameObject autoCookerPanelTexMex;
    public GameObject autoCookerUnlockButtonTexMex;
    public GameObject autoCookerToggleButtonTexMex;
    public GameObject autoCookerOnButtonTexMex;
    public GameObject autoCookerOffButtonTexMex;

    /// <summary>
    /// The Tex-Mex cooker holds one panel per dish, three in all, while the BBQ oven below holds a
    /// single dish panel.
    /// </summary>
    public GameObject quesadillaPanPanel;
    public GameObject chickenSteakPanPanel;
    public GameObject chimichangaPanPanel;

    public GameObject autoCookerUnlockInfoPopupTexMex;

    /// <summary>
    /// Each station keeps its timer text twice, once for its main panel and once for its unlock
    /// info popup; the XP transforms and timer objects that follow use the same pairing.
    /// </summary>
    public UnityEngine.UI.Text autoCookerTimerLableTexMex;
    public UnityEngine.UI.Text autoCookerUnlockInfoPopupTimerLableTexMex;

    public Transform autoCookerXPObjTexMex;
    public Transform autoCookerUnlockInfoPopupXPObjTexMex;

    public GameObject timerObjectTexMex;
    public GameObject timerObjectUnlockInfoPopupTexMex;

    public GameObject autoCookerGemCostTexMex;
}






// AUTO COOKER 2: ASIAN CAFE
[System.Serializable]
public class AutoCookerAsianCafe
{
    public GameObject autoCookerPanelAsian;
    public GameObject autoCookerUnlockButtonAsian;
    public GameObject autoCookerToggleButtonAsian;
    public GameObject autoCookerOnButtonAsian;
    public GameObject autoCookerOffButtonAsian;

    public GameObject tofuPanPanel;
    public GameObject fishPanPanel;
    public GameObject steakPanPanel;

    public GameObject autoCookerUnlockInfoPopupAsian;

    public UnityEngine.UI.Text autoCookerTimerLableAsian;
    public UnityEngine.UI.Text autoCookerUnlockInfoPopupTimerLableAsian;

    public Transform autoCookerXPObjAsian;
    public Transform autoCookerUnlockInfoPopupXPObjAsian;

    public GameObject timerObjectAsian;
    public GameObject timerObjectUnlockInfoPopupAsian;

    public GameObject autoCookerGemCostAsian;
}





// AUTO OVEN 1: BBQ RESTAURANT
[System.Serializable]
public class AutoOvenBBQ
{
    /// <summary>
    /// Unlike the other station fields, this panel name has no restaurant suffix.
    /// </summary>
    public GameObject autoOvenPanel;
    public GameObject autoOvenUnlockButtonBBQ;
    public GameObject autoOvenToggleButtonBBQ;
    public GameObject autoOvenOnButtonBBQ;
    public GameObject autoOvenOffButtonBBQ;

    public GameObject macNCheeseOvenPanel;

    public GameObject autoOvenUnlockInfoPopupBBQ;

    public UnityEngine.UI.Text autoOvenTimerLableBBQ;
    public UnityEngine.UI.Text autoOvenUnlockInfoPopupTimerLableBBQ;

    public Transform autoOvenXPObjBBQ;
    public Transform autoOvenUnlockInfoPopupXPObjBBQ;

    public GameObject timerObjectBBQ;
    public GameObject timerObjectUnlockInfoPopupBBQ;

    public GameObject autoOvenGemCostBBQ;
}




// AUTO COOKER ASSET BUNDLING
[System.Serializable]
public class AutoCookerForAssetBundle
{
    /// <summary>
    /// Only the Image component and a sprite name are stored here; nothing in this class loads or
    /// assigns the sprite.
    /// </summary>
    public UnityEngine.UI.Image autoCookerUI_Image;
    public string autoCookerSpriteName;
}
