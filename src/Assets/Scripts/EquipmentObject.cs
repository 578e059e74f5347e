/*
 * Models one piece of equipment whose properties all derive from its name string. A name may start
 * with "+N " to give the bonus level, and may end with a four-character bracketed tag such as
 * "[T3]" whose digit is the tier. The constructor parses both. SetBonuses then sets base stats by
 * matching a known item name and scales them by tier, and SetEquippableRaces builds the list of
 * hero races allowed to use the item. PossibleEquipment lists names that can be offered, and
 * goldValue prices an item from its level, tier and a per-item multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentObject {

    public string itemName;
    public int equipmentLevel;
    public int equipmentTier;
    /// <summary>
    /// Defaults to weapon; SetBonuses switches it to armour for the armour and cloak entries.
    /// </summary>
    public int type = ItemScript.TYPE_WEAPON;

    public int strBonus;
    public int spdBonus;
    public int witBonus;
    public int healthBonus;
    public int damageReduction;

	/// <summary>
	/// Null after the parameterless constructor, and empty when the name matches none of the listed
	/// items.
	/// </summary>
	public List<string> EquippableRaces;

	public bool InShop = false;

    /// <summary>
    /// Gives an empty name, zero bonuses, level and tier, and no race list.
    /// </summary>
    public EquipmentObject () {
        this.itemName = string.Empty;
    }

    public EquipmentObject (string iName) {
        this.itemName = iName;

        // Level and tier are parsed first because SetBonuses reads equipmentTier for its scaling.
        this.equipmentLevel = BonusLevel(iName);
        this.equipmentTier = Tier(iName);
        SetBonuses(iName, equipmentLevel);

		SetEquippableRaces (iName);
    }

	/// <summary>
	/// "+3 Dagger" gives 3; a name without a leading '+' gives 0. The text between '+' and the
	/// first space goes to int.Parse, so it has to be an integer.
	/// </summary>
	public static int BonusLevel (string item) {
		if (item.Length > 2 && item.ToCharArray () [0] == '+') {
			string[] plus = item.Split (' ');
			return int.Parse(plus [0].Substring(1));
		}
		return 0;
	}

	/// <summary>
	/// When the fourth-last character is '[', the tier is the single digit two characters from the
	/// end. "Dagger [T3]" ends in '[', 'T', '3', ']', giving 3. Any other shape gives 0, and tiers
	/// above 9 cannot be written.
	/// </summary>
	public static int Tier (string item) {
		if (item.Length > 4 && item.ToCharArray () [item.Length-4] == '[') {
			string tier = item.ToCharArray () [item.Length-2].ToString();
			return int.Parse (tier);
		}
		return 0;
	}

	/// <summary>
	/// Matching uses Contains in this order, so the first listed name found inside the item name
	/// wins. Level prefixes and tier tags do not change the match.
	/// </summary>
	void SetEquippableRaces (string name) {
		EquippableRaces = new List<string> ();

		if (name.Contains ("Copper Broadsword")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Katana")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Leather Armour")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Iron Sword and Shield")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Red Champion");
		} else if (name.Contains ("Simple Wand")) {
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Warlock");
		} else if (name.Contains ("Small Staff")) {
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
		} else if (name.Contains ("Sage's Staff")) {
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Monk");
		} else if (name.Contains ("Recharge Staff")) {
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
		} else if (name.Contains ("Mage's Cloak")) {
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Monk");
		} else if (name.Contains ("Quicksilver Cloak")) {
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Cloak of Regeneration")) {
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Iron Longsword")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Red Champion");
		} else if (name.Contains ("Hand Axe")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Warhammer")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Red Champion");
		} else if (name.Contains ("Dagger")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Cloth Tunic")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Elven Shaman");
			EquippableRaces.Add ("Mage");
			EquippableRaces.Add ("Red Champion");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Chainmail Armour")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
			EquippableRaces.Add ("Wolfman");
		} else if (name.Contains ("Ancient Chainmail")) {
			EquippableRaces.Add ("Knight");
			EquippableRaces.Add ("Dwarven Fighter");
		} else if (name.Contains ("Dwarven Battle Axe")) {
			EquippableRaces.Add ("Dwarven Fighter");
		} else if (name.Contains ("Stiletto")) {
			EquippableRaces.Add ("Rogue");
			EquippableRaces.Add ("Feline Sneak");
			EquippableRaces.Add ("Ninja");
			EquippableRaces.Add ("Warlock");
			EquippableRaces.Add ("Monk");
			EquippableRaces.Add ("Wolfman");
		} 
	}

    /// <summary>
    /// Sets base stats from the first matching name, with growth terms in the bonus level. Integer
    /// division truncates: Leather Armour at level 2 gets damage reduction 1 + 4/3 = 2. Unknown
    /// names leave every bonus at zero.
    /// </summary>
    void SetBonuses (string name, int level) {
        if (name.Contains("Copper Broadsword")) {
            this.strBonus = 4;
            this.strBonus += level * level;
        } else if (name.Contains("Leather Armour")) {
            this.healthBonus = 5;
            this.healthBonus += level * level;
            this.damageReduction = 1;
            this.damageReduction += level * 2 / 3;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Iron Sword and Shield")) {
            this.strBonus = 2;
            this.strBonus += level * level;
            this.damageReduction = 1 + level * 2 / 3;
        } else if (this.itemName.Contains("Simple Wand")) {
            this.witBonus = 4;
            this.witBonus += level * level;
        } else if (this.itemName.Contains("Small Staff")) {
            this.witBonus = 2;
            this.witBonus += level * level;
            this.damageReduction = 1 + level / 2;
        } else if (this.itemName.Contains("Sage's Staff")) {
            this.witBonus = 4;
            this.witBonus += level * level;
            this.healthBonus = 3;
            this.healthBonus += level;
            this.spdBonus = level;
        } else if (this.itemName.Contains("Recharge Staff")) {
            this.witBonus = 3;
            this.witBonus += level * level;
            this.spdBonus = level * level / 2;
        } else if (this.itemName.Contains("Mage's Cloak")) {
            this.witBonus = 3 + level;
            this.healthBonus = 2 + level * level;
            this.damageReduction = 1 + level * 3 / 5;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Quicksilver Cloak")) {
            this.witBonus = level;
            this.healthBonus = 1 + level;
            this.spdBonus = level * level + 5;
            this.damageReduction = 1 + level * 2 / 5;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Cloak of Regeneration")) {
            this.witBonus = 3 + level * level;
            this.healthBonus = 3 + level;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Iron Longsword")) {
            this.strBonus = 5;
            this.strBonus += level * level * 2;
        } else if (this.itemName.Contains("Hand Axe")) {
            this.strBonus = 3;
            this.strBonus += level * level;
            this.spdBonus = 1 + level;
        } else if (this.itemName.Contains("Warhammer")) {
            this.strBonus = 7 + level;
            this.strBonus += (int)(level * level * 2.5);
        } else if (this.itemName.Contains("Dagger")) {
            this.strBonus = 2;
            this.strBonus += level;
            this.spdBonus = 3;
            this.spdBonus += level * level;
        } else if (this.itemName.Contains("Cloth Tunic")) {
            this.healthBonus = 3 + level * level;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Chainmail Armour")) {
            this.healthBonus = 5;
            this.healthBonus += level + level * level;
            this.damageReduction = 2;
            this.damageReduction += level;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Ancient Chainmail")) {
            this.healthBonus = 8;
            this.healthBonus += level * level;
            this.damageReduction = 3;
            this.damageReduction += level * 3 / 2;
            this.type = ItemScript.TYPE_ARMOUR;
        } else if (this.itemName.Contains("Dwarven Battle Axe")) {
            this.strBonus = 6;
            this.strBonus += level * level * 2;
            this.healthBonus = 5 + level;
        } else if (this.itemName.Contains("Stiletto")) {
            this.spdBonus = 7 + level;
            this.spdBonus += level * level * 2;
            this.witBonus = level * 2 / 3;
        } else if (this.itemName.Contains("Katana")) {
            this.spdBonus = 5 + level / 2;
            this.spdBonus += level * level * 2;
            this.damageReduction = 1 + level / 3;
            this.strBonus = 1 + level * level;
        }

        // Tier 0 keeps the base values. Higher tiers multiply every bonus by (tier + 1)² and
        // truncate. For "+2 Copper Broadsword [T1]", strength is 4 + 2·2 = 8, then scaled by 4 to
        // 32.
        if (equipmentTier < 1)
            return;
        float scaleByTier = (equipmentTier+1) * (equipmentTier+1);
        spdBonus = (int)(spdBonus * scaleByTier);
        strBonus = (int)(strBonus * scaleByTier);
        witBonus = (int)(witBonus * scaleByTier);
        healthBonus = (int)(healthBonus * scaleByTier);
        damageReduction = (int)(damageReduction * scaleByTier);
    }

    /// <summary>
    /// Returns plain names without level or tier markings. Recharge Staff is added only when
    /// totalLevel exceeds 10 and the PlayerData.Rand.Next() result is below 0.2. The two late
    /// cloaks need totalLevel above 15 and a result below 0.1. includeTown2 adds Katana.
    /// </summary>
    public static List<string> PossibleEquipment(int totalLevel, bool includeTown2) {
        List<string> equipment = new List<string> {
            "Copper Broadsword",
            "Leather Armour",
            "Iron Sword and Shield",
            "Simple Wand",
            "Small Staff",
            "Sage's Staff",
            "Mage's Cloak",
            "Iron Longsword",
            "Hand Axe",
            "Dagger",
            "Cloth Tunic",
            "Chainmail Armour",
            "Ancient Chainmail",
            "Dwarven Battle Axe",
            "Stiletto",
            "Warhammer"
        };
        
        if (totalLevel > 10 && PlayerData.Rand.Next() < 0.2) {
            equipment.Add("Recharge Staff");
        }
        if (totalLevel > 15 && PlayerData.Rand.Next() < 0.1) {
            equipment.Add("Quicksilver Cloak");
            equipment.Add("Cloak of Regeneration");
        }
        if (includeTown2) {
            equipment.Add("Katana");
        }
        
        return equipment;
    }

    /// <summary>
    /// Price is (100 + 200·level⁴)·costMod·(tier + 1)^2.25. costMod is 8 for the two late cloaks, 5
    /// for Recharge Staff and Katana, and 1 otherwise. Level 0, tier 0 gives 100; level 2, tier 1
    /// gives 3300·4.757 ≈ 15698.
    /// </summary>
    public float goldValue () {
        float costMod = 1;
        if (this.itemName.Contains("Quicksilver Cloak") ||
            this.itemName.Contains("Cloak of Regeneration")) {
            costMod = 8;
        } else
        if (this.itemName.Contains("Recharge Staff") ||
            this.itemName.Contains("Katana")) {
            costMod = 5;
        }
        return (float)(100 + (System.Math.Pow(this.equipmentLevel, 4) * 200)) * 
            costMod * Mathf.Pow(this.equipmentTier + 1, 2.25f);
    }
}
