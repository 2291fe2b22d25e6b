using System;
using UnityEngine;

// The two ingredient pictures of a street's statistics panel.
[Serializable]
public class StatScreenIngredientImage
{
	public Sprite ingredient1, ingredient2;
}
