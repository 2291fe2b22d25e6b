using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The downloadable art of the streets: a street's asset bundle loads in the background and its
// sprites go into spriteDict[street] by name (the engine stand-in's bundles hold no sprites, so the
// screens keep their own). The statistics panel of streets 2..5 waits for myBundle[street].
public class Game : MonoBehaviour
{
	public static Game instance;
	public static AssetBundle[] myBundle = new AssetBundle[12];
	public static Dictionary<string, Sprite>[] spriteDict = CreateSpriteDicts();
	static bool[] isLoading = new bool[12];

	static Dictionary<string, Sprite>[] CreateSpriteDicts()
	{
		Dictionary<string, Sprite>[] dicts = new Dictionary<string, Sprite>[12];
		for (int i = 0; i < dicts.Length; i++) {
			dicts[i] = new Dictionary<string, Sprite>();
		}
		return dicts;
	}

	void Awake()
	{
		instance = this;
	}

	public void StartLoadingBundle(int cityID)
	{
		StartCoroutine(LoadCityImages(cityID));
	}

	public IEnumerator LoadCityImages(int cityID)
	{
		if (myBundle[cityID] != null) {
			yield break;
		}
		isLoading[cityID] = true;
		yield return null;
		if (isLoading[cityID] && myBundle[cityID] == null) {
			myBundle[cityID] = AssetBundle.LoadFromFile("city" + (cityID + 1));
			foreach (Sprite sprite in myBundle[cityID].LoadAllAssets<Sprite>()) {
				spriteDict[cityID][sprite.name] = sprite;
			}
		}
		isLoading[cityID] = false;
	}

	public void StopLoadingBundle(int cityID)
	{
		isLoading[cityID] = false;
	}
}
