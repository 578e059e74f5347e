/*
 * Runs the marketplace building: it fills three shop slots with randomly rolled items, restocks
 * them on a countdown, and handles building and upgrading the market. Shared state lives in static
 * fields: the level, the construction flag, the three slot objects with their names, and the
 * cached timer label. setBuilding caches the timer label and, once the market is built, turns the
 * timer on. After that, Update counts down and calls the parameterless SetInventory each time it
 * reaches zero. The string overload of SetInventory restocks from given names instead of rolling
 * new items. The build and upgrade clicks check gold and pass the cost and build time to
 * YesNoScript; FinishBuilding raises the level and refreshes the display.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MarketScript : MonoBehaviour {

    /// <summary>
    /// Restock interval in seconds (ten minutes) that Update resets the countdown to after each
    /// restock.
    /// </summary>
    private float secondsPerUpdate = 600f;

    /// <summary>
    /// Countdown to the next restock; starting at 10 means the first stock appears ten seconds
    /// after the timer is enabled, and being public static lets other code read or set it.
    /// </summary>
    public static float secondsToNewItems = 10f;

    /// <summary>
    /// 0 means not built; the level sets the equipment bonus range, the item tier, the upgrade cost
    /// and the build time.
    /// </summary>
    public static int MarketLevel;

    /// <summary>
    /// Only setBuilding sets this, in its built branch; until then Update does nothing.
    /// </summary>
    private static bool timerEnabled = false;

    /// <summary>
    /// While true, the upgrade and level buttons ignore clicks; FinishBuilding clears it.
    /// </summary>
    public static bool UnderConstruction;

    /// <summary>
    /// Cached by setBuilding; Update checks for null, so a frame before caching only skips the
    /// label update.
    /// </summary>
    private static Text timerText;

    /// <summary>
    /// Slot objects, null until first stocked; each SetInventory call destroys them and creates new
    /// ones.
    /// </summary>
    private static GameObject item1 = null; 
    private static GameObject item2 = null;
    private static GameObject item3 = null;

    /// <summary>
    /// Names parallel to the slot objects; an empty name means the slot is empty, which SetPrices
    /// uses to decide whether to read the slot object.
    /// </summary>
    public static string item1Name = string.Empty;
    public static string item2Name = string.Empty;
    public static string item3Name = string.Empty;
    /// <summary>
    /// Set true when the level popup opens and false after an upgrade is confirmed from it.
    /// </summary>
    public static bool PopupOpen;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if(timerEnabled)
        {
            // Time.deltaTime makes the countdown run in real seconds regardless of frame rate.
            secondsToNewItems -= Time.deltaTime;
            if (timerText != null) timerText.text = "New: " + QuestScript.FormatTime(secondsToNewItems);
            // Any overshoot below zero is dropped: at -0.02 the restock runs and the countdown
            // resets to exactly 600.
            if(secondsToNewItems <= 0)
            {
                SetInventory();
                secondsToNewItems = secondsPerUpdate;
            }
        }
    }

    /// <summary>
    /// Refreshes the marketplace UI for one of three states, and does nothing past the label cache
    /// while the tavern level is below 1. In the not-built, not-under-construction state it labels
    /// the build button. Under construction it leaves the UI as it is. In the built state it
    /// removes the upgrade button, restores the image colours, starts the restock timer, shows the
    /// refresh indicator and updates the level sign.
    /// </summary>
    public static void setBuilding()
    {
        // Cached before the tavern check, so the label is found even when the method returns
        // early.
        timerText = GameObject.Find("marketplaceImage").transform.Find("timerText").transform.GetComponent<Text>();
        if (PlayerData.TavernLevel < 1)
        {
            return;
        }else
        {
            if (MarketLevel < 1)
            {// market not built
                if (UnderConstruction == false)
                { // market not in construction
                    GameObject upgradeButton = GameObject.Find("marketplaceImage").transform.Find("buttonUpgrade").gameObject;
                    upgradeButton.transform.Find("Text").transform.GetComponent<Text>().text = "Marketplace";
                    // Hard-coded label that matches goldCost(0): 0 times anything is 0, plus 499
                    // plus 1 gives 500.
                    upgradeButton.transform.Find("Text (1)").transform.GetComponent<Text>().text = "Cost: 500 Gold";
                }else
                {// market in construction

                }

            }else
            {// market is built.
                // GetComponentsInChildren includes the root and nested objects, so every object
                // named buttonUpgrade anywhere under the image is removed; Unity performs the
                // Destroy at the end of the frame.
                foreach(Transform child in GameObject.Find("marketplaceImage").transform.GetComponentsInChildren<Transform>())
                {
                    if (child.name == "buttonUpgrade")
                    {
                        Destroy(child.gameObject);
                    }
                }

                GameObject.Find("marketplaceImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                GameObject.Find("marketplaceImage").transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                // Starting the timer here means restocking begins only once the market exists.
                timerEnabled = true;
                GameObject.Find("marketplaceImage").transform.Find("itemRefresh").gameObject.SetActive(true);
                SetSign();
            }
        }
    }

    /// <summary>
    /// The level is raised before setBuilding so that, going from 0 to 1, setBuilding takes the
    /// built branch; the construction flag is cleared only after that.
    /// </summary>
    public static void FinishBuilding()
    {
        MarketLevel++;
        setBuilding();
        UnderConstruction = false;
    }

    /// <summary>
    /// First construction only, so it needs a tavern and level 0. With level 0 the cost is 500 gold
    /// and the time is 300 seconds. No gold is taken here; the amount and time go to the
    /// confirmation dialog.
    /// </summary>
    public void ClickBuildButton()
    {
        if (PlayerData.TavernLevel > 0 && MarketLevel < 1 )
        {
            IdleNumber goldamount = goldCost(MarketLevel);
            float buildingTime = buildTime(MarketLevel);
            if (PlayerData.TESTING)
            {
                // Under TESTING, buildTime already returns 120, and this shortens it further to 30
                // seconds.
                buildingTime = 30f;
            }
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldamount))
            {
                YesNoScript.GetConstructionYesNo("marketplace", "Marketplace", goldamount, buildingTime);
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }

        }
    }

    /// <summary>
    /// Restocks from the given names, for example to restore a saved shop. Old slot objects are
    /// destroyed and all names are cleared first. A null or empty name then leaves that slot
    /// without an item and with an empty name. Each filled slot gets the same steps in the same
    /// order: name, shop flags, type, equipment build, images, parenting and price.
    /// </summary>
    public static void SetInventory(string i1, string i2, string i3)
    {
        if (item1 != null)
        {
            Destroy(item1);
        }
        if (item2 != null)
        {
            Destroy(item2);
        }
        if (item3 != null)
        {
            Destroy(item3);
        }
        item1Name = string.Empty;
        item2Name = string.Empty;
        item3Name = string.Empty;
        GameObject marketplaceImage = GameObject.Find("marketplaceImage").gameObject;

        if (i1 != null && i1 != string.Empty)
        {
            item1Name = i1;
            item1 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item1.transform.GetComponent<ItemScript>().itemName = i1;
            item1.transform.GetComponent<ItemScript>().InShop = true;
            item1.transform.GetComponent<ItemScript>().shopIndex = 1;
            // The type must be set before the check below, because only armour and weapons go
            // through BuildEquipment.
            SetItemType(item1.transform.GetComponent<ItemScript>());
            if (item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item1.transform.GetComponent<ItemScript>().BuildEquipment(item1Name, item1);
            }
            ItemScript.SetItemPrefabImages(item1, i1);
            // Passing false to SetParent keeps the prefab's local layout relative to the panel
            // instead of its world position.
            item1.transform.SetParent(marketplaceImage.transform.Find("itemPanel1").transform, false);
            // The price shown comes from the item's own goldValue, read after equipment is built.
            GameObject.Find("marketplaceImage").transform.Find("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        if (i2 != null && i2 != string.Empty)
        {
            item2Name = i2;
            item2 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item2.transform.GetComponent<ItemScript>().itemName = i2;
            item2.transform.GetComponent<ItemScript>().InShop = true;
            item2.transform.GetComponent<ItemScript>().shopIndex = 2;
            SetItemType(item2.transform.GetComponent<ItemScript>());
            if (item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item2.transform.GetComponent<ItemScript>().BuildEquipment(item2Name, item2);
            }
            ItemScript.SetItemPrefabImages(item2, i2);
            item2.transform.SetParent(marketplaceImage.transform.Find("itemPanel2").transform, false);
            GameObject.Find("marketplaceImage").transform.Find("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        if (i3 != null && i3 != string.Empty)
        {
            item3Name = i3;
            item3 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
            item3.transform.GetComponent<ItemScript>().itemName = i3;
            item3.transform.GetComponent<ItemScript>().InShop = true;
            item3.transform.GetComponent<ItemScript>().shopIndex = 3;
            SetItemType(item3.transform.GetComponent<ItemScript>());
            if (item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
            {
                item3.transform.GetComponent<ItemScript>().BuildEquipment(item3Name, item3);
            }
            ItemScript.SetItemPrefabImages(item3, i3);
            item3.transform.SetParent(marketplaceImage.transform.Find("itemPanel3").transform, false);
            GameObject.Find("marketplaceImage").transform.Find("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }

    }

    /// <summary>
    /// Maps the category string from ChestScript.ItemType to an ItemScript type constant. Any other
    /// string leaves the type at the prefab's value.
    /// </summary>
    private static void SetItemType(ItemScript script)
    {
        if (ChestScript.ItemType(script.itemName) == "Consumable Item")
        {
            script.type = ItemScript.TYPE_USABLE;
        }
        else if (ChestScript.ItemType(script.itemName) == "Weapon")
        {
            script.type = ItemScript.TYPE_WEAPON;
        }
        else if (ChestScript.ItemType(script.itemName) == "Armour")
        {
            script.type = ItemScript.TYPE_ARMOUR;
        }else if (ChestScript.ItemType(script.itemName) == "Trophy")
        {
            script.type = ItemScript.TYPE_TROPHY;

        }

    }

    /// <summary>
    /// Rolls three new items. Each slot independently has a 25% chance of equipment and otherwise
    /// gets RandomConsumable at the current market level. All three slots are then always filled,
    /// unlike the string overload.
    /// </summary>
    public static void SetInventory()
    {
        if (item1 != null)
        {
            Destroy(item1);
        }
        if (item2 != null)
        {
            Destroy(item2);
        }
        if (item3 != null)
        {
            Destroy(item3);
        }

        GameObject marketplaceImage = GameObject.Find("marketplaceImage").gameObject;



        string newItem1Name = "Health Potion";
        double equipmentRoll = PlayerData.Rand.NextDouble();
        if (equipmentRoll < 0.25)
        {
            // The bonus is drawn from 0 to level²/2+1. At level 3, 9/2 is 4, plus 2 gives 6, so
            // Next(6) yields 0 to 5.
            int bonus = (MarketLevel * MarketLevel) / 2 + 2;
            bonus = PlayerData.Rand.Next(bonus);
            // Picks a random element of the equipment list for the rolled bonus.
            newItem1Name = EquipmentObject.PossibleEquipment(bonus,false)[PlayerData.Rand.Next(EquipmentObject.PossibleEquipment(bonus,false).Count)];
            if (bonus > 0)
            {
                // A bonus of 0 keeps the bare name; a bonus of 3 turns a name N into "+3 N".
                newItem1Name = "+" + bonus + " " + newItem1Name;
            }
            // Only slot 1 gets a tier. The tier normally equals the market level, but with a 9%
            // chance it is lowered to a random value from 0 to level-1; Next(0) returns 0.
            int tier = MarketLevel;
            if (PlayerData.Rand.NextDouble() < 0.09)
            {
                tier = PlayerData.Rand.Next(tier);
            }
            // Tier 0 adds no suffix, and the suffix is capped at 9. For example, level 4 usually
            // gives "[T4]", but a 9% roll that returns 0 gives no suffix.
            if (tier > 0)
            {
                if (tier > 9)
                {
                    tier = 9;
                }
                newItem1Name = newItem1Name + "[T" + tier + "]";
            }
        }
        else
        {
            newItem1Name = ItemScript.RandomConsumable(MarketLevel);
        }

        string newItem2Name = "Dagger";
        double equipmentRoll2 = PlayerData.Rand.NextDouble();
        if (equipmentRoll2 < 0.25 )
        {
            // Slots 2 and 3 use the same 0 to level²/2+1 bonus range as slot 1, with the +2
            // applied inside Next, but they get no tier suffix.
            int bonus2 = (MarketLevel * MarketLevel) / 2;
            bonus2 = PlayerData.Rand.Next(bonus2 + 2);
            newItem2Name = EquipmentObject.PossibleEquipment(bonus2,false)[PlayerData.Rand.Next(EquipmentObject.PossibleEquipment(bonus2,false).Count)];
            if (bonus2 > 0)
            {
                newItem2Name = "+" + bonus2 + " " + newItem2Name;
            }
        }else
        {
            newItem2Name = ItemScript.RandomConsumable(MarketLevel);
        }



        string newItem3Name = "Medium Health Potion";
        double equipmentRoll3 = PlayerData.Rand.NextDouble();
        if (equipmentRoll3 < 0.25)
        {
            int bonus3 = (MarketLevel * MarketLevel) / 2;
            bonus3 = PlayerData.Rand.Next(bonus3 + 2);
            newItem3Name = EquipmentObject.PossibleEquipment(bonus3,false)[PlayerData.Rand.Next(EquipmentObject.PossibleEquipment(bonus3,false).Count)];
            if (bonus3 > 0)
            {
                newItem3Name = "+" + bonus3 + " " + newItem3Name;
            }
        }else
        {
            newItem3Name = ItemScript.RandomConsumable(MarketLevel);
        }


        // Builds each slot exactly as the string overload does, now with the freshly rolled names.
        item1Name = newItem1Name;
        item1 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item1.transform.GetComponent<ItemScript>().itemName = newItem1Name;
        item1.transform.GetComponent<ItemScript>().InShop = true;
        item1.transform.GetComponent<ItemScript>().shopIndex = 1;
        SetItemType(item1.transform.GetComponent<ItemScript>());
        if (item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item1.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item1.transform.GetComponent<ItemScript>().BuildEquipment(item1Name, item1);
        }
        ItemScript.SetItemPrefabImages(item1, newItem1Name);
        item1.transform.SetParent(marketplaceImage.transform.Find("itemPanel1").transform, false);
        GameObject.Find("marketplaceImage").transform.Find("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();


        item2Name = newItem2Name;
        item2 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item2.transform.GetComponent<ItemScript>().itemName = newItem2Name;
        item2.transform.GetComponent<ItemScript>().InShop = true;
        item2.transform.GetComponent<ItemScript>().shopIndex = 2;
        SetItemType(item2.transform.GetComponent<ItemScript>());
        if (item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item2.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item2.transform.GetComponent<ItemScript>().BuildEquipment(item2Name,item2);
        }
        ItemScript.SetItemPrefabImages(item2, newItem2Name);
        item2.transform.SetParent(marketplaceImage.transform.Find("itemPanel2").transform, false);
        GameObject.Find("marketplaceImage").transform.Find("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();


        item3Name = newItem3Name;
        item3 = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
        item3.transform.GetComponent<ItemScript>().itemName = newItem3Name;
        item3.transform.GetComponent<ItemScript>().InShop = true;
        item3.transform.GetComponent<ItemScript>().shopIndex = 3;
        SetItemType(item3.transform.GetComponent<ItemScript>());
        if (item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_ARMOUR || item3.transform.GetComponent<ItemScript>().type == ItemScript.TYPE_WEAPON)
        {
            item3.transform.GetComponent<ItemScript>().BuildEquipment(item3Name, item3);
        }
        ItemScript.SetItemPrefabImages(item3, newItem3Name);
        item3.transform.SetParent(marketplaceImage.transform.Find("itemPanel3").transform, false);
        GameObject.Find("marketplaceImage").transform.Find("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();

    }

    /// <summary>
    /// Rewrites the three price labels from the current items' goldValue without restocking. An
    /// empty name blanks its label instead of touching the slot object.
    /// </summary>
    public static void SetPrices()
    {
        if (item1Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.Find("item1CostText").transform.GetComponent<Text>().text = new IdleNumber(item1.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.Find("item1CostText").transform.GetComponent<Text>().text = string.Empty;
        }
        if (item2Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.Find("item2CostText").transform.GetComponent<Text>().text = new IdleNumber(item2.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.Find("item2CostText").transform.GetComponent<Text>().text = string.Empty;
        }
        if (item3Name != string.Empty)
        {
            GameObject.Find("marketplaceImage").transform.Find("item3CostText").transform.GetComponent<Text>().text = new IdleNumber(item3.transform.GetComponent<ItemScript>().goldValue()).StringVersionC();
        }
        else
        {
            GameObject.Find("marketplaceImage").transform.Find("item3CostText").transform.GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Returns 4500·L⁵ + 500, multiplied by 10^(L-3) from level 4. Level 1 costs 5,000 and level 2
    /// costs 144,500. Level 4 gives 4,608,500 × 10 = 46,085,000.
    /// </summary>
    private IdleNumber goldCost(int fromlevel)
    {
        IdleNumber theNumber = new IdleNumber(0);
        theNumber.AddNumber(fromlevel);
        theNumber.MultiplyBy(new IdleNumber(fromlevel));
        theNumber.MultiplyBy(new IdleNumber(fromlevel));
        theNumber.MultiplyBy(new IdleNumber(fromlevel));
        theNumber.MultiplyBy(new IdleNumber(fromlevel));
        theNumber.MultiplyBy(new IdleNumber(500));
        theNumber.MultiplyBy(new IdleNumber(9));
        theNumber.AddNumber(499);
        theNumber.AddNumber(1);
        if (fromlevel >= 4)
        {
            theNumber.MultiplyBy(Math.Pow(10, fromlevel - 3));
        }
        return theNumber;
    }


    /// <summary>
    /// Build time in seconds. The table covers levels 0 to 5: 5 min, 30 min, 1.5 h, 3 h, 6 h and 9
    /// h. Above that it is 7200·L, so level 6 gives 43,200 s (12 h). TESTING returns 120 for every
    /// level.
    /// </summary>
    private float buildTime(int level)
    {
        if (PlayerData.TESTING)
        {
            return 120f;
        }
        if (level == 0)
        {
            return 300f;
        }else if (level == 1)
        {
            return 1800f;
        }else if (level==2)
        {
            return 5400f;
        }else if (level == 3)
        {
            return 10800f;
        }
        else if (level == 4)
        {
            return 21600f;
        }
        else if (level == 5)
        {
            return 32400f;
        }
        else
        {
            // The integer product is converted to float on return.
            return 3600*level*2;
        }
    }

    public static void SetSign()
    {
        // Shows the current level as the text on the level button.
        GameObject.Find("marketplaceImage").transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = "" + MarketLevel;
    }

    public void HelpClick()
    {
        MessageScript.ShowOKMessage("The Market will place wares for sale periodically.  You can upgrade the Market's level to improve the possible goods for offer.", -1);
    }


    /// <summary>
    /// Upgrades only a built market that is not under construction, pricing the upgrade from the
    /// current level. On enough gold it opens the confirmation, destroys the GameObject this
    /// component is on and marks the popup closed.
    /// </summary>
    public void ClickUpgradeButton()
    {
        if (UnderConstruction == false && MarketLevel > 0)
        {
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(MarketLevel)))
            {
                YesNoScript.GetConstructionYesNo("marketplace", "Marketplace",goldCost(MarketLevel), buildTime(MarketLevel));
                Destroy(gameObject);
                PopupOpen = false;
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }
        }
    }

    /// <summary>
    /// Opens the upgrade popup under the main canvas. The popup shows the equipment bonus figure,
    /// the current level, and the cost and build time for upgrading from that level.
    /// </summary>
    public void LevelButtonClick()
    {
        if (UnderConstruction == false && MarketLevel > 0)
        {
            GameObject upgradeObject = (GameObject)Instantiate(Resources.Load("MarketUpgradePrefab"));
            upgradeObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            // Shows level²/2+2; at level 2 that is 4/2+2, so the text reads "+4".
            upgradeObject.transform.Find("textEquipmentBonus").transform.GetComponent<Text>().text = "Maximum Equipment Level: +" + ((MarketLevel * MarketLevel) / 2 + 2);


            upgradeObject.transform.Find("textMarketLevel").transform.GetComponent<Text>().text = "Market, Level " + (MarketLevel);
            upgradeObject.transform.Find("textGoldCost").transform.GetComponent<Text>().text = goldCost(MarketLevel).StringVersionC();
            upgradeObject.transform.Find("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTimeB(buildTime(MarketLevel));
            SoundEffects.PlayOpenThing();
            PopupOpen = true;
        }
    }

    public void ClickItemTimer()
    {

    }
}
