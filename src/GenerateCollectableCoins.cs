using UnityEngine;

// The fly-to-HUD effect of coins, gems and XP. The callers have already added the amounts, so the
// effect only shows them; isMenuHUD asks for the menu HUD as target, for one effect.
public class GenerateCollectableCoins : MonoBehaviour
{
	public static GenerateCollectableCoins instance;
	public bool isMenuHUD;

	void Awake()
	{
		instance = this;
	}

	public void GenerateCoins(int count, Vector3 from, Vector3 to)
	{
		Fly(count + " coins", from, to);
	}

	public void GenerateGolds(int count, Vector3 from, Vector3 to)
	{
		Fly(count + " gems", from, to);
	}

	public void GenerateXP(int amount, Vector3 from, Vector3 to)
	{
		Fly("+" + amount + " XP", from, to);
	}

	void Fly(string what, Vector3 from, Vector3 to)
	{
		Debug.Log(what + " fly from " + from + " to " + to + (isMenuHUD ? " (menu HUD)" : string.Empty));
	}
}
