/*
 * Builds every street's upgrade tables once in the static constructor, using fixed name lists,
 * unlock levels and a price formula scaled by street, then loads saved levels. Dish, appliance and
 * ingredient levels live in flat arrays that Load and Save move through PlayerPrefs as comma
 * lists. The UpdateUpgradeLevel methods copy these arrays into the tables, so a purchase must
 * change the array first. Exterior items keep their state in the table itself and are saved by
 * SaveObject. The Calculate methods turn the selected street's levels into 0-to-1 fractions.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Upgrade tables of the 12 street slots (0..6 played) and their saved levels. Cost arrays: [0] early-unlock gems, [k] price of level k.
public static class UpgradeManager
{
    /// <summary>
    /// The constructor fills all 12 slots; slots 7 to 11 reuse street 6's dish names.
    /// </summary>
    public static ProductUpgradePerCity[] productUpgradePerCity = new ProductUpgradePerCity[12];
    public static ApplianceUpgradePerCity[] applianceUpgradePerCity = new ApplianceUpgradePerCity[12];
    public static IngredientUpgradePerCity[] ingredientUpgardePerCity = new IngredientUpgradePerCity[12];
    public static ExteriorUpgradePerCity[] exteriorUpgradePerCity = new ExteriorUpgradePerCity[12];

    // Street 0 keeps its levels in the 1-D arrays, street c in row c-1 of the 2-D ones.
    public static int[] productUpgradeLevel = new int[6];
    /// <summary>
    /// Street 0's arrays match its item counts (6 dishes, 7 appliances, 9 ingredients). The 2-D
    /// rows cover streets 1 to 11, and their 10 columns exceed every count; the extra columns stay
    /// unused but are saved.
    /// </summary>
    public static int[] applianceUpgradeLevel = new int[7];
    public static int[] ingredientUpgradeLevel = new int[9];
    public static int[,] newCitiesProductUpgradeLevel = new int[11, 10];
    public static int[,] newCitiesApplianceUpgradeLevel = new int[11, 10];
    public static int[,] newCitiesIngredientUpgradeLevel = new int[11, 10];

    public static PlayerXP playerXP = new PlayerXP();
    /// <summary>
    /// Set by CalculateUpgradeAffected to 5 per Decoration level, so level 2 gives 10.
    /// </summary>
    public static int extraTipAmount;

    // Special-dish refill prices in gems, by dish level, and stock when full.
    public static int[] refillCostSI2 = { 2, 3, 4, 5 };
    /// <summary>
    /// Indexed by the dish's upgradeLevel from 0 to 3, so each array needs four entries; PayRefill
    /// reads them.
    /// </summary>
    public static int[] refillCostChoclateTruffle = { 3, 4, 5, 6 };
    public static int[] refillCostChurros = { 3, 4, 5, 6 };
    public static int[] refillCostDonuts = { 4, 5, 6, 7 };
    public static int[] refillCostCookies = { 4, 5, 6, 7 };
    public static int[] refillCostAsianPudding = { 5, 6, 7, 8 };
    public static int[] refillCostBBQ_KeyLime = { 5, 6, 7, 8 };
    /// <summary>
    /// Refills set the count straight to these maxima.
    /// </summary>
    public static int maxSI2 = 5;
    public static int maxCountChoclateTruffle = 5;
    public static int maxCountChurros = 5;
    public static int maxCountDonuts = 5;
    public static int maxCountCookies = 8;
    public static int maxCountPudding = 5;
    public static int maxCountKeyLime = 5;

    /// <summary>
    /// Fractions from 0 to 1 for Global.cityID, rewritten by the two Calculate methods.
    /// </summary>
    public static float currentFoodUpgradeProgress;
    public static float currentPriceIncreasedProgress;
    public static float currentTimeDecreasedProgress;
    public static float interiorCurrentUpgradeProgress;
    public static float currentWaitTimeProgress;
    public static float currentExtraCustomerProgress;
    public static float currentTipTimeProgress;
    public static float currentTipAmountProgress;

    /// <summary>
    /// Prices returns maxLevel+1 entries, so index level+1 stays valid while level is below 3.
    /// </summary>
    const int maxLevel = 3;
    static string[] ingredientNames = { "Flour", "Tomato", "Cheese", "Oil", "Herbs", "Sugar", "Butter", "Spices", "Sauce" };
    static string[] applianceNames = { "Stove", "Pan", "Oven", "Fridge", "Drink Machine", "Grill", "Counter" };
    static string[] exteriorNames = { "Seating", "Signboard", "Music", "Decoration" };
    static string[][] dishNames = {
        new[] { "Spaghetti", "Lemon Tea", "Bruschetta", "Peach Tea", "Tiramisu", "Cheese Cake" },
        new[] { "Margherita", "Cola", "Chocolate Truffle", "Pepperoni", "Garlic Bread", "Lemonade" },
        new[] { "Quesadilla", "Chicken Steak", "Churros", "Chimichanga", "Nachos", "Horchata" },
        new[] { "Croissant", "Coffee", "Donuts", "Muffin", "Bagel", "Hot Chocolate" },
        new[] { "Club Sandwich", "Orange Juice", "Cookies", "Sub", "Wrap", "Milkshake" },
        new[] { "Tofu", "Fish", "AsianPudding", "Steak", "Noodles", "Green Tea" },
        new[] { "Key Lime Pie", "Mac N Cheese", "Ribs", "Burger", "Corn", "Iced Tea" } };
    /// <summary>
    /// Unlock levels line up with the name lists by position; the shop compares them with the
    /// street's latest unlocked level.
    /// </summary>
    static int[] ingredientUnlock = { 1, 1, 2, 4, 6, 9, 12, 16, 20 };
    static int[] productUnlock = { 1, 2, 4, 7, 10, 14 };
    static int[] applianceUnlock = { 1, 1, 1, 3, 6, 10, 15 };

    /// <summary>
    /// Runs once, before the first use of any member; the defaults in PlayerExperience read
    /// playerXP, which triggers it.
    /// </summary>
    static UpgradeManager()
    {
        playerXP.target = new int[50];
        for (int i = 0; i < playerXP.target.Length; i++)
        {
            // Cumulative XP targets: 100, 300, 600, 1000, and so on up to 127500 for the 50th.
            playerXP.target[i] = 50 * (i + 1) * (i + 2);
        }
        for (int c = 0; c < 12; c++)
        {
            // Prices grow with the street: street 0 ingredients cost {0, 100, 300, 600}, and
            // street 3 ingredients cost {0, 400, 1200, 2400}.
            int scale = c + 1;
            ingredientUpgardePerCity[c] = new IngredientUpgradePerCity { ingredientUpgrade = new IngredientUpgrade[ingredientNames.Length] };
            for (int j = 0; j < ingredientNames.Length; j++)
            {
                // Ingredients cost no gems at any level.
                ingredientUpgardePerCity[c].ingredientUpgrade[j] = new IngredientUpgrade { ingredientName = ingredientNames[j], maxUpgradeLevel = maxLevel, unlockLevel = ingredientUnlock[j],
                    upgradeCostCoins = Prices(100 * scale), upgradeCostGolds = new int[maxLevel + 1], xpRewarded = Prices(10 * scale) };
            }
            productUpgradePerCity[c] = new ProductUpgradePerCity { productUpgrade = new ProductUpgrade[6] };
            for (int j = 0; j < 6; j++)
            {
                // The street's special dish: Tiramisu and Cheese Cake on street 0, slot 0 on street 6, slot 2 elsewhere.
                bool special = c == 0 ? j >= 4 : c == 6 ? j == 0 : j == 2;
                // A special dish unlocks at level 8, or at 12 for slot 5. Entry 0 of its gem array
                // holds a 20-gem early unlock, and its later gem prices stay 0.
                productUpgradePerCity[c].productUpgrade[j] = new ProductUpgrade { productName = dishNames[System.Math.Min(c, 6)][j], productID = j, maxUpgradeLevel = maxLevel,
                    unlockLevel = special ? (j == 5 ? 12 : 8) : productUnlock[j], upgradeCostCoins = Prices(150 * scale),
                    upgradeCostGolds = new int[] { special ? 20 : 0, 0, 0, 0 }, xpRewarded = Prices(15 * scale) };
            }
            applianceUpgradePerCity[c] = new ApplianceUpgradePerCity { applianceUpgrade = new ApplianceUpgrade[applianceNames.Length] };
            for (int j = 0; j < applianceNames.Length; j++)
            {
                // Appliances and exterior upgrades have a gem price only at level 3: 5 gems and 10
                // gems respectively.
                applianceUpgradePerCity[c].applianceUpgrade[j] = new ApplianceUpgrade { applianceName = applianceNames[j], maxUpgradeLevel = maxLevel, unlockLevel = applianceUnlock[j],
                    upgradeCostCoins = Prices(100 * scale), upgradeCostGolds = new int[] { 0, 0, 0, 5 }, xpRewarded = Prices(15 * scale) };
            }
            exteriorUpgradePerCity[c] = new ExteriorUpgradePerCity { interiorUpgrade = new InteriorUpgrade[exteriorNames.Length] };
            for (int j = 0; j < exteriorNames.Length; j++)
            {
                // Exterior upgrades get no unlockLevel and cost 500 coins per scale step at level
                // 1; their timers start empty.
                exteriorUpgradePerCity[c].interiorUpgrade[j] = new InteriorUpgrade { name = exteriorNames[j], maxUpgradeLevel = maxLevel,
                    upgradeCostCoins = Prices(500 * scale), upgradeCostGolds = new int[] { 0, 0, 0, 10 }, startDate = string.Empty, timeRemaining = string.Empty };
            }
        }
        // Must run last, because it writes into the exterior tables and copies levels into the
        // tables built above.
        LoadUpgradeLevel();
    }

    // {0, p, 3p, 6p}: nothing at [0], then a rising price per level.
    static int[] Prices(int p)
    {
        // With p = 150, a dish costs 150, 450 and 900 coins for levels 1 to 3.
        return new int[] { 0, p, 3 * p, 6 * p };
    }

    public static void LoadUpgradeLevel()
    {
        // Covers streets 0 to Global.totalCitiesImplemented, which must stay below 12 to index the
        // tables.
        for (int c = 0; c <= Global.totalCitiesImplemented; c++)
        {
            Split("ProductUpgradeLevel" + c, productUpgradeLevel, newCitiesProductUpgradeLevel, c);
            Split("ApplianceUpgradeLevel" + c, applianceUpgradeLevel, newCitiesApplianceUpgradeLevel, c);
            Split("IngredientUpgradeLevel" + c, ingredientUpgradeLevel, newCitiesIngredientUpgradeLevel, c);
            // Items are separated by ';' and fields by '|', in the same layout SaveObject writes.
            string[] items = PlayerPrefs.GetString("ExteriorUpgrade" + c, string.Empty).Split(';');
            for (int j = 0; j < exteriorUpgradePerCity[c].interiorUpgrade.Length; j++)
            {
                string[] v = (j < items.Length ? items[j] : string.Empty).Split('|');
                // A missing key yields one empty item, and any item with fewer than five fields
                // falls back to level 0, no progress, not started and empty dates.
                if (v.Length < 5)
                {
                    v = new string[] { "0", "0", "0", string.Empty, string.Empty };
                }
                InteriorUpgrade u = exteriorUpgradePerCity[c].interiorUpgrade[j];
                u.upgradeLevel = int.Parse(v[0]);
                // Invariant culture matches SaveObject, so the decimal separator does not depend
                // on the device locale.
                u.timeProgress = float.Parse(v[1], CultureInfo.InvariantCulture);
                u.isUpgradeStarted = v[2] == "1";
                u.startDate = v[3];
                u.timeRemaining = v[4];
            }
        }
        UpdateUpgradeLevelProduct();
        UpdateUpgradeLevelAppliance();
        UpdateUpgradeLevelIngredients();
    }

    static void Split(string key, int[] street0, int[,] streets, int c)
    {
        // A missing or short list reads as zeros: "2,1" for street 3 gives row 2 = {2, 1, 0, ...}.
        // Non-empty entries must be integers.
        string[] v = PlayerPrefs.GetString(key, string.Empty).Split(',');
        for (int j = 0; j < streets.GetLength(1); j++)
        {
            int level = j < v.Length && v[j] != string.Empty ? int.Parse(v[j]) : 0;
            // Street c > 0 fills row c-1; street 0 keeps only as many columns as its 1-D array
            // holds.
            if (c > 0)
            {
                streets[c - 1, j] = level;
            }
            else if (j < street0.Length)
            {
                street0[j] = level;
            }
        }
    }

    static string Join(int[] street0, int[,] streets, int c)
    {
        // Always writes 10 values, padding street 0 with zeros: levels {1,0,2,0,0,0} become
        // "1,0,2,0,0,0,0,0,0,0", which Split reads back unchanged.
        string[] v = new string[streets.GetLength(1)];
        for (int j = 0; j < v.Length; j++)
        {
            v[j] = (c > 0 ? streets[c - 1, j] : j < street0.Length ? street0[j] : 0).ToString();
        }
        return string.Join(",", v);
    }

    static int Level(int[] street0, int[,] streets, int c, int j)
    {
        // For street 0, j must fall within the 1-D array; this holds for the built tables because
        // their item counts match the array sizes.
        return c > 0 ? streets[c - 1, j] : street0[j];
    }

    /// <summary>
    /// Saves only dish, appliance and ingredient levels; exterior state goes through SaveObject.
    /// </summary>
    public static void SaveUpgradeLevel()
    {
        for (int c = 0; c <= Global.totalCitiesImplemented; c++)
        {
            PlayerPrefs.SetString("ProductUpgradeLevel" + c, Join(productUpgradeLevel, newCitiesProductUpgradeLevel, c));
            PlayerPrefs.SetString("ApplianceUpgradeLevel" + c, Join(applianceUpgradeLevel, newCitiesApplianceUpgradeLevel, c));
            PlayerPrefs.SetString("IngredientUpgradeLevel" + c, Join(ingredientUpgradeLevel, newCitiesIngredientUpgradeLevel, c));
        }
    }

    // Saves the exterior upgrades: level|timeProgress|started|startDate|timeRemaining, one item after another.
    public static void SaveObject()
    {
        for (int c = 0; c <= Global.totalCitiesImplemented; c++)
        {
            List<string> items = new List<string>();
            foreach (InteriorUpgrade u in exteriorUpgradePerCity[c].interiorUpgrade)
            {
                // Invariant culture keeps '.' as the decimal separator for LoadUpgradeLevel.
                // startDate and timeRemaining must contain no '|' or ';', or the fields shift on
                // load.
                items.Add(u.upgradeLevel + "|" + u.timeProgress.ToString(CultureInfo.InvariantCulture) + "|" + (u.isUpgradeStarted ? 1 : 0) + "|" + u.startDate + "|" + u.timeRemaining);
            }
            PlayerPrefs.SetString("ExteriorUpgrade" + c, string.Join(";", items));
        }
    }

    public static void UpdateUpgradeLevelProduct()
    {
        for (int c = 0; c < productUpgradePerCity.Length; c++)
        {
            // Loops over all 12 slots, so streets that were never loaded still get level 0 from
            // the arrays.
            for (int j = 0; j < productUpgradePerCity[c].productUpgrade.Length; j++)
            {
                productUpgradePerCity[c].productUpgrade[j].upgradeLevel = Level(productUpgradeLevel, newCitiesProductUpgradeLevel, c, j);
            }
        }
    }

    public static void UpdateUpgradeLevelAppliance()
    {
        for (int c = 0; c < applianceUpgradePerCity.Length; c++)
        {
            for (int j = 0; j < applianceUpgradePerCity[c].applianceUpgrade.Length; j++)
            {
                applianceUpgradePerCity[c].applianceUpgrade[j].upgradeLevel = Level(applianceUpgradeLevel, newCitiesApplianceUpgradeLevel, c, j);
            }
        }
    }

    public static void UpdateUpgradeLevelIngredients()
    {
        for (int c = 0; c < ingredientUpgardePerCity.Length; c++)
        {
            for (int j = 0; j < ingredientUpgardePerCity[c].ingredientUpgrade.Length; j++)
            {
                ingredientUpgardePerCity[c].ingredientUpgrade[j].upgradeLevel = Level(ingredientUpgradeLevel, newCitiesIngredientUpgradeLevel, c, j);
            }
        }
    }

    // Statistics panel of the selected street: food (ingredients, dishes, appliances) and exterior shares of the maximum.
    public static void CalculateProgressForAll()
    {
        int c = Global.cityID;
        int level = 0, max = 0;
        foreach (IngredientUpgrade u in ingredientUpgardePerCity[c].ingredientUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        foreach (ProductUpgrade u in productUpgradePerCity[c].productUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        foreach (ApplianceUpgrade u in applianceUpgradePerCity[c].applianceUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        // The divisor counts every item's maximum: 22 items at 3 levels give 66, so 33 bought
        // levels show 0.5.
        currentFoodUpgradeProgress = (float)level / max;
        level = max = 0;
        foreach (InteriorUpgrade u in exteriorUpgradePerCity[c].interiorUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        // The four exterior items give a maximum of 12.
        interiorCurrentUpgradeProgress = (float)level / max;
    }

    // Ingredients and dishes raise prices, appliances cut cooking time; the four exterior upgrades
    // lengthen waiting, bring extra customers, lengthen tip time and raise tips.
    public static void CalculateUpgradeAffected()
    {
        int c = Global.cityID;
        int level = 0, max = 0;
        foreach (IngredientUpgrade u in ingredientUpgardePerCity[c].ingredientUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        foreach (ProductUpgrade u in productUpgradePerCity[c].productUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        // The price share runs over 15 ingredients and dishes (maximum 45); the time share runs
        // over 7 appliances (maximum 21).
        currentPriceIncreasedProgress = (float)level / max;
        level = max = 0;
        foreach (ApplianceUpgrade u in applianceUpgradePerCity[c].applianceUpgrade) { level += u.upgradeLevel; max += u.maxUpgradeLevel; }
        currentTimeDecreasedProgress = (float)level / max;
        InteriorUpgrade[] e = exteriorUpgradePerCity[c].interiorUpgrade;
        // e[0] to e[3] follow exteriorNames order: Seating, Signboard, Music, Decoration.
        currentWaitTimeProgress = (float)e[0].upgradeLevel / e[0].maxUpgradeLevel;
        currentExtraCustomerProgress = (float)e[1].upgradeLevel / e[1].maxUpgradeLevel;
        currentTipTimeProgress = (float)e[2].upgradeLevel / e[2].maxUpgradeLevel;
        currentTipAmountProgress = (float)e[3].upgradeLevel / e[3].maxUpgradeLevel;
        extraTipAmount = e[3].upgradeLevel * 5;
    }
}
