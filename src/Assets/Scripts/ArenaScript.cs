/*
 * Runs the arena ladder, whose shared static fields hold the number of ranks beaten, a challenge
 * cooldown timer and whether a prize is still owed. ClickPanel opens a popup whose first row is
 * the next rank, followed by the beaten ranks, with initAQPrefab filling each row with its
 * prestige cost, prize and enemy portrait. BeatChallenge advances the rank and marks a prize as
 * owed, and the next ClickPanel call pays it out through a treasure chest popup. Update counts the
 * cooldown up each frame until it reaches timePerChallenge, and BuildQuest creates the quest
 * object that a row's challenge button adds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaScript : MonoBehaviour {

    // static vars
    public static int rank = 0;
    /// <summary>
    /// Starting equal to timePerChallenge makes a challenge available at once; Update stops adding
    /// time once the timer reaches the limit.
    /// </summary>
    public static float timeSinceChallenge = 3600.0f;
    public static float timePerChallenge = 3600f;
    /// <summary>
    /// True means no prize is owed; BeatChallenge sets it false and ClickPanel sets it back when it
    /// opens the chest popup.
    /// </summary>
    public static bool prizeClaimed = true;

    public ArenaScript() {

    }


    public static void SetPanel() {
        GameObject arenaBg = GameObject.Find("ArenaBackground");
        // Shows rank+1, the next rank to fight, because rank counts ranks already beaten and
        // starts at 0.
        arenaBg.transform.Find("levelPanel").transform.Find("arenaLevelButton").transform.Find("Text").transform.GetComponent<Text>().text = (rank+1).ToString();
    }


    public void _clickPanel() {
        ClickPanel();
    }

    public static void ClickPanel() {
        GameObject arenaPopup = (GameObject)GameObject.Instantiate(Resources.Load("ArenaPrefab"));
        arenaPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

        arenaPopup.transform.Find("textName").transform.GetComponent<Text>().text = "Arena, Rank " + (rank+1);

        // The first row is the unbeaten next rank; the loop below then appends beaten ranks in
        // descending order, so rank 3 gives rows 4, 3, 2, 1.
        GameObject ConfiguredQuestPrefab = (GameObject)GameObject.Instantiate(Resources.Load("ArenaQuestPrefab"));
        initAQPrefab(arenaPopup, ConfiguredQuestPrefab, rank+1);
        ConfiguredQuestPrefab.transform.SetParent(arenaPopup.transform.Find("QuestList").transform.Find("Grid").transform, false);

        for (int i = rank; i > 0; i--) {
            GameObject ArenaQuestPrefab = (GameObject)GameObject.Instantiate(Resources.Load("ArenaQuestPrefab"));
            initAQPrefab(arenaPopup, ArenaQuestPrefab, i);
            ArenaQuestPrefab.transform.SetParent(arenaPopup.transform.Find("QuestList").transform.Find("Grid").transform, false);
        }

        if (!prizeClaimed) {
            // The flag is cleared before the popup is built so the prize is given once;
            // prize(rank) is the prize of the rank just beaten, since BeatChallenge has already
            // incremented rank.
            prizeClaimed = true;
            TreasureChestScript.POPUP_OPEN = true;
            GameObject prizeChestPopup = (GameObject)GameObject.Instantiate(Resources.Load("TreasureChestPopupPrefab"));
            prizeChestPopup.transform.GetComponent<TreasureChestScript>().SetStaticItem(prize(rank));
            prizeChestPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        }

        // A value of 1.0 scrolls the list to its top, keeping the next-rank row in view.
        arenaPopup.transform.Find("QuestList").transform.GetComponent<ScrollRect>().verticalNormalizedPosition = 1.0f;
    }

    public static void BeatChallenge() {
        rank++;
        prizeClaimed = false;
        // SetPanel looks up "ArenaBackground" by name, so that object must exist in the scene when
        // a challenge is beaten.
        SetPanel();
    }

    private static void updateButtonText(GameObject aqPrefab) {
        // The countdown replaces the button text only while the cooldown runs; otherwise the
        // button keeps the text it has in the prefab.
        if (timeSinceChallenge < timePerChallenge) {
            aqPrefab.transform.Find("ChallengeButton").transform.Find("Text").transform.GetComponent<Text>().text = "" + QuestScript.FormatTime(timePerChallenge - timeSinceChallenge);
        }
    }

    private static void initAQPrefab(GameObject parentPrefab, GameObject aqPrefab, int rnk) {
        aqPrefab.transform.Find("textDescription").transform.GetComponent<Text>().text = "Prestige: " + prestigeRequirement(rnk).StringVersionC();
        aqPrefab.transform.Find("textRank").transform.GetComponent<Text>().text = "Rank " + (rnk);
        aqPrefab.transform.Find("PrizeImage").transform.GetComponent<Image>().sprite = ItemScript.Sprite(prize(rnk));
        aqPrefab.transform.Find("EnemyImage").transform.GetComponent<Image>().sprite = enemyImage(rnk);
        // Storing the whole popup lets a row's click destroy the popup, not just the row.
        aqPrefab.transform.GetComponent<ArenaQuestScript>().prefab = parentPrefab;
        aqPrefab.transform.GetComponent<ArenaQuestScript>().rank = rnk;

        // Rows above the beaten rank stay open, with the defeated mark hidden and the countdown
        // shown; rows at or below it are beaten, so their challenge button is hidden.
        if (rank < rnk) {
            aqPrefab.transform.Find("DefeatedImage").gameObject.SetActive(false); // hide defeated image
            updateButtonText(aqPrefab);
        } else {
            aqPrefab.transform.Find("ChallengeButton").gameObject.SetActive(false); // hide challenge button
        }
    }

    public static IdleNumber prestigeRequirement(int rnk) {
        // Computes 250*(rnk+5)^5 + 350 + 100*(rnk+5); for rank 1, num is 6, 6^5 is 7776, times 250
        // is 1,944,000, plus 350 and 600 gives 1,944,950.
        int num = (rnk+5);
        IdleNumber ret = new IdleNumber(0);
        ret.AddNumber(num);
        ret.MultiplyBy(new IdleNumber(num));
        ret.MultiplyBy(new IdleNumber(num));
        ret.MultiplyBy(new IdleNumber(num));
        ret.MultiplyBy(new IdleNumber(num));
        ret.MultiplyBy(new IdleNumber(250));

        ret.AddNumber(350); // only adding '350' as if this were a level 1 quest
        ret.AddNumber(num * 100); // extra 100 per increment
        return ret;
    }

    public static string prize(int rnk) {
        switch (rnk) {
            // 1-10 unique rewards
            case 1:
                return "Golden Artifact";
            case 2:
                return "Time Charm";
            case 3:
                return "Large Experience Potion";
            case 4:
                return "Crown";
            case 5:
                return "Time Charm";
            case 6:
                return "Super Experience Potion";
            case 7:
                return "Time Charm";
            case 8:
                return "Golden Artifact";
            case 9:
                return "Crown";
            case 10:
                return "Time Charm";
        }
        // 11+ alternate between two rewards
        if (rnk % 2 == 0) {
            return "Crown";
        }
        return "Time Charm";
    }

    public static Sprite enemyImage(int rnk) {
        // Portraits repeat every ten ranks; multiples of ten such as 10 and 20 fall through to the
        // demon boss.
        switch (rnk % 10) {
            case 1:
                return Resources.Load<Sprite>("HeroImages/ChunkPortrait");
            case 2:
                return Resources.Load<Sprite>("HeroImages/MagePortrait");
            case 3:
                return Resources.Load<Sprite>("HeroImages/KittiaraPortrait");
            case 4:
                return Resources.Load<Sprite>("HeroImages/DwarfPortrait");
            case 5:
                return Resources.Load<Sprite>("HeroImages/FemaleElfPortrat");
            case 6:
                return Resources.Load<Sprite>("HeroImages/FemaleRoguePortrait");
            case 7:
                return Resources.Load<Sprite>("HeroImages/KnightPortrait");
            case 8:
                return Resources.Load<Sprite>("BossQuestImages/BossBandit");
            case 9:
                return Resources.Load<Sprite>("BossQuestImages/LichBoss");
        }
        return Resources.Load<Sprite>("BossQuestImages/DemonBoss");
    }

    public static GameObject BuildQuest(int rnk) {
        GameObject obj = (GameObject)Instantiate(Resources.Load("QuestPrefab"));
        QuestScript qs = obj.GetComponent<QuestScript>();
        qs.BuildArenaQuest(rnk);
        qs.arenaQuest = true;
        obj.transform.GetComponent<QuestScript>().tavernIndex = -1; // prevent quest from being added to tavern
        TavernQuestScript.SetQuestBackgroundImage(obj, obj.transform.GetComponent<QuestScript>());
        qs.UpdateRewardText();
        return obj;
    }


    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if (timeSinceChallenge >= timePerChallenge) {
            return;
        }

        timeSinceChallenge += Time.deltaTime;
        // Returning early once the limit is reached means the message appears only on the frame
        // the timer crosses it, and only when the tavern level is at least 8.
        if (timeSinceChallenge >= timePerChallenge && PlayerData.TavernLevel >= 8) {
            PlayerData.ShowBigText("Arena Challenge Ready!");
        }
    }
}
