/*
 * Customer handler; Awake publishes it as the static instance.
 */
using UnityEngine;

public class CustomerHandler : MonoBehaviour
{
	public static CustomerHandler instance;
	public float startTime;

	void Awake()
	{
		instance = this;
	}
}
