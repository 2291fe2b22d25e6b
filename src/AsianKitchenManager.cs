/*
 * Asian street kitchen; Awake publishes the component as the static instance.
 */
using UnityEngine;

public class AsianKitchenManager : KitchenManagerBase
{
	public static AsianKitchenManager instance;

	void Awake()
	{
		instance = this;
	}
}
