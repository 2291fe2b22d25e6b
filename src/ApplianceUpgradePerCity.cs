/*
 * Serializable wrapper for one street's array of appliance upgrades.
 */
using System;

[Serializable]
public class ApplianceUpgradePerCity
{
    public ApplianceUpgrade[] applianceUpgrade;
}
