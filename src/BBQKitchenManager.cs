/*
 * BBQ street kitchen; Awake publishes the component as the static instance.
 */
using UnityEngine;

public class BBQKitchenManager : KitchenManagerBase
{
	public static BBQKitchenManager instance;

	void Awake()
	{
		instance = this;
	}
}
