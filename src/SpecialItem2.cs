using UnityEngine;

// The kitchen's special-dish tray: Fill shows every serving again after a refill.
public class SpecialItem2 : MonoBehaviour
{
	public static SpecialItem2 instance;
	public GameObject[] items;

	void Awake()
	{
		instance = this;
	}

	public void Fill()
	{
		foreach (GameObject item in items)
		{
			item.SetActive(true);
		}
	}
}
