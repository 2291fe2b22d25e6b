/*
 * Serializable wrapper holding one street's array of dish upgrade records.
 */
using System;

[Serializable]
public class ProductUpgradePerCity
{
    public ProductUpgrade[] productUpgrade;
}
