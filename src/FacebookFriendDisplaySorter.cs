using UnityEngine;

// Sorted display of the Facebook friends of one street; ReSet puts the display back to normal.
public class FacebookFriendDisplaySorter : MonoBehaviour
{
	public static FacebookFriendDisplaySorter instance;
	public bool isSort;
	public int currentIndex;

	void Awake()
	{
		instance = this;
	}

	public void ReSet(int index)
	{
		currentIndex = index;
		isSort = false;
	}
}
