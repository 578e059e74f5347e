/*
 * Shows one quest's details in a popup and lets the player either take the quest from a tavern
 * card or abandon a quest already held. SetData must run first: it stores the quest object and
 * tavern card, picks the mode from whether a card was passed, and fills the header, tint, stats,
 * rewards and enemy art from the quest's QuestScript. ClickButton then acts on that mode. Both
 * ClickButton and CloseButtonClick reset the shared static PopupOpen flag before destroying the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestPopupScript : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every popup instance; each path here that destroys the popup sets
    /// it back to false.
    /// </summary>
    public static bool PopupOpen = false;

    /// <summary>
    /// Set only by SetData: true when a tavern card was passed, false when the popup shows a quest
    /// the player already holds.
    /// </summary>
    public bool inTavern;
    public GameObject questObject;
    public GameObject tavernQuestPrefab;

    public void ClickHelp()
    {
        MessageScript.ShowOKMessage("Most Quests have 3 components: Travel (Speed), Search (Wits) and Combat (Red Circled Number)." +
            "\n\nIt is generally best to assign Heroes which meet or exceed the recommended stats in order to avoid penalties.",-1);
    }

    public void ClickButton()
    {
        // The tavern branch takes the quest; the other branch abandons the stored quest.
        if (inTavern)
        {
            // The tavern slot is cleared and the card destroyed only when AddQuest returns true;
            // otherwise the popup stays open and a short message is shown.
            if (PlayerData.AddQuest(questObject) == true)
            {
                // The card's parent panel name picks which static tavern slot to clear; a parent
                // with any other name clears no slot, but the card is still destroyed below.
                if (tavernQuestPrefab.transform.parent.name == "questPanel1")
                {
                    TavernScript.tavern1Quest = null;
                }
                else if (tavernQuestPrefab.transform.parent.name == "questPanel2")
                {
                    TavernScript.tavern2Quest = null;
                }
                else if (tavernQuestPrefab.transform.parent.name == "questPanel3")
                {
                    TavernScript.tavern3Quest = null;
                }
                else if (tavernQuestPrefab.transform.parent.name == "questPanel4")
                {
                    TavernScript.tavern4Quest = null;
                }
                else if (tavernQuestPrefab.transform.parent.name == "questPanel21")
                {
                    TavernScript.tavern2_1Quest = null;
                }
                else if (tavernQuestPrefab.transform.parent.name == "questPanel22")
                {
                    TavernScript.tavern2_2Quest = null;
                }
                // The quest list is refreshed before the card is destroyed and the data saved, so
                // the save includes the new quest.
                QuestScript.SetQuestList();
                PopupOpen = false;
                Destroy(tavernQuestPrefab);
                PlayerData.SaveData();
                // Advances the tutorial only while it is below step 9; for example 8 becomes 9 and
                // shows text 9, while 9 or more shows nothing.
                if(PlayerData.tutorialID < 9)
                {
                    PlayerData.tutorialID++;
                    MessageScript.ShowOKMessage(PopupOkScript.TutorialText(9), 9);
                }
                Destroy(gameObject);
            }
            else
            {
                MessageScript.ShowMessage("No quest slots are available.", 1.5f);
            }
        }
        else
        {
            // Town 2 quests are counted separately, so the matching counter is decremented before
            // the quest is removed.
            if (questObject.transform.GetComponent<QuestScript>().town2Quest == true)
            {
                PlayerData.NumberOfQuests2--;
            }
            else
            {
                PlayerData.NumberOfQuests--;
            }            
            Destroy(questObject);
            // Destroy is deferred to the end of the frame, so the object still exists here;
            // detaching it removes it from its parent's children at once.
            questObject.transform.SetParent(null);
            PopupOpen = false;
            Destroy(gameObject);
            // Runs after the counter decrement so the displayed quest count reflects the abandoned
            // quest.
            TavernScript.SetQuestCount();
        }
    }

    /// <summary>
    /// Closes without taking or abandoning anything.
    /// </summary>
    public void CloseButtonClick()
    {
        PopupOpen = false;
        Destroy(gameObject);
    }

    /// <summary>
    /// tQuestPrefab chooses the mode: a card means a tavern offer, null means a held quest;
    /// tavernIndex is stored on the quest near the end.
    /// </summary>
    public void SetData(GameObject qObject, GameObject tQuestPrefab, int tavernIndex)
    {
        questObject = qObject;
        tavernQuestPrefab = tQuestPrefab;
        if(tQuestPrefab != null)
        {
            inTavern = true;
        }
        else
        {
            inTavern = false;
            // In abandon mode the button is relabelled, and it is hidden when the quest has a
            // "HeroPrefab(Clone)" child, so a quest with a hero attached cannot be abandoned here.
            gameObject.transform.Find("Button").transform.Find("Text").transform.GetComponent<Text>().text = "Abandon Quest";
            Transform heroPrefab = qObject.transform.Find("HeroPrefab(Clone)");
            if (heroPrefab != null)
            {
                gameObject.transform.Find("Button").gameObject.SetActive(false);
            }
        }

        Text questName = gameObject.transform.Find("textQuestName").transform.GetComponent<Text>();
        QuestScript thisQuest = qObject.transform.GetComponent<QuestScript>();
        questName.text = thisQuest.QuestName;

        // Three header cases: regular quests show Tier, any bossLevel above 0 shows questLevel as
        // a boss quest, and the remaining arena case shows the arena title.
        if (thisQuest.bossLevel < 1 && thisQuest.arenaQuest == false)
        {
            gameObject.transform.Find("textQuestTypeAndLevel").transform.GetComponent<Text>().text = "~ Tier " + thisQuest.Tier + " Quest ~";
        }
        else if (thisQuest.bossLevel > 0)
        {
            gameObject.transform.Find("textQuestTypeAndLevel").transform.GetComponent<Text>().text = "~ Tier " + thisQuest.questLevel + " Boss Quest ~";
        }
        else
        {
            gameObject.transform.Find("textQuestTypeAndLevel").transform.GetComponent<Text>().text = "~ Arena Battle ~";
        }

        // A boss forces levelFix to 1, which matches no tint below; for example a Tier 3 boss
        // keeps the prefab colour, while a regular Tier 3 quest gets the blue tint.
        int levelFix = thisQuest.Tier;
        if(thisQuest.bossLevel>0)
        {
            levelFix = 1;
        }

        if (levelFix==2)
        {
            gameObject.transform.GetComponent<Image>().color = new Color(127f / 255f, 248f / 255f, 163f / 255f);
        }
        else if (levelFix == 3)
        {
            gameObject.transform.GetComponent<Image>().color = new Color(8f / 255f, 198f / 255f, 225f / 255f);
        }
        else if (levelFix == 4)
        {
            gameObject.transform.GetComponent<Image>().color = new Color(225f / 255f, 219f / 255f, 8f / 255f);
        }
        else if (levelFix == 5)
        {
            gameObject.transform.GetComponent<Image>().color = new Color(225f / 255f, 8f / 255f, 219f / 255f);
        }
        else if (levelFix == 6)
        {
            gameObject.transform.GetComponent<Image>().color = new Color(225f / 255f, 5f / 255f, 0f / 255f);
        }
        gameObject.transform.Find("textDescription").transform.GetComponent<Text>().text = thisQuest.QuestDescription;
        if (thisQuest.bossLevel < 1 && thisQuest.arenaQuest == false)
        {
            Text textDescription = gameObject.transform.Find("textDescription").transform.GetComponent<Text>();
            // Only regular quests get the highest-level line appended to the description.
            textDescription.text += "\n" + "\n" + "Highest Level Achieved: " + QuestScript.highestLevel(thisQuest.QuestName);
        }
        // A recommended strength below 2 hides both its text and the "Image" icon instead of
        // showing a small value.
        if (thisQuest.RecommendedStrength().IsGreaterThanOrEqualTo(2))
        {
            gameObject.transform.Find("textRecStrength").transform.GetComponent<Text>().text = thisQuest.RecommendedStrength().StringVersionC();
        }
        else
        {
            gameObject.transform.Find("textRecStrength").gameObject.SetActive(false);
            gameObject.transform.Find("Image").gameObject.SetActive(false);
        }
        gameObject.transform.Find("textRecSpeed").transform.GetComponent<Text>().text = thisQuest.RecommendedSpeed().StringVersionC();
        gameObject.transform.Find("textRecWit").transform.GetComponent<Text>().text = thisQuest.RecommendedWits().StringVersionC();

        gameObject.transform.Find("textGoldReward").transform.GetComponent<Text>().text = thisQuest.EndGoldReward.StringVersionC();
        gameObject.transform.Find("textPrestigeReward").transform.GetComponent<Text>().text = thisQuest.EndPrestigeReward.StringVersionC();

        // Arena is checked first, so an arena quest always uses the arena art; non-boss quests use
        // their group image, and bosses use the town 2 or town 1 boss art.
        if (thisQuest.arenaQuest == true)
        {
            gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().sprite = ArenaScript.enemyImage(thisQuest.questLevel);
        }
        else if (thisQuest.bossLevel < 1)
        {
            gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.enemyImage(thisQuest.GroupName);
        }
        else if (thisQuest.town2Quest == true)
        {
            gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(thisQuest.bossLevel, 2);
        }
        else
        {
            gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(thisQuest.bossLevel, 1);
        }
        //Hide the Extra Gold and Prestige
        if (thisQuest.bossLevel > 0)
        {
            gameObject.transform.Find("textGoldReward").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textPrestigeReward").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("Text (1)").transform.GetComponent<Text>().text = string.Empty;
            // The icons are made fully transparent rather than deactivated, so they stay in the
            // layout.
            gameObject.transform.Find("Image (3)").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
            gameObject.transform.Find("Image (4)").transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }

        //Highlights Effective Quest Stat
        string colorHighlight = thisQuest.CombatStat();
        // Only these three stat names tint an indicator; any other string leaves all three
        // unchanged.
        if (colorHighlight == "Strength")
        {
            gameObject.transform.Find("imageStrengthIndicator").transform.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
        }
        else if (colorHighlight == "Speed")
        {
            gameObject.transform.Find("imageSpeedIndicator").transform.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
        }
        else if (colorHighlight == "Wits")
        {
            gameObject.transform.Find("imageWitIndicator").transform.GetComponent<Image>().color = new Color(1, 1, 1, .4f);
        }
        // The tavern index is written onto the quest component itself, so the value stays with the
        // quest object.
        thisQuest.tavernIndex = tavernIndex;

        // Opening a popup advances the tutorial only while it is below step 8, showing text 8;
        // ClickButton can later move it to 9.
        if (PlayerData.tutorialID < 8)
        {
            PlayerData.tutorialID++;
            MessageScript.ShowOKMessage(PopupOkScript.TutorialText(8), 8);
        }
    }

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
        
	}
}
