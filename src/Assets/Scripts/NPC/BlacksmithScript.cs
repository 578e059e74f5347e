/*
 * Runs the blacksmith building: its one-time construction, its level, and one equipment-upgrade
 * slot with a countdown. All state is static, so static methods such as setBuilding, SetItem and
 * TakeItem rewrite the UI objects under "blacksmithImage", while Update on an instance ticks the
 * shared countdown. setBuilding must run before either SetItem overload, because it is what caches
 * the timer objects they use. An upgrade goes from AddItemClick (selector popup) to SetItem (pay,
 * take the item out of the chest list, start the timer). Update then counts down to zero, and
 * TakeItem hands the item back renamed with its next bonus level.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BlacksmithScript : MonoBehaviour {

    /// <summary>
    /// Current building level. 0 means not yet built, and that gates every action below.
    /// </summary>
    public static int Level;
    /// <summary>
    /// Remaining seconds of the current upgrade, decremented by Update. It can go below zero before
    /// Update stops, and TakeItem only accepts values at or below zero.
    /// </summary>
    public static float secondsToFinishUpgrade = 10f;
    /// <summary>
    /// Name of the item in the upgrade slot. Empty means the slot is free.
    /// </summary>
    public static String itemName = String.Empty;

    /// <summary>
    /// While true, Update counts secondsToFinishUpgrade down. It is cleared once the countdown
    /// reaches zero.
    /// </summary>
    private static bool timerEnabled = false;

    public static bool UnderConstruction = false;

    /// <summary>
    /// Cached by setBuilding. Update checks it for null, but SetItem and TakeItem do not.
    /// </summary>
    private static Text timerText;
    private static GameObject timer;

    public static bool PopupOpen = false;
    /// <summary>
    /// Selector popup created by AddItemClick and destroyed by the paying SetItem.
    /// </summary>
    private static GameObject popupObject;

    /// <summary>
    /// Refreshes the building's UI from Level. When unbuilt, it writes the build button labels
    /// unless construction is running. When built, it removes every buttonUpgrade descendant, makes
    /// the building, level button and add-item button opaque, starts the countdown and updates the
    /// sign. With no item in the slot, the countdown simply runs out and hides the timer.
    /// </summary>
    public static void setBuilding()
    {
        timer = GameObject.Find("blacksmithImage").transform.Find("itemTimer").gameObject;
        timerText = timer.transform.Find("itemTimerText").transform.GetComponent<Text>();

        if (Level < 1)
        {
            if (UnderConstruction == false)
            {
                GameObject button = GameObject.Find("blacksmithImage").transform.Find("buttonUpgrade").gameObject;

                button.transform.Find("Text").transform.GetComponent<Text>().text = "Blacksmith";
                button.transform.Find("Text (1)").transform.GetComponent<Text>().text = "Cost: 2.5k Gold";
            }
        }
        else
        {

            // GetComponentsInChildren includes the root and all descendants, so an upgrade button
            // anywhere under the building is removed.
            foreach (Transform t in GameObject.Find("blacksmithImage").transform.GetComponentsInChildren<Transform>())
            {
                if (t.name == "buttonUpgrade")
                {
                    UnityEngine.Object.Destroy(t.gameObject);
                }
            }

            GameObject.Find("blacksmithImage").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            GameObject.Find("blacksmithImage").transform.Find("levelPanel").transform.Find("levelButton").transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            timerEnabled = true;

            GameObject button = GameObject.Find("blacksmithImage").transform.Find("buttonAddItem").transform.gameObject;

            button.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);

            SetSign();
        }
    }

    public static void FinishBuilding()
    {
        // Incrementing first lets setBuilding take its built branch when leaving level 0.
        Level++;
        setBuilding();
        UnderConstruction = false;
    }

    /// <summary>
    /// Handles only the initial build; a built blacksmith goes through ClickUpgradeButton instead.
    /// It checks gold and opens the confirmation dialog, and takes no gold here.
    /// </summary>
    public void ClickBuildButton()
    {
        if (Level < 1)
        {
            IdleNumber goldCost = BlacksmithScript.goldCost(Level);
            float secondsCost = buildTime(Level);
            if (PlayerData.TESTING)
            {
                // In testing, the build is shortened to 30 seconds.
                secondsCost = 30f;
            }
            if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost))
            {
                YesNoScript.GetConstructionYesNo("blacksmith", "Blacksmith", goldCost, secondsCost);
            }
            else
            {
                MessageScript.ShowMessage("You do not have enough gold!", 1f);
            }
        }
        else
        {
            MessageScript.ShowMessage("You must first reach Tavern level 2.", 1f);
        }
    }

    /// <summary>
    /// Computes 5 * (5000 * L^5 + 500), which is 25000*L^5 + 2500, then multiplies by 10^(L-4) for
    /// L of 5 or more. L=0 gives 2500, matching the build label; L=1 gives 27500; L=5 gives
    /// 78,127,500 * 10 = 781,275,000.
    /// </summary>
    public static IdleNumber goldCost(int fromlevel)
    {
        // Starting at zero and adding L gives the base value that the four multiplications raise
        // to L^5.
        IdleNumber cost = new IdleNumber(0);
        cost.AddNumber(fromlevel);
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(fromlevel));
        cost.MultiplyBy(new IdleNumber(100));
        cost.MultiplyBy(new IdleNumber(50));
        cost.AddNumber(500);
        cost.MultiplyBy(5f);
        if (fromlevel >= 5)
        {
            cost.MultiplyBy(Math.Pow(10, fromlevel - 4));
        }
        return cost;
    }

    /// <summary>
    /// Construction seconds from the given level. Levels 0 to 5 come from a table; after that it is
    /// 57600 plus an hour per level, so level 6 takes 79200. In testing, every level returns 60.
    /// </summary>
    private static float buildTime(int level)
    {
        if (PlayerData.TESTING)
        {
            return 60f;
        }
        if (level == 0) return 7200f;
        if (level == 1) return 10800f;
        if (level == 2) return 21600f;
        if (level == 3) return 32400f;
        if (level == 4) return 43200f;
        if (level == 5) return 57600f;
        return 57600f + (level * 3600);
    }

    public static void SetSign()
    {
        GameObject.Find("blacksmithImage").transform.Find("levelPanel").transform.Find("levelButton").transform.Find("Text").transform.GetComponent<Text>().text = Level.ToString();
    }

    /// <summary>
    /// Highest bonus an item may reach at this level: (L+1)^2 + L. Level 1 allows +5 and level 2
    /// allows +11.
    /// </summary>
    private int maxUpgradeLevel()
    {
        return (Level + 1) * (Level + 1) + Level;
    }

    /// <summary>
    /// Builds the selector popup listing every chest item whose bonus is below maxUpgradeLevel,
    /// each with the gold and time to reach its next bonus. Does nothing before the building
    /// exists.
    /// </summary>
    public void AddItemClick()
    {
        if (Level > 0)
        {
            popupObject = (GameObject)Instantiate(Resources.Load("BlacksmithSelectorPrefab"));
            popupObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            foreach (String name in ChestScript.Equipment)
            {
                if (EquipmentObject.BonusLevel(name) < maxUpgradeLevel())
                {
                    GameObject newItem = (GameObject)Instantiate(Resources.Load("ItemSelectorPrefab"));
                    newItem.transform.SetParent(popupObject.transform.Find("ItemList").transform.Find("Grid").transform, false);

                    newItem.transform.Find("itemImage").transform.GetComponent<Image>().sprite = ItemScript.Sprite(name);
                    newItem.transform.Find("itemName").transform.GetComponent<Text>().text = name;
                    newItem.transform.Find("textGoldCost").transform.GetComponent<Text>().text = upgradeGoldCost(EquipmentObject.BonusLevel(name) + 1).StringVersionC();
                    newItem.transform.Find("textTimeCost").transform.GetComponent<Text>().text = QuestScript.FormatTime(upgradeTimeCost(EquipmentObject.BonusLevel(name) + 1));
                }
            }
            PopupOpen = true;
        }
    }

    /// <summary>
    /// Cost is toLevel^3.66 + toLevel + 10. Reaching +1 costs 12, and reaching +2 costs about 24.6.
    /// </summary>
    private static IdleNumber upgradeGoldCost(int toLevel)
    {
        return new IdleNumber((Math.Pow(toLevel, 3.66) + toLevel + 10d));
    }

    /// <summary>
    /// The base uses integer math: toLevel squared is halved with truncation, times 3600, divided
    /// by 50, plus 10. That base is then divided by 1 + Level/6. For toLevel 3 at Level 1: 9/2=4,
    /// 4*3600/50=288, and 298/1.1667 ≈ 255 seconds. toLevel 1 always has a base of 10, since 1/2
    /// truncates to 0.
    /// </summary>
    private static float upgradeTimeCost(int toLevel)
    {
        float divisor = 1f + (Level / 6f);
        return (((toLevel * toLevel) / 2 * 60 * 60 / 50) + 10)  /  divisor;
    }

    /// <summary>
    /// Returns true only when the confirmation dialog was opened. It returns false while
    /// construction runs, before the building exists, or when gold is short; the last case also
    /// shows a message.
    /// </summary>
    public static Boolean ClickUpgradeButton()
    {
        if (UnderConstruction == false)
        {
            if (Level > 0)
            {
                if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(goldCost(Level)))
                {
                    YesNoScript.GetConstructionYesNo("blacksmith", "Blacksmith", goldCost(Level), buildTime(Level));
                    PopupOpen = false;
                    return true;
                }
                else
                {
                    MessageScript.ShowMessage("You do not have enough gold!", 1f);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Opens the level popup with the current level, its maximum item bonus, and the next
    /// construction cost and time. Ignored while building or before level 1.
    /// </summary>
    public void LevelButtonClick()
    {
        if (UnderConstruction == false)
        {
            if (Level > 0)
            {
                GameObject popup = (GameObject)Instantiate(Resources.Load("BlacksmithUpgradePrefab"));
                popup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

                popup.transform.Find("textMaximumUpgrade").transform.GetComponent<Text>().text = "Maximum Upgrade: +" + maxUpgradeLevel();
                popup.transform.Find("textLevel").transform.GetComponent<Text>().text = "Blacksmith, Level " + Level;
                popup.transform.Find("textGoldCost").transform.GetComponent<Text>().text = BlacksmithScript.goldCost(Level).StringVersionC();
                popup.transform.Find("textBuildTime").transform.GetComponent<Text>().text = QuestScript.FormatTimeB(buildTime(BlacksmithScript.Level));

                PopupOpen = true;
                SoundEffects.PlayOpenThing();
            }
        }
    }

    public void ClickSelectorHelp()
    {
        MessageScript.ShowOKMessage("Each item will require some gold and time for the blacksmith to upgrade.  Items must be unequipped to be available for upgrading.  Upgrade the shop to upgrade equipment to higher levels.", -1);
    }

    /// <summary>
    /// Fills the slot with a given remaining time and charges no gold. It removes only the first
    /// chest entry with that name, hides and disables the add button, shows the item, and restarts
    /// the countdown.
    /// </summary>
    public static void SetItem(String iName, float time)
    {
        itemName = iName;
        for (int i = 0; i < ChestScript.Equipment.Count; i++)
        {
            if (ChestScript.Equipment[i] == iName)
            {
                ChestScript.Equipment.RemoveAt(i);
                break;
            }
        }
        GameObject button = GameObject.Find("blacksmithImage").transform.Find("buttonAddItem").gameObject;
        button.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
        button.transform.GetComponent<Button>().enabled = false;

        GameObject item = GameObject.Find("blacksmithImage").transform.Find("itemPanel1").gameObject;
        item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        item.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);

        secondsToFinishUpgrade = time;

        timerEnabled = true;

        timer.SetActive(true);
    }

    /// <summary>
    /// Pays for and starts an upgrade of the named item to its next bonus. The gold check and the
    /// charge both use BonusLevel(iName)+1, the same level the selector shows. On success, it
    /// closes the selector, starts the countdown and saves.
    /// </summary>
    public static void SetItem(String iName)
    {
        if (PlayerData.GoldPieces.IsGreaterThanOrEqualTo(upgradeGoldCost(EquipmentObject.BonusLevel(iName) + 1)))
        {
            PlayerData.GoldPieces.SubtractNumber(upgradeGoldCost(EquipmentObject.BonusLevel(iName) + 1));

            itemName = iName;
            secondsToFinishUpgrade = upgradeTimeCost(EquipmentObject.BonusLevel(iName) + 1);

            for (int i = 0; i < ChestScript.Equipment.Count; i++)
            {
                if (ChestScript.Equipment[i] == iName)
                {
                    ChestScript.Equipment.RemoveAt(i);
                    break;
                }
            }
            GameObject button = GameObject.Find("blacksmithImage").transform.Find("buttonAddItem").gameObject;
            button.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            button.transform.GetComponent<Button>().enabled = false;

            GameObject item = GameObject.Find("blacksmithImage").transform.Find("itemPanel1").gameObject;
            item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            item.transform.GetComponent<Image>().sprite = ItemScript.Sprite(iName);

            Destroy(popupObject);
            PopupOpen = false;

            timerEnabled = true;

            timer.SetActive(true);
            // Saved last, after the gold, the slot and the chest list have all been updated.
            PlayerData.SaveData();
        }
        else
        {
            MessageScript.ShowMessage("You do not have enough gold!", 2f);
        }
    }



    /// <summary>
    /// Hands back a finished item as a chest popup with selling disabled, then frees the slot. Does
    /// nothing while the slot is empty or time remains.
    /// </summary>
    public void TakeItem()
    {
        if (itemName != string.Empty && secondsToFinishUpgrade <= 0f)
        {
                TreasureChestScript.POPUP_OPEN = true;
                GameObject popObject = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));
                // A name starting with '+' keeps the text after its first space and gets the
                // prefix BonusLevel(itemName)+1. Any other name gets "+1 " in front, so "Sword"
                // becomes "+1 Sword".
                if (itemName.ToCharArray()[0] == '+')
                {
                    char[] deli = " ".ToCharArray();
                    itemName = "+" + (EquipmentObject.BonusLevel(itemName) + 1) + " " + itemName.Split(deli, 2)[1];
                }
                else
                {
                    itemName = "+1 " + itemName;
                }
                popObject.transform.GetComponent<TreasureChestScript>().SetStaticItem(itemName);
                popObject.transform.GetComponent<TreasureChestScript>().DisableSellButton();
                popObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            itemName = string.Empty;
            GameObject button = GameObject.Find("blacksmithImage").transform.Find("buttonAddItem").gameObject;
            button.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            button.transform.GetComponent<Button>().enabled = true;

            GameObject item = GameObject.Find("blacksmithImage").transform.Find("itemPanel1").gameObject;
            item.transform.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);

            timerText.text = string.Empty;
            timer.SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Runs only while timerEnabled. On reaching zero, it hides the timer if no item is set, or
        // else shows Ready and a notice, and then stops. The countdown stops even when timerText
        // is missing.
        if (timerEnabled)
        {
            secondsToFinishUpgrade -= Time.deltaTime;
            if (timerText != null)
            {
                timerText.text = QuestScript.FormatTime(secondsToFinishUpgrade);
            }
            if (secondsToFinishUpgrade <= 0f)
            {
                if (timerText != null)
                {
                    if (itemName == string.Empty)
                    {
                        timerText.text = string.Empty;
                        timer.SetActive(false);
                    }
                    else
                    {
                        timerText.text = "Ready!";
                        PlayerData.ShowBigText("Equipment Upgrade Complete!");
                    }
                }
                timerEnabled = false;
            }
        }
	}
}
