using UnityEngine;

// The loading text on the cloud transition; isBackPressedForLoading is set by the level map's back/buttons.
public class CloudLoadingTextScript : MonoBehaviour
{
	public static bool isBackPressedForLoading;
}
