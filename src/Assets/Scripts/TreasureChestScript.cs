/*
 * Decides and shows the item in a single chest popup, then either sells it for gold or stores it
 * in the player's inventory. SetLoot rolls a random item for a level range, while SetStaticItem
 * shows a given one. Both classify the item by type, fill in the name, description and image, and
 * hide the sell button for anything that is not a weapon or armour. ClickSell and ClickItem both
 * clear POPUP_OPEN and destroy the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class TreasureChestScript : MonoBehaviour {

	/// <summary>
	/// Keeps the item passed to SetLoot when none of the random branches replaces it.
	/// </summary>
	public string lootItem = "";
	private int itemType = ItemScript.TYPE_USABLE;
	public static bool POPUP_OPEN = false;
	/// <summary>
	/// Chance per chest of rolling on the charm and trophy table.
	/// </summary>
	private float charmChance = 0.09f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

	}

	public void DisableSellButton() {
		this.gameObject.transform.Find("sellButton").gameObject.SetActive(false);
	}

	/// <summary>
	/// Rolls happen in this order: the charm table first (only when equipmentChance is below 1),
	/// then equipment, then tonics at rising level thresholds. If none hits, the given item is
	/// kept. With equipmentChance of 1 or more, equipment is always chosen.
	/// </summary>
	public void SetLoot(int minLevel, int maxLevel, float equipmentChance, string item, bool includeTown2) {
		lootItem = item;
		// Drawn up front and used by the charm cascade below: under 0.47 gives Gold Charm, then
		// Prestige up to 0.70, Quicksilver to 0.78, Brute to 0.86, Time to 0.89, Tap to 0.92 and
		// Wisdom above that. The higher-tier rewards checked before it each use a fresh roll.
		double charmRan = PlayerData.Rand.NextDouble();
		if (PlayerData.Rand.NextDouble() < charmChance && equipmentChance < 1) {
			if (maxLevel >= 30 && PlayerData.Rand.NextDouble() < .10) {
				lootItem = "Crown";
			} else if (maxLevel >= 20 && PlayerData.Rand.NextDouble() < .10) {
				lootItem = "Golden Artifact";
			} else if (maxLevel >= 20 && includeTown2 & PlayerData.Rand.NextDouble() < .08) {
				lootItem = "Boost Charm";
			} else if (maxLevel >= 10 && PlayerData.Rand.NextDouble() < .10) {
				lootItem = "Gold Trophy";
			} else if (charmRan < .47) {
				lootItem = "Gold Charm";
			} else if (charmRan < .70) {
				lootItem = "Prestige Charm";
			} else if (charmRan < .78) {
				lootItem = "Quicksilver Charm";
			} else if (charmRan < .86) {
				lootItem = "Brute Charm";
			} else if (charmRan < .89) {
				lootItem = "Time Charm";
			} else if (charmRan < .92) {
				lootItem = "Tap Charm";
			} else {
				lootItem = "Wisdom Charm";
			}
		} else if (PlayerData.Rand.NextDouble() < equipmentChance) {
			lootItem = EquipmentObject.PossibleEquipment(maxLevel, includeTown2)[PlayerData.Rand.Next(EquipmentObject.PossibleEquipment(maxLevel, includeTown2).Count)];
			// Bonus level is uniform over minLevel..maxLevel inclusive. A bonus of 0 adds no
			// prefix.
			int bonusLevel = minLevel + PlayerData.Rand.Next(maxLevel - minLevel + 1);
			if (bonusLevel > 0) {
				lootItem = "+" + bonusLevel + " " + lootItem;
			}
			//additional tier component
			if (maxLevel > 3 && PlayerData.Rand.NextDouble() < .05) {
				// Tier runs from 0 up to one below the square root of maxLevel, capped at 9. For
				// example, maxLevel 16 gives 0-3, and 0 adds no tag.
				int tier = PlayerData.Rand.Next((int)Mathf.Pow(maxLevel, .5f));
				if (tier > 0) {
					if (tier > 9) {
						tier = 9;
					}
					lootItem += "[T" + tier + "]";
				}
			}
		} else if (maxLevel >= 75 && PlayerData.Rand.NextDouble() > .80) {
			double tonicRan = PlayerData.Rand.NextDouble();
			if (tonicRan < .33) {
				lootItem = "Strength Tonic";
			} else if (tonicRan < .66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		} else if (maxLevel >= 100 && PlayerData.Rand.NextDouble() > .65) {
			double tonicRan = PlayerData.Rand.NextDouble();
			if (tonicRan < .33) {
				lootItem = "Strength Tonic";
			} else if (tonicRan < .66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		} else if (maxLevel >= 130 && PlayerData.Rand.NextDouble() > .50) {
			double tonicRan = PlayerData.Rand.NextDouble();
			if (tonicRan < .33) {
				lootItem = "Strength Tonic";
			} else if (tonicRan < .66) {
				lootItem = "Wit Tonic";
			} else {
				lootItem = "Speed Tonic";
			}
		}

		//determine the type of the loot (don't just set it up earlier because it will be a mix already so no easy way to see)
		string type = ChestScript.ItemType(lootItem);
		// Any type other than Weapon, Armour or Consumable Item is stored as a trophy.
		if (type == "Weapon") {
			itemType = ItemScript.TYPE_WEAPON;
		} else if (type == "Armour") {
			itemType = ItemScript.TYPE_ARMOUR;
		} else if (type == "Consumable Item") {
			itemType = ItemScript.TYPE_USABLE;
		} else {
			itemType = ItemScript.TYPE_TROPHY;
		}

		this.gameObject.transform.Find("textItemName").transform.GetComponent<Text>().text = lootItem;
		this.gameObject.transform.Find("textDescription").transform.GetComponent<Text>().text = ItemScript.Description(lootItem);
		this.gameObject.transform.Find("Panel").transform.Find("itemImage").transform.GetComponent<Image>().sprite = ItemScript.Sprite(lootItem);
		SetSellButton();
	}

	/// <summary>
	/// Same display and classification as SetLoot, without any random roll.
	/// </summary>
	public void SetStaticItem(string item) {
		lootItem = item;
		string type = ChestScript.ItemType(lootItem);
		if (type == "Weapon") {
			itemType = ItemScript.TYPE_WEAPON;
		} else if (type == "Armour") {
			itemType = ItemScript.TYPE_ARMOUR;
		} else if (type == "Consumable Item") {
			itemType = ItemScript.TYPE_USABLE;
		} else {
			itemType = ItemScript.TYPE_TROPHY;
		}

		this.gameObject.transform.Find("textItemName").transform.GetComponent<Text>().text = lootItem;
		this.gameObject.transform.Find("textDescription").transform.GetComponent<Text>().text = ItemScript.Description(lootItem);
		this.gameObject.transform.Find("Panel").transform.Find("itemImage").transform.GetComponent<Image>().sprite = ItemScript.Sprite(lootItem);
		SetSellButton();
	}

	public void SetSellButton() {
		if (itemType != ItemScript.TYPE_WEAPON && itemType != ItemScript.TYPE_ARMOUR) {
			this.gameObject.transform.Find("sellButton").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Adds the item's gold value, truncated to an int, and closes the popup without storing the
	/// item.
	/// </summary>
	public void ClickSell() {
		EquipmentObject eo = new EquipmentObject(lootItem);
		PlayerData.AddGold(new IdleNumber((int)eo.goldValue()));
		MessageScript.ShowMessage("You've sold the item.", 1);
		POPUP_OPEN = false;
		Destroy(this.gameObject);
	}

	/// <summary>
	/// Adds the item to the inventory list for its type, saves, plays the collect animation and
	/// closes the popup.
	/// </summary>
	public void ClickItem() {
		if (itemType == ItemScript.TYPE_USABLE) {
			ChestScript.ConsumableItems.Add(lootItem);
		} else if (itemType == ItemScript.TYPE_ARMOUR || itemType == ItemScript.TYPE_WEAPON) {
			ChestScript.Equipment.Add(lootItem);
		} else if (itemType == ItemScript.TYPE_TROPHY) {
			ChestScript.Trophies.Add(lootItem);
		}
		PlayerData.SaveData();
		ChestScript.ShowCollectAnimation();
		POPUP_OPEN = false;
		quickItemScript.setQuickItem();
		Destroy(this.gameObject);
	}
}
