/*
 * Shows item icons and their popups for the chest and the market, and applies what those popups
 * do. Each ItemScript sits either on an item icon or on a popup made from that icon. ClickItem
 * copies the icon's name, kind, InShop flag and shopIndex into the popup's own script so the
 * popup's buttons act on the same stock. SetItem or SetEquipment fills the popup. UseItem or
 * sellItem then spends or earns gold, edits the ChestScript lists or clears a MarketScript slot,
 * and destroys the icon and the popup. Static lookups map a name to its description, sprite,
 * random-drop pool and consumable effect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemScript : MonoBehaviour {
    /// <summary>
    /// The four item kinds stored in type. ClickItem, SetEquipment and sellItem branch on them:
    /// usable items and trophies open the simple popup, and weapons and armour open the equipment
    /// popup.
    /// </summary>
    public static int TYPE_USABLE = 0, TYPE_WEAPON = 1, TYPE_ARMOUR = 2, TYPE_TROPHY=3;
    /// <summary>
    /// Defaults to usable. An equipment popup gets its real kind from SetEquipment, and an item
    /// popup has the icon's kind copied in by ClickItem.
    /// </summary>
    public int type=TYPE_USABLE;
    /// <summary>
    /// Null until BuildEquipment runs, and set only there. goldValue tests it to choose equipment
    /// pricing over the name-based consumable prices.
    /// </summary>
    private EquipmentObject equipObject;
    public string itemName;
    /// <summary>
    /// The icon this script acts for. A popup receives the clicked icon through SetItem or
    /// SetEquipment, so UseItem and sellItem can change or destroy that icon after the popup's
    /// action.
    /// </summary>
    private GameObject itemObject;
    /// <summary>
    /// True when the item is offered for sale. It turns the popup buttons into buy buttons,
    /// disables the hero equip buttons and is copied into the EquipmentObject, so it must be set
    /// before BuildEquipment or SetEquipment runs.
    /// </summary>
    public bool InShop;
    
    /// <summary>
    /// Market slot the item came from, where -1 matches no slot. After a purchase, the values 1 to
    /// 3 clear MarketScript.item1Name to item3Name respectively.
    /// </summary>
    public int shopIndex = -1;
    
    /// <summary>
    /// Sets the sprite of go's Image component from the name lookup in Sprite. An unmatched name
    /// shows the not-found message and gets the health potion sprite. go must carry an Image
    /// component, or the assignment throws a NullReferenceException.
    /// </summary>
    public static void SetItemPrefabImages(GameObject go, string name) {
        go.transform.GetComponent<Image>().sprite = ItemScript.Sprite(name);
    }
    
    /// <summary>
    /// Builds the EquipmentObject from the name and copies InShop into it, so InShop has to be set
    /// first. It then draws the upgrade badge on iObject, which needs the quantityImage and Image
    /// children that SetEquipmentBonusIndicator looks up.
    /// </summary>
    public void BuildEquipment(string iName, GameObject iObject) {
        equipObject = new EquipmentObject(iName);
        equipObject.InShop = InShop;
        itemName = iName;
        itemObject = iObject;
        
        SetEquipmentBonusIndicator();
    }
    
    /// <summary>
    /// Opens the popup for this icon. The popup prefab carries its own ItemScript, and gameObject
    /// (the clicked icon itself) is handed to it as the popup's itemObject so later actions can
    /// update or remove that icon.
    /// </summary>
    public void ClickItem() {
        if ( type == TYPE_USABLE || type == TYPE_TROPHY) {
            // Usable items and trophies share the simple popup. SetItem only fills text, so the
            // order of the field copies after it does not matter.
            GameObject itemPopup = (GameObject)Instantiate(Resources.Load("ItemPopupPrefab"));
            itemPopup.transform.GetComponent<ItemScript>().SetItem(itemName, itemPopup, gameObject);
            itemPopup.transform.GetComponent<ItemScript>().InShop = InShop;
            itemPopup.transform.GetComponent<ItemScript>().shopIndex = shopIndex;
            itemPopup.transform.GetComponent<ItemScript>().type = type;
            // Passing false as worldPositionStays keeps the prefab's local layout under the
            // canvas. GameObject.Find returns null when no active MainGameCanvas exists, and this
            // line would then throw.
            itemPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            // Trophies have no use action, so their use button is hidden.
            if ( type == TYPE_TROPHY )
                itemPopup.transform.Find("useButton").gameObject.SetActive(false);
            
            // In the shop the use button is relabelled as a buy button. The price comes from
            // goldValue, formatted by IdleNumber.StringVersionC, and UseItem's InShop branch
            // charges that same price.
            if ( InShop ) {
                itemPopup.transform.Find("useButton").transform.Find("Text").transform.GetComponent<Text>().text
                    = "Buy: "+(new IdleNumber(goldValue()).StringVersionC());
            }

        } else if ( type == TYPE_ARMOUR || type == TYPE_WEAPON) {
            // InShop is copied before SetEquipment because SetEquipment reads it when building the
            // EquipmentObject, labelling sellButton and disabling the hero equip buttons. type is
            // not copied, because SetEquipment derives it from ChestScript.ItemType.
            GameObject EquipmentPopup = (GameObject)Instantiate(Resources.Load("EquipmentPopupPrefab"));
            EquipmentPopup.transform.GetComponent<ItemScript>().InShop = InShop;
            EquipmentPopup.transform.GetComponent<ItemScript>().SetEquipment(itemName, EquipmentPopup, gameObject);
            EquipmentPopup.transform.GetComponent<ItemScript>().shopIndex = shopIndex;

            // Replaces the Buy label that SetEquipment wrote from the raw float with the
            // IdleNumber-formatted price.
            if ( InShop ) {
                EquipmentPopup.transform.Find("sellButton").transform.Find("Text").transform.GetComponent<Text>().text
                    = "Buy: "+(new IdleNumber(goldValue()).StringVersionC());
            }
            
            // Parented only after all popup text and hero rows are filled in.
            EquipmentPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        }
    }
    
    /// <summary>
    /// Marks upgraded equipment on its icon. With equipmentLevel 3 the quantity text reads "+3",
    /// and the Image child and the quantity badge are tinted at half alpha. A level of 0 or below
    /// changes nothing and leaves the prefab's look.
    /// </summary>
    public void SetEquipmentBonusIndicator() {
        if ( equipObject.equipmentLevel > 0 ) {
            itemObject.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<Text>().text
                = "+"+equipObject.equipmentLevel;
            itemObject.transform.Find("Image").transform.GetComponent<Image>().color = new Color(0,0,0,0.5f);
            itemObject.transform.Find("quantityImage").transform.GetComponent<Image>().color = new Color(1,1,1,0.5f);
        }
    }

    
    /// <summary>
    /// Fills an equipment popup. BuildEquipment comes first because every later step reads
    /// equipObject. The kind then comes from ChestScript.ItemType, and a result other than "Weapon"
    /// or "Armour" leaves type unchanged, which later keeps every hero stat difference at zero.
    /// </summary>
    public void SetEquipment(string iName, GameObject popupPrefab, GameObject itemObj) {
        this.BuildEquipment(iName, itemObj);
        
        string equipType = ChestScript.ItemType(iName);
        if ( equipType == "Weapon" )
            type = TYPE_WEAPON;
        else if ( equipType == "Armour" )
            type = TYPE_ARMOUR;
        
        itemName = iName;
        itemObject = itemObj;
        popupPrefab.transform.Find("textName").transform.GetComponent<Text>().text = itemName;
        popupPrefab.transform.Find("textDescription").transform.GetComponent<Text>().text = ItemScript.Description(iName);

        
        // The price text uses goldValue when buying and sellValue (a quarter of goldValue) when
        // selling. Both now price the equipment, because equipObject has just been set.
        if ( InShop ) {
            popupPrefab.transform.Find("sellButton").transform.Find("Text").transform.GetComponent<Text>().text = "Buy: "+this.goldValue();
        } else {
            popupPrefab.transform.Find("sellButton").transform.Find("Text").transform.GetComponent<Text>().text = "Sell: "+this.sellValue();
        }



        // Each stat row keeps its prefab look unless the bonus is positive. A positive bonus
        // brightens the icon to full colour and shows "+" followed by the value.
        if ( equipObject.healthBonus > 0 ) {
            popupPrefab.transform.Find("healthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            popupPrefab.transform.Find("textHealthBonus").transform.GetComponent<Text>().text = "+"+equipObject.healthBonus;
        }
        if ( equipObject.damageReduction > 0 ) {
            popupPrefab.transform.Find("defenseImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            popupPrefab.transform.Find("textDefenseBonus").transform.GetComponent<Text>().text = "+"+equipObject.damageReduction;
        }
        if ( equipObject.strBonus > 0 ) {
            popupPrefab.transform.Find("strengthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            popupPrefab.transform.Find("textStrengthBonus").transform.GetComponent<Text>().text = "+"+equipObject.strBonus;
        }
        if ( equipObject.spdBonus > 0 ) {
            popupPrefab.transform.Find("speedImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            popupPrefab.transform.Find("textSpeedBonus").transform.GetComponent<Text>().text = "+"+equipObject.spdBonus;
        }
        if ( equipObject.witBonus > 0 ) {
            popupPrefab.transform.Find("witImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
            popupPrefab.transform.Find("textWitBonus").transform.GetComponent<Text>().text = "+"+equipObject.witBonus;
        }
        
        // Hero rows are added under EquipPanel/Grid, one row for each hero allowed to use this
        // item.
        GameObject heroBar = popupPrefab.transform.Find("EquipPanel").transform.Find("Grid").gameObject;
        
        foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
            // A hero gets a row only when its Class appears in equipObject.EquippableRaces. Other
            // heroes get no row and no comparison.
            if ( equipObject.EquippableRaces.Contains(hero.Class) ) {
                GameObject instance = (GameObject) Instantiate(Resources.Load("HeroEquipPrefab"));
                
                // The row's HeroEquipScript receives the hero, this equipment and the popup, so
                // the row can act on all three.
                instance.transform.GetComponent<HeroEquipScript>().heroObject = hero;
                instance.transform.GetComponent<HeroEquipScript>().equipObject = equipObject;
                instance.transform.GetComponent<HeroEquipScript>().equipmentPopup = popupPrefab;

                instance.transform.Find("heroPortrait").transform.GetComponent<Image>().sprite = hero.heroImage;
                // Disabling the Button component makes the row ignore clicks, so shop stock cannot
                // be equipped, but the stat comparison is still shown.
                if ( InShop ) {
                    instance.transform.Find("equipButton").transform.GetComponent<Button>().enabled = false;
                }
                
                // Each stat difference compares this item with the item the hero already has in
                // the same slot: weapons against hero.weapon and armour against hero.armour, with
                // an empty slot counting as zero. For example, a new weapon with healthBonus 10
                // against a worn one with 4 shows "+6" in green, and 2 against 4 shows "-2" in
                // red. A difference of 0 leaves the row blank.
                int diff = 0;
                
                if ( type == TYPE_WEAPON ) {
                    if ( hero.weapon != null )
                        diff = equipObject.healthBonus - hero.weapon.healthBonus;
                    else
                        diff = equipObject.healthBonus;
                } else if ( type == TYPE_ARMOUR ) {
                    if ( hero.armour != null )
                        diff = equipObject.healthBonus - hero.armour.healthBonus;
                    else
                        diff = equipObject.healthBonus;
                }
                
                if ( diff > 0 ) {
                    instance.transform.Find("healthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textHealthBonus").transform.GetComponent<Text>().text = "+"+diff;
                    instance.transform.Find("textHealthBonus").transform.GetComponent<Text>().color = new Color(0,1,0,1);
                } else if ( diff < 0 ) {
                    instance.transform.Find("healthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    // Concatenating a negative int already produces the minus sign, so only the
                    // positive case adds "+" itself.
                    instance.transform.Find("textHealthBonus").transform.GetComponent<Text>().text = ""+diff;
                    instance.transform.Find("textHealthBonus").transform.GetComponent<Text>().color = new Color(1,0,0,1);
                }



                // diff is reset before each stat, so when type matches neither slot the previous
                // stat's value cannot carry over and every stat stays blank.
                diff = 0;
                
                if ( type == TYPE_WEAPON ) {
                    if ( hero.weapon != null )
                        diff =  equipObject.damageReduction - hero.weapon.damageReduction;
                    else
                        diff =  equipObject.damageReduction;
                } else if ( type == TYPE_ARMOUR ) {
                    if ( hero.armour != null )
                        diff =  equipObject.damageReduction - hero.armour.damageReduction;
                    else
                        diff =  equipObject.damageReduction;
                }

                if ( diff > 0 ) {
                    instance.transform.Find("defenseImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textDefenseBonus").transform.GetComponent<Text>().text = "+"+diff;
                    instance.transform.Find("textDefenseBonus").transform.GetComponent<Text>().color = new Color(0,1,0,1);
                } else if ( diff < 0 ) {
                    instance.transform.Find("defenseImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textDefenseBonus").transform.GetComponent<Text>().text = ""+diff;
                    instance.transform.Find("textDefenseBonus").transform.GetComponent<Text>().color = new Color(1,0,0,1);
                }

                diff = 0;
                
                if ( type == TYPE_WEAPON ) {
                    if ( hero.weapon != null )
                        diff =  equipObject.strBonus - hero.weapon.strBonus;
                    else
                        diff =  equipObject.strBonus;
                } else if ( type == TYPE_ARMOUR ) {
                    if ( hero.armour != null )
                        diff =  equipObject.strBonus - hero.armour.strBonus;
                    else
                        diff =  equipObject.strBonus;
                }

                if ( diff > 0 ) {
                    instance.transform.Find("strengthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textStrengthBonus").transform.GetComponent<Text>().text = "+"+diff;
                    instance.transform.Find("textStrengthBonus").transform.GetComponent<Text>().color = new Color(0,1,0,1);
                } else if ( diff < 0 ) {
                    instance.transform.Find("strengthImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textStrengthBonus").transform.GetComponent<Text>().text = ""+diff;
                    instance.transform.Find("textStrengthBonus").transform.GetComponent<Text>().color = new Color(1,0,0,1);
                }

                diff = 0;
                
                if ( type == TYPE_WEAPON ) {
                    if ( hero.weapon != null )
                        diff =  equipObject.spdBonus - hero.weapon.spdBonus;
                    else
                        diff =  equipObject.spdBonus;
                } else if ( type == TYPE_ARMOUR ) {
                    if ( hero.armour != null )
                        diff =  equipObject.spdBonus - hero.armour.spdBonus;
                    else
                        diff =  equipObject.spdBonus;
                }

                if ( diff > 0 ) {
                    instance.transform.Find("speedImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textSpeedBonus").transform.GetComponent<Text>().text = "+"+diff;
                    instance.transform.Find("textSpeedBonus").transform.GetComponent<Text>().color = new Color(0,1,0,1);
                } else if ( diff < 0 ) {
                    instance.transform.Find("speedImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textSpeedBonus").transform.GetComponent<Text>().text = ""+diff;
                    instance.transform.Find("textSpeedBonus").transform.GetComponent<Text>().color = new Color(1,0,0,1);
                }

                // Wit is the last of the five compared stats: health, defense, strength, speed and
                // wit.
                diff = 0;
                
                if ( type == TYPE_WEAPON ) {
                    if ( hero.weapon != null )
                        diff =  equipObject.witBonus - hero.weapon.witBonus;
                    else
                        diff =  equipObject.witBonus;
                } else if ( type == TYPE_ARMOUR ) {
                    if ( hero.armour != null )
                        diff =  equipObject.witBonus - hero.armour.witBonus;
                    else
                        diff =  equipObject.witBonus;
                }

                if ( diff > 0 ) {
                    instance.transform.Find("witImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textWitBonus").transform.GetComponent<Text>().text = "+"+diff;
                    instance.transform.Find("textWitBonus").transform.GetComponent<Text>().color = new Color(0,1,0,1);
                } else if ( diff < 0 ) {
                    instance.transform.Find("witImage").transform.GetComponent<Image>().color = new Color(1,1,1,1);
                    instance.transform.Find("textWitBonus").transform.GetComponent<Text>().text = ""+diff;
                    instance.transform.Find("textWitBonus").transform.GetComponent<Text>().color = new Color(1,0,0,1);
                }
                

                
                // The row is parented after all five stats are set, and false keeps the prefab's
                // local layout inside the grid.
                instance.transform.SetParent(heroBar.transform, false);
            }
        }
    }
    
    /// <summary>
    /// Fills a usable or trophy popup with the name and description text. It keeps the source icon
    /// in itemObject so UseItem can lower its count or destroy it. It neither reads nor sets type,
    /// InShop or shopIndex; ClickItem copies those.
    /// </summary>
    public void SetItem(string iName, GameObject popupPrefab, GameObject itemObj) {
        itemName = iName;
        itemObject = itemObj;
        popupPrefab.transform.Find("textName").transform.GetComponent<Text>().text = itemName;
        popupPrefab.transform.Find("textDescription").transform.GetComponent<Text>().text = ItemScript.Description(iName);
    }
    
    /// <summary>
    /// Returns the popup text for a name. Consumables must match the whole name exactly, while
    /// equipment and charms match when the name contains the key, so longer names that include a
    /// key still resolve. The first match in order wins, and an unmatched name gets "Unknown
    /// Item...".
    /// </summary>
    public static string Description(string itemName) {
        if ( itemName == "Hermes' Wings" )
            return "Consuming these will instantly transport your heroes home, if they are currently traveling from a quest.";
        else if ( itemName == "Pep Potion" )
            return "This will put some pep in the step (and weapon swinging) of all of your adventurers!  Consume to grant a +100% quest speed boost for 60 seconds.";
        else if ( itemName == "Medium Pep Potion" )
            return "This will put some pep in the step (and weapon swinging) of all of your adventurers!  Consume to grant a +200% quest speed boost for 90 seconds.";
        else if ( itemName == "Large Pep Potion" )
            return "This will put some pep in the step (and weapon swinging) of all of your adventurers!  Consume to grant a +300% quest speed boost for 120 seconds.";
        else if ( itemName == "Health Potion" )
            return "Consume this to heal each of your adventurers by 25 health points.";
        else if ( itemName == "Medium Health Potion" )
            return "Consume this to heal each of your adventurers by 75 health points.";
        else if ( itemName == "Large Health Potion" )
            return "Consume this to heal each of your adventurers by 200 health points.";
        else if ( itemName == "Fire Water" )
            return "Use this to instantly defeat up to 30 seconds of each active combat.  (Note: Use is limited in boss and arena combat.)";
        else if ( itemName == "Experience Potion" )
            return "Consume this to grant each Hero 500 experience points.";
        else if ( itemName == "Medium Experience Potion" )
            return "Consume this to grant each Hero 5,000 experience points.";
        else if ( itemName == "Large Experience Potion" )
            return "Consume this to grant each Hero 100k experience points.";
        else if ( itemName == "Super Experience Potion" )
            return "Consume this to grant each Hero 5m experience points.";
        else if ( itemName == "Skill Potion" )
            return "Immediately makes available all Heroes' skills.";
        else if ( itemName == "Minor Elixer" )
            return "Heals all Heroes to 50% of maximum health.";
        else if ( itemName == "Major Elixer" )
            return "Heals all Heroes to 100% of maximum health.";
        else if ( itemName == "Strength Tonic" )
            return "Permanently grants all Heroes 5 Strength.";
        else if ( itemName == "Speed Tonic" )
            return "Permanently grants all Heroes 5 Speed.";
        else if ( itemName == "Wit Tonic" )
            return "Permanently grants all Heroes 5 Wits.";
        else if ( itemName == "Potion of Shielding" )
            return "Grants 50% damage reduction for 30 seconds.";
        else if ( itemName.Contains("Copper Broadsword") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Leather Armour") )
            return "Usable By: Knight, Berserker, Rogue, Elven Shaman";
        else if ( itemName.Contains("Iron Sword and Shield") )
            return "Usable By: Knight";
        else if ( itemName.Contains("Simple Wand") )
            return "Usable By: Elven Shaman, Mage";
        else if ( itemName.Contains("Small Staff") )
            return "Usable By: Elven Shaman, Mage";
        else if ( itemName.Contains("Recharge Staff") )
            return "Usable By: Elven Shaman, Mage.  Skills used while this is equipped will have shortened cooldown.";
        else if ( itemName.Contains("Sage's Staff") )
            return "Usable By: Elven Shaman";
        else if ( itemName.Contains("Mage's Cloak") )
            return "Usable By: Mage";
        else if ( itemName.Contains("Quicksilver Cloak") )
            return "Usable By: Rogue, Elven Shaman, Mage.  Grants additional quest boost.";
        else if ( itemName.Contains("Cloak of Regeneration") )
            return "Usable By: Rogue, Elven Shaman, Mage.  Regenerates health over time.";
        else if ( itemName.Contains("Iron Longsword") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Hand Axe") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Warhammer") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Dagger") )
            return "Usable By: Knight, Berserker, Rogue, Elven Shaman, Mage";
        else if ( itemName.Contains("Cloth Tunic") )
            return "Usable By: Knight, Berserker, Rogue, Elven Shaman, Mage";
        else if ( itemName.Contains("Chainmail Armour") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Ancient Chainmail") )
            return "Usable By: Knight, Berserker";
        else if ( itemName.Contains("Dwarven Battle Axe") )
            return "Usable By: Berserker";
        else if ( itemName.Contains("Stiletto") )
            return "Usable By: Rogue";
        else if ( itemName.Contains("Katana") )
            return "Usable By: Knight,Berserker, Monk";
        else if ( itemName.Contains("Boost Charm") )
            return "Increases the maximum boost by .1X.";
        else if ( itemName.Contains("Gold Charm") )
            return "Adds 1% gold pieces per quest completion.";
        else if ( itemName.Contains("Gold Trophy") )
            return "Adds 5% gold pieces per quest completion.";
        else if ( itemName.Contains("Golden Artifact") )
            return "Adds 20% gold pieces per quest completion.";
        else if ( itemName.Contains("Crown") )
            return "Adds 100% gold pieces and 10% Prestige per quest completion.";
        else if ( itemName.Contains("Quicksilver Charm") )
            return "Grants +1 bonus Speed to every guild hero.  (Bonus is applied before multipliers.)";
        else if ( itemName.Contains("Brute Charm") )
            return "Grants +1 bonus Strength to every guild hero.  (Bonus is applied before multipliers.)";
        else if ( itemName.Contains("Wisdom Charm") )
            return "Grants +1 bonus Wit to every guild hero.  (Bonus is applied before multipliers.)";
        else if ( itemName.Contains("Prestige Charm") )
            return "Adds 1% Prestige per quest completion.";
        else if ( itemName.Contains("Time Charm") )
            return "Increases idle production rate by 1%.";
        else if ( itemName.Contains("Tap Charm") )
            return "Increases tap time jumping by .01s.";
                                                                                                                      
        return "Unknown Item...";
    }
    
    /// <summary>
    /// Loads the icon sprite from Resources/Items, using the same exact-then-contains matching as
    /// Description. An unmatched name falls through to the fallback below. Resources.Load returns
    /// null for a missing asset path.
    /// </summary>
    public static Sprite Sprite(string itemName) {
        if ( itemName == "Hermes' Wings" )
            return Resources.Load<Sprite>("Items/Wings");
        else if ( itemName == "Pep Potion" )
            return Resources.Load<Sprite>("Items/ItemPepPotion");
        else if ( itemName == "Medium Pep Potion" )
            return Resources.Load<Sprite>("Items/ItemPepPotionMedium");
        else if ( itemName == "Large Pep Potion" )
            return Resources.Load<Sprite>("Items/ItemPepPotionLarge");
        else if ( itemName == "Health Potion" )
            return Resources.Load<Sprite>("Items/ItemHealthPotion");
        else if ( itemName == "Medium Health Potion" )
            return Resources.Load<Sprite>("Items/ItemHealthPotionMedium");
        else if ( itemName == "Large Health Potion" )
            return Resources.Load<Sprite>("Items/ItemHealthPotionLarge");
        else if ( itemName == "Fire Water" )
            return Resources.Load<Sprite>("Items/FirePotion");
        else if ( itemName == "Experience Potion" )
            return Resources.Load<Sprite>("Items/ItemExperiencePotion");
        else if ( itemName == "Medium Experience Potion" )
            return Resources.Load<Sprite>("Items/ItemMediumExperiencePotion");
        else if ( itemName == "Large Experience Potion" )
            return Resources.Load<Sprite>("Items/ItemLargeExperiencePotion");
        else if ( itemName == "Super Experience Potion" )
            return Resources.Load<Sprite>("Items/ItemSuperExperiencePotion");
        else if ( itemName == "Skill Potion" )
            return Resources.Load<Sprite>("Items/ItemLargeSkillPotion");
        else if ( itemName == "Minor Elixer" )
            return Resources.Load<Sprite>("Items/MinorElixer");
        else if ( itemName == "Major Elixer" )
            return Resources.Load<Sprite>("Items/MajorElixer");
        else if ( itemName == "Strength Tonic" )
            return Resources.Load<Sprite>("Items/StrengthPotion");
        else if ( itemName == "Speed Tonic" )
            return Resources.Load<Sprite>("Items/SpeedPotion");
        else if ( itemName == "Wit Tonic" )
            return Resources.Load<Sprite>("Items/WitPotion");
        else if ( itemName == "Potion of Shielding" )
            return Resources.Load<Sprite>("Items/ShieldPotion");
        else if ( itemName.Contains("Copper Broadsword") )
            return Resources.Load<Sprite>("Items/CopperSword");
        else if ( itemName.Contains("Leather Armour") )
            return Resources.Load<Sprite>("Items/LeatherArmour");
        else if ( itemName.Contains("Iron Sword and Shield") )
            return Resources.Load<Sprite>("Items/SwordAndShield");
        else if ( itemName.Contains("Simple Wand") )
            return Resources.Load<Sprite>("Items/Wand");
        else if ( itemName.Contains("Small Staff") )
            return Resources.Load<Sprite>("Items/SmallStaff");
        else if ( itemName.Contains("Sage's Staff") )
            return Resources.Load<Sprite>("Items/SageStaff");
        else if ( itemName.Contains("Recharge Staff") )
            return Resources.Load<Sprite>("Items/RechargeStaff");
        else if ( itemName.Contains("Mage's Cloak") )
            return Resources.Load<Sprite>("Items/MageCloak");
        else if ( itemName.Contains("Quicksilver Cloak") )
            return Resources.Load<Sprite>("Items/QuicksilverCloak");
        else if ( itemName.Contains("Cloak of Regeneration") )
            return Resources.Load<Sprite>("Items/RegenCloak");
        else if ( itemName.Contains("Iron Longsword") )
            return Resources.Load<Sprite>("Items/LongSword");
        else if ( itemName.Contains("Hand Axe") )
            return Resources.Load<Sprite>("Items/HandAxe");
        else if ( itemName.Contains("Warhammer") )
            return Resources.Load<Sprite>("Items/Warhammer");
        else if ( itemName.Contains("Dagger") )
            return Resources.Load<Sprite>("Items/Dagger");
        else if ( itemName.Contains("Cloth Tunic") )
            return Resources.Load<Sprite>("Items/ClothTunic");
        else if ( itemName.Contains("Chainmail Armour") )
            return Resources.Load<Sprite>("Items/Chainmail");
        else if ( itemName.Contains("Ancient Chainmail") )
            return Resources.Load<Sprite>("Items/Chainmail2");
        else if ( itemName.Contains("Dwarven Battle Axe") )
            return Resources.Load<Sprite>("Items/BlueBattleAxe");
        else if ( itemName.Contains("Stiletto") )
            return Resources.Load<Sprite>("Items/Stiletto");
        else if ( itemName.Contains("Katana") )
            return Resources.Load<Sprite>("Items/Katana");
        else if ( itemName.Contains("Gold Charm") )
            return Resources.Load<Sprite>("Items/GoldCharm");
        else if ( itemName.Contains("Boost Charm") )
            return Resources.Load<Sprite>("Items/BoostCharm");
        else if ( itemName.Contains("Gold Trophy") )
            return Resources.Load<Sprite>("Items/GoldTrophy");
        else if ( itemName.Contains("Golden Artifact") )
            return Resources.Load<Sprite>("Items/GoldenArtifact");
        else if ( itemName.Contains("Crown") )
            return Resources.Load<Sprite>("Items/Crown");
        else if ( itemName.Contains("Quicksilver Charm") )
            return Resources.Load<Sprite>("Items/QuicksilverCharm");
        else if ( itemName.Contains("Wisdom Charm") )
            return Resources.Load<Sprite>("Items/WisdomCharm");
        else if ( itemName.Contains("Brute Charm") )
            return Resources.Load<Sprite>("Items/BruteCharm");
        else if ( itemName.Contains("Prestige Charm") )
            return Resources.Load<Sprite>("Items/PrestigeCharm");
        else if ( itemName.Contains("Time Charm") )
            return Resources.Load<Sprite>("Items/TimeCharm");
        else if ( itemName.Contains("Tap Charm") )
            return Resources.Load<Sprite>("Items/TapCharm");

        
        // Fallback for unmatched names: a message shown for 2.0 seconds, then the health potion
        // sprite, so the caller still gets an image.
        MessageScript.ShowMessage("Hmm - Image Not Found.", 2.0f);
        return Resources.Load<Sprite>("Items/ItemHealthPotion");
    }
    
    /// <summary>
    /// Applies a consumable's effect by name, with no popup or icon, then removes one copy from
    /// ChestScript.ConsumableItems. The effects are the same as in UseItem's non-shop branch.
    /// Instead of editing an icon's count, it closes and reopens the chest when the chest is open.
    /// A name without an effect branch still loses one copy if the list holds one.
    /// </summary>
    public static void UseQuickItem(string iName) {
        if ( iName == "Hermes' Wings" ) {
            // Every hero's travel time is set to zero, whether or not the hero is on a quest. A
            // quest still in its opening travel segment jumps to segment 1, and timeSinceStart is
            // set to segment 0's modifiedTimeToComplete as if that segment had run to its end.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.timeToTravel = 0;
                if ( hero.currentQuest != null ) {
                    QuestScript quest = hero.currentQuest.transform.GetComponent<QuestScript>();
                    if ( quest.currentSegment.startingTravel ) {
                        // qSegments needs at least two entries here, or the index 1 lookup throws.
                        quest.qSegmentIndex = 1;
                        quest.currentSegment = quest.qSegments[quest.qSegmentIndex];
                        quest.timeSinceStart = quest.qSegments[0].modifiedTimeToComplete;
                        quest.timeSinceSegmentChange = 0;
                        quest.travelRemoved = true;
                    }
                }
            }
        } else if ( iName == "Pep Potion" ) {
            // AddBoost receives 60 and 1 here, 90 and 2 for Medium and 120 and 3 for Large, which
            // match the 60, 90 and 120 seconds in Description. The message appears once
            // QuestBoostAmount has reached PlayerData.MaxBoost() after the addition.
            PlayerData.AddBoost(60, 1);
            SoundEffects.PlayBuzz();
            if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
        } else if ( iName == "Medium Pep Potion" ) {
            PlayerData.AddBoost(90, 2);
            SoundEffects.PlayBuzz();
            if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
        } else if ( iName == "Large Pep Potion" ) {
            PlayerData.AddBoost(120, 3);
            SoundEffects.PlayBuzz();
            if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
        } else if ( iName == "Health Potion" ) {
            // Health potions heal each living hero by a flat amount (25, 75 or 200) and skip dead
            // heroes.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.IsAlive() )
                    hero.HealHero(new IdleNumber(25));
            }
        } else if ( iName == "Medium Health Potion" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.IsAlive() )
                    hero.HealHero(new IdleNumber(75));
            }
        } else if ( iName == "Large Health Potion" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.IsAlive() )
                    hero.HealHero(new IdleNumber(200));
            }
        } else if ( iName == "Fire Water" ) {
            // Fire Water acts only on living heroes out on a quest, meaning location contains
            // "Quest" and currentQuest is set. The quest must be past its opening travel, either
            // by a segment index above 0 or because travel was removed. The current segment's
            // dpsMax must be at least 1, and bossFireWaterUsed must still be false.
            for ( int i=0;i<GuildHallScript.HeroList().Count;i++ ) {
                if ( GuildHallScript.HeroList()[i].IsAlive() 
                  && GuildHallScript.HeroList()[i].location.Contains("Quest")
                  && GuildHallScript.HeroList()[i].currentQuest != null ) {
                    QuestScript quest = GuildHallScript.HeroList()[i].currentQuest.transform.GetComponent<QuestScript>();
                    if ( quest.travelRemoved || quest.qSegmentIndex > 0 ) {
                        if ( quest.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1) 
                          && ! quest.bossFireWaterUsed ) {

                            // Adds the smaller of 30 and what remains of the segment. With
                            // modifiedTimeToComplete 100 and 85 elapsed, it adds 15. Boss and
                            // arena quests then set bossFireWaterUsed, so later Fire Water skips
                            // them, while ordinary quests can receive it again.
                            quest.AddTime(Mathf.Min(30,quest.currentSegment.modifiedTimeToComplete - quest.timeSinceSegmentChange),true);
                            if ( quest.bossLevel > 0 || quest.arenaQuest )
                                quest.bossFireWaterUsed = true;
                        }
                    }
                }
            }
        } else if ( iName == "Experience Potion" ) {
            // XP amounts are 500 here, then 100×50 = 5,000 for Medium, 100×100×10 = 100,000 for
            // Large and 100×100×500 = 5,000,000 for Super, as in Description. There is no IsAlive
            // check, so dead heroes receive XP too.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.AddXP(new IdleNumber(500), true);
            }
        } else if ( iName == "Medium Experience Potion" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.AddXP((new IdleNumber(100).GetMultipliedBy(50)), true);
            }
        } else if ( iName == "Large Experience Potion" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.AddXP((new IdleNumber(100).GetMultipliedBy(100).GetMultipliedBy(10)), true);
            }
        } else if ( iName == "Super Experience Potion" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.AddXP((new IdleNumber(100).GetMultipliedBy(100).GetMultipliedBy(500)), true);
            }
        } else if ( iName == "Skill Potion" ) {
            // Zeroes the cooldown of each hero that has a skill, and skips heroes whose skill is
            // null.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.skill != null )
                    hero.skill.timeToCooldown = 0;
            }
        } else if ( iName == "Minor Elixer" ) {
            // The Minor Elixer heals each living hero by half of MaxHealth, and the Major Elixer
            // heals by the full MaxHealth.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.IsAlive() )
                    hero.HealHero(hero.MaxHealth().GetDividedBy(2));
            }
        } else if ( iName == "Major Elixer" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                if ( hero.IsAlive() )
                    hero.HealHero(hero.MaxHealth());
            }
        } else if ( iName == "Strength Tonic" ) {
            // The tonics add 5 to each hero's base stat in place, dead heroes included, with no
            // timer attached.
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.baseStrength.AddNumber(5);
            }
        } else if ( iName == "Speed Tonic" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.baseSpeed.AddNumber(5);
            }
        } else if ( iName == "Wit Tonic" ) {
            foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                hero.baseIntelligence.AddNumber(5);
            }
        } else if ( iName == "Potion of Shielding" ) {
            // Shielding stacks: each use adds 30 to PlayerData.secondsOfShielding, and the effect
            // images are then refreshed.
            PlayerData.secondsOfShielding += 30;
            PlayerData.SetEffectImages();
        }
        
        
        // Removes only the first matching entry, so one use consumes one copy. When no entry
        // matches, the list is left unchanged.
        for ( int i=0;i<ChestScript.ConsumableItems.Count; i++ ) {
            if ( ChestScript.ConsumableItems[i] == iName ) { 
                ChestScript.ConsumableItems.RemoveAt(i);
                break;
            }
        }

        // Redraws the chest when it is open so the shorter list shows, because this path has no
        // single icon to update.
        if ( ChestScript.IsOpen )
            ChestScript.CloseAndReopen();
    }
    
    /// <summary>
    /// Buys the item in the shop, or uses one copy from the chest. A completed purchase or use
    /// destroys this popup's gameObject and calls quickItemScript.setQuickItem after the lists
    /// change.
    /// </summary>
    public void UseItem() {
        if ( InShop ) {
            // The float price is converted to an IdleNumber before subtracting. The purchase
            // proceeds only when GoldPieces.SubtractNumber returns true; otherwise nothing else
            // changes and the popup stays open.
            IdleNumber num = new IdleNumber();
            num.setFromDouble(goldValue());
            
            if ( PlayerData.GoldPieces.SubtractNumber( num ) ) {
            
                // The bought item is added to the chest, and both the market icon and this popup
                // are destroyed.
                ChestScript.AddItem(itemName);
            
                MessageScript.ShowMessage("Item purchased.", 1.0f);
                Destroy(itemObject);
                Destroy(gameObject);

                // Wipe for refresh
                if ( shopIndex == 1 )
                    MarketScript.item1Name = String.Empty;
                else if ( shopIndex == 2 )
                    MarketScript.item2Name = String.Empty;
                else if ( shopIndex == 3 )
                    MarketScript.item3Name = String.Empty;
                
                MarketScript.SetPrices();

                quickItemScript.setQuickItem();
            }
        } else {
        
            // Same effect branches as UseQuickItem, keyed on this script's itemName.
            if ( itemName == "Hermes' Wings" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.timeToTravel = 0;
                    if ( hero.currentQuest != null ) {
                        QuestScript quest = hero.currentQuest.transform.GetComponent<QuestScript>();
                        if ( quest.currentSegment.startingTravel ) {
                            quest.qSegmentIndex = 1;
                            quest.currentSegment = quest.qSegments[quest.qSegmentIndex];
                            quest.timeSinceStart = quest.qSegments[0].modifiedTimeToComplete;
                            quest.timeSinceSegmentChange = 0;
                            quest.travelRemoved = true;
                        }
                    }
                }
            } else if ( itemName == "Pep Potion" ) {
                PlayerData.AddBoost(60, 1);
                SoundEffects.PlayBuzz();
                if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                    MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
            } else if ( itemName == "Medium Pep Potion" ) {
                SoundEffects.PlayBuzz();
                PlayerData.AddBoost(90, 2);
                if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                    MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
            } else if ( itemName == "Large Pep Potion" ) {
                SoundEffects.PlayBuzz();
                PlayerData.AddBoost(120, 3);
                if ( PlayerData.QuestBoostAmount >= PlayerData.MaxBoost() )
                    MessageScript.ShowMessage("MAX Boost Achieved!", 1.0f);
            } else if ( itemName == "Health Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.IsAlive() )
                        hero.HealHero(new IdleNumber(25));
                }
            } else if ( itemName == "Medium Health Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.IsAlive() )
                        hero.HealHero(new IdleNumber(75));
                }
            } else if ( itemName == "Large Health Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.IsAlive() )
                        hero.HealHero(new IdleNumber(200));
                }
            } else if ( itemName == "Fire Water" ) {
                for ( int i=0;i<GuildHallScript.HeroList().Count;i++ ) {
                    if ( GuildHallScript.HeroList()[i].IsAlive() 
                      && GuildHallScript.HeroList()[i].location.Contains("Quest")
                      && GuildHallScript.HeroList()[i].currentQuest != null ) {
                        QuestScript quest = GuildHallScript.HeroList()[i].currentQuest.transform.GetComponent<QuestScript>();
                        if ( quest.travelRemoved || quest.qSegmentIndex > 0 ) {
                            if ( quest.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1) 
                              && ! quest.bossFireWaterUsed ) {

                                quest.AddTime(Mathf.Min(30,quest.currentSegment.modifiedTimeToComplete - quest.timeSinceSegmentChange),true);
                                if ( quest.bossLevel > 0 || quest.arenaQuest )
                                    quest.bossFireWaterUsed = true;
                            }
                        }
                    }
                }
            } else if ( itemName == "Experience Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.AddXP(new IdleNumber(500), true);
                }
            } else if ( itemName == "Medium Experience Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.AddXP((new IdleNumber(100).GetMultipliedBy(50)), true);
                }
            } else if ( itemName == "Large Experience Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.AddXP((new IdleNumber(100).GetMultipliedBy(100).GetMultipliedBy(10)), true);
                }
            } else if ( itemName == "Super Experience Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.AddXP((new IdleNumber(100).GetMultipliedBy(100).GetMultipliedBy(500)), true);
                }
            } else if ( itemName == "Skill Potion" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.skill != null )
                        hero.skill.timeToCooldown = 0;
                }
            } else if ( itemName == "Minor Elixer" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.IsAlive() )
                        hero.HealHero(hero.MaxHealth().GetDividedBy(2));
                }
            } else if ( itemName == "Major Elixer" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    if ( hero.IsAlive() )
                        hero.HealHero(hero.MaxHealth());
                }
            } else if ( itemName == "Strength Tonic" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.baseStrength.AddNumber(5);
                }
            } else if ( itemName == "Speed Tonic" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.baseSpeed.AddNumber(5);
                }
            } else if ( itemName == "Wit Tonic" ) {
                foreach ( HeroObject hero in GuildHallScript.HeroList() ) {
                    hero.baseIntelligence.AddNumber(5);
                }
            } else if ( itemName == "Potion of Shielding" ) {
                PlayerData.secondsOfShielding += 30;
                PlayerData.SetEffectImages();
            }

            // remove one of this item from the chest.
            
            for ( int i=0;i<ChestScript.ConsumableItems.Count; i++ ) {
                if ( ChestScript.ConsumableItems[i] == itemName ) { 
                    ChestScript.ConsumableItems.RemoveAt(i);
                    break;
                }
            }

            // update the quantity shown on the item's icon.
            if ( itemObject != null ) {
                // The icon's quantity text shows how many copies remain. Empty text means this was
                // the last copy, so the icon is destroyed. "2" means one copy is left, so the text
                // is cleared and the Image child and badge become fully transparent. Any other
                // value is decremented, so "5" becomes "4"; that text must hold an integer, or
                // Int32.Parse throws.
                string quantity = itemObject.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<Text>().text;
                if ( quantity == String.Empty )
                    Destroy(itemObject);
                else if ( quantity == "2" ) {
                    itemObject.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<Text>().text 
                    = String.Empty;
                    itemObject.transform.Find("Image").transform.GetComponent<Image>().color = new Color(0,0,0,0);
                    itemObject.transform.Find("quantityImage").transform.GetComponent<Image>().color = new Color(1,1,1,0);
                } else {
                    itemObject.transform.Find("quantityImage").transform.Find("quantityText").transform.GetComponent<Text>().text 
                    = ""+(Int32.Parse(quantity)-1);
                }
            }
            
            // Runs after the used copy has left the chest list and before the popup is destroyed.
            quickItemScript.setQuickItem();
            
            Destroy(gameObject);
        }
    }
    
    
    /// <summary>
    /// Builds the drop pool for a level and picks one entry uniformly with
    /// PlayerData.Rand.Next(count), which returns 0 to count−1. Six items are always present. Level
    /// 2 adds one, level 3 two more, level 4 two more and level 5 one more. So level 1 picks from
    /// 6, level 3 from 9 and level 5 or above from 12, and levels below 1 still get the base six.
    /// </summary>
    public static string RandomConsumable(int level) {
        List<String> itemList = new List<String>();
        itemList.Add("Health Potion");
        itemList.Add("Pep Potion");
        itemList.Add("Medium Health Potion");
        itemList.Add("Medium Pep Potion");
        itemList.Add("Hermes' Wings");
        itemList.Add("Skill Potion");
        if ( level >= 2 )
            itemList.Add("Experience Potion");
        // The level 4 items are added before the level 3 items, but list order has no effect on a
        // uniform pick.
        if ( level >= 4 ) {
            itemList.Add("Large Health Potion");
            itemList.Add("Large Pep Potion");
        }
        if ( level >= 3 ) {
            itemList.Add("Medium Experience Potion");
            itemList.Add("Fire Water");
        }
        if ( level >= 5 ) {
            itemList.Add("Large Experience Potion");
        }
        
        return itemList[PlayerData.Rand.Next(itemList.Count)];
    }
    
    /// <summary>
    /// Returns 0 for every item.
    /// </summary>
    public int gemValue() {
        return 0;
    }
    
    /// <summary>
    /// Price used for buying and as the base of sellValue. Equipment uses its EquipmentObject's
    /// price; other names are tested in order with Contains, most specific first. Super, Large and
    /// Medium Experience Potion must come before plain "Experience Potion", and all of them before
    /// the broad "Medium" and "Large" tests. For example, "Large Health Potion" reaches
    /// Contains("Large") and costs 750.
    /// </summary>
    public float goldValue() {
        if ( equipObject != null )
            return equipObject.goldValue();
        else if ( itemName.Contains("Skill Potion") )
            return 900;
        else if ( itemName.Contains("Super Experience Potion") )
            return 5000000;
        else if ( itemName.Contains("Large Experience Potion") )
            return 50000;
        else if ( itemName.Contains("Medium Experience Potion") )
            return 5000;
        else if ( itemName.Contains("Experience Potion") )
            return 500;
        else if ( itemName.Contains("Fire Water") )
            return 10000;
        else if ( itemName.Contains("Medium") )
            return 350;
        else if ( itemName.Contains("Large") )
            return 750;
        else if ( itemName.Contains("Minor Elixer") )
            return 25000;
        else if ( itemName.Contains("Major Elixer") )
            return 2000000;
        else if ( itemName.Contains("Shielding") )
            return 200000;
        // Default price for any unlisted name, including the base health and pep potions, Hermes'
        // Wings, the tonics, charms and trophies.
        return 100;
    }
    
    /// <summary>
    /// A quarter of goldValue as a float, so a price of 350 gives 87.5. sellItem truncates this to
    /// 87 when paying out.
    /// </summary>
    public float sellValue() {
        return this.goldValue() / 4;
    }
    
    /// <summary>
    /// In the shop, where SetEquipment labels sellButton "Buy", this runs the same purchase steps
    /// as UseItem. Outside the shop it removes one copy from the list matching type, pays the sell
    /// value in gold and destroys both the icon and the popup.
    /// </summary>
    public void sellItem() {
        if ( InShop ) {
            IdleNumber num = new IdleNumber();
            num.setFromDouble(goldValue());
            
            // Unlike UseItem, the purchase branch does not call setQuickItem itself; the call
            // after the if/else covers both modes.
            if ( PlayerData.GoldPieces.SubtractNumber( num ) ) {
            
                ChestScript.AddItem(itemName);
            
                MessageScript.ShowMessage("Item purchased.", 1.0f);
                Destroy(itemObject);
                Destroy(gameObject);

                // Wipe for refresh
                if ( shopIndex == 1 )
                    MarketScript.item1Name = String.Empty;
                else if ( shopIndex == 2 )
                    MarketScript.item2Name = String.Empty;
                else if ( shopIndex == 3 )
                    MarketScript.item3Name = String.Empty;
                
                MarketScript.SetPrices();
            }
        
        } else {
            // The list is chosen by type. Equipment and consumables lose their first matching
            // entry, and trophies go through Trophies.Remove. A type outside the four kinds
            // removes nothing but still pays out.
            if ( type == TYPE_ARMOUR || type == TYPE_WEAPON ) {
                for ( int i=0;i<ChestScript.Equipment.Count; i++ ) {
                    if ( ChestScript.Equipment[i] == itemName ) { 
                        ChestScript.Equipment.RemoveAt(i);
                        break;
                    }
                }
            } else if ( type == TYPE_USABLE ) {
                for ( int i=0;i<ChestScript.ConsumableItems.Count; i++ ) {
                    if ( ChestScript.ConsumableItems[i] == itemName ) { 
                        ChestScript.ConsumableItems.RemoveAt(i);
                        break;
                    }
                }
            } else if ( type == TYPE_TROPHY ) {
                ChestScript.Trophies.Remove(itemName);
            }
            
            // Casting the float sell value to int drops any fraction, so the 187.5 from a 750
            // price becomes 187.
            PlayerData.AddGold(new IdleNumber((int)(sellValue())));
            MessageScript.ShowMessage("You've sold the item.", 1.5f);
            Destroy(itemObject);
            Destroy(gameObject);
        }
        // Runs after both the shop path and the sell path, including a purchase where
        // SubtractNumber returned false.
        quickItemScript.setQuickItem();
    }
    
    // Use this for initialization
    void Start () {
        
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
