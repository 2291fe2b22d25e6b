/*
 * Exposes the most recently awakened KitchenManager through the static instance field.
 */
using UnityEngine;

public class KitchenManager : KitchenManagerBase
{
	public static KitchenManager instance;
	public GameObject refillSpecialItem2;

	void Awake()
	{
		instance = this;
	}
}
