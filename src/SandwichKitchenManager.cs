/*
 * Kitchen manager whose Awake stores itself as the static instance for global access.
 */
using UnityEngine;

public class SandwichKitchenManager : KitchenManagerBase
{
	public static SandwichKitchenManager instance;

	void Awake()
	{
		instance = this;
	}
}
