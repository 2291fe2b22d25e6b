/*
 * Serializable per-street list of exterior upgrades, held as an InteriorUpgrade array.
 */
using System;

[Serializable]
public class ExteriorUpgradePerCity
{
    public InteriorUpgrade[] interiorUpgrade;
}
