/*
 * A serializable holder for one IngredientUpgrade array, so Unity can serialize it.
 */
using System;

[Serializable]
public class IngredientUpgradePerCity
{
    public IngredientUpgrade[] ingredientUpgrade;
}
