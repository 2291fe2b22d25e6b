using UnityEngine;
using UnityEngine.UI;

// The device toast: toastPopup (with toastText) shows the message for 3.5 s (long) or 2 s (short).
public class AndroidNative : MonoBehaviour
{
	public static AndroidNative instance;
	public GameObject toastPopup;
	public Text toastText;

	void Awake()
	{
		instance = this;
	}

	public void ShowToast(string message, bool isLong)
	{
		toastText.text = message;
		toastPopup.SetActive(true);
		CancelInvoke("CancelToast");
		Invoke("CancelToast", isLong ? 3.5f : 2f);
	}

	public void CancelToast()
	{
		toastText.text = string.Empty;
		toastPopup.SetActive(false);
	}
}
