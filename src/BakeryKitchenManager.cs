/*
 * Bakery street kitchen; Awake publishes the component as the static instance.
 */
using UnityEngine;

public class BakeryKitchenManager : KitchenManagerBase
{
	public static BakeryKitchenManager instance;

	void Awake()
	{
		instance = this;
	}
}
