/*
 * Kitchen manager that stores its last awakened instance statically, plus a refill object
 * reference.
 */
using UnityEngine;

public class PizzaKitchenManager : KitchenManagerBase
{
	public static PizzaKitchenManager instance;
	public GameObject refillSpecialItem2;

	void Awake()
	{
		instance = this;
	}
}
