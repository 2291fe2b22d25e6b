/*
 * Kitchen manager that stores its last awakened instance statically, plus a churros-tray collider.
 */
using UnityEngine;

public class MaxiconKitchenManager : KitchenManagerBase
{
	public static MaxiconKitchenManager instance;
	public Collider2D churrosTray;

	void Awake()
	{
		instance = this;
	}
}
