using System;
using UnityEngine.UI;

// The friends' name labels and photos on a map.
[Serializable]
public class FbFriendUI
{
	public Text[] name;
	public RawImage[] profilePics;
}
