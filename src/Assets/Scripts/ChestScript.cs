/*
 * Keeps the player's items as three static name lists (consumables, equipment, trophies) and
 * builds an inventory panel from them on demand. AddItem files a name into one list using
 * ItemType's substring checks. ChestClick instantiates the panel under MainGameCanvas and calls
 * MakeItem for each name, which stacks repeated consumables and trophies into one tile with a
 * count. All state is static and shared: Start must run before AddItem or ChestClick because it
 * creates the lists, and the tile-tracking lists are reset on every open. CloseAndReopen destroys
 * the panel and sets a timer that Update counts down to rebuild it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ChestScript : MonoBehaviour {

    /// <summary>
    /// Set by ChestClick to the panel it instantiates; CloseMe and CloseAndReopen act on whatever
    /// it holds.
    /// </summary>
    public static GameObject ChestInstance;

	public static bool IsOpen = false;

	public static List<string> ConsumableItems;
	public static List<string> Equipment;
	public static List<string> Trophies;

	/// <summary>
	/// Tiles created during the current open that MakeItem searches to stack duplicates; equipment
	/// tiles are not tracked, so each equipment entry gets its own tile.
	/// </summary>
	private static List<GameObject> ConsumableItemPrefabs;
	private static List<GameObject> TrophyPrefabs;

	/// <summary>
	/// Seconds until Update reopens the panel; zero or below means no reopen is pending, hence the
	/// -1 start.
	/// </summary>
	private static float openingInSeconds = -1f;

	public ChestScript()
	{
	}

	public void ChestClick()
	{
		// Opening is refused while the skill game runs or another popup is open.
		if (!SkillScript.skillGameActive && !PlayerData.PopupIsOpen())
		{
			// Fresh lists so stacking only matches tiles belonging to the panel built here.
			ConsumableItemPrefabs = new List<GameObject>();
			TrophyPrefabs = new List<GameObject>();

			IsOpen = true;
			GameObject inventoryPrefab = (GameObject)Instantiate(Resources.Load("InventoryPrefab"));
            ChestInstance = inventoryPrefab;
            inventoryPrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

			Transform consumablesGrid = inventoryPrefab.transform.Find("ConsumablesPanel").transform.Find("Grid").transform;
			
			// For example, Start's three "Pep Potion" entries yield one tile whose count text goes
			// from empty to "2" to "3".
			foreach (string item in ConsumableItems)
			{
				MakeItem(item, consumablesGrid);
			}
			
			Transform equipmentGrid = inventoryPrefab.transform.Find("EquipmentPanel").transform.Find("Grid").transform;
			foreach (string item in Equipment)
			{
				MakeItem(item, equipmentGrid);
			}
			
			Transform trophiesGrid = inventoryPrefab.transform.Find("TrophiesPanel").transform.Find("Grid").transform;
			foreach (string item in Trophies)
			{
				MakeItem(item, trophiesGrid);
			}


            SoundEffects.PlayOpenThing();
		}
	}

    public static void ShowCollectAnimation()
    {
        GameObject.Find("MainGameCanvas").transform.Find("Chest").transform.GetComponent<Animator>().Play("CollectAnimation", -1, 0);
        SoundEffects.PlayGetItem();
    }

	/// <summary>
	/// Weapons and armour share the Equipment list; ItemType only returns the four strings tested
	/// here, so every name lands in exactly one list.
	/// </summary>
	public static void AddItem(String itemName)
	{
		string type = ItemType(itemName);
		if (type == "Consumable Item")
		{
			ConsumableItems.Add(itemName);
		}
		else if (type == "Weapon" || type == "Armour")
		{
			Equipment.Add(itemName);
		}
		else if (type == "Trophy")
		{
			Trophies.Add(itemName);
		}
	}

	/// <summary>
	/// Tests are substring matches tried in order and the first hit wins, so "Rusty Dagger" is a
	/// Weapon; any name matching none of them becomes a Consumable Item.
	/// </summary>
	public static string ItemType(String itemName)
	{
		if (itemName.Contains("Copper Broadsword"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Leather Armour"))
		{
			return "Armour";
		}
		if (itemName.Contains("Iron Sword and Shield"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Simple Wand"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Small Staff"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Sage's Staff"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Recharge Staff"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Mage's Cloak"))
		{
			return "Armour";
		}
		if (itemName.Contains("Quicksilver Cloak"))
		{
			return "Armour";
		}
		if (itemName.Contains("Cloak of Regeneration"))
		{
			return "Armour";
		}
		if (itemName.Contains("Iron Longsword"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Hand Axe"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Warhammer"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Dagger"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Cloth Tunic"))
		{
			return "Armour";
		}
		if (itemName.Contains("Chainmail Armour"))
		{
			return "Armour";
		}
		if (itemName.Contains("Ancient Chainmail"))
		{
			return "Armour";
		}
		if (itemName.Contains("Dwarven Battle Axe"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Stiletto"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Katana"))
		{
			return "Weapon";
		}
		if (itemName.Contains("Gold Charm") || itemName.Contains("Gold Trophy")
		    || itemName.Contains("Quicksilver Charm") || itemName.Contains("Prestige Charm")
			|| itemName.Contains("Brute Charm") || itemName.Contains("Wisdom Charm")
			|| itemName.Contains("Time Charm") || itemName.Contains("Tap Charm")
            || itemName.Contains("Golden Artifact") || itemName.Contains("Crown") || itemName.Contains("Boost Charm"))
		{
			return "Trophy";
		}
		return "Consumable Item";
	}

	/// <summary>
	/// Counts exact, case-sensitive matches; after Start, "Pep Potion" gives 3 and "Pep" gives 0.
	/// </summary>
	public static int consumableItemQuantity(String itemName)
	{
		int quantity = 0;
		foreach (string name in ConsumableItems)
		{
			if (name == itemName)
			{
				quantity++;
			}
		}
		return quantity;
	}

    private static void MakeItem(String itemName, Transform parent)
	{
		string type = ItemType(itemName);
		if (type == "Consumable Item")
		{
            // Looks for a tile already made for this name during this open; a match is updated in
            // place instead of making a new tile.
            foreach (GameObject item in ConsumableItemPrefabs)
			{
				if (item.transform.GetComponent<ItemScript>().itemName == itemName)
				{
					//increment quantity of item instead of make
					item.transform.Find("Image").transform.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 1f);
					// The quantity badge is set to opaque white once a second copy arrives.
					item.transform.Find("quantityImage").transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);

                    // Empty count text means the tile stands for one item, so the first duplicate
                    // writes "2"; later ones parse and add one, for example "2" becomes "3".
                    if (item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text == string.Empty)
                    {
                        item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text = "2";
                    }
                    else
                    {
                        item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text = (int.Parse(item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text) + 1).ToString();
                    }
					// Returning skips the tile creation below.
					return;
				}
			}
		}
        else if (type == "Trophy")
        {
            // Same stacking rule as consumables, against the trophy tiles.
            foreach (GameObject item in TrophyPrefabs)
            {
                if (item.transform.GetComponent<ItemScript>().itemName == itemName)
                {
                    //increment quantity of item instead of make
                    item.transform.Find("Image").transform.GetComponent<UnityEngine.UI.Image>().color = new Color(0f, 0f, 0f, 1f);
                    item.transform.Find("quantityImage").transform.GetComponent<UnityEngine.UI.Image>().color = new Color(1f, 1f, 1f, 1f);
                    
                    if (item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text == string.Empty)
                    {
                        item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text = "2";
                    }
                    else
                    {
                        item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text = (int.Parse(item.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<UnityEngine.UI.Text>().text) + 1).ToString();
                    }
                    return;
                }
            }
        }

		// Reached for the first copy of a consumable or trophy and for every equipment item.
		GameObject newItem = (GameObject)Instantiate(Resources.Load("ItemPrefab"));
		newItem.transform.GetComponent<ItemScript>().itemName = itemName;
        ItemScript.SetItemPrefabImages(newItem, itemName);

        // Passing false keeps the prefab's local layout rather than its world position when placed
        // in the grid.
        newItem.transform.SetParent(parent, false);

		if (type == "Consumable Item")
		{
			// Only consumables and trophies are registered, so only they can be stacked by later
			// calls.
			ConsumableItemPrefabs.Add(newItem);
			newItem.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_USABLE;
        } 
        else if (type == "Weapon")
        {
            newItem.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_WEAPON;
            // Weapons and armour get extra setup from BuildEquipment that stackable items do not.
            newItem.transform.GetComponent<ItemScript>().BuildEquipment(itemName, newItem);
        }
        else if (type == "Armour")
		{
            newItem.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_ARMOUR;
            newItem.transform.GetComponent<ItemScript>().BuildEquipment(itemName, newItem);
        }
		else if (type == "Trophy")
		{
			TrophyPrefabs.Add(newItem);
			newItem.transform.GetComponent<ItemScript>().type = ItemScript.TYPE_TROPHY;
		}
	}

    public static void CloseMe()
    {
        // Destruction waits 0.75 s so the triggered close animation can play before the panel is
        // removed.
        ChestInstance.transform.GetComponent<Animator>().SetTrigger("CloseInventory");
		IsOpen = false;

        Destroy(ChestInstance, 0.75f);
    }

    public static void CloseAndReopen()
    {
        ChestInstance.transform.GetComponent<Animator>().SetTrigger("CloseInventory");
		IsOpen = false;
        
        Destroy(ChestInstance, 0.2f);

		// Matches the 0.2 s destroy delay; Update counts this down and calls ChestClick once it
		// reaches zero.
		openingInSeconds = 0.2f;
    }

	// Use this for initialization
	void Start () {
        // Each Start replaces the shared lists, dropping earlier contents, then seeds three Pep
        // Potions and three Health Potions.
        ConsumableItems = new List<string>();
        Equipment = new List<string>();
        Trophies = new List<string>();
        
        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Pep Potion");
        ConsumableItems.Add("Health Potion");
        ConsumableItems.Add("Health Potion");
        ConsumableItems.Add("Health Potion");
    }
	
	// Update is called once per frame
	void Update () {
		// Only a pending reopen, a positive value, is counted down.
		if (openingInSeconds > 0f)
		{
			openingInSeconds -= Time.deltaTime;
			// Fires once on crossing zero; ChestClick still applies its skill-game and popup
			// checks, so the reopen can be skipped.
			if (openingInSeconds <= 0f)
			{
				ChestClick();
			}
		}
	}
}
