/*
 * Runs one quest card. A Build method turns a boss level, an arena rank or a tier pick into
 * ordered segments: travel, then search, then one or more fights, each with a base time, a tested
 * stat, a recommended amount, damage odds and XP. SetHero rescales segment times from the hero's
 * stats, and Update feeds frame time through AddTime, which also rolls damage, and moves between
 * segments. A knocked-out hero revives after a countdown; a finished random quest pays out, levels
 * through SetLevel and loops without travel, while boss and arena quests send the hero home and
 * destroy the card.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


/// <summary>
/// One instance per quest card. Hovering the pointer over the card runs TapQuest through
/// OnPointerEnter. Update runs only its blink and animation timers while heroObject is null, so no
/// quest time passes until SetHero has run. QuestScriptList and HighQuestID are static and shared
/// by every card.
/// </summary>
public class QuestScript : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// One leg of a quest. baseTimeToComplete is fixed when the leg is built;
    /// modifiedTimeToComplete starts equal to it, is rewritten by SetHero from the hero's stats,
    /// and is the time Update waits on before moving to the next leg.
    /// </summary>
    public class QuestSegment
    {
        /// <summary>
        /// Text shown under the card while this leg is current, returned by CurrentDescription.
        /// </summary>
        public string description;
        /// <summary>
        /// The Build methods set this only on the opening travel leg. SetLevel never scales that
        /// leg's damage or XP, Wolf heroes shorten it in SetHero, and looping or reviving resumes
        /// after it.
        /// </summary>
        public bool startingTravel;
        /// <summary>
        /// Seconds this leg takes before any hero adjustment; CombatStat and
        /// HighestPercentageNonTravelStat weigh the stats by it.
        /// </summary>
        public float baseTimeToComplete;
        /// <summary>
        /// Seconds this leg takes for the current hero. SetHero sets it and never lets it drop
        /// below 0.05, and failureChance, the percent helpers and the leg bar all read it.
        /// </summary>
        public float modifiedTimeToComplete;
        /// <summary>
        /// Stat name compared as a plain string with "Strength", "Speed" or "Wits". SetHero has no
        /// branch for any other value, so such a leg would add nothing to totalTimeToComplete.
        /// </summary>
        public string PrimaryStat;
        /// <summary>
        /// Stat level the hero is measured against: SetHero scales the leg's time by the ratio, and
        /// UpdateSegmentImage colours the leg bar from it.
        /// </summary>
        public IdleNumber recommendedStatAmount;
        /// <summary>
        /// Granted by Update when this leg finishes, if it is at least 1; ProcesIdleTime sums every
        /// leg's reward for each whole loop.
        /// </summary>
        public IdleNumber xpReward;
        /// <summary>
        /// Damage options for one roll; AddTime picks dpsMin, dpsMax or nothing once per
        /// accumulated second.
        /// </summary>
        public IdleNumber dpsMin;
        public IdleNumber dpsMax;
        /// <summary>
        /// Chances from 0 to 1. AddTime tries minDamageChance first and rolls maxDamageChance only
        /// if that misses, so with 0.2 and 0.25 a tick hits low 20% of the time, high 0.8 × 0.25 =
        /// 20%, and misses 60%.
        /// </summary>
        public float maxDamageChance;
        public float minDamageChance;

        /// <summary>
        /// Unboosted seconds gathered toward the next damage roll. AddTime subtracts 1 per roll, so
        /// a leftover fraction stays on this leg until it is current again.
        /// </summary>
        public float dpsTimer;
        
        /// <summary>
        /// Builds a leg from fractions of the whole quest time. For a 220 s boss quest whose travel
        /// spans 0 to 0.1818, the leg gets 220 × 0.1818 ≈ 40 s.
        /// </summary>
        public QuestSegment(string _description, float baseQuestTotalTime, float startPercent, float endPercent, 
            string primaryStat, IdleNumber recStatAmount, IdleNumber dps_max, float maxDChance, IdleNumber dps_min,
            float minDChance, bool startTravel, IdleNumber exp)
        {
            description = _description;
            // Both times start equal; only SetHero later changes the modified one.
            modifiedTimeToComplete = baseTimeToComplete = baseQuestTotalTime * (endPercent - startPercent);
            dpsMax = dps_max;
            dpsMin = dps_min;
            recommendedStatAmount = recStatAmount;
            xpReward = exp;
            startingTravel = startTravel;
            PrimaryStat = primaryStat;
            maxDamageChance = maxDChance;
            minDamageChance = minDChance;

            dpsTimer = 0;
        }

        /// <summary>
        /// Builds a leg from an absolute number of seconds; the whole-quest time argument is
        /// accepted but not read.
        /// </summary>
        public QuestSegment(string _description, float baseQuestTotalTime, float baseSegmentTime,
            string primaryStat, IdleNumber recStatAmount, IdleNumber dps_max, float maxDChance, IdleNumber dps_min,
            float minDChance, bool startTravel, IdleNumber exp)
        {
            description = _description;
            modifiedTimeToComplete = baseTimeToComplete = baseSegmentTime;
            dpsMax = dps_max;
            dpsMin = dps_min;
            recommendedStatAmount = recStatAmount;
            xpReward = exp;
            startingTravel = startTravel;
            PrimaryStat = primaryStat;
            maxDamageChance = maxDChance;
            minDamageChance = minDChance;

            dpsTimer = 0;
        }

        /// <summary>
        /// Empty leg with zero damage, XP and recommendation. description and PrimaryStat stay
        /// null, so SetHero gives it no time.
        /// </summary>
        public QuestSegment()
        {
		    recommendedStatAmount = new IdleNumber(0);
		    xpReward = new IdleNumber(0);
		    dpsMin = new IdleNumber(0);
		    dpsMax = new IdleNumber(0);
            dpsTimer = 0;
        }
    }

    /// <summary>
    /// Prefab for the floating tap text, loaded from Resources on the first tap and shared by every
    /// card.
    /// </summary>
    private static GameObject TapObject;
    /// <summary>
    /// Fetched from this card on the first tap.
    /// </summary>
    private Animator animator;
    public bool arenaQuest = false;
    public bool town2Quest = false;
    /// <summary>
    /// Real seconds since the last automatic tap; Update fires TapQuest once this reaches 1 /
    /// AutoTapPerSecond.
    /// </summary>
    float secondsSinceAutoTap = 0f;
    /// <summary>
    /// Shared by all cards. Resting heals max health divided by this value on each heal tick in
    /// Update, and a tap while resting heals max health divided by three times this value.
    /// </summary>
    public static float maxSecondsPerCamp = 30;
    /// <summary>
    /// Recomputed by SetHero as 35 + 20 × (hero level − 2), e.g. 95 s at level 5. It is copied into
    /// timeToRevive after each revive and on each fresh knockout.
    /// </summary>
    public float maxTimeToRevive = 45;
    private Text TextCount;
    public int QuestID;
    public string QuestName;
    public string QuestDescription = string.Empty;
    public bool Repeatable;
    /// <summary>
    /// Seconds of progress along the whole quest, travel included. AddTime caps it at
    /// totalTimeToComplete, and both progress percentages divide by the total.
    /// </summary>
    public float timeSinceStart;
    /// <summary>
    /// Seconds spent in the current leg. Update moves on once it reaches
    /// currentSegment.modifiedTimeToComplete and then resets it to 0.
    /// </summary>
    public float timeSinceSegmentChange;
    /// <summary>
    /// While true, Update only heals the hero and no quest time passes. Every Build method starts
    /// the card in this state, and each completed random loop returns to it.
    /// </summary>
    public bool camping = false;
    /// <summary>
    /// Knocked out: set by HeroCheck and cleared by Update when timeToRevive runs out.
    /// </summary>
    public bool koed = false;
    public float timeToNextHeal = 1f; //seconds between heals during camping
    /// <summary>
    /// Countdown in seconds while knocked out, shown on the hero and in the progress text through
    /// FormatTime.
    /// </summary>
    public float timeToRevive = 300f;
    /// <summary>
    /// Unscaled seconds for the whole quest; the Build methods divide each leg's length by it to
    /// get the fractions passed to QuestSegment.
    /// </summary>
    public float baseTotalTimeToComplete;
    public int Tier;
    /// <summary>
    /// -1 for non-boss quests. A value of 1 or more marks a boss: SetLevel leaves it alone, it pays
    /// no gold or prestige, and its fight legs wait for StartBossFight.
    /// </summary>
    public int bossLevel = -1;
    public int tavernIndex = -1;
    /// <summary>
    /// AddTime returns early for a boss's damaging leg while this is false; HeroCheck clears it on
    /// a knockout.
    /// </summary>
    public bool bossFightStarted = false;
    public string location;
    /// <summary>
    /// Sum of every leg's modifiedTimeToComplete from SetHero, and 0 until a hero is set. Below 4 s
    /// the bars are drawn full and XP is granted with the AddXP flag false.
    /// </summary>
    public float totalTimeToComplete;
    /// <summary>
    /// Paid with bonuses each time a non-boss quest finishes its last leg; SetLevel rebuilds both
    /// rewards from the stored base values.
    /// </summary>
    public IdleNumber EndGoldReward = new IdleNumber();
    public IdleNumber EndPrestigeReward = new IdleNumber();
    /// <summary>
    /// Item names for ClickTreasure, which picks one by a uniform random index, so a name listed
    /// twice is twice as likely.
    /// </summary>
    public List<string> possibleTreasures = new List<string>();
    /// <summary>
    /// Checked once per completed loop. The Build methods overwrite it with 0 for boss and arena
    /// quests and 0.033 for random ones.
    /// </summary>
    public float treasureChance = 0.02f; //out of 1
    /// <summary>
    /// Passed straight through to SetLoot when a chest is opened.
    /// </summary>
    private float treasureEquipmentChance = 0.33f;
    /// <summary>
    /// Loops lost to failure in the last ProcesIdleTime call, capped at the number of loops earned.
    /// </summary>
    public float idleTimesFailed;
    /// <summary>
    /// A negative value means idle. Update sets it to 0 together with the defeated trigger and
    /// returns the enemy animator to default 0.5 s later.
    /// </summary>
    private float enemyAnimationTime = -1f;
    private Animator EnemyImageAnimator;
    /// <summary>
    /// Legs in play order: index 0 travel, index 1 search, then one leg per fight.
    /// </summary>
    public List<QuestSegment> qSegments;
    /// <summary>
    /// The leg that time counts against; code that moves between legs assigns it together with
    /// qSegmentIndex.
    /// </summary>
    public QuestSegment currentSegment;

    /// <summary>
    /// Toggled by Flee. While set, a finished loop keeps the same questLevel, and repeat clears at
    /// multiples of 10 do not get the 1.5× treasure bonus.
    /// </summary>
    public bool questLocked = false;
    /// <summary>
    /// Set once the hero is past the first travel leg. The progress bar then measures only the part
    /// after travel, and UpdateLevelText counts enemies one higher.
    /// </summary>
    public bool travelRemoved = false;

    /// <summary>
    /// Reward animation objects shared by every card. Each is destroyed 2 s after playing; Unity's
    /// null check then reports it as null, so it is rebuilt on the next reward.
    /// </summary>
    private static GameObject goldPrefab;
    private static GameObject prestigePrefab;
    /// <summary>
    /// Index of currentSegment within qSegments.
    /// </summary>
    public int qSegmentIndex;
    /// <summary>
    /// Scaling level for random quests, boss level for bosses, and rank for arena quests; it is
    /// shown before the dot in textCount.
    /// </summary>
    public int questLevel;
    /// <summary>
    /// Whole loops credited by the last ProcesIdleTime call after failures were removed.
    /// </summary>
    public int idleTimesProcessed;

    private RectTransform progressBarRectTransform;
    private RectTransform progressBarBackgroundRectTransform;
    private RectTransform segmentProgressBarRT;
    private RectTransform segmentProgressBackgroundRT;
    /// <summary>
    /// Full widths of the two bars, read from their backgrounds in Start; progress draws each
    /// foreground as a fraction of these.
    /// </summary>
    private float initialProgressWidth;
    private float initialSegmentBarWidth;
    private Text questProgressText;
    /// <summary>
    /// Hero on this quest, or null while the card waits for one.
    /// </summary>
    public HeroObject heroObject;
    /// <summary>
    /// Plural enemy name copied from the Build method's monsterPluralName.
    /// </summary>
    public string GroupName = string.Empty;
    private Text heroTimerText;
    /// <summary>
    /// Rewards for the loops credited by ProcesIdleTime; they are computed there but not handed to
    /// PlayerData in this class.
    /// </summary>
    public IdleNumber idleGold = new IdleNumber(0);
    public IdleNumber idlePrestige = new IdleNumber(0);

    public GameObject AnimatedText;

    /// <summary>
    /// Per-level increments that SetLevel multiplies by the level; BuildRandomQuest sets them from
    /// the chosen quest.
    /// </summary>
    public double dpsMinAdd = 0;
    public double dpsMaxAdd = 0;
    public double recStrAdd = 0;
    public double recSpdAdd = 0;
    public double recWitAdd = 0;
    public double goldAdd = 0;
    public double prestigeAdd = 0;
    public double xpAdd = 0;

    /// <summary>
    /// Level-1 values captured at the end of BuildRandomQuest; SetLevel restores from these before
    /// adding the increments.
    /// </summary>
    public double baseDpsMin = 0;
    public double baseDpsMax = 0;
    public double baseXpReward = 0;
    public double baseGoldReward = 0;
    public double basePrestigeReward = 0;
    public double baseRecommendedStrAmount = 0;
    public double baseRecommendedSpdAmount = 0;
    public double baseRecommendedWitAmount = 0;

    /// <summary>
    /// Set when a chest is won; ClickTreasure clears it and hides the button.
    /// </summary>
    private bool hasTreasure = false;
    
    public bool bossFireWaterUsed = false;

    public bool idleQuestFinished = false;

    /// <summary>
    /// Portrait from ArenaScript, set only by BuildArenaQuest.
    /// </summary>
    public Sprite enemyImage;
    private Image EnemyImage;

    /// <summary>
    /// Picks the stat with the most base time among legs that can deal at least 1 damage. Ties go
    /// to Strength, then Speed: 30 s of Strength and 30 s of Speed return Strength.
    /// </summary>
    public string CombatStat()
    {
	    float strTime = 0;
	    float spdTime = 0;
	    float witTime = 0;
        foreach (QuestSegment seg in qSegments)
        {
            if (seg.dpsMax.IsGreaterThanOrEqualTo(new IdleNumber(1)) || seg.dpsMin.IsGreaterThanOrEqualTo(new IdleNumber(1)))
            {
                if (seg.PrimaryStat == "Strength")
                {
                    strTime += seg.baseTimeToComplete;
                } else if (seg.PrimaryStat == "Speed")
                {
                    spdTime += seg.baseTimeToComplete;
                } else
                {
                    witTime += seg.baseTimeToComplete;
                }
            }
        }

        if (strTime >= spdTime && strTime >= witTime)
        {
            return "Strength";
        } else if (spdTime >= strTime && spdTime >= witTime)
        {
		return "Speed";
        }
        return "Wits";
    }

    /// <summary>
    /// Same tally as CombatStat, but over every leg except travel, whether or not the leg deals
    /// damage.
    /// </summary>
    public string HighestPercentageNonTravelStat()
    {
	    float strTime = 0;
	    float spdTime = 0;
	    float witTime = 0;
        foreach (QuestSegment seg in qSegments)
        {
            if (!seg.startingTravel) {
                if (seg.PrimaryStat == "Strength")
                {
                    strTime += seg.baseTimeToComplete;
                } else if (seg.PrimaryStat == "Speed")
                {
                    spdTime += seg.baseTimeToComplete;
                } else
                {
                    witTime += seg.baseTimeToComplete;
                }
            }
        }
        
        if (strTime >= spdTime && strTime >= witTime)
        {
            return "Strength";
        }
        else if (spdTime >= strTime && spdTime >= witTime)
        {
            return "Speed";
        }
        return "Wits";
    }

    /// <summary>
    /// Handles a manual or automatic tap. With a hero on the road it shows "+N s" and adds that
    /// much time; while resting it heals; while knocked out it only shows RECOVERING.
    /// </summary>
    public void TapQuest()
    {
        if (TapObject == null)
        {
            TapObject = Resources.Load<GameObject>("IdleTapPrefab");
        }

        if (animator == null)
        {
            animator = gameObject.transform.GetComponent<Animator>();
        }

        // While auto-tap time remains, a tap on an empty, resting or knocked-out card does
        // nothing, manual taps included.
        if (heroObject == null || camping || koed)
        {
            if (PlayerData.AutoTapTimeLeft > 0)
            {
                return;
            }

            if (heroObject == null)
            {
                return;
            }

            if (TapObject == null)
            {
                TapObject = Resources.Load<GameObject>("IdleTapPrefab");
            }

            // Resting tap: floating green heal text plus an immediate heal on top of the steady
            // heal in Update.
            if (camping)
            {
                GameObject spawnedObj = Instantiate(TapObject);
                RectTransform rt = spawnedObj.GetComponent<RectTransform>();
                spawnedObj.transform.SetParent(this.transform, false);
                // Random horizontal offset so repeated taps don't stack their text on one spot.
                rt.transform.localPosition = new Vector2(-180 + PlayerData.Rand.Next(550), -40);
                // With the default 30, each tap heals a ninetieth of max health: 900 max health
                // gives 10. Anything under 1 is raised to 1.
                IdleNumber heal = heroObject.MaxHealth().GetDividedBy(maxSecondsPerCamp * 3);
                if (!heal.IsGreaterThanOrEqualTo(1d))
                {
                    heal = new IdleNumber(1);
                }

                heroObject.HealHero(heal);
                // Clamps health back to max after an overheal.
                if (heroObject.currentBaseHealth.IsGreaterThanOrEqualTo(heroObject.MaxHealth()))
                {
                    heroObject.currentBaseHealth = new IdleNumber(heroObject.MaxHealth());
                }
                spawnedObj.transform.Find("Text").transform.gameObject.GetComponent<Text>().text = "+" + heal.StringVersionA() + " HP";
                spawnedObj.transform.Find("Text").transform.gameObject.GetComponent<Text>().color = Color.green;
                // The floating text removes itself after 1.5 s.
                Destroy(spawnedObj, 1.5f);

                if (PlayerData.AutoTapTimeLeft <= 0)
                {
                    animator.Play("QuestTap", -1, 0.0f);
                }
                SoundEffects.PlayClick();
            }
            else if (koed)
            {
                // Knocked-out tap: red text only, and the revive countdown is unchanged.
                GameObject spawnedObj = Instantiate(TapObject);
                RectTransform rt = spawnedObj.GetComponent<RectTransform>();
                spawnedObj.transform.SetParent(this.transform, false);
                rt.transform.localPosition = new Vector2(-180 + PlayerData.Rand.Next(550), -40);
                spawnedObj.transform.Find("Text").transform.gameObject.GetComponent<Text>().text = "RECOVERING!";
                spawnedObj.transform.Find("Text").transform.gameObject.GetComponent<Text>().color = Color.red;
                Destroy(spawnedObj, 1.5f);
            }
            return;
        }

        SoundEffects.PlayClick();

        GameObject spawnedObj2 = Instantiate(TapObject);
        RectTransform rt2 = spawnedObj2.GetComponent<RectTransform>();
        spawnedObj2.transform.SetParent(this.transform, false);
        rt2.transform.localPosition = new Vector2(-180 + PlayerData.Rand.Next(550), -40);
        // Shows the tap's raw seconds; AddTime then scales them by the boost multipliers, so the
        // progress gained can differ from the text.
        spawnedObj2.transform.Find("Text").transform.gameObject.GetComponent<Text>().text = "+" + PlayerData.TapAmount() + "s";
        Destroy(spawnedObj2, 1.5f);

        // noEnemyTime is true, so tap time advances the quest without feeding dpsTimer, and taps
        // never cause damage rolls.
        AddTime(PlayerData.TapAmount(), true);
        // The tap animation is skipped while auto-tap is running.
        if (PlayerData.AutoTapTimeLeft <= 0)
        {
            animator.Play("QuestTap", -1, 0.0f);
        }
    }

    /// <summary>
    /// Hovering over the card counts as a tap.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        TapQuest();
    }

    /// <summary>
    /// Opens the quest details popup unless it or a hero popup is already open, and sets the static
    /// flag so a second click is ignored.
    /// </summary>
    public void QuestClick()
    {
        if (QuestPopupScript.PopupOpen || HeroObject.popupOpen)
        {
            return;
        }
        SoundEffects.PlayOpenThing();
        GameObject popupObj = (GameObject)Instantiate(Resources.Load("QuestPopupPrefab"));
        popupObj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        popupObj.transform.localPosition = new Vector2(0, 0);
        QuestPopupScript script = popupObj.transform.GetComponent<QuestPopupScript>();
        script.SetData(this.gameObject, null, -1);
        QuestPopupScript.PopupOpen = true;
    }

    /// <summary>
    /// Builds a boss quest from a fixed table keyed by tavern and boss level: travel, search, then
    /// one fight leg, or three for boss level 8. Levels outside the table keep the placeholder
    /// defaults below.
    /// </summary>
    public void BuildBossQuest(int bLevel, int tIndex)
    {
        bossLevel = bLevel;
        // IDs come from the shared counter. The new ID equals HighQuestID after the increment, so
        // starting from 1 the first quest gets 2.
        QuestID = HighQuestID + 1;
        HighQuestID++;
        questLevel = bLevel;
        qSegments = new List<QuestSegment>();
        qSegmentIndex = 0;
        timeSinceStart = 0;

        QuestDescription = string.Empty;
        // Bosses drop no treasure and no gold or prestige; their payoff is XP and the tavern
        // progress recorded on victory.
        treasureChance = 0f;

        possibleTreasures = new List<string>();
        // Placeholders that every listed boss level overwrites.
        float travelTime = 10;
        float segmentTwoTimeRemovedByHero = 10;
        string description = "don't know";
        string stat = "Strength";
        Repeatable = false;
        float segmentOneTime = 8;

        IdleNumber mindps = new IdleNumber(0);
        IdleNumber maxdps = new IdleNumber(1);
        IdleNumber bossXP = new IdleNumber(1);
        float maxDamageCh = 0.5f;
        float minDamageCh = 0.5f;
        string monsterName = "the nameless";
        string monsterPluralName = "dunnoes";
        IdleNumber recStr = new IdleNumber(0);
        IdleNumber recSpd = new IdleNumber(0);
        IdleNumber recWit = new IdleNumber(0);
        EndGoldReward = new IdleNumber(0);
        EndPrestigeReward = new IdleNumber(0);


        if (tIndex == 1)
        {

            if (bLevel == 1)
            {

                // Figaro forest, Ursa Major (strength)
                location = "Figaro Forest";
                // Totals 40 + 30 + 150 = 220 s: 40 s travel, 30 s search, 150 s fight, with the
                // fight checked against recStr 40.
                travelTime = 40;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                segmentTwoTimeRemovedByHero = 30;
                description = "Riding to find the bear...";
                monsterName = "Ursa Major";
                monsterPluralName = "Ursa Major";

                segmentOneTime = 150;

                mindps = new IdleNumber(2);
                maxDamageCh = 0.25f;
                maxdps = new IdleNumber(5);
                minDamageCh = 0.2f;
                bossXP = new IdleNumber(300);

                recStr = new IdleNumber(40);
                recSpd = new IdleNumber(20);
                recWit = new IdleNumber(23);
                QuestName = "Boss: Ursa Major";
                QuestDescription += "The queen bear, Ursa Major, has terrorized these parts for a decade.  We're counting on you to fight back!";
            }
            else if (bLevel == 2)
            {

                // Mines of eldril, Rolo, Bandit Boss (speed)
                location = "the abandoned mines of Dundil";
                // Totals 480 + 180 + 200 = 860 s. This is a Speed boss, so the fight is checked
                // against recSpd 500.
                segmentTwoTimeRemovedByHero = 180;
                description = "Crossing the plains, toward the mines...";
                travelTime = 480;
                QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";
                monsterName = "Rolo, Bandit Boss";
                monsterPluralName = "Rolo, the Bandit Boss";

                segmentOneTime = 200;

                mindps = new IdleNumber(5);
                maxDamageCh = 0.23f;
                maxdps = new IdleNumber(10);
                minDamageCh = 0.18f;
                bossXP = new IdleNumber(3000);
                stat = "Speed";

                recStr = new IdleNumber(300d);
                recSpd = new IdleNumber(500d);
                recWit = new IdleNumber(265d);
                QuestName = "Boss: Rolo, the Bandit";
                QuestDescription += "The most vile bandit in the realm, Rolo, has been seen hiding out int he caves of Dundil.  End him, so that we may mine once again!";
            }
            else if (bLevel == 3)
            {

                // Paid Piper Cemetery, Anseros (Wits)
                location = "Paid Piper Cemetery";
                // Totals 30 + 360 + 390 = 780 s, and the Wits fight is checked against 25000.
                segmentTwoTimeRemovedByHero = 360;
                description = "Riding to the cemetery...";
                travelTime = 30;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
                monsterName = "Anseros, the Lich King";
                monsterPluralName = "the Lich King";

                segmentOneTime = 390;

                mindps = new IdleNumber(15);
                maxDamageCh = 0.25f;
                maxdps = new IdleNumber(30);
                minDamageCh = 0.2f;
                bossXP = new IdleNumber(125000d);
                stat = "Wits";

                recStr = new IdleNumber(12000d);
                recSpd = new IdleNumber(12000d);
                recWit = new IdleNumber(25000d);
                QuestName = "Boss: Anseros, Lich King";
                QuestDescription += "The famed guild, Figaro, once slew a mighty sorceror named Anseros.  So great was his power, that he has returned to this realm as an undead lich.  Put a stop to him!";
            }
            else if (bLevel == 4)
            {

                // Barbaric Plains, Ogre Lord (Strength)
                travelTime = 420;
                // Totals 420 + 60 + 600 = 1080 s, with XP 125000 × 25 = 3,125,000.
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";
                segmentTwoTimeRemovedByHero = 60;
                location = "Barbaric Plains";
                description = "Journeying across the plains...";

                monsterName = "the Ogre Lord";
                monsterPluralName = "the Ogre Lord";

                segmentOneTime = 600;

                mindps = new IdleNumber(40);
                maxDamageCh = 0.25f;
                maxdps = new IdleNumber(70);
                minDamageCh = 0.2f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                stat = "Strength";

                recStr = new IdleNumber(500000d);
                recSpd = new IdleNumber(300000d);
                recWit = new IdleNumber(100000d);
                QuestName = "Boss: The Ogre Lord";
                QuestDescription += "He's not the brightest, but MAN is he big!  It's time to take on the daddy of the ogres, before he repopulates their horrible race.";
            }
            else if (bLevel == 5)
            {

                // Figaro Forest, Polyphemus (Wits)
                location = "Figaro Forest";
                travelTime = 40;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                // Totals 40 + 600 + 900 = 1540 s, with XP 125000 × 25 × 10 = 31,250,000. recStr
                // stays 0, but the Wits fight doesn't read it.
                segmentTwoTimeRemovedByHero = 600;
                description = "Riding to find the cyclops...";
                monsterName = "Polyphemus";
                monsterPluralName = "the cyclops";

                segmentOneTime = 900;

                mindps = new IdleNumber(100);
                maxDamageCh = 0.25f;
                maxdps = new IdleNumber(150);
                minDamageCh = 0.2f;
                bossXP = new IdleNumber(125000d);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                stat = "Wits";

                recSpd = new IdleNumber(15000000d);
                recWit = new IdleNumber(25000000d);
                QuestName = "Boss: Polyphemus";
                QuestDescription += "The great cyclophs, Polyphemus, is too mighty for braun, alone.  You must outsmart him, to survive.";
            }
            else if (bLevel == 6)
            {

                // Mount Killi (Lava Beast) - Strength
                location = "Mount Killi";
                // 21 × 60 = 1260 s of travel; the total is 1260 + 600 + 1200 = 3060 s, with XP
                // 3.125e8 after two ×10 steps.
                travelTime = 21 * 60;
                QuestDescription += "Location: Mount Killi (Travel: 21m)\n";
                segmentTwoTimeRemovedByHero = 600;
                description = "Venturing into the volcano...";
                monsterName = "Lava Beast";
                monsterPluralName = "the lava beast";

                segmentOneTime = 1200;

                mindps = new IdleNumber(190);
                maxDamageCh = 0.23f;
                maxdps = new IdleNumber(280);
                minDamageCh = 0.18f;
                bossXP = new IdleNumber(125000d);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Strength";

                recSpd = new IdleNumber(500000000d);
                recWit = new IdleNumber(500000000d);
                recStr = new IdleNumber(1300000000d);
                QuestName = "Boss: Lava Beast";
                QuestDescription += "The volcano of Mount Killi has been erupting irregularly...  Someone must go investigate!";
            }
            else if (bLevel == 7)
            {

                // Mount Killi (Dragon) - Speed
                location = "Mount Killi";
                // Totals 1260 + 600 + 1600 = 3460 s; the four ×10 steps make XP 3.125e10.
                travelTime = 21 * 60;
                QuestDescription += "Location: Mount Killi (Travel: 21m)\n";
                segmentTwoTimeRemovedByHero = 600;
                description = "Venturing into the volcano...";
                monsterName = "Killi's Dragon";
                monsterPluralName = "Killi's Dragon";

                segmentOneTime = 1600;

                mindps = new IdleNumber(33);
                maxDamageCh = 0.9f;
                maxdps = new IdleNumber(430);
                minDamageCh = 0.19f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Speed";

                recSpd = new IdleNumber(62500000000d);
                recWit = new IdleNumber(25000000000d);
                recStr = new IdleNumber(25000000000d);
                QuestName = "Boss: Killi's Dragon";
                QuestDescription += "Trouble is erupting at Mt. Killi, one more time.  This time, it's an ancient dragon.  Good luck!";
            }
            else if (bLevel == 8)
            {

                // Shawnaka! (Around the Corner)
                location = "around the corner";
                travelTime = 5;
                QuestDescription += "Location: Around the Corner (Travel: 5s)\n";
                segmentTwoTimeRemovedByHero = 30;
                description = "Facing the great demon...";
                // Totals 5 + 30 + 900 = 935 s. Further down, the fight is split into three 300 s
                // parts that test Wits, Speed, then Strength.
                monsterName = "Shawnaka";
                monsterPluralName = "Shawnaka";

                segmentOneTime = 900;

                mindps = new IdleNumber(500);
                maxDamageCh = 0.25f;
                maxdps = new IdleNumber(675);
                minDamageCh = 0.2f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Wits";

                recSpd = new IdleNumber(25000000000000d);
                recWit = new IdleNumber(25000000000000d);
                recStr = new IdleNumber(25000000000000d);
                QuestName = "Boss: Shawnaka";
                QuestDescription += "Our guild village is under siege!!  The great demon, Shawnaka, has finally arrived.  Defeat him, and claim victory for all of mankind!";
            }

        }
        else if (tIndex == 2)
        {
            // Marks the card for the second tavern, so the boss art, the beaten-boss record and
            // the quest counter use the tavern-2 versions.
            town2Quest = true;

            if (bLevel == 1)
            {
                // Icy Crags (Ice Serpent) - Speed
                location = "Icy Crags";
                // Totals 180 + 600 + 1300 = 2080 s, with XP 135000 × 25 × 100 = 337,500,000.
                travelTime = 180;
                QuestDescription += "Location: Icy Crags (Travel: 3m)\n";
                description = "Venturing toward the Ice Serpent's lair...";
                segmentTwoTimeRemovedByHero = 600;
                monsterName = "the Ice Serpent";
                monsterPluralName = "the ice serpent";

                segmentOneTime = 1300;

                mindps = new IdleNumber(185);
                maxDamageCh = 0.22f;
                maxdps = new IdleNumber(300);
                minDamageCh = 0.18f;
                bossXP = new IdleNumber(135000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Speed";

                recSpd = new IdleNumber(62500000000d);
                recWit = new IdleNumber(25500000000d);
                recStr = new IdleNumber(25500000000d);
                QuestName = "Boss: The Ice Serpent";
                QuestDescription += "A new land, a new threat.  This Ice Serpent has kept the locals from fishing in the crags for a decade.";
            }
            else if (bossLevel == 2)
            {
                // Battlescarred Meadows (Vlad)- Strength
                location = "Battle-scarred Meadows";
                // These tavern-2 branches test the field bossLevel, which already holds bLevel
                // from the start of the method. Totals 600 + 720 + 1600 = 2920 s, with XP
                // 3.125e10.
                travelTime = 600;
                QuestDescription += "Location: Battle-scarred Meadows (Travel: 10m)\n";
                segmentOneTime = 1600;
                segmentTwoTimeRemovedByHero = 720;
                mindps = new IdleNumber(33);
                maxDamageCh = 0.9f;
                maxdps = new IdleNumber(430);
                minDamageCh = 0.19f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Strength";
                recSpd = new IdleNumber(9500000000000d);
                recWit = new IdleNumber(5500000000000d);
                recStr = new IdleNumber(5500000000000d);
                description = "Seeking out Vlad...";
                monsterName = "Vlad, Scourge of the West";
                monsterPluralName = "Vlad";
                QuestName = "Boss: Vlad, Scourge of the West";
                QuestDescription += "Terrorizing farms and villages for quite some time, the moment has come for someone to face the terrible Vlad.";
            }
            else if (bossLevel == 3)
            {
                // Sands of Vukera (Crab King) - Speed
                location = "The Sands of Vukera";
                // Totals 1200 + 900 + 1500 = 3600 s; six ×10 steps make XP 3.125e12.
                travelTime = 1200;
                QuestDescription += "Location: Sands of Vukera (Travel: 20m)\n";
                segmentOneTime = 1500;
                segmentTwoTimeRemovedByHero = 900;
                mindps = new IdleNumber(520);
                maxDamageCh = 0.23f;
                maxdps = new IdleNumber(675);
                minDamageCh = 0.19f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Speed";
                recSpd = new IdleNumber(50000000000000d);
                recWit = new IdleNumber(9500000000000d);
                recStr = new IdleNumber(9500000000000d);
                description = "Finding the giant crab...";
                monsterName = "the Crab King";
                monsterPluralName = "the Crab King";
                QuestName = "Boss: The Crab King";
                QuestDescription += "Known only as the 'Crab King', this beast has claimed more victims than can be counted.";
            }
            else if (bossLevel == 4)
            {
                // Vukeran Pyramids (Sand Lich) - Wits
                location = "Vukeran Pyramids";
                // Totals 1380 + 920 + 1700 = 4000 s; seven ×10 steps make XP 3.125e13.
                travelTime = 1380;
                QuestDescription += "Location: Vukeran Pyramids (Travel: 23m)\n";
                segmentTwoTimeRemovedByHero = 920;
                segmentOneTime = 1700;
                mindps = new IdleNumber(620);
                maxDamageCh = 0.23f;
                maxdps = new IdleNumber(875);
                minDamageCh = 0.19f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Wits";
                recSpd = new IdleNumber(50000000000000d);
                recWit = new IdleNumber(250000000000000d);
                recStr = new IdleNumber(50000000000000d);
                description = "Searching for the Sand Lich...";
                monsterName = "the Sand Lich";
                monsterPluralName = "the Sand Lich";
                QuestName = "Boss: Sand Lich";
                QuestDescription += "A mighty undead wizard guards the power of the ancient kings.  Is someone strong enough, now, to claim it?";
            }
            else if (bossLevel == 5)
            {
                // Lost Castle (King) - Strength
                location = "The Lost Castle";
                // 45 × 60 = 2700 s of travel; the total is 2700 + 720 + 1800 = 5220 s, with XP
                // 3.125e14 after eight ×10 steps.
                travelTime = 45 * 60;
                QuestDescription += "Location: The Lost Castle (Travel: 45m)\n";
                segmentTwoTimeRemovedByHero = 720;
                segmentOneTime = 1800;
                mindps = new IdleNumber(620);
                maxDamageCh = 0.23f;
                maxdps = new IdleNumber(975);
                minDamageCh = 0.19f;
                bossXP = new IdleNumber(125000);
                bossXP.MultiplyBy(25f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                bossXP.MultiplyBy(10f);
                stat = "Strength";
                recSpd = new IdleNumber(10000000000000000d);
                recWit = new IdleNumber(10000000000000000d);
                recStr = new IdleNumber(25000000000000000d);
                description = "Infiltrating the castle...";
                monsterName = "Roland, the Fallen King";
                monsterPluralName = "Roland";
                QuestName = "Boss: Roland, the Fallen King";
                QuestDescription += "Jealous of your might and prestige, the King, himself, would lay your efforts to rest.";
            }
        }



        // The search leg's text below uses the same plural name.
        GroupName = monsterPluralName;

        // Leg fractions of the whole. For 220 s with 40 s of travel and 30 s of search, startP ≈
        // 0.1818 and endP ≈ 0.1364, so the fight spans 0.3182 to 1.
        baseTotalTimeToComplete = segmentOneTime + travelTime + segmentTwoTimeRemovedByHero;
        float startP = travelTime / baseTotalTimeToComplete;
        float endP = segmentTwoTimeRemovedByHero / baseTotalTimeToComplete;

        IdleNumber firstSegmentRecSpd = recSpd;
        // Travel leg: tests Speed against recSpd, deals no damage and gives no XP.
        qSegments.Add(new QuestSegment(description, baseTotalTimeToComplete, 0f, startP, "Speed", firstSegmentRecSpd, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, true, new IdleNumber(0)));

        IdleNumber secondSegmentRecWit = recWit;
        // Search leg: tests Wits against recWit and spans startP to startP + endP.
        qSegments.Add(new QuestSegment("Searching for " + monsterPluralName + "...", baseTotalTimeToComplete, startP, startP + endP, "Wits", secondSegmentRecWit, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, false, new IdleNumber(0)));

        IdleNumber thirdSegmentRecStr = recStr;
        // The fight tests the boss's stat and reuses the recommendation for that stat: recStr for
        // Strength, recSpd for Speed, recWit for Wits.
        IdleNumber fightSegmentRec = thirdSegmentRecStr;
        if (stat == "Speed")
        {
            fightSegmentRec = firstSegmentRecSpd;
        }
        else if (stat == "Wits")
        {
            fightSegmentRec = secondSegmentRecWit;
        }

        // Boss level 8 splits the fight into three equal parts tested by Wits, Speed, then
        // Strength, and each part gives the full bossXP.
        if (bossLevel == 8)
        {
            for (int zed = 0; zed < 3; zed++) {
                fightSegmentRec = secondSegmentRecWit;

                if (zed == 1) {
                    fightSegmentRec = firstSegmentRecSpd;
                    stat = "Speed";
                    monsterName = "Shawnaka, pt. 2";
                } else if (zed == 2) {
                    fightSegmentRec = thirdSegmentRecStr;
                    stat = "Strength";
                    monsterName = "Shawnaka, pt. 3";
                }

                // Part zed covers zed to zed + 1 thirds of the fraction left after search; for 935
                // s that gives three 300 s parts.
                qSegments.Add(new QuestSegment("Battling " + monsterName + "!", baseTotalTimeToComplete, startP + endP + ((zed * (1 - startP - endP)) / 3), startP + endP + (((zed + 1) * (1 - startP - endP)) / 3), stat, fightSegmentRec, maxdps, minDamageCh, mindps, maxDamageCh, false, bossXP));
            }
        } else {
            qSegments.Add(new QuestSegment("Battling " + monsterName + "!", baseTotalTimeToComplete, startP + endP, 1f, stat, fightSegmentRec, maxdps, minDamageCh, mindps, maxDamageCh, false, bossXP));
        }

        // Starts on the travel leg in the rest phase; no time passes until SetHero assigns a hero
        // and the heal fills the hero's health.
        currentSegment = qSegments[0];
        UpdateDescription();
        UpdateRewardText();
        camping = true;
    }

    /// <summary>
    /// Builds an arena challenge for a rank: 30 s travel, 5 s search, then one fight whose time,
    /// damage, XP and main-stat recommendation all grow with the rank.
    /// </summary>
    public void BuildArenaQuest(int rank)
    {
        QuestID = HighQuestID + 1;
        HighQuestID++;
        questLevel = rank;
        qSegments = new List<QuestSegment>();
        qSegmentIndex = 0;
        timeSinceStart = 0;

        QuestDescription = string.Empty;
        treasureChance = 0f;

        possibleTreasures = new List<string>();
        float travelTime = 10;
        float segmentTwoTimeRemovedByHero = 10;
        string description = "don't know";
        string stat = "Strength";
        Repeatable = false;
        float segmentOneTime = 8;

        IdleNumber mindps = new IdleNumber(0);
        IdleNumber maxdps = new IdleNumber(1);
        IdleNumber bossXP = new IdleNumber(1);
        float maxDamageCh = 0.5f;
        float minDamageCh = 0.5f;
        string monsterName = "the nameless";
        string monsterPluralName = "dunnoes";
        IdleNumber recStr = new IdleNumber(0);
        IdleNumber recSpd = new IdleNumber(0);
        IdleNumber recWit = new IdleNumber(0);
        EndGoldReward = new IdleNumber(0);
        EndPrestigeReward = new IdleNumber(0);


        location = "The Arena";
        travelTime = 30;
        QuestDescription += "Location: The Arena (Travel: 30s)\n";

        segmentTwoTimeRemovedByHero = 5;
        description = "Riding to the Arena...";

        // Ranks 1 to 10 have their own names. Above that the name repeats by rank % 10 with a "+
        // rank / 10" suffix, so rank 23 is Purronica +2 and rank 20 reaches the last branch as
        // Shawnaka II +2.
        if (rank == 1)
        {
            monsterName = "Big Chunk";
            stat = "Strength";
        }
        else if (rank == 2)
        {
            monsterName = "Merlin";
            stat = "Wits";
        }
        else if (rank == 3)
        {
            monsterName = "Purronica";
            stat = "Speed";
        }
        else if (rank == 4)
        {
            monsterName = "Thrain";
            stat = "Strength";
        }
        else if (rank == 5)
        {
            monsterName = "Pointeara";
            stat = "Wits";
        }
        else if (rank == 6)
        {
            monsterName = "Black Widow";
            stat = "Speed";
        }
        else if (rank == 7)
        {
            monsterName = "Lancelot";
            stat = "Strength";
        }
        else if (rank == 8)
        {
            monsterName = "Rolo II";
            stat = "Speed";
        }
        else if (rank == 9)
        {
            monsterName = "Lich Lord II";
            stat = "Wits";
        }
        else if (rank == 10)
        {
            monsterName = "Shawnaka II";
            stat = "Strength";
        }
        else if (rank % 10 == 1)
        {
            monsterName = "Big Chunk +" + rank / 10;
            stat = "Strength";
        }
        else if (rank % 10 == 2)
        {
            monsterName = "Merlin +" + rank / 10;
            stat = "Wits";
        }
        else if (rank % 10 == 3)
        {
            monsterName = "Purronica +" + rank / 10;
            stat = "Speed";
        }
        else if (rank % 10 == 4)
        {
            monsterName = "Thrain +" + rank / 10;
            stat = "Strength";
        }
        else if (rank % 10 == 5)
        {
            monsterName = "Pointeara +" + rank / 10;
            stat = "Wits";
        }
        else if (rank % 10 == 6)
        {
            monsterName = "Black Widow +" + rank / 10;
            stat = "Speed";
        }
        else if (rank % 10 == 7)
        {
            monsterName = "Lancelot +" + rank / 10;
            stat = "Strength";
        }
        else if (rank % 10 == 8)
        {
            monsterName = "Rolo II +" + rank / 10;
            stat = "Speed";
        }
        else if (rank % 10 == 9)
        {
            monsterName = "Lich Lord II +" + rank / 10;
            stat = "Wits";
        }
        else
        {
            monsterName = "Shawnaka II +" + rank / 10;
            stat = "Strength";
        }

        enemyImage = ArenaScript.enemyImage(rank);

        // For rank 3: XP 125000 × 9 = 1,125,000, damage 400 and 480, fight 900 + 360 = 1260 s,
        // total 1295 s.
        bossXP = new IdleNumber(125000 * Math.Pow(rank, 2));
        mindps = new IdleNumber(250 + (rank * 50));
        maxDamageCh = 0.25f;
        maxdps = new IdleNumber(300 + (rank * 60));
        minDamageCh = 0.2f;
        segmentOneTime = 900f + (rank * 120f);
        // Every stat starts at 100 × rank; the fight's own stat is then raised to 400 + 105 ×
        // rank, e.g. 715 against 300 at rank 3.
        recSpd = new IdleNumber(100 * rank);
        recWit = new IdleNumber(100 * rank);
        recStr = new IdleNumber(100 * rank);

        if (stat == "Strength")
        {
            recStr = new IdleNumber((double)(400 + (rank * 105)));
        }
        else if (stat == "Speed")
        {
            recSpd = new IdleNumber((double)(400 + (rank * 105)));
        }
        else
        {
            recWit = new IdleNumber((double)(400 + (rank * 105)));
        }

        monsterPluralName = monsterName;
        QuestName = "Arena: " + monsterName;
        QuestDescription += "A battle with the gladiator, " + monsterName + "!";

        GroupName = monsterPluralName;

        baseTotalTimeToComplete = segmentOneTime + travelTime + segmentTwoTimeRemovedByHero;
        float startP = travelTime / baseTotalTimeToComplete;
        float endP = segmentTwoTimeRemovedByHero / baseTotalTimeToComplete;

        IdleNumber firstSegmentRecSpd = recSpd;
        qSegments.Add(new QuestSegment(description, baseTotalTimeToComplete, 0f, startP, "Speed", firstSegmentRecSpd, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, true, new IdleNumber(0)));

        IdleNumber secondSegmentRecWit = recWit;
        qSegments.Add(new QuestSegment("Entering the Arena...", baseTotalTimeToComplete, startP, startP + endP, "Wits", secondSegmentRecWit, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, false, new IdleNumber(0)));

        IdleNumber thirdSegmentRecStr = recStr;
        IdleNumber fightSegmentRec = thirdSegmentRecStr;

        if (stat == "Speed")
        {
            fightSegmentRec = firstSegmentRecSpd;
        }
        else if (stat == "Wits")
        {
            fightSegmentRec = secondSegmentRecWit;
        }

        // A single fight covers everything after travel and search.
        qSegments.Add(new QuestSegment("Battling " + monsterName + "!", baseTotalTimeToComplete, startP + endP, 1f, stat, fightSegmentRec, maxdps, minDamageCh, mindps, maxDamageCh, false, bossXP));

        currentSegment = qSegments[0];
        UpdateDescription();
        UpdateRewardText();
        // Arena cards start resting like every other card.
        camping = true;
    }

    /// <summary>
    /// Builds a repeatable quest by choosing a location and a quest for the tier and tavern, at
    /// random unless an override of 0 or more is given; which branches honour the overrides varies.
    /// It then rejects names already on the board, shortens each fight, lays out the legs and
    /// applies level 1.
    /// </summary>
    public void BuildRandomQuest(int tavernIndex, int tier, int _locationIndex, int _questIndex)
    {
        if (tavernIndex == 2)
        {
            town2Quest = true;
        }

        Tier = tier;
        QuestID = HighQuestID + 1;
        HighQuestID++;
        questLevel = 1;
        qSegments = new List<QuestSegment>();
        qSegmentIndex = 0;
        timeSinceStart = 0;

        QuestDescription = string.Empty;
        // Chance per completed loop, before level and class adjustments.
        treasureChance = 0.033f;

        possibleTreasures = new List<string>();
        float travelTime = 10;
        float segmentTwoTimeRemovedByHero = 10;
        string description = "don't know";
        string stat = "Strength";
        Repeatable = true;
        // Number of fight legs; 10 unless the chosen quest sets another count.
        int segmentOneNumEnemies = 10;
        float segmentOneTime = 8;

        IdleNumber mindps = new IdleNumber(0);
        IdleNumber maxdps = new IdleNumber(1);
        IdleNumber bossXP = new IdleNumber(1);
        float maxDamageCh = 0.5f;
        float minDamageCh = 0.5f;
        string monsterName = "the nameless";
        string monsterPluralName = "dunnoes";


        if (tier == 1)
        {
            if (tavernIndex == 1)
            {
                // Tier 1 in tavern 1 honours both overrides. Location 0 is the forest, 1 the
                // cemetery, 2 around the corner.
                int locationIndex = PlayerData.Rand.Next(3);
                if (_locationIndex >= 0)
                {
                    locationIndex = _locationIndex;
                }
                if (locationIndex == 0)
                {
                    location = "Figaro Forest";
                    travelTime = 40;
                    QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                }
                else if (locationIndex == 1)
                {
                    location = "Paid Piper Cemetery";
                    travelTime = 30;
                    QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
                }
                else if (locationIndex == 2)
                {
                    location = "around the corner";
                    travelTime = 5;
                    QuestDescription += "Location: Around the Corner (Travel: 5s)\n";
                }

                // The location is picked by index above but branched on by name below.
                if (location == "around the corner")
                {
                    segmentTwoTimeRemovedByHero = 9;
                    description = "Heading around the corner...";

                    int questIndex = PlayerData.Rand.Next(3);
                    if (_questIndex >= 0)
                    {
                        questIndex = _questIndex;
                    }
                    if (questIndex == 0)
                    {
                        monsterName = "a wild dog";
                        monsterPluralName = "a pack of wild dogs";
                        // Ten fights of 7 × 0.66 = 4.62 s; with 5 s of travel and 9 s of search
                        // the base total is 46.2 + 5 + 9 = 60.2 s.
                        segmentOneTime = 7;
                        mindps = new IdleNumber(0);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(2);
                        minDamageCh = 0.15f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(7);
                        EndPrestigeReward = new IdleNumber(1);

                        // Level scaling: recommended Strength gains 10 / 10 × 1.7 = 1.7 per level,
                        // gold 0.4 × 1.25 = 0.5, prestige 0.025, and damage 0.3 and 0.33 ×
                        // level^1.33, truncated.
                        recStrAdd = 1.7;
                        goldAdd = 0.4f;
                        prestigeAdd = 0.025f;
                        xpAdd = 0.25f;

                        dpsMinAdd = 0.3f;
                        dpsMaxAdd = 0.33f;

                        // Potions listed twice are twice as likely in ClickTreasure.
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Paw Patrol";
                        QuestDescription += "Wild dogs have been attacking the local townsfolk.  Help take care of the problem, and a few coins will be tossed your way.";
                    }
                    else if (questIndex == 1)
                    {
                        monsterName = "a street rat";
                        monsterPluralName = "a nest of rats";
                        // Ten fights of 5 × 0.66 = 3.3 s: 33 + 5 + 9 = 47 s before hero scaling.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(0);
                        maxDamageCh = 0.1f;
                        maxdps = new IdleNumber(1);
                        minDamageCh = 0.28f;
                        bossXP = new IdleNumber(2);
                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(1);

                        recStrAdd = 1.25;
                        goldAdd = 0.35f;
                        prestigeAdd = 0.02f;
                        xpAdd = 0.22f;

                        dpsMinAdd = 0.25;
                        dpsMaxAdd = 0.29f;
                        possibleTreasures.Add("Health Potion");
                        QuestName = "Extermination";
                        QuestDescription += "The streets are infested with rats!  Please, someone put a dent in their numbers!";
                    }
                    else
                    {
                        monsterName = "a punk kid";
                        monsterPluralName = "a gang of kids";
                        // The same 47 s layout as the rats, but tested by Speed, and prestige
                        // grows by 0.3 per level on a base of 1.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(0);
                        maxDamageCh = 0.15f;
                        maxdps = new IdleNumber(1);
                        minDamageCh = 0.33f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(1);

                        recSpdAdd = 1.4f;
                        goldAdd = 0.4f;
                        prestigeAdd = 0.3f;
                        xpAdd = 0.26f;

                        dpsMinAdd = 0.29f;
                        dpsMaxAdd = 0.33f;
                        stat = "Speed";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Skill Potion");
                        QuestName = "Cleaning the Streets";
                        QuestDescription += "A gang of punk kids keeps trashing the tavern, during the day.  Just go catch them, and teach them some manners.";
                    }

                }
                else if (location == "Paid Piper Cemetery")
                {
                    // Cemetery quests here have 30 s of travel and 8 s of search before the
                    // fights.
                    segmentTwoTimeRemovedByHero = 8;
                    description = "Riding to the cemetery...";

                    int questIndex = PlayerData.Rand.Next(2);
                    if (_questIndex >= 0)
                    {
                        questIndex = _questIndex;
                    }
                    if (questIndex == 0)
                    {
                        monsterName = "an infant zombie";
                        monsterPluralName = "baby zombies";
                        // Ten fights of 6 × 0.66 = 3.96 s: 39.6 + 30 + 8 = 77.6 s.
                        segmentOneTime = 6;
                        mindps = new IdleNumber(2);
                        maxDamageCh = 0.08f;
                        maxdps = new IdleNumber(3);
                        minDamageCh = 0.19f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(4);
                        EndPrestigeReward = new IdleNumber(2);

                        recStrAdd = 1.4;
                        goldAdd = 0.3f;
                        prestigeAdd = 0.04f;
                        xpAdd = 0.3f;

                        dpsMinAdd = 0.35f;
                        dpsMaxAdd = 0.45f;
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Zombie Nanny";
                        QuestDescription += "Somehow, the zombies appear to be... breeding.  Go help take care of the young ones, before they grow into bigger problems.";
                    }
                    else
                    {
                        monsterName = "a harmless ghost";
                        monsterPluralName = "annoying ghosts";
                        // Ten 3.3 s fights: 33 + 30 + 8 = 71 s, tested by Wits.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(0);
                        maxDamageCh = 0.12f;
                        maxdps = new IdleNumber(1);
                        minDamageCh = 0.3f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(6);
                        EndPrestigeReward = new IdleNumber(1);

                        recWitAdd = 1.4f;
                        goldAdd = 0.42f;
                        prestigeAdd = 0.03f;
                        xpAdd = 0.26f;

                        dpsMinAdd = 0.29f;
                        dpsMaxAdd = 0.33f;
                        stat = "Wits";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Easy Exorcism";
                        QuestDescription += "The cemetery is infested with harmless, but annoying ghosts.  Someone should chase some of them off...";
                    }
                }
                else if (location == "Figaro Forest")
                {
                    // recSpdAdd 15 is a forest default that both quest branches below replace.
                    description = "Riding into the trees...";
                    recSpdAdd = 15;

                    int questIndex = PlayerData.Rand.Next(2);
                    if (_questIndex >= 0)
                    {
                        questIndex = _questIndex;
                    }
                    if (questIndex == 0)
                    {
                        monsterName = "a rabid squirrel";
                        monsterPluralName = "a gang of squirrels";
                        segmentTwoTimeRemovedByHero = 22;
                        // Ten fights of 4 × 0.66 = 2.64 s: 26.4 + 40 + 22 = 88.4 s.
                        segmentOneTime = 4;
                        mindps = new IdleNumber(0);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(1);
                        minDamageCh = 0.4f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(5);
                        EndPrestigeReward = new IdleNumber(1);

                        recSpdAdd = 1.4f;
                        goldAdd = 0.4f;
                        prestigeAdd = 0.02f;
                        xpAdd = 0.26f;

                        dpsMinAdd = 0.25;
                        dpsMaxAdd = 0.3f;
                        stat = "Speed";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Pesky Squirrels";
                        QuestDescription += "The forest squirrels have started turning aggressive!  We need to take care of them before they take over the hunting grounds.";
                    }
                    else
                    {
                        monsterName = "a wolf pup";
                        monsterPluralName = "some young wolves";
                        segmentTwoTimeRemovedByHero = 14;
                        // Ten 3.3 s fights: 33 + 40 + 14 = 87 s.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(1);
                        maxDamageCh = 0.17f;
                        maxdps = new IdleNumber(2);
                        minDamageCh = 0.37f;
                        bossXP = new IdleNumber(3);
                        EndGoldReward = new IdleNumber(7);
                        EndPrestigeReward = new IdleNumber(2);

                        recSpdAdd = 1.5;
                        goldAdd = 0.43f;
                        prestigeAdd = 0.03f;
                        xpAdd = 0.35f;

                        dpsMinAdd = 0.35f;
                        dpsMaxAdd = 0.4f;
                        stat = "Speed";

                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        QuestName = "Control the Litter";
                        QuestDescription += "The forest wolves are multiplying like crazy!  Go take care of some of the weaker ones, before it's too late.";
                    }
                }

            }
            else
            {
                // Tavern 2, tier 1, has one location, Icy Crags, at index 0. The quest pick below
                // ignores _questIndex.
                int locationIndex = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    locationIndex = _locationIndex;
                }
                if (locationIndex == 0)
                {
                    location = "Icy Crags";
                    travelTime = 180;
                    QuestDescription += "Location: Icy Crags (Travel: 3m)\n";
                }

                if (location == "Icy Crags")
                {
                    description = "Climbing through freezing ice...";
                    // Five quests; indices 3 and 4 test Wits, 1 and 2 Speed, 0 Strength.
                    int questIndex = PlayerData.Rand.Next(5);

                    if (questIndex == 0)
                    {
                        monsterName = "a tundra troll";
                        monsterPluralName = "a pack of tundra trolls";
                        // Ten fights of 30 × 0.66 = 19.8 s: 198 + 180 + 90 = 468 s.
                        segmentOneTime = 30;
                        segmentOneNumEnemies = 10;
                        segmentTwoTimeRemovedByHero = 90;
                        mindps = new IdleNumber(15);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(2500);
                        EndGoldReward = new IdleNumber(375000d);
                        EndPrestigeReward = new IdleNumber(18000d);

                        recStrAdd = 6;
                        goldAdd = 36000;
                        prestigeAdd = 1750;
                        xpAdd = 350;

                        dpsMinAdd = 3;
                        dpsMaxAdd = 4;

                        stat = "Strength";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        QuestName = "We've Been Trolled!";
                        QuestDescription += "Until you've lived the mountain life, you know nothing of trolling.  Please, someone put a stop to it!";
                    }
                    else if (questIndex == 1)
                    {
                        monsterName = "a frost viper";
                        monsterPluralName = "a nest of frost vipers";
                        // Ten fights of 25 × 0.66 = 16.5 s: 165 + 180 + 120 = 465 s.
                        segmentOneTime = 25;
                        segmentOneNumEnemies = 10;
                        segmentTwoTimeRemovedByHero = 120f;
                        mindps = new IdleNumber(7);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(42);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(2500);
                        EndGoldReward = new IdleNumber(350000d);
                        EndPrestigeReward = new IdleNumber(20000d);

                        recSpdAdd = 6;
                        goldAdd = 35000;
                        prestigeAdd = 1900;
                        xpAdd = 350;

                        dpsMinAdd = 3;
                        dpsMaxAdd = 4;

                        stat = "Speed";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Time Charm");
                        QuestName = "Shivering Serpents";
                        QuestDescription += "The only thing worse than a hole in your boot is a snake in it.  We're paying for people to take out frost vipers.";
                    }
                    else if (questIndex == 2)
                    {
                        monsterName = "a demon goat";
                        monsterPluralName = "a herd of demon goats";
                        // Six fights of 45 × 0.66 = 29.7 s: 178.2 + 180 + 90 = 448.2 s.
                        segmentOneTime = 45;
                        segmentOneNumEnemies = 6;
                        segmentTwoTimeRemovedByHero = 90;
                        mindps = new IdleNumber(15);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(2500);
                        EndGoldReward = new IdleNumber(250000d);
                        EndPrestigeReward = new IdleNumber(24000d);

                        recSpdAdd = 6;
                        goldAdd = 29000;
                        prestigeAdd = 1900;
                        xpAdd = 350;

                        dpsMinAdd = 3;
                        dpsMaxAdd = 4;

                        stat = "Speed";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        QuestName = "Tainted Goats";
                        QuestDescription += "Our goat herds are normally docile and friendly.  Now, they've murder in their eyes.  Please help!";
                    }
                    else if (questIndex == 3)
                    {
                        monsterName = "an ice hawk";
                        monsterPluralName = "a flock of ice hawks";
                        // Same 468 s layout as the trolls, tested by Wits, with the highest base
                        // gold of the five.
                        segmentOneTime = 30;
                        segmentOneNumEnemies = 10;
                        segmentTwoTimeRemovedByHero = 90;
                        mindps = new IdleNumber(15);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(2500);
                        EndGoldReward = new IdleNumber(550000d);
                        EndPrestigeReward = new IdleNumber(10000d);

                        recWitAdd = 6;
                        goldAdd = 45000;
                        prestigeAdd = 1000;
                        xpAdd = 350;

                        dpsMinAdd = 3;
                        dpsMaxAdd = 4;

                        stat = "Wits";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        QuestName = "Cold Weather Feathers";
                        QuestDescription += "The hawks that fly in the area are dangerous, but their feathers are very valuable.  I'll pay handsomely for them!";
                    }
                    else
                    {
                        monsterName = "a frost hound";
                        monsterPluralName = "a pack of frost hounds";
                        // Also 468 s, tested by Wits.
                        segmentOneTime = 30;
                        segmentOneNumEnemies = 10;
                        segmentTwoTimeRemovedByHero = 90;
                        mindps = new IdleNumber(15);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(2500);
                        EndGoldReward = new IdleNumber(337000d);
                        EndPrestigeReward = new IdleNumber(21500d);

                        recWitAdd = 6;
                        goldAdd = 34000;
                        prestigeAdd = 1950;
                        xpAdd = 350;

                        dpsMinAdd = 3;
                        dpsMaxAdd = 4;

                        stat = "Wits";

                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        QuestName = "Hush Puppies";
                        QuestDescription += "Ice hounds are notoriously clever.  Some have started attacking village folk, and howl incessantly.  Someone silence them for good!";
                    }
                }
            }
        }
        else if (tier == 2)
        {
            if (tavernIndex == 1)
            {
                // Tier 2 in tavern 1 ignores both overrides.
                int locationIndex = PlayerData.Rand.Next(3);
                if (locationIndex == 0)
                {
                    location = "Figaro Forest";
                    travelTime = 40;
                    QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";
                }
                else if (locationIndex == 1)
                {
                    location = "the abandoned mines of Dundil";
                    travelTime = 480;
                    QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";
                }
                else if (locationIndex == 2)
                {
                    location = "Lake Loguna";
                    travelTime = 180;
                    QuestDescription += "Location: Lake Loguna (Travel: 3m)\n";
                }

                if (location == "Figaro Forest")
                {
                    segmentTwoTimeRemovedByHero = 15;
                    description = "Riding into the trees...";
                    int questIndex = PlayerData.Rand.Next(2);
                    if (questIndex == 0)
                    {
                        monsterName = "a bear cub";
                        monsterPluralName = "a sleuth of bear cubs";
                        // Ten fights of 3.96 s: 39.6 + 40 + 15 = 94.6 s.
                        segmentOneTime = 6;

                        mindps = new IdleNumber(2);
                        maxDamageCh = 0.15f;
                        maxdps = new IdleNumber(4);
                        minDamageCh = 0.33f;
                        bossXP = new IdleNumber(15);

                        EndGoldReward = new IdleNumber(59);
                        EndPrestigeReward = new IdleNumber(4);

                        recStrAdd = 2.2;
                        goldAdd = 5;
                        prestigeAdd = 0.3;
                        xpAdd = 0.85f;

                        dpsMinAdd = 0.5;
                        dpsMaxAdd = 0.85f;
                        stat = "Strength";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Skill Potion");
                        QuestName = "Can't Bear to Watch";
                        QuestDescription += "A monstrous bear, Ursa Minor, and her cubs have begun slaying hunters in our forest.  Please, somebody help!";
                    }
                    else
                    {
                        monsterName = "a lowly bandit";
                        monsterPluralName = "a gang of bandits";
                        // Ten 3.3 s fights: 33 + 40 + 15 = 88 s.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(2);
                        maxDamageCh = 0.18f;
                        maxdps = new IdleNumber(3);
                        minDamageCh = 0.39f;
                        bossXP = new IdleNumber(12);
                        EndGoldReward = new IdleNumber(56);
                        EndPrestigeReward = new IdleNumber(3);

                        recSpdAdd = 2.1f;
                        goldAdd = 4;
                        prestigeAdd = 0.3;
                        xpAdd = 0.75;

                        dpsMinAdd = 0.4f;
                        dpsMaxAdd = 0.8f;
                        stat = "Speed";
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Bandit Patrol";
                        QuestDescription += "Bandits are hiding throughout the forests, waiting to rob travelers.  Help rid us of them for pay.";
                    }
                }
                else if (location == "the abandoned mines of Dundil")
                {
                    segmentTwoTimeRemovedByHero = 60;
                    description = "Crossing the plains, toward the mines...";

                    int questIndex = PlayerData.Rand.Next(2);
                    if (questIndex == 0)
                    {
                        segmentOneNumEnemies = 1;
                        monsterName = "a cave troll";
                        monsterPluralName = "the troll";
                        // A single fight of 75 × 0.66 = 49.5 s after 480 s of travel and 60 s of
                        // search, 589.5 s in all.
                        segmentOneTime = 75;
                        mindps = new IdleNumber(3);
                        maxDamageCh = 0.15f;
                        maxdps = new IdleNumber(5);
                        minDamageCh = 0.33f;
                        bossXP = new IdleNumber(115);
                        EndGoldReward = new IdleNumber(75);
                        EndPrestigeReward = new IdleNumber(6);

                        recStrAdd = 2.4;
                        goldAdd = 5;
                        prestigeAdd = 0.4;
                        xpAdd = 1;

                        dpsMinAdd = 0.55f;
                        dpsMaxAdd = 0.9f;
                        stat = "Strength";
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Experience Potion");
                        QuestName = "The Cave Troll";
                        QuestDescription += "A beast of a troll sleeps in the old mines of Dundil.  We cannot be safe until he is slain!";
                    }
                    else
                    {
                        monsterName = "a giant bat";
                        monsterPluralName = "a colony of giant bats";
                        segmentTwoTimeRemovedByHero = 45;
                        // Ten 3.3 s fights: 33 + 480 + 45 = 558 s, mostly travel.
                        segmentOneTime = 5;
                        mindps = new IdleNumber(1);
                        maxDamageCh = 0.19f;
                        maxdps = new IdleNumber(3);
                        minDamageCh = 0.4f;
                        bossXP = new IdleNumber(11);
                        EndGoldReward = new IdleNumber(59);
                        EndPrestigeReward = new IdleNumber(3);

                        recSpdAdd = 2.2f;
                        goldAdd = 3;
                        prestigeAdd = 0.2;
                        xpAdd = 0.75;

                        dpsMinAdd = 0.4f;
                        dpsMaxAdd = 0.74f;
                        stat = "Speed";
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Driven Batty";
                        QuestDescription += "The bats of the mines have grown to MONSTROUS proportions.  Let's show them that humans still own this region...";
                    }
                }
                else if (location == "Lake Loguna")
                {
                    description = "Traveling to the lake shore...";
                    // Lake default. Neither quest below changes recSpdAdd, so both keep 3.
                    recSpdAdd = 3;
                    segmentTwoTimeRemovedByHero = 25;

                    int questIndex = PlayerData.Rand.Next(2);
                    if (questIndex == 0)
                    {
                        segmentOneNumEnemies = 1;
                        monsterName = "Ol' Nessie";
                        monsterPluralName = "the lake monster...";
                        segmentTwoTimeRemovedByHero = 75;
                        // Replaces the lake's 25 s search with 75 s. One fight of 46.2 s: 46.2 +
                        // 180 + 75 = 301.2 s.
                        segmentOneTime = 70;
                        mindps = new IdleNumber(2);
                        maxDamageCh = 0.1f;
                        maxdps = new IdleNumber(5);
                        minDamageCh = 0.2f;
                        bossXP = new IdleNumber(125);
                        EndGoldReward = new IdleNumber(75);
                        EndPrestigeReward = new IdleNumber(6);

                        recStrAdd = 2.2;
                        goldAdd = 5;
                        prestigeAdd = 0.4;
                        xpAdd = 7.3f;

                        dpsMinAdd = 0.5;
                        dpsMaxAdd = 0.98f;
                        stat = "Strength";
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Experience Potion");
                        QuestName = "The Elusive Lake Monster";
                        QuestDescription += "Lake Loguna is rumored to be home to a massive monster.  She may not be easy to find, but rewards are to be had for those who can claim her as a trophy.";
                    }
                    else
                    {
                        monsterName = "a merfolk warrior";
                        monsterPluralName = "a school of merfolk";
                        segmentTwoTimeRemovedByHero = 27;
                        // Ten 3.96 s fights: 39.6 + 180 + 27 = 246.6 s.
                        segmentOneTime = 6;
                        mindps = new IdleNumber(2);
                        maxDamageCh = 0.15f;
                        maxdps = new IdleNumber(4);
                        minDamageCh = 0.33f;
                        bossXP = new IdleNumber(15);
                        EndGoldReward = new IdleNumber(60);
                        EndPrestigeReward = new IdleNumber(4);

                        recWitAdd = 2.2f;
                        goldAdd = 4;
                        prestigeAdd = 0.3;
                        xpAdd = 1;

                        dpsMinAdd = 0.5;
                        dpsMaxAdd = 0.85f;
                        stat = "Wits";
                        possibleTreasures.Add("Health Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "Here, Fishy Fishy!";
                        QuestDescription += "Merfolk are often a timid bunch, but those of Lake Loguna have gotten more aggressive.  It's time to thin their numbers.";
                    }
                }
            }
            else
            {
                // Only Battle-scarred Meadows exists here; the quest pick ignores _questIndex.
                int locationIndex = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    locationIndex = _locationIndex;
                }
                if (locationIndex == 0)
                {
                    location = "Battle-scarred Meadows";
                    travelTime = 600;
                    QuestDescription += "Location: Battle-scarred Meadows (Travel: 10m)\n";
                }

                if (location == "Battle-scarred Meadows")
                {
                    description = "Trudging through the meadows...";
                    int questIndex = PlayerData.Rand.Next(2);

                    if (questIndex == 0)
                    {
                        monsterName = "a fallen soldier";
                        monsterPluralName = "a troop of fallen soldiers";
                        // Eight fights of 19.8 s: 158.4 + 600 + 180 = 938.4 s.
                        segmentOneTime = 30;
                        segmentOneNumEnemies = 8;
                        segmentTwoTimeRemovedByHero = 180;

                        mindps = new IdleNumber(15);
                        maxDamageCh = 0.35f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.41f;
                        bossXP = new IdleNumber(18500);
                        EndGoldReward = new IdleNumber(4000000d);
                        EndPrestigeReward = new IdleNumber(500000d);

                        recStrAdd = 8.5;
                        goldAdd = 700000;
                        prestigeAdd = 75000;
                        xpAdd = 1000;

                        dpsMinAdd = 5.7f;
                        dpsMaxAdd = 8.5;
                        stat = "Strength";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "Forward, March!";
                        QuestDescription += "The meadows are not scarred only by the battles of yesterday.  The fight continues, still...";
                    }
                    else if (questIndex == 1)
                    {
                        monsterName = "a drake";
                        monsterPluralName = "a drake";
                        // One fight of 260 × 0.66 = 171.6 s: 171.6 + 600 + 165 = 936.6 s.
                        segmentOneTime = 260;
                        segmentOneNumEnemies = 1;
                        segmentTwoTimeRemovedByHero = 165;

                        mindps = new IdleNumber(14);
                        maxDamageCh = 0.3f;
                        maxdps = new IdleNumber(30);
                        minDamageCh = 0.43f;
                        bossXP = new IdleNumber(88900);
                        EndGoldReward = new IdleNumber(3900000d);
                        EndPrestigeReward = new IdleNumber(510000d);

                        recSpdAdd = 8.4f;
                        goldAdd = 600000;
                        prestigeAdd = 76000;
                        xpAdd = 5000;

                        dpsMinAdd = 4.2f;
                        dpsMaxAdd = 9.1f;
                        stat = "Speed";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "Drakes Never Forget";
                        QuestDescription += "The ancient enemies of the meadows used mighty drakes as instruments of war.  Today, they and their offspring still roam and terrorize.";
                    }
                }
            }
        }
        else if (tier == 3)
        {
            if (tavernIndex == 1)
            {
                // Tier 3 in tavern 1: index 0 is Barbaric Plains, 1 the cemetery; the two separate
                // ifs can't both match.
                int locationIndex = PlayerData.Rand.Next(2);
                if (locationIndex == 0)
                {
                    location = "Barbaric Plains";
                    travelTime = 420;
                    QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";
                }

                if (locationIndex == 1)
                {
                    location = "Paid Piper Cemetery";
                    travelTime = 30;
                    QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
                }
                if (location == "Barbaric Plains")
                {
                    segmentTwoTimeRemovedByHero = 15;
                    description = "Journeying across the plains...";

                    int questIndex = PlayerData.Rand.Next(2);
                    if (questIndex == 0)
                    {

                        monsterName = "a primitive barbarian";
                        monsterPluralName = "a horde of barbarians";
                        // Ten fights of 12 × 0.66 = 7.92 s: 79.2 + 420 + 35 = 534.2 s.
                        segmentOneTime = 12;
                        segmentTwoTimeRemovedByHero = 35;
                        mindps = new IdleNumber(4);
                        maxDamageCh = 0.16f;
                        maxdps = new IdleNumber(6);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(43);
                        EndGoldReward = new IdleNumber(450);
                        EndPrestigeReward = new IdleNumber(45);

                        recStrAdd = 3.5;
                        goldAdd = 35;
                        prestigeAdd = 3.6;
                        xpAdd = 6;

                        dpsMinAdd = 1;
                        dpsMaxAdd = 1.9f;
                        stat = "Strength";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        QuestName = "A Barbaric Tradition";
                        QuestDescription += "Across the mighty plains, hordes of barbarians are sacrificing travelers to pagan ritual.  Cleanse this realm of their ilk!";
                    }
                    else
                    {
                        monsterName = "a lion";
                        monsterPluralName = "a pride of lions";
                        // The same 534.2 s layout, tested by Speed.
                        segmentOneTime = 12;
                        segmentTwoTimeRemovedByHero = 35;
                        mindps = new IdleNumber(3);
                        maxDamageCh = 0.25f;
                        maxdps = new IdleNumber(6);
                        minDamageCh = 0.37f;
                        bossXP = new IdleNumber(45);
                        EndGoldReward = new IdleNumber(500);
                        EndPrestigeReward = new IdleNumber(40);

                        recSpdAdd = 3.6f;
                        goldAdd = 45;
                        prestigeAdd = 3.5;
                        xpAdd = 2;

                        dpsMinAdd = 0.9f;
                        dpsMaxAdd = 1.9f;
                        stat = "Speed";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Skill Potion");
                        QuestName = "Gonna' Hear Me Roar";
                        QuestDescription += "We all like cats, but giant cats roaming the plains eating humans is a problem.  Let's help.";
                    }
                }
                else if (location == "Paid Piper Cemetery")
                {
                    segmentTwoTimeRemovedByHero = 8;
                    description = "Riding to the cemetery...";

                    // A single quest exists here, so the index is fixed at 0.
                    int questIndex = 0;
                    if (questIndex == 0)
                    {
                        segmentOneNumEnemies = 1;
                        monsterName = "a lich";
                        monsterPluralName = "a lich";
                        // One fight of 39.6 s: 39.6 + 30 + 35 = 104.6 s.
                        segmentOneTime = 60;
                        segmentTwoTimeRemovedByHero = 35;
                        mindps = new IdleNumber(5);
                        maxDamageCh = 0.12f;
                        maxdps = new IdleNumber(7);
                        minDamageCh = 0.25f;
                        bossXP = new IdleNumber(400);
                        EndGoldReward = new IdleNumber(390);
                        EndPrestigeReward = new IdleNumber(52);

                        recWitAdd = 3.5;
                        goldAdd = 25;
                        prestigeAdd = 3.1;
                        xpAdd = 10;

                        dpsMinAdd = 1;
                        dpsMaxAdd = 1.9f;
                        stat = "Wits";
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Experience Potion");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "99 Problems, a Lich is One";
                        QuestDescription += "We dealt with the zombies babies.  Now, the parents are awake, and angry.  Time to get to work!";
                    }
                }

            }
            else
            {
                int locationIndex = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    locationIndex = _locationIndex;
                }
                if (locationIndex == 0)
                {
                    location = "The Sands of Vukera";
                    travelTime = 1200;
                    QuestDescription += "Location: Sands of Vukera (Travel: 20m)\n";
                }

                if (location == "The Sands of Vukera")
                {
                    description = "Navigating through scorching sands...";
                    int questIndex = PlayerData.Rand.Next(2);

                    if (questIndex == 0)
                    {
                        monsterName = "a giant vulture";
                        monsterPluralName = "a giant vulture";
                        // One fight of 158.4 s: 158.4 + 1200 + 225 = 1583.4 s.
                        segmentOneTime = 240;
                        segmentOneNumEnemies = 1;
                        segmentTwoTimeRemovedByHero = 225;

                        mindps = new IdleNumber(27);
                        maxDamageCh = 0.25f;
                        maxdps = new IdleNumber(42);
                        minDamageCh = 0.35f;
                        bossXP = new IdleNumber(401500);
                        EndGoldReward = new IdleNumber(9000000d);
                        EndPrestigeReward = new IdleNumber(1200000d);

                        recStrAdd = 10.1;
                        goldAdd = 1300000;
                        prestigeAdd = 125000;
                        xpAdd = 21000;

                        dpsMinAdd = 8.7f;
                        dpsMaxAdd = 11.5f;
                        stat = "Strength";
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        QuestName = "Birds of Prey";
                        QuestDescription += "Known typically for carron clean-up, these vultures are much larger, and more threatening, than usual!";
                    }
                    else if (questIndex == 1)
                    {
                        monsterName = "a Vukeran raider";
                        monsterPluralName = "a band of Vukeran raiders";
                        // Six fights of 37 × 0.66 = 24.42 s: 146.52 + 1200 + 185 = 1531.52 s.
                        segmentOneTime = 37;
                        segmentOneNumEnemies = 6;
                        segmentTwoTimeRemovedByHero = 185;
                        mindps = new IdleNumber(11);
                        maxDamageCh = 0.3f;
                        maxdps = new IdleNumber(35);
                        minDamageCh = 0.38f;
                        bossXP = new IdleNumber(88900);
                        EndGoldReward = new IdleNumber(4500000d);
                        EndPrestigeReward = new IdleNumber(420000d);

                        recSpdAdd = 8.4f;
                        goldAdd = 700000;
                        prestigeAdd = 56000;
                        xpAdd = 7500;

                        dpsMinAdd = 3.8f;
                        dpsMaxAdd = 9.5f;
                        stat = "Wits";
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "Doom in the Dunes";
                        QuestDescription += "The Vukerans are guerilla, desert warriors that fear no civilized army.  The sands are not safe until they are found and thinned.";
                    }
                }
            }
            
        } else if (tier == 4)
        {
            if (tavernIndex == 1)
            {
                int locationIndex = PlayerData.Rand.Next(2);
                if (locationIndex == 0)
                {
                    location = "Mount Killi";
                    // 21 × 60 = 1260 s of travel.
                    travelTime = 21*60;
                    QuestDescription += "Location: Mount Killi (Travel: 21m)\n";
                }
                if (locationIndex == 1)
                {
                    location = "Lake Loguna";
                    travelTime = 180;
                    QuestDescription += "Location: Lake Loguna (Travel: 3m)\n";
                }

                if (location == "Mount Killi")
                {
                    segmentTwoTimeRemovedByHero = 15;
                    description = "Venturing toward Mt. Killi...";

                    int questIndex = PlayerData.Rand.Next(2);
                    if (questIndex == 0)
                    {
                        monsterName = "a phoenix";
                        segmentOneNumEnemies = 6;
                        monsterPluralName = "a flock of phoenix";
                        // Six fights of 13.2 s: 79.2 + 1260 + 35 = 1374.2 s.
                        segmentOneTime = 20;
                        segmentTwoTimeRemovedByHero = 35;
                        mindps = new IdleNumber(8);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(12);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(225);
                        EndGoldReward = new IdleNumber(4500d);
                        EndPrestigeReward = new IdleNumber(750d);

                        recSpdAdd = 4.3f;
                        goldAdd = 80;
                        prestigeAdd = 12;
                        xpAdd = 10;

                        dpsMinAdd = 1.5;
                        dpsMaxAdd = 3;
                        stat = "Speed";
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Hermes' Wings");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Fire Water");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "Fire in the Sky";
                        QuestDescription += "Firebirds are destroying crops, each time they fly over-head.  Let's take some of them out.";
                    }
                    else
                    {
                        monsterName = "a fire elemental";
                        monsterPluralName = "a fire elemental";
                        segmentOneNumEnemies = 1;
                        // One fight of 59.4 s: 59.4 + 1260 + 35 = 1354.4 s.
                        segmentOneTime = 90;
                        segmentTwoTimeRemovedByHero = 35;
                        mindps = new IdleNumber(8);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(15);
                        minDamageCh = 0.28f;
                        bossXP = new IdleNumber(950);
                        EndGoldReward = new IdleNumber(19000d);
                        EndPrestigeReward = new IdleNumber(1850d);

                        recWitAdd = 4.3f;
                        goldAdd = 300;
                        prestigeAdd = 27.5;
                        xpAdd = 15;

                        dpsMinAdd = 1.5;
                        dpsMaxAdd = 3.1f;
                        stat = "Wits";
                        possibleTreasures.Add("Pep Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Skill Potion");
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Fire Water");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "An Old Flame";
                        QuestDescription += "The spirits of our fallen warriors are said to turn dark, if they are burned after death.  These firey warriors must be put to rest.";
                    }
                }
                else
                {
                    // Placeholder search time; the quest below replaces it with 55 s.
                    segmentTwoTimeRemovedByHero = 400;
                    description = "Traveling to Lake Loguna...";

                    int questIndex = 0;
                    if (questIndex == 0)
                    {
                        segmentOneNumEnemies = 1;
                        monsterName = "a great eel";
                        monsterPluralName = "a great eel";
                        // One fight of 69.3 s: 69.3 + 180 + 55 = 304.3 s.
                        segmentOneTime = 105;
                        segmentTwoTimeRemovedByHero = 55;
                        mindps = new IdleNumber(8);
                        maxDamageCh = 0.2f;
                        maxdps = new IdleNumber(13);
                        minDamageCh = 0.31f;
                        bossXP = new IdleNumber(1000);
                        EndGoldReward = new IdleNumber(20000d);
                        EndPrestigeReward = new IdleNumber(1450d);

                        recStrAdd = 4.9;
                        goldAdd = 350;
                        prestigeAdd = 25;
                        xpAdd = 25;

                        dpsMinAdd = 1.5;
                        dpsMaxAdd = 3;
                        stat = "Strength";
                        possibleTreasures.Add("Medium Health Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Medium Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Medium Experience Potion");
                        QuestName = "Sounds Fishy";
                        QuestDescription += "The biggest eel ever seen is rumored to swim around our very own Lake Loguna.  Can you catch it?";
                    }
                }
            }
            else
            {
                int locationIndex = PlayerData.Rand.Next(1);
                if (_locationIndex >= 0)
                {
                    locationIndex = _locationIndex;
                }
                if (locationIndex == 0)
                {
                    location = "Vukeran Pyramids";
                    travelTime = 1380;
                    QuestDescription += "Location: Vukeran Pyramids (Travel: 23m)\n";
                }

                if (location == "Vukeran Pyramids")
                {
                    description = "Approaching the pyramids...";
                    int questIndex = PlayerData.Rand.Next(2);

                    if (questIndex == 0)
                    {
                        monsterName = "a devious trap";
                        monsterPluralName = "a gauntlet of traps";
                        // Three traps of 62.7 s: 188.1 + 1380 + 235 = 1803.1 s. The leg loop later
                        // makes the second trap test Wits.
                        segmentOneTime = 95;
                        segmentOneNumEnemies = 3;
                        segmentTwoTimeRemovedByHero = 235;

                        mindps = new IdleNumber(40);
                        maxDamageCh = 0.25f;
                        maxdps = new IdleNumber(61);
                        minDamageCh = 0.35f;
                        bossXP = new IdleNumber(901500);
                        EndGoldReward = new IdleNumber(26000000d);
                        EndPrestigeReward = new IdleNumber(2700000d);

                        recSpdAdd = 12.1f;
                        // Sets both the Speed and the Wits increment, because its legs test both
                        // stats.
                        recWitAdd = 12.5;
                        goldAdd = 3200000;
                        prestigeAdd = 195000;
                        xpAdd = 48000;

                        dpsMinAdd = 10.7f;
                        dpsMaxAdd = 13.5f;
                        stat = "Speed";
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Boost Charm");
                        QuestName = "Welcome to the Machine";
                        QuestDescription += "Before we can hope to reclaim the prize of the pyramids, a series of well-known traps must be disarmed.  Who is quick and clever enough to best them?";
                    }
                    else if (questIndex == 1)
                    {
                        monsterName = "a cursed scarab";
                        monsterPluralName = "a swarm of scarabs";
                        // Fifty fights of 7 × 0.66 = 4.62 s: 231 + 1380 + 165 = 1776 s, adding 50
                        // fight legs to qSegments.
                        segmentOneTime = 7;
                        segmentOneNumEnemies = 50;
                        segmentTwoTimeRemovedByHero = 165;
                        mindps = new IdleNumber(20);
                        maxDamageCh = 0.34f;
                        maxdps = new IdleNumber(20);
                        minDamageCh = 0.43f;
                        bossXP = new IdleNumber(81500);
                        EndGoldReward = new IdleNumber(25000000d);
                        EndPrestigeReward = new IdleNumber(2800000d);

                        recStrAdd = 12.5f;
                        goldAdd = 3100000;
                        prestigeAdd = 199000;
                        xpAdd = 6200;

                        dpsMinAdd = 4.8f;
                        dpsMaxAdd = 4.8f;
                        stat = "Strength";
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Health Potion");
                        possibleTreasures.Add("Large Pep Potion");
                        possibleTreasures.Add("Large Experience Potion");
                        possibleTreasures.Add("Fire Water");
                        QuestName = "Entomophobia";
                        QuestDescription += "The guardians of the pyramids are not mighty, individually, but number in the thousands.  The scarab swarms are things of nightmares.";
                    }
                }
            }
        }
        else if (tier == 5)
        {
            // Tiers 5 to 8 choose content without looking at the tavern or either override; the
            // recommendation table further down still uses tavernIndex.
            int locationIndex = PlayerData.Rand.Next(2);
            if (locationIndex == 0)
            {
                location = "Figaro Forest";
                travelTime = 40;
                QuestDescription += "Location: Figaro Forest (Travel: 40s)\n";

                description = "Riding into the trees...";
            }
            else if (locationIndex == 1)
            {
                location = "Lake Loguna";
                travelTime = 180;
                QuestDescription += "Location: Lake Loguna (Travel: 3m)\n";

                description = "Traveling to Lake Loguna...";
            }

            if (location == "Figaro Forest")
            {
                // Replaced by 30 s in both quests below.
                segmentTwoTimeRemovedByHero = 150;

                int questIndex = PlayerData.Rand.Next(2);
                if (questIndex == 0)
                {
                    monsterName = "a dire wolf";
                    monsterPluralName = "a pack of dire wolves";
                    // Ten fights of 21 × 0.66 = 13.86 s: 138.6 + 40 + 30 = 208.6 s.
                    segmentOneTime = 21;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(10);
                    maxDamageCh = 0.2f;
                    maxdps = new IdleNumber(25);
                    minDamageCh = 0.31f;
                    bossXP = new IdleNumber(1090);
                    EndGoldReward = new IdleNumber(45000d);
                    EndPrestigeReward = new IdleNumber(3600d);

                    recStrAdd = 5.6;
                    goldAdd = 950;
                    prestigeAdd = 65;
                    xpAdd = 30;

                    dpsMinAdd = 2;
                    dpsMaxAdd = 3;
                    stat = "Strength";
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Hermes' Wings");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Skill Potion");
                    QuestName = "A Dire Situation";
                    QuestDescription += "The wolves have grown hungry, and the strongest of them pose a great threat.";
                }
                else
                {
                    monsterName = "a hydra head";
                    monsterPluralName = "a hydra";
                    // Same 208.6 s layout, tested by Wits.
                    segmentOneTime = 21;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(8);
                    maxDamageCh = 0.25f;
                    maxdps = new IdleNumber(21);
                    minDamageCh = 0.37f;
                    bossXP = new IdleNumber(1050);
                    EndGoldReward = new IdleNumber(40000d);
                    EndPrestigeReward = new IdleNumber(6000d);

                    recWitAdd = 5.6f;
                    goldAdd = 900;
                    prestigeAdd = 120;
                    xpAdd = 25;

                    dpsMinAdd = 1.9f;
                    dpsMaxAdd = 2.8f;
                    stat = "Wits";

                    possibleTreasures.Add("Pep Potion");
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Medium Experience Potion");
                    QuestName = "Put Our Heads Together";
                    QuestDescription += "Hydras haven't wondered the forests for a century.  However...  they are back.";
                }
            }
            else
            {
                // Placeholder; replaced by 30 s below.
                segmentTwoTimeRemovedByHero = 400;
                description = "Traveling to Lake Loguna...";

                int questIndex = 0;
                if (questIndex == 0)
                {
                    segmentOneNumEnemies = 5;
                    monsterName = "a kraken tentacle";
                    monsterPluralName = "the kraken";
                    // Five fights of 19.8 s: 99 + 180 + 30 = 309 s.
                    segmentOneTime = 30;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(15);
                    maxDamageCh = 0.2f;
                    maxdps = new IdleNumber(30);
                    minDamageCh = 0.31f;
                    bossXP = new IdleNumber(1750);
                    EndGoldReward = new IdleNumber(100000d);
                    EndPrestigeReward = new IdleNumber(12500d);

                    recSpdAdd = 5.6f;
                    goldAdd = 850;
                    prestigeAdd = 100;
                    xpAdd = 50;

                    dpsMinAdd = 2.5;
                    dpsMaxAdd = 3.5;
                    stat = "Speed";
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    QuestName = "Let's Get Kraken";
                    QuestDescription += "Just when we thought the waters were safe...";
                }
            }
        }
        else if (tier == 6)
        {
            int locationIndex = PlayerData.Rand.Next(2);
            if (locationIndex == 0)
            {
                location = "Barbaric Plains";
                travelTime = 420;
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";
            }

            if (locationIndex == 1)
            {
                location = "Paid Piper Cemetery";
                travelTime = 30;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";
            }

            if (location == "Barbaric Plains")
            {
                // Placeholder; replaced by 30 s below.
                segmentTwoTimeRemovedByHero = 175;
                description = "Journeying across the plains...";

                int questIndex = 0;
                if (questIndex == 0)
                {
                    monsterName = "a group of barbarians";
                    monsterPluralName = "a throng of barbarians";
                    // Twenty fights of 13.2 s: 264 + 420 + 30 = 714 s.
                    segmentOneTime = 20;
                    segmentOneNumEnemies = 20;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(9);
                    maxDamageCh = 0.2f;
                    maxdps = new IdleNumber(16);
                    minDamageCh = 0.31f;
                    bossXP = new IdleNumber(1650);
                    EndGoldReward = new IdleNumber(250000d);
                    EndPrestigeReward = new IdleNumber(15000d);

                    recStrAdd = 5.6;
                    goldAdd = 65000;
                    prestigeAdd = 4900;
                    xpAdd = 75;

                    dpsMinAdd = 2;
                    dpsMaxAdd = 3;
                    stat = "Strength";
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Medium Health Potion");
                    possibleTreasures.Add("Hermes' Wings");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    QuestName = "A Barbaric Tradition, Pt. 2";
                    QuestDescription += "Despite our efforts, the barbarian hordes continue to grow.  We must mow them down, groups at a time!";
                }
            }
            else if (location == "Paid Piper Cemetery")
            {
                // Placeholder; replaced by 30 s below.
                segmentTwoTimeRemovedByHero = 190;
                description = "Riding to the cemetery...";

                int questIndex = 0;
                if (questIndex == 0)
                {
                    segmentOneNumEnemies = 1;
                    monsterName = "a minor demon";
                    monsterPluralName = "a minor demon";
                    // One fight of 79.2 s: 79.2 + 30 + 30 = 139.2 s.
                    segmentOneTime = 120;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(17);
                    maxDamageCh = 0.2f;
                    maxdps = new IdleNumber(35);
                    minDamageCh = 0.31f;
                    bossXP = new IdleNumber(13500);
                    EndGoldReward = new IdleNumber(350000d);
                    EndPrestigeReward = new IdleNumber(50000d);

                    recWitAdd = 8;
                    goldAdd = 70000;
                    prestigeAdd = 12000;
                    xpAdd = 150;

                    dpsMinAdd = 3;
                    dpsMaxAdd = 4;
                    stat = "Wits";

                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Fire Water");
                    QuestName = "The Little Devil";
                    QuestDescription += "The great demoness is not the only being of her kind, in this land.  In these dark times, lesser demons now roam our graveyards!";
                }
            }
        }
        else if (tier == 7)
        {
            int locationIndex = PlayerData.Rand.Next(2);
            if (locationIndex == 0)
            {
                location = "the abandoned mines of Dundil";
                travelTime = 480;
                QuestDescription += "Location: Abandoned Mines of Dundil (Travel: 8m)\n";

                description = "Traveling toward the mines...";
            }

            if (locationIndex == 1)
            {
                location = "Paid Piper Cemetery";
                travelTime = 30;
                QuestDescription += "Location: Paid Piper Cemetery (Travel: 30s)\n";

                description = "Riding to the cemetery...";
            }

            if (location == "the abandoned mines of Dundil")
            {
                int questIndex = 0;
                if (questIndex == 0)
                {
                    monsterName = "a goblin warrior";
                    monsterPluralName = "an army of goblins";
                    // A hundred fights of 5.28 s: 528 + 480 + 30 = 1038 s, and 100 fight legs in
                    // qSegments.
                    segmentOneTime = 8;
                    segmentOneNumEnemies = 100;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(15);
                    maxDamageCh = 0.2f;
                    maxdps = new IdleNumber(30);
                    minDamageCh = 0.31f;
                    bossXP = new IdleNumber(1250);
                    EndGoldReward = new IdleNumber(5000000d);
                    EndPrestigeReward = new IdleNumber(400000d);

                    recStrAdd = 8;
                    goldAdd = 800000;
                    prestigeAdd = 65000;
                    xpAdd = 100;

                    dpsMinAdd = 4.5f;
                    dpsMaxAdd = 8f;

                    stat = "Strength";
                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    QuestName = "Gobs of Goblins";
                    QuestDescription += "Some how, the goblins have returned, and in INCREDIBLE numbers!  The realm must be protected!";
                }
            }
            else if (location == "Paid Piper Cemetery")
            {
                int questIndex = 0;
                if (questIndex == 0)
                {
                    monsterName = "a demon twin";
                    monsterPluralName = "the demon twins";
                    // Two fights of 72.6 s: 145.2 + 30 + 180 = 355.2 s.
                    segmentOneTime = 110;
                    segmentOneNumEnemies = 2;
                    segmentTwoTimeRemovedByHero = 180;
                    mindps = new IdleNumber(15);
                    maxDamageCh = 0.35f;
                    maxdps = new IdleNumber(30);
                    minDamageCh = 0.41f;
                    bossXP = new IdleNumber(18500);
                    EndGoldReward = new IdleNumber(4000000d);
                    EndPrestigeReward = new IdleNumber(500000d);

                    recWitAdd = 8.5f;
                    goldAdd = 700000;
                    prestigeAdd = 75000;
                    xpAdd = 1000;

                    dpsMinAdd = 5.7f;
                    dpsMaxAdd = 8.5f;
                    stat = "Wits";

                    possibleTreasures.Add("Medium Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Fire Water");
                    QuestName = "Tweedle De, Tweedle Mon";
                    QuestDescription += "A pair of demon twins are organizing an invasion.  We must slow their efforts.";
                }
            }
        }
        else
        {
            // Tier 8 and above: one fixed location and quest.
            int locationIndex = 0;
            if (locationIndex == 0)
            {
                location = "Barbaric Plains";
                travelTime = 420;
                QuestDescription += "Location: The Barbaric Plains (Travel: 7m)\n";

                description = "Journeying across the plains...";
            }

            if (location == "Barbaric Plains")
            {
                int questIndex = 0;
                if (questIndex == 0)
                {
                    monsterName = "a demon warrior";
                    monsterPluralName = "a platoon of demons";
                    // Twenty-five fights of 13.2 s: 330 + 420 + 30 = 780 s.
                    segmentOneTime = 20;
                    segmentOneNumEnemies = 25;
                    segmentTwoTimeRemovedByHero = 30;
                    mindps = new IdleNumber(21);
                    maxDamageCh = 0.45f;
                    maxdps = new IdleNumber(47);
                    minDamageCh = 0.5f;
                    bossXP = new IdleNumber(45500);
                    EndGoldReward = new IdleNumber(35000000d);
                    EndPrestigeReward = new IdleNumber(5000000d);

                    recStrAdd = 10.1;
                    goldAdd = 1800000;
                    prestigeAdd = 95000;
                    xpAdd = 1800;

                    dpsMinAdd = 6.7f;
                    dpsMaxAdd = 9.9f;
                    stat = "Strength";
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Health Potion");
                    possibleTreasures.Add("Large Pep Potion");
                    possibleTreasures.Add("Large Experience Potion");
                    possibleTreasures.Add("Boost Charm");
                    possibleTreasures.Add("Gold Charm");
                    possibleTreasures.Add("Prestige Charm");
                    QuestName = "Demonic Assault";
                    QuestDescription += "The armies of the underworld have identified their enemy - and it is you!";
                }
            }
        }

        // QuestScriptList must be filled by SetQuestList before this runs. If a listed card
        // already has this name, the three recommendation increments are cleared, since branches
        // set only one or two of them, and the build restarts with tier PlayerData.Rand.Next(tier)
        // + 1 and no overrides.
        foreach (QuestScript q in QuestScriptList)
        {
            if (q.QuestName == QuestName)
            {
                recStrAdd = recSpdAdd = recWitAdd = 0;
                BuildRandomQuest(tavernIndex, PlayerData.Rand.Next(tier) + 1, -1, -1);
                return;
            }
        }


        GroupName = monsterPluralName;

        // Every fight is shortened to 66% of its listed time, e.g. 30 becomes 19.8 s.
        segmentOneTime *= 0.66f;

        // Fights repeat, so total = enemies × fight + travel + search. Tundra trolls give 10 ×
        // 19.8 + 180 + 90 = 468 s, with startP ≈ 0.385 and endP ≈ 0.192.
        baseTotalTimeToComplete = (segmentOneNumEnemies * segmentOneTime) + travelTime + segmentTwoTimeRemovedByHero;
        float startP = travelTime / baseTotalTimeToComplete;
        float endP = segmentTwoTimeRemovedByHero / baseTotalTimeToComplete;

        // One recommendation per tier and tavern, applied alike to travel, search and fights. Tier
        // 8 and above in tavern 2 keep the default of 10.
        double recSpeedToWork = 10;
        if (tavernIndex == 2) {
            if (tier == 1) {
                recSpeedToWork = 1.25e9;
            } else if (tier == 2) {
                recSpeedToWork = 1.5e11;
            } else if (tier == 3) {
                recSpeedToWork = 7.5e12;
            } else if (tier == 4) {
                recSpeedToWork = 2.5e14;
            } else if (tier == 5) {
                recSpeedToWork = 1e16;
            } else if (tier == 6) {
                recSpeedToWork = 5e18;
            } else if (tier == 7) {
                recSpeedToWork = 2.5e20;
            }
        } else {
            if (tier == 1) {
                recSpeedToWork = 10;
            } else if (tier == 2) {
                recSpeedToWork = 250;
            } else if (tier == 3) {
                recSpeedToWork = 5000;
            } else if (tier == 4) {
                recSpeedToWork = 100000;
            } else if (tier == 5) {
                recSpeedToWork = 5e6;
            } else if (tier == 6) {
                recSpeedToWork = 2.5e8;
            } else if (tier == 7) {
                recSpeedToWork = 1.25e10;
            } else if (tier == 8) {
                recSpeedToWork = 1.5e12;
            }
        }

        IdleNumber firstSegmentRecSpd = new IdleNumber(recSpeedToWork);
        // Crags travel is the only travel leg that hurts. It gets 2 damage with 0.75 as the
        // first-roll chance and 0 for the second, so about three hits every four seconds.
        if (location.Contains("Crags")) {
            qSegments.Add(new QuestSegment(description, baseTotalTimeToComplete, 0f, startP, "Speed", firstSegmentRecSpd, new IdleNumber(2), 0f, new IdleNumber(2), 0.75f, true, new IdleNumber(0)));
        } else {
            qSegments.Add(new QuestSegment(description, baseTotalTimeToComplete, 0f, startP, "Speed", firstSegmentRecSpd, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, true, new IdleNumber(0)));
        }
        

        IdleNumber secondSegmentRecWit = new IdleNumber(recSpeedToWork);
        // Search leg, checked by Wits against the same tier value.
        qSegments.Add(new QuestSegment("Searching for " + monsterPluralName + "...", baseTotalTimeToComplete, startP, startP + endP, "Wits", secondSegmentRecWit, new IdleNumber(0), minDamageCh, new IdleNumber(0), maxDamageCh, false, new IdleNumber(0)));

        IdleNumber thirdSegmentRecStr = new IdleNumber(recSpeedToWork);
        // One fight leg per enemy, each an equal share of what follows search: in the troll
        // example, 10 legs of 19.8 s.
        for (int zed = 0; zed < segmentOneNumEnemies; zed++)
        {
            IdleNumber fightSegmentRec = thirdSegmentRecStr;
            if (stat == "Speed")
            {
                fightSegmentRec = firstSegmentRecSpd;
            }
            else if (stat == "Wits")
            {
                fightSegmentRec = secondSegmentRecWit;
            }

            // The second trap tests Wits against the Wits recommendation; the other traps test
            // Speed.
            if (QuestName == "Welcome to the Machine" && zed == 1) {
                qSegments.Add(new QuestSegment("Battling " + monsterName + "!", baseTotalTimeToComplete, startP + endP + (zed * (1 - startP - endP)) / segmentOneNumEnemies, startP + endP + ((zed + 1) * (1 - startP - endP)) / segmentOneNumEnemies, "Wits", secondSegmentRecWit, maxdps, minDamageCh, mindps, maxDamageCh, false, bossXP));
            } else {
                qSegments.Add(new QuestSegment("Battling " + monsterName + "!", baseTotalTimeToComplete, startP + endP + (zed * (1 - startP - endP)) / segmentOneNumEnemies, startP + endP + ((zed + 1) * (1 - startP - endP)) / segmentOneNumEnemies, stat, fightSegmentRec, maxdps, minDamageCh, mindps, maxDamageCh, false, bossXP));
            }

            // Recommendation bases for SetLevel; all three equal recSpeedToWork here.
            baseRecommendedStrAmount = thirdSegmentRecStr.toDouble();
            baseRecommendedSpdAmount = firstSegmentRecSpd.toDouble();
            baseRecommendedWitAmount = secondSegmentRecWit.toDouble();
        }

        // Level-1 damage, XP and rewards are stored, after float casts, so SetLevel can restore
        // them before each rescale.
        baseDpsMin = (float)mindps.toDouble();
        baseDpsMax = (float)maxdps.toDouble();
        baseXpReward = (float)bossXP.toDouble();
        baseGoldReward = (float)EndGoldReward.toDouble();
        basePrestigeReward = (float)EndPrestigeReward.toDouble();

        currentSegment = qSegments[0];
        UpdateDescription();

        // Applies level-1 scaling and refreshes the reward and level text.
        SetLevel(1);
        camping = true;
    }

    /// <summary>
    /// Shared ID counter; each Build method takes HighQuestID + 1 and then increments it.
    /// </summary>
    public static int HighQuestID = 1;

    /// <summary>
    /// Rescales a random quest to a level from the stored bases; boss and arena quests keep their
    /// built values. Damage grows by increment × level^1.33, truncated: dpsMinAdd 3 at level 10
    /// adds (int)(3 × 21.38) = 64.
    /// </summary>
    public void SetLevel(int level)
    {
        if (bossLevel >= 1 || arenaQuest)
        {
            return;
        }
        questLevel = level;
        foreach (QuestSegment qs in qSegments)
        {
            // Only damaging legs other than travel scale, so the Crags travel damage stays at 2.
            if (qs.dpsMax.IsGreaterThanOrEqualTo(1d) && !qs.startingTravel)
            {
                qs.dpsMin.setFromDouble(baseDpsMin);
                qs.dpsMin.AddNumber((int)(dpsMinAdd * Math.Pow(level, 1.33)));
                qs.dpsMax.setFromDouble(baseDpsMax);
                qs.dpsMax.AddNumber((int)(dpsMaxAdd * Math.Pow(level, 1.33)));

                qs.xpReward.setFromDouble(baseXpReward);
                // Increments below 1 truncate to nothing at low levels: 0.25 × 3 = 0.75 adds 0.
                qs.xpReward.AddNumber((int)(xpAdd * level));
            }
            if (qs.PrimaryStat == "Strength")
            {
                qs.recommendedStatAmount.setFromDouble(baseRecommendedStrAmount);
                // Strength recommendation grows linearly: base 10 with recStrAdd 1.7 at level 5
                // gives 10 + 1 × 1.7 × 5 = 18.5.
                qs.recommendedStatAmount.AddNumber((baseRecommendedStrAmount / 10 * recStrAdd) * level);
            }
            else if (qs.PrimaryStat == "Speed")
            {
                qs.recommendedStatAmount.setFromDouble(baseRecommendedSpdAmount);
                qs.recommendedStatAmount.AddNumber((baseRecommendedStrAmount / 10 * recSpdAdd) * level);
            }
            else if (qs.PrimaryStat == "Wits")
            {
                qs.recommendedStatAmount.setFromDouble(baseRecommendedWitAmount);
                qs.recommendedStatAmount.AddNumber((baseRecommendedStrAmount / 10 * recWitAdd) * level);
            }
        }

        EndGoldReward.setFromDouble(baseGoldReward);
        // Gold grows by goldAdd × 1.25 per level: tundra trolls at level 2 pay 375000 + 36000 ×
        // 2.5 = 465000 before bonuses.
        EndGoldReward.AddNumber(goldAdd * 1.25 * level);

        EndPrestigeReward.setFromDouble(basePrestigeReward);
        // Prestige grows by prestigeAdd per level with no extra factor.
        EndPrestigeReward.AddNumber(prestigeAdd * level);
        UpdateRewardText();
        UpdateLevelText();
    }

    /// <summary>
    /// Shows "questLevel.enemy", where enemy counts fight legs from 1. Index 4 with travel removed
    /// gives 4 − 2 + 1 = 3; anything below 1 shows as 1.
    /// </summary>
    public void UpdateLevelText()
    {
        int enemyNumber = qSegmentIndex - 2;
        if (travelRemoved)
        {
            enemyNumber += 1;
        }
        if (enemyNumber < 1)
        {
            enemyNumber = 1;
        }

        // Looked up here if Start hasn't cached it yet.
        if (TextCount == null)
        {
            TextCount = gameObject.transform.Find("textCount").transform.GetComponent<Text>();
        }

        TextCount.text = questLevel + "." + enemyNumber;
    }

    /// <summary>
    /// Caches the card's UI pieces and sets both bars to zero width; RemoveHero calls it again to
    /// reset the card. The flee button gets the lock or unlock sprite to match questLocked.
    /// </summary>
    private void Start()
    {
        TextCount = gameObject.transform.Find("textCount").transform.GetComponent<Text>();
        progressBarRectTransform = (RectTransform)gameObject.transform.Find("progressForeground").transform;
        progressBarBackgroundRectTransform = (RectTransform)gameObject.transform.Find("progressBackground").transform;
        // The background's width is the full width that the foreground scales against.
        initialProgressWidth = progressBarBackgroundRectTransform.sizeDelta.x;

        segmentProgressBarRT = (RectTransform)gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform;
        segmentProgressBackgroundRT = (RectTransform)gameObject.transform.Find("questDescriptionBackground").transform;
        initialSegmentBarWidth = segmentProgressBackgroundRT.sizeDelta.x;

        segmentProgressBarRT.sizeDelta = new Vector2(0, segmentProgressBarRT.sizeDelta.y);
        progressBarRectTransform.sizeDelta = new Vector2(0, progressBarRectTransform.sizeDelta.y);
        questProgressText = gameObject.transform.Find("progressText").transform.GetComponent<Text>();
        
        EnemyImageAnimator = gameObject.transform.Find("enemyImage").transform.GetComponent<Animator>();
        EnemyImage = gameObject.transform.Find("enemyImage").transform.GetComponent<Image>();

        if (questLocked)
        {
            gameObject.transform.Find("fleeButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/lock");
        }
        else
        {
            gameObject.transform.Find("fleeButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/unlock");
        }
    }

    /// <summary>
    /// Highest recommendation among Strength legs, or 1 if none reaches 1; RecommendedSpeed and
    /// RecommendedWits scan the same way for their stats.
    /// </summary>
    public IdleNumber RecommendedStrength()
    {
        IdleNumber recommendedStrength = new IdleNumber(1);
        foreach (QuestSegment item in qSegments)
        {
            if (item.PrimaryStat == "Strength" && item.recommendedStatAmount.IsGreaterThanOrEqualTo(recommendedStrength))
            {
                recommendedStrength = item.recommendedStatAmount;
            }
        }
        return recommendedStrength;
    }

    public IdleNumber RecommendedSpeed()
    {
        IdleNumber recommendedSpeed = new IdleNumber(1);
        foreach (QuestSegment item in qSegments)
        {
            if (item.PrimaryStat == "Speed" && item.recommendedStatAmount.IsGreaterThanOrEqualTo(recommendedSpeed))
            {
                recommendedSpeed = item.recommendedStatAmount;
            }
        }
        return recommendedSpeed;
    }

    public IdleNumber RecommendedWits()
    {
        IdleNumber recommendedWits = new IdleNumber(1);
        foreach (QuestSegment item in qSegments)
        {
            if (item.PrimaryStat == "Wits" && item.recommendedStatAmount.IsGreaterThanOrEqualTo(recommendedWits))
            {
                recommendedWits = item.recommendedStatAmount;
            }
        }
        return recommendedWits;
    }

    /// <summary>
    /// Formats seconds as days, hours, minutes and seconds, omitting any unit below 1: 3725 gives
    /// "1h 2m 5s", 3605 gives "1h 5s", and 45 gives "45s".
    /// </summary>
    public static string FormatTime(float seconds)
    {
        string returnString = string.Empty;
        float timePassed = seconds;
        float timeToDispay = seconds / 60f / 60f / 24f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "d ";
            timePassed %= 1 * 24 * 60 * 60;
        }
        timeToDispay = timePassed / 60f / 60f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "h ";
            timePassed %= 1 * 60 * 60;
        }
        timeToDispay = timePassed / 60f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "m ";
            timePassed %= 1 * 60;
        }
        returnString += (int)timePassed + "s";
        return returnString;
    }

    /// <summary>
    /// Shows only the largest non-zero unit and keeps its trailing space: 3725 gives "1h " and 45
    /// gives "45s".
    /// </summary>
    public static string FormatTimeB(float seconds)
    {
        string returnString = string.Empty;
        float timePassed = seconds;
        float timeToDispay = seconds / 60f / 60f / 24f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "d ";
            timePassed %= 1 * 24 * 60 * 60;
            return returnString;
        }
        timeToDispay = timePassed / 60f / 60f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "h ";
            timePassed %= 1 * 60 * 60;
            return returnString;
        }
        timeToDispay = timePassed / 60f;
        if (timeToDispay >= 1)
        {
            returnString += (int)timeToDispay + "m ";
            timePassed %= 1 * 60;
            return returnString;
        }
        returnString += (int)timePassed + "s";
        return returnString;
    }

    /// <summary>
    /// Fills the reward area by quest kind. Arena hides the rewards and shows the rank portrait,
    /// random quests show gold and prestige, and bosses show their portrait plus the challenge
    /// button once a damaging leg is current and the fight hasn't started.
    /// </summary>
    public void UpdateRewardText()
    {
        if (arenaQuest)
        {
            gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("bossImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            // The arena portrait comes from questLevel, which holds the rank.
            gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = ArenaScript.enemyImage(questLevel);
            gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        }
        else if (bossLevel < 1)
        {
            gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = EndGoldReward.StringVersionB();
            gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = EndPrestigeReward.StringVersionB();
        } else
        {
            gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardGold").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("textRewardPrestige").transform.GetComponent<Text>().text = string.Empty;
            gameObject.transform.Find("bossImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);

            // The boss art is chosen by tavern, 2 or 1.
            if (town2Quest)
            {
                gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel, 2);
            }
            else
            {
                gameObject.transform.Find("bossImage").transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel, 1);
            }

            // During travel and search the button is left as it was; Update reveals it when the
            // fight leg begins.
            if (!bossFightStarted && currentSegment.dpsMax.IsGreaterThanOrEqualTo(1d))
            {
                gameObject.transform.Find("challengeBossButton").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Blink timer and state for the challenge button's text.
    /// </summary>
    float secondsSinceBossBlink = 0f;
    bool bossTextOn = true;
    private Text BossText;

    /// <summary>
    /// Per-frame driver, paused during the skill game. It runs auto-tap, the boss blink and the
    /// enemy animation even with no hero, then does one of resting, the knockout countdown, or
    /// normal progress, with at most one leg change per frame.
    /// </summary>
    private void Update()
    {
        if (SkillScript.skillGameActive)
        {
            return;
        }

        // Fires one tap every 1 / AutoTapPerSecond seconds, e.g. every 0.25 s at 4 per second. The
        // counter resets to 0, so any overshoot is dropped.
        if (PlayerData.AutoTapTimeLeft > 0 && PlayerData.AutoTapPerSecond > 0)
        {
            secondsSinceAutoTap += Time.deltaTime;
            if (secondsSinceAutoTap >= 1d / PlayerData.AutoTapPerSecond)
            {
                TapQuest();
                secondsSinceAutoTap = 0;
            }
        }

        if (bossLevel >= 1 && !bossFightStarted && currentSegment.dpsMax.IsGreaterThanOrEqualTo(1d))
        {
            secondsSinceBossBlink += Time.deltaTime;
            if (secondsSinceBossBlink >= .33f)
            {
                // Subtracting keeps the blink at a steady 0.33 s period despite uneven frames.
                secondsSinceBossBlink -= .33f;
                bossTextOn = !bossTextOn;
                if (BossText == null)
                {
                    BossText = gameObject.transform.Find("challengeBossButton").transform.Find("Text").transform.GetComponent<Text>();
                }
                BossText.enabled = bossTextOn;
            }
        }

        if (enemyAnimationTime >= 0f)
        {
            enemyAnimationTime += Time.deltaTime;
            if (enemyAnimationTime >= 0.5f)
            {
                EnemyImageAnimator.SetTrigger("default");
                enemyAnimationTime = -1f;
            }
        }

        if (heroObject == null)
        {
            return;
        }

        // Resting heals max health / 30 (with the default) once per second, or every 2.5 s for
        // Feline heroes, so a hero at zero is full after about 30 ticks. Reaching full health ends
        // the rest; no quest time passes meanwhile.
        if (camping)
        {
            timeToNextHeal -= Time.deltaTime;
            if (timeToNextHeal <= 0f)
            {
                heroObject.HealHero(heroObject.MaxHealth().DivideBySixDigits(new IdleNumber((int)maxSecondsPerCamp)));
                if (heroObject.currentBaseHealth.IsGreaterThanOrEqualTo(heroObject.MaxHealth()))
                {
                    heroObject.currentBaseHealth = new IdleNumber(heroObject.MaxHealth());
                    camping = false;
                    UpdateSegmentImage();
                    UpdateDescription();
                }
                heroObject.SetHealthBar();
                timeToNextHeal = 1f;

                if (heroObject.Class.Contains("Feline")) {
                    timeToNextHeal += 1.5f;
                }
            }
            
            return;
        }

        // Knocked out: counts down and shows the time. At 0 it restores full health and resumes at
        // the search leg, with timeSinceStart set to the travel time.
        if (koed)
        {
            timeToRevive -= Time.deltaTime;
            if (heroTimerText == null) {
                heroTimerText = gameObject.transform.Find("HeroPrefab(Clone)").transform.Find("timerText").transform.GetComponent<Text>();
            }
            heroTimerText.text = FormatTime(timeToRevive);
            questProgressText.text = "Defeated!  (" +FormatTime(timeToRevive) + " until awake.)";
            if (timeToRevive <= 0)
            {
                heroObject.InitTextAnimation("AWAKE!", Color.yellow);
                heroObject.currentBaseHealth = new IdleNumber(heroObject.MaxHealth());
                heroObject.UpdateSkillIcon();
                koed = false;
                Image deathImage = gameObject.transform.Find("HeroPrefab(Clone)").transform.Find("deathImage").transform.GetComponent<Image>();
                deathImage.color = new Color(255, 255, 255, 0);
                travelRemoved = true;
                qSegmentIndex = 1;
                currentSegment = qSegments[qSegmentIndex];
                // Counts travel as done, so both progress percentages start from the search leg.
                timeSinceStart = qSegments[0].modifiedTimeToComplete;
                timeSinceSegmentChange = 0f;
                UpdateSegmentImage();
                UpdateDescription();
                heroObject.SetHealthBar();

                // Resets the countdown for the next knockout.
                timeToRevive = maxTimeToRevive;
                heroTimerText.text = string.Empty;
                
                gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<Image>().color = new Color(255, 255, 255, 1);
            }
            return;
        }

        // Frame time advances the quest and may roll damage; noEnemyTime is false, so it also
        // feeds dpsTimer.
        AddTime(UnityEngine.Time.deltaTime, false);
        // After the first pass the bar measures only the part after travel.
        if (travelRemoved)
        {
            progressBarRectTransform.sizeDelta = new Vector2(initialProgressWidth * totalTimePercentWithoutTravel(),
                progressBarRectTransform.sizeDelta.y);
        }
        else
        {
            progressBarRectTransform.sizeDelta = new Vector2(initialProgressWidth * totalTimePercent(),
                progressBarRectTransform.sizeDelta.y);
        }

        if (!koed && !camping)
        {
            // With under a second left the text shows "(<1s)" rather than a zero time.
            if (totalTimeToComplete - timeSinceStart < 1)
            {
                questProgressText.text = "(<1s)";
            }
            else
            {
                questProgressText.text = "(" + FormatTime(totalTimeToComplete - timeSinceStart) + ")";
            }
        }

        // Quests under 4 s don't animate the leg bar; SetHero leaves the main bar full for them.
        if (totalTimeToComplete >= 4)
        {
            if (timeSinceSegmentChange < currentSegment.modifiedTimeToComplete)
            {
                // Leg bar fraction: 10 s into a 40 s leg draws a quarter of the width.
                segmentProgressBarRT.sizeDelta = new Vector2(initialSegmentBarWidth * (timeSinceSegmentChange / currentSegment.modifiedTimeToComplete), segmentProgressBarRT.sizeDelta.y);
            }
            else
            {
                segmentProgressBarRT.sizeDelta = new Vector2(initialSegmentBarWidth, segmentProgressBarRT.sizeDelta.y);
            }
        }

        // Leg finished: award XP, then either finish the loop or move on. Any time past the leg's
        // end is dropped when timeSinceSegmentChange resets to 0.
        if (timeSinceSegmentChange >= currentSegment.modifiedTimeToComplete)
        {
            if (currentSegment.xpReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
            {
                // The AddXP flag is true only for quests of 4 s or more.
                if (totalTimeToComplete >= 4)
                {
                    heroObject.AddXP(currentSegment.xpReward, true);
                }
                else
                {
                    heroObject.AddXP(currentSegment.xpReward, false);
                }
                // Only legs that deal damage play the enemy's defeat animation.
                if (currentSegment.dpsMin.toDouble() > 0 || currentSegment.dpsMax.toDouble() > 0)
                {
                    enemyAnimationTime = 0f;
                    EnemyImageAnimator.SetTrigger("defeated");
                }
            }
            timeSinceSegmentChange = 0;
            // Last leg: pay out for non-boss quests, then loop, finish the arena, finish the boss,
            // or level up.
            if (currentSegment == qSegments[qSegments.Count - 1])
            {
                EnemyImage.color = new Color(1, 1, 1, 0);

                // Arena quests keep bossLevel at -1 and pass this test, but their gold and
                // prestige are 0, so no reward animation plays.
                if (bossLevel < 1)
                {
                    // Works on a copy so EndGoldReward keeps its level value for the next loop.
                    IdleNumber newGold = new IdleNumber(EndGoldReward);
                    newGold.MultiplyBy(PlayerData.GoldBonusMultiplier());
                    // The hero's GoldMod is truncated to an int before it multiplies the gold.
                    newGold.MultiplyBy(new IdleNumber((int)heroObject.GoldMod()));
                    PlayerData.AddGold(newGold);

                    IdleNumber newPrestige = new IdleNumber(EndPrestigeReward);
                    newPrestige.MultiplyBy(PlayerData.PrestigeBonusMultiplier());
                    // Knights of level 10 or more double prestige.
                    if (heroObject.Class.Contains("Knight") && heroObject.heroLevel.IsGreaterThanOrEqualTo(10d)) {
                        newPrestige.MultiplyBy(new IdleNumber(2));
                    }
                    PlayerData.AddPrestige(newPrestige);

                    if (EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                    {
                        ShowGoldAnimation();
                    }

                    if (EndPrestigeReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                    {
                        ShowPrestigeAnimation();
                    }

                    // Above level 10 the chance is divided by questLevel / 5 in integer division:
                    // level 12 halves it, level 25 divides it by 5.
                    float ch = treasureChance;
                    if (questLevel > 10)
                    {
                        ch /= (questLevel / 5);
                    }

                    // Rogue and Feline heroes of level 10 or more double the chance.
                    if (heroObject.Class.Contains("Rogue") || heroObject.Class.Contains("Feline"))
                    {
                        if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10d))
                        {
                            ch *= 2;
                        }
                    }

                    // Every tenth level: a clear at or above the recorded best guarantees treasure
                    // and may announce an achievement at multiples of 20 below 120 or of 200
                    // between 120 and 1200. Repeat clears get 1.5× unless locked.
                    if (questLevel % 10 == 0)
                    {
                        if (questLevel + 1 > highestLevel(QuestName))
                        {
                            ch = 1;
                            if (questLevel % 20 == 0 && questLevel < 120)
                            {
                                AchievementsScript.AnimateExlam();
                                PlayerData.ShowBigText("Achievement Unlocked!!!");
                            }
                            else if (questLevel % 200 == 0 && questLevel > 120 && questLevel < 1200)
                            {
                                AchievementsScript.AnimateExlam();
                                PlayerData.ShowBigText("Achievement Unlocked!!!");
                            }
                        }
                        else if (!questLocked)
                        {
                            ch *= 1.5f;
                        }
                    }

                    // One roll per completion. Winning again before the chest is opened only keeps
                    // the flag set; chests don't stack.
                    if (PlayerData.Rand.NextDouble() < ch)
                    {
                        hasTreasure = true;
                        gameObject.transform.Find("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                        SoundEffects.PlayNewTreasure();
                    }
                }
                // Travel is skipped from now on. When the first leg is travel, repeatable quests
                // restart at the search leg with timeSinceStart set to the travel time.
                travelRemoved = true;
                if (Repeatable)
                {
                    if (qSegments[0].startingTravel)
                    {
                        qSegmentIndex = 1;
                        currentSegment = qSegments[qSegmentIndex];
                        timeSinceStart = qSegments[0].modifiedTimeToComplete;
                    }
                    else
                    {
                        qSegmentIndex = 0;
                        currentSegment = qSegments[qSegmentIndex];
                        timeSinceStart = 0;
                    }
                }

                // Arena victory: send the hero home with the travel time as their trip, free the
                // quest slot, save, celebrate and destroy the card. The return keeps the level-up
                // code below from running.
                if (arenaQuest)
                {
                    heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                    heroObject.timeTravelledHome = 0;
                    heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                    heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    heroObject.setLocation("Travelling home...");
                    // Arena quests count against NumberOfQuests only; boss quests pick the counter
                    // by tavern below.
                    PlayerData.NumberOfQuests--;
                    transform.SetParent(null);
                    TavernScript.SetQuestCount();
                    PlayerData.SaveData();
                    PlayerData.ShowBigText("Congratulations!\n\nArena Challenge Defeated!!!");
                    SoundEffects.PlayJingle();
    
                    ArenaScript.BeatChallenge();
                    Destroy(gameObject);
                    return;
                }

                // Boss victory: the same trip home, then the beaten level is recorded for the
                // right tavern and the kill animation is shown for 20 s.
                if (bossLevel > 0)
                {
                    heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                    heroObject.timeTravelledHome = 0;
                    heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                    heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    heroObject.setLocation("Travelling home...");
                    if (town2Quest)
                    {
                        // The tavern-2 record and the tavern-1 record are kept apart.
                        TavernScript.BossLevelBeaten2 = bossLevel;
                    }
                    else
                    {
                        TavernScript.BossLevelBeaten = bossLevel;
                    }
                    if (town2Quest)
                    {
                        PlayerData.NumberOfQuests2--;
                    }
                    else
                    {
                        PlayerData.NumberOfQuests--;
                    }
                    
                    TavernScript.ShowAnimation();
                    PlayerData.ShowBigText("Congratulations!\n\nBoss Defeated!!!");

                    // The kill animation gets the boss art and the tavern index for its
                    // StoryScript.
                    GameObject spawnedObj = (GameObject)Instantiate(Resources.Load("BossKillAnimationPrefab"));

                    if (town2Quest)
                    {
                        spawnedObj.transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel, 2);
                    }
                    else
                    {
                        spawnedObj.transform.GetComponent<Image>().sprite = TavernQuestScript.bossImage(bossLevel, 1);
                    }

                    if (town2Quest)
                    {
                        spawnedObj.transform.GetComponent<StoryScript>().tavernIndex = 2;
                    }
                    else
                    {
                        spawnedObj.transform.GetComponent<StoryScript>().tavernIndex = 1;
                    }

                    spawnedObj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                    Destroy(spawnedObj, 20f);
                    SoundEffects.PlayJingle();
                    // Unity destroys the object at the end of the frame, so the lines below still
                    // run.
                    Destroy(gameObject);

                    transform.SetParent(null);
                    TavernScript.SetQuestCount();
                    PlayerData.SaveData();
                    return;
                }

                // Records a new best for this quest name and shows a message when it is one.
                if (addHighLevel(questLevel))
                {
                    showQuestText("New High Level!!!", Color.cyan);
                }
                
                // Locked quests repeat the same level.
                if (!questLocked)
                {
                    questLevel++;
                }
                SetLevel(questLevel);
                // Recomputes leg times at the new level and starts after travel; the card then
                // rests before the next loop.
                SetHero(false, true);
                camping = true;
            }
            else
            {
                // Middle leg: advance one index. The enemy image shows only on random quests when
                // the new leg has a damage chance.
                qSegmentIndex++;
                currentSegment = qSegments[qSegmentIndex];
                if (bossLevel <= 0 && !arenaQuest && (currentSegment.minDamageChance > 0 || currentSegment.maxDamageChance > 0))
                {
                    EnemyImage.color = new Color(1, 1, 1, 1);
                }
                else
                {
                    EnemyImage.color = new Color(1, 1, 1, 0);
                }

                // Entering a damaging leg updates the enemy count, and for an unstarted boss it
                // reveals the challenge button.
                if (currentSegment.dpsMin.toDouble() > 0 || currentSegment.dpsMax.toDouble() > 0)
                {
                    UpdateLevelText();
                    if (bossLevel > 0 && !bossFightStarted)
                    {
                        gameObject.transform.Find("challengeBossButton").gameObject.SetActive(true);
                        PlayerData.ShowBigText("Hero is Approaching the Boss...");
                    }
                }
            }
            UpdateDescription();
            UpdateSegmentImage();
        }
    }

    /// <summary>
    /// Lets AddTime advance boss fight legs and hides the challenge button.
    /// </summary>
    public void StartBossFight()
    {
        bossFightStarted = true;
        DisableStartFightButton();
    }

    public void DisableStartFightButton()
    {
        gameObject.transform.Find("challengeBossButton").gameObject.SetActive(false);
    }

    /// <summary>
    /// Sets the leg icon (campfire, skull, or stat) and colours the leg bar by the hero's stat
    /// against the recommendation: yellow at twice or more, green at or above, red below. While
    /// resting or knocked out the compared stat stays 0.
    /// </summary>
    public void UpdateSegmentImage()
    {
        if (heroObject != null)
        {
            IdleNumber stat = new IdleNumber(0);
            IdleNumber recStat = new IdleNumber(0);
            if (camping)
            {
                Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
                image.GetComponent<Image>().sprite = Resources.Load<Sprite>("campfire");
            }
            else if (koed)
            {
                Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
                image.GetComponent<Image>().sprite = Resources.Load<Sprite>("SkullAndBones");
            }
            else if (currentSegment.PrimaryStat == "Wits")
            {
                Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
                image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Wits");
                stat = heroObject.Intelligence();
            }
            else if (currentSegment.PrimaryStat == "Strength")
            {
                Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
                image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Strength");
                stat = heroObject.Strength();
            }
            else if (currentSegment.PrimaryStat == "Speed")
            {
                Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
                image.GetComponent<Image>().sprite = Resources.Load<Sprite>("Speed");
                stat = heroObject.Speed();
            }

            recStat = currentSegment.recommendedStatAmount;
            // With a recommendation of 500, a stat of 1000 shows yellow, 600 green, and 400 red.
            if (stat.IsGreaterThanOrEqualTo(recStat.GetMultipliedBy(new IdleNumber(2))))
            {
                gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.yellow * 0.7f;
            }
            else if (stat.IsGreaterThanOrEqualTo(recStat))
            {
                gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.green * 0.7f;
            }
            else
            {
                gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescriptionForeground").transform.GetComponent<Image>().color = Color.red * 0.7f;
            }
        }
        else
        {
            // With no hero the icon is made transparent.
            Image image = gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>();
            image.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        }
    }

    private RectTransform GoldRectTransform;

    /// <summary>
    /// Plays the coin animation in this card's gold slot. The coin object is static and destroyed 2
    /// s after each play; it is rebuilt once Unity reports it destroyed or while this card hasn't
    /// cached its own rect.
    /// </summary>
    public void ShowGoldAnimation()
    {
        if (goldPrefab == null || GoldRectTransform == null)
        {
            goldPrefab = (GameObject)Instantiate(Resources.Load("goldCoinPrefab"));
            goldPrefab.transform.SetParent(gameObject.transform.Find("rewardImageGold").transform, false);
            GoldRectTransform = goldPrefab.GetComponent<RectTransform>();
        }
        GoldRectTransform.transform.localPosition = new Vector2(0, 0);
        GoldRectTransform.transform.localScale = gameObject.transform.localScale * 0.5f;
        goldPrefab.GetComponent<Animator>().SetTrigger("AnimateCoins");
        Destroy(goldPrefab, 2f);
    }

    /// <summary>
    /// Works like the gold animation but reparents the shared object to this card on every play.
    /// </summary>
    public void ShowPrestigeAnimation()
    {
        if (prestigePrefab == null)
        {
            prestigePrefab = (GameObject)Instantiate(Resources.Load("PrestigeAnimationPrefab"));
        }

        RectTransform PrestigeRectTransform = prestigePrefab.GetComponent<RectTransform>();
        prestigePrefab.transform.SetParent(gameObject.transform.Find("rewardImagePrestige").transform, false);
        PrestigeRectTransform.transform.localPosition = new Vector2(0, 0);
        PrestigeRectTransform.transform.localScale = gameObject.transform.localScale * 0.5f;
        prestigePrefab.GetComponent<Animator>().SetTrigger("StartPrestigeAnimation");
        Destroy(prestigePrefab, 2f);
    }

    /// <summary>
    /// Opens the hero picker for an empty card unless a picker or a hero popup is already open; the
    /// picker is given this card and then initialised.
    /// </summary>
    public void emptyQuestButtonClick()
    {
        if (heroObject == null && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen && !HeroObject.popupOpen)
        {
            QuestHeroSelectorScript.QuestHeroSelectorPopupOpen = true;
            GameObject spawnedObj = (GameObject)Instantiate(Resources.Load("QuestHeroSelectorPrefab"));
            spawnedObj.tag = "QuestHeroSelector";
            spawnedObj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

            QuestHeroSelectorScript script = spawnedObj.GetComponent<QuestHeroSelectorScript>();
            script.questObject = this.gameObject;
            script.Init();
        }
    }

    public static float questHeroObjectSizeScalar = 1.8f;

    /// <summary>
    /// Toggles the advancement lock for a living hero and swaps the icon. The lock only stops
    /// questLevel rising at the end of each loop.
    /// </summary>
    public void Flee()
    {
        if (heroObject != null && heroObject.IsAlive())
        {
            questLocked = !questLocked;
            if (questLocked)
            {
                heroObject.InitTextAnimation("Quest Advancement Locked!", Color.cyan);
                gameObject.transform.Find("fleeButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/lock");
            }
            else
            {
                heroObject.InitTextAnimation("Quest Advancement Unlocked!", Color.cyan);
                gameObject.transform.Find("fleeButton").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/unlock");
            }
        }
    }

    /// <summary>
    /// Sends the hero home with the travel leg's time as their trip, clears the card's text and
    /// bars, resets to level 1, reruns Start, and saves.
    /// </summary>
    public void RemoveHero()
    {
        if (heroObject != null)
        {
            heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
            heroObject.timeTravelledHome = 0;
            heroObject.gameObject.transform.position = new Vector2(10000, 10000);
            heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            heroObject.setLocation("Travelling home...");
            Color color = gameObject.transform.Find("adventurerImage").GetComponent<Image>().color;
            gameObject.transform.Find("adventurerImage").GetComponent<Image>().color = new Color(color.r, color.g, color.b, 1);
        }
        gameObject.transform.Find("textCount").transform.GetComponent<Text>().text = string.Empty;
        gameObject.transform.Find("enemyImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        questProgressText.text = "Waiting for an adventurer...";
        gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>().color = new Color(255, 255, 255, 0);
        gameObject.transform.Find("questDescriptionBackground").transform.Find("questDescription").transform.GetComponent<Text>().text = string.Empty;

        progressBarRectTransform.sizeDelta = new Vector2(0, progressBarRectTransform.sizeDelta.y);
        segmentProgressBarRT.sizeDelta = new Vector2(0, segmentProgressBarRT.sizeDelta.y);
        timeSinceSegmentChange = 0;
        timeSinceStart = 0;

        heroObject = null;
        // For boss and arena quests SetLevel returns without changing anything.
        SetLevel(1);
        qSegmentIndex = 0;
        travelRemoved = false;
        // Start re-finds the UI, zeroes the bars and reapplies the lock icon.
        Start();
        PlayerData.SaveData();
    }
    
    /// <summary>
    /// Adopts the hero placed under this card. Unless leaveTimeAlone is set, it recomputes every
    /// leg time from the hero's stats and restarts the quest, at the search leg when noTravel is
    /// set.
    /// </summary>
    public void SetHero(bool leaveTimeAlone, bool noTravel)
    {
        // The hero must already be a child of this card named HeroPrefab(Clone).
        heroObject = gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<HeroObject>();
        heroObject.currentQuestID = QuestID;
        // Revive wait: 35 s at level 2, plus 20 s for each level above that.
        maxTimeToRevive = (35 + (float)(heroObject.heroLevel.toDouble() - 2) * 20);
        if (!leaveTimeAlone)
        {
            totalTimeToComplete = 0;
            foreach (QuestSegment qs in qSegments)
            {
                if (qs.PrimaryStat == "Strength")
                {
                    IdleNumber str = new IdleNumber(heroObject.Strength());
                    if (str.IsGreaterThanOrEqualTo(qs.recommendedStatAmount))
                    {
                        // time = stat / recommendation − 1, and the leg takes base / (1 + time) =
                        // base × recommendation / stat: recommendation 100, stat 200, base 30 s
                        // gives 15 s. An exact match gets 0.0001, so the result is just under
                        // base.
                        double time = (str.toDouble() - qs.recommendedStatAmount.toDouble()) / qs.recommendedStatAmount.toDouble();
                        if (time == 0)
                        {
                            time = 0.0001;
                        }
                        double timeToAdd = qs.baseTimeToComplete * (1 / (1 + time));
                        if (timeToAdd < 0.05)
                        {
                            timeToAdd = 0.05;
                        }
                        totalTimeToComplete += (float) timeToAdd;
                        qs.modifiedTimeToComplete = (float)timeToAdd;
                    }
                    else
                    {
                        // Below the recommendation the leg takes twice its base time.
                        totalTimeToComplete += qs.baseTimeToComplete * 2;
                        qs.modifiedTimeToComplete = qs.baseTimeToComplete * 2;
                    }
                }
                else if (qs.PrimaryStat == "Speed")
                {
                    IdleNumber spd = new IdleNumber(heroObject.Speed());
                    if (spd.IsGreaterThanOrEqualTo(qs.recommendedStatAmount))
                    {
                        double time = (spd.toDouble() - qs.recommendedStatAmount.toDouble()) / qs.recommendedStatAmount.toDouble();
                        if (time == 0)
                        {
                            time = 0.0001;
                        }
                        double timeToAdd = qs.baseTimeToComplete * (1 / (1 + time));
                        // Wolf heroes of level 10 or more travel in a quarter of the time.
                        if (qs.startingTravel && heroObject.Class.Contains("Wolf") && heroObject.heroLevel.IsGreaterThanOrEqualTo(10d)) {
                            timeToAdd *= .25;
                        }
                        // No leg is ever shorter than 0.05 s.
                        if (timeToAdd < 0.05)
                        {
                            timeToAdd = 0.05;
                        }
                        totalTimeToComplete += (float)timeToAdd;
                        qs.modifiedTimeToComplete = (float)timeToAdd;
                    }
                    else
                    {
                        totalTimeToComplete += qs.baseTimeToComplete * 2;
                        qs.modifiedTimeToComplete = qs.baseTimeToComplete * 2;
                    }
                }
                else if (qs.PrimaryStat == "Wits")
                {
                    IdleNumber wit = new IdleNumber(heroObject.Intelligence());
                    if (wit.IsGreaterThanOrEqualTo(qs.recommendedStatAmount))
                    {
                        double time = (wit.toDouble() - qs.recommendedStatAmount.toDouble()) / qs.recommendedStatAmount.toDouble();
                        if (time == 0)
                        {
                            time = 0.0001;
                        }
                        double timeToAdd = qs.baseTimeToComplete * (1 / (1 + time));
                        if (timeToAdd < 0.05)
                        {
                            timeToAdd = 0.05;
                        }
                        totalTimeToComplete += (float)timeToAdd;
                        qs.modifiedTimeToComplete = (float)timeToAdd;
                    }
                    else
                    {
                        totalTimeToComplete += qs.baseTimeToComplete * 2;
                        qs.modifiedTimeToComplete = qs.baseTimeToComplete * 2;
                    }
                }
            }
            // Restarts from travel, or from search with travel counted as done when noTravel is
            // set.
            qSegmentIndex = 0;
            currentSegment = qSegments[0];
            timeSinceSegmentChange = 0;
            travelRemoved = false;
            timeSinceStart = 0;
            if (noTravel)
            {
                qSegmentIndex = 1;
                currentSegment = qSegments[1];
                timeSinceSegmentChange = 0;
                timeSinceStart = qSegments[0].modifiedTimeToComplete;
                travelRemoved = true;
            }
        }

        // Quests under 4 s show a full main bar instead of animating it.
        if (totalTimeToComplete < 4)
        {
            if (progressBarBackgroundRectTransform == null)
            {
                progressBarRectTransform = (RectTransform)gameObject.transform.Find("progressForeground").transform;
            }
            progressBarRectTransform.sizeDelta = new Vector2(initialProgressWidth, progressBarRectTransform.sizeDelta.y);
        }

        UpdateSegmentImage();
        UpdateDescription();
        // Makes the leg icon visible again after RemoveHero hid it.
        gameObject.transform.Find("questDescriptionBackground").transform.Find("Image").transform.GetComponent<Image>().color = new Color(255, 255, 255, 1);
    }

    /// <summary>
    /// Writes the quest name and the leg text: empty with no hero, a resting line while resting or
    /// knocked out, otherwise the current leg's description.
    /// </summary>
    public void UpdateDescription()
    {
        gameObject.transform.Find("questName").gameObject.transform.GetComponent<Text>().text = QuestName;
        if (heroObject == null)
        {
            gameObject.transform.Find("questDescriptionBackground").gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = string.Empty;
        }
        else if (camping)
        {
            gameObject.transform.Find("questDescriptionBackground").gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = "Resting and recovering...";
        }
        else if (koed)
        {
            gameObject.transform.Find("questDescriptionBackground").gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = "Resting and recovering...";
        }
        else
        {
            gameObject.transform.Find("questDescriptionBackground").gameObject.transform.Find("questDescription").gameObject.transform.GetComponent<Text>().text = CurrentDescription();
        }
    }

    /// <summary>
    /// Fraction of the whole quest done, capped at 1.
    /// </summary>
    public float totalTimePercent()
    {
        return Mathf.Min(1f, timeSinceStart / totalTimeToComplete);
    }

    /// <summary>
    /// Fraction done after travel: with a 468 s total, 180 s of travel and 324 s elapsed, (324 −
    /// 180) / 288 = 0.5.
    /// </summary>
    public float totalTimePercentWithoutTravel()
    {
        return Mathf.Min(1f, (timeSinceStart - qSegments[0].modifiedTimeToComplete) / (totalTimeToComplete - qSegments[0].modifiedTimeToComplete));
    }

    /// <summary>
    /// Clones the card's AnimatedText child as a template, colours it, triggers AddText, and
    /// removes the copy after 10 s.
    /// </summary>
    public void showQuestText(string s, Color c)
    {
        if (AnimatedText == null)
        {
            AnimatedText = gameObject.transform.Find("AnimatedText").gameObject;
        }

        GameObject spawnedObj = Instantiate(AnimatedText);
        RectTransform rt = spawnedObj.GetComponent<RectTransform>();
        spawnedObj.transform.SetParent(gameObject.transform);
        rt.transform.localPosition = AnimatedText.transform.localPosition;
        rt.transform.localScale = AnimatedText.transform.localScale;
        spawnedObj.GetComponent<Text>().text = s;
        spawnedObj.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
        spawnedObj.GetComponent<Text>().color = c;
        spawnedObj.GetComponent<Text>().raycastTarget = false;
        spawnedObj.GetComponent<Animator>().SetTrigger("AddText");
        Destroy(spawnedObj, 10);
    }

    /// <summary>
    /// Best level recorded for a quest name. questsTaken, highestQuestLevels and rewardReady are
    /// parallel lists sharing indices; an unknown name gives 0.
    /// </summary>
    public static int highestLevel(string questName)
    {
        for (int i = 0; i < PlayerData.questsTaken.Count; i++)
        {
            if (PlayerData.questsTaken[i] == questName)
            {
                return PlayerData.highestQuestLevels[i];
            }
        }
        return 0;
    }

    /// <summary>
    /// Records level as the new best if it is higher and returns whether it was. Existing entries
    /// get a reward flag at levels 1, 21 … 101 and at 201, 401 … 1001; a name seen for the first
    /// time is added with the flag false.
    /// </summary>
    public bool addHighLevel(int level)
    {
        if (level > highestLevel(QuestName))
        {
            for (int i = 0; i < PlayerData.questsTaken.Count; i++)
            {
                if (PlayerData.questsTaken[i] == QuestName)
                {
                    PlayerData.highestQuestLevels[i] = level;
                    if ((level - 1) % 20 == 0 && level < 120)
                    {
                        PlayerData.rewardReady[i] = true;
                    }
                    if ((level - 1) % 200 == 0 && level > 120 && level < 1200)
                    {
                        PlayerData.rewardReady[i] = true;
                    }
                    return true;
                }
            }
            PlayerData.questsTaken.Add(QuestName);
            PlayerData.highestQuestLevels.Add(level);
            PlayerData.rewardReady.Add(false);
            return true;
        }
        return false;
    }


    /// <summary>
    /// Expected damage over one loop divided by max health, then by 3. Each leg adds chance ×
    /// damage × seconds for both rolls, so 300 expected damage against 1000 health gives 0.1.
    /// </summary>
    float failureChance()
    {
        double totalChance = 0;
        foreach (QuestSegment seg in qSegments)
        {
            totalChance += seg.minDamageChance * seg.dpsMin.toDouble() * seg.modifiedTimeToComplete;
            totalChance += seg.maxDamageChance * seg.dpsMax.toDouble() * seg.modifiedTimeToComplete;
        }
        return (float)(totalChance/heroObject.MaxHealth().toDouble())/3f;
    }

    /// <summary>
    /// Applies elapsed seconds scaled by the idle multiplier. Random quests turn them into whole
    /// loops with gold, prestige, XP and a treasure chance; bosses only finish travel; arena quests
    /// do nothing. Returns true when AddXP reports true, after the leg times are recomputed.
    /// </summary>
    public bool ProcesIdleTime(float seconds)
    {
        float secondsPassed = seconds * PlayerData.IdleMultiplier();

        //arena quests don't process idle time
        if (bossLevel < 1 && !arenaQuest)
        {
            // Loops = seconds / (total − travel), truncated, and none while the hero stays on the
            // road. With a 468 s total, 180 s of travel and 3600 s passed that is 3600 / 288 = 12.
            int times = qSegmentIndex == 0 && secondsPassed + timeSinceStart < qSegments[0].modifiedTimeToComplete ? 0 : (int)(secondsPassed / (totalTimeToComplete - qSegments[0].modifiedTimeToComplete));

            // Failures = failureChance × a random fraction × loops, capped at the loops and
            // subtracted: 0.1 × 0.5 × 12 = 0.6 leaves (int)11.4 = 11.
            idleTimesFailed = failureChance() * (float)PlayerData.Rand.NextDouble() * times;
            if (idleTimesFailed > times)
            {
                idleTimesFailed = times;
            }
            times = (int)(times - idleTimesFailed);

            idleTimesProcessed = times;
            // One chest roll for the whole batch, with each 40 loops counted as one chance in
            // integer division. Fewer than 40 loops give 0, and 80 loops at 0.033 give 1 − 0.967²
            // ≈ 0.065.
            float treasureC = 1 - (float)Math.Pow(1 - treasureChance, times / 40);
            if (heroObject.Class.Contains("Rogue") || heroObject.Class.Contains("Feline"))
            {
                if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10d))
                {
                    treasureC *= 2;
                }
            }
            if (PlayerData.Rand.NextDouble() < treasureC)
            {
                hasTreasure = true;
                gameObject.transform.Find("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
            }
            // Still travelling: either finish travel and credit the loops, or just move along the
            // road and credit none.
            if (qSegmentIndex == 0)
            {
                if (secondsPassed + timeSinceStart >= qSegments[0].modifiedTimeToComplete)
                {
                    qSegmentIndex = 1;
                    currentSegment = qSegments[qSegmentIndex];
                    timeSinceStart = qSegments[0].modifiedTimeToComplete;
                    timeSinceSegmentChange = 0;
                    travelRemoved = true;
                }
                else
                {
                    timeSinceStart = timeSinceStart + secondsPassed;
                    timeSinceSegmentChange = timeSinceStart;
                    times = 0;
                }
            }

            IdleNumber gold = new IdleNumber(EndGoldReward);
            gold.MultiplyBy(PlayerData.GoldBonusMultiplier());
            idleGold = gold.GetMultipliedBy(new IdleNumber(times));

            IdleNumber prestige = new IdleNumber(EndPrestigeReward);
            prestige.MultiplyBy(PlayerData.PrestigeBonusMultiplier());
            idlePrestige = prestige.GetMultipliedBy(new IdleNumber(times));

            IdleNumber xp = new IdleNumber(0);
            // XP for one loop is the sum over all legs.
            foreach(QuestSegment qs in qSegments) {
                xp.AddNumber(qs.xpReward);
            }

            // Past travel: park at the search leg, keep the current leg times, and rest unless
            // knocked out.
            if (qSegmentIndex != 0)
            {
                qSegmentIndex = 1;
                currentSegment = qSegments[qSegmentIndex];
                timeSinceStart = qSegments[0].modifiedTimeToComplete;
                timeSinceSegmentChange = 0;

                SetHero(true, false);
                if (!koed)
                {
                    camping = true;
                }
            }
            // Total XP is the per-loop XP times the credited loops.
            if (heroObject.AddXP(xp.GetMultipliedBy(new IdleNumber(times)), false))
            {
                SetHero(false, travelRemoved);
                return true;
            }
        }
        else if (!arenaQuest) {
            if (!travelRemoved && qSegmentIndex == 0) {
                if (secondsPassed + timeSinceStart >= qSegments[0].modifiedTimeToComplete)
                {
                    qSegmentIndex = 1;
                    currentSegment = qSegments[qSegmentIndex];
                    timeSinceStart = qSegments[0].modifiedTimeToComplete;
                    timeSinceSegmentChange = 0;
                    travelRemoved = true;
                } else {
                    timeSinceStart = timeSinceStart + secondsPassed;
                    timeSinceSegmentChange = timeSinceStart;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Advances the quest by sec scaled by the quest boost, the hero's self boost and any temple
    /// boost. The unboosted seconds feed dpsTimer unless noEnemyTime is set, and at most one damage
    /// roll happens per call.
    /// </summary>
    public void AddTime(float sec, bool noEnemyTime)
    {
        // A boss's damaging legs are frozen until StartBossFight.
        if (bossLevel > 0 && !bossFightStarted && currentSegment.dpsMax.IsGreaterThanOrEqualTo(1d))
        {
            return;
        }

        if (sec < 0)
        {
            return;
        }

        // For example, 1 s with a quest boost of 2 and a self boost of 1.5 advances 3 s before any
        // temple bonus.
        float newTime = sec * PlayerData.QuestBoostAmount * heroObject.SelfBoostMultiplier();
        if (TempleScript.abilityBoostTimeLeft > 0)
        {
            newTime *= 1 + TempleScript.boostBonus();
        }

        timeSinceStart += newTime;
        timeSinceSegmentChange += newTime;

        if (!noEnemyTime)
        {
            currentSegment.dpsTimer += sec;
        }

        // Overall progress never passes the quest total; the leg timer isn't capped, and Update
        // handles its overflow.
        if (timeSinceStart > totalTimeToComplete) {
            timeSinceStart = totalTimeToComplete;
        }

        if (currentSegment.dpsTimer >= 1)
        {
            currentSegment.dpsTimer -= 1;
            IdleNumber newDamage = new IdleNumber(0);
            // Low damage is tried first; high damage is rolled only if that roll misses.
            if (PlayerData.Rand.NextDouble() < currentSegment.minDamageChance) {
                newDamage = new IdleNumber(currentSegment.dpsMin);
            } else if (PlayerData.Rand.NextDouble() < currentSegment.maxDamageChance) {
                newDamage = new IdleNumber(currentSegment.dpsMax);
            }
            // The hero's damage reduction is subtracted first. Damage lands only when
            // SubtractNumber returns true and at least 1 remains, and the test cheat flag skips
            // it.
            if (!PlayerData.TEST_INVUL_CHEAT && newDamage.SubtractNumber(heroObject.DamageReduction()) && newDamage.IsGreaterThanOrEqualTo(new IdleNumber(1)))
            {
                heroObject.DamageHero(newDamage);
                HeroCheck(false);
            }
        }
    }

    /// <summary>
    /// Handles a hero below 1 health. In the arena it fails the challenge and destroys the card;
    /// otherwise it knocks the hero out, resets to level 1 at the search leg, and shows the death
    /// overlay and timer. loadedDead keeps the saved timer and skips saving.
    /// </summary>
    public void HeroCheck(bool loadedDead)
    {
        if (!heroObject.CurrentHealth().IsGreaterThanOrEqualTo(new IdleNumber(1)))
        {
            DisableStartFightButton();
            bossFightStarted = false;
            heroObject.UpdateSkillIcon();

            if (arenaQuest)
            {
                ArenaScript.timeSinceChallenge = 0f;
                heroObject.currentBaseHealth = new IdleNumber(1);
                heroObject.timeToTravel = qSegments[0].modifiedTimeToComplete;
                heroObject.timeTravelledHome = 0;
                heroObject.gameObject.transform.position = new Vector2(10000, 10000);
                heroObject.gameObject.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
                heroObject.setLocation("Travelling home...");
                PlayerData.NumberOfQuests--;
                transform.SetParent(null);
                TavernScript.SetQuestCount();
                PlayerData.SaveData();
                PlayerData.ShowBigText("Arena Challenge Failed!!");
                Destroy(gameObject);
                return;
            }

            koed = true;

            //quest stuff
            questLevel = 1;
            qSegmentIndex = 0;
            SetLevel(1);
            // Parked at the search leg now; the revive in Update then sets timeSinceStart to the
            // travel time.
            currentSegment = qSegments[1];
            qSegmentIndex = 1;
            timeSinceSegmentChange = 0;
            timeSinceStart = 0;
            if (!loadedDead)
            {
                timeToRevive = maxTimeToRevive;
            }
            
            Image deathImage = gameObject.transform.Find("HeroPrefab(Clone)").transform.Find("deathImage").transform.GetComponent<Image>();
            deathImage.color = new Color(1, 1, 1, 1);
            gameObject.transform.Find("HeroPrefab(Clone)").transform.GetComponent<Image>().color = new Color(100, 100, 100, 0.8f);

            heroTimerText = gameObject.transform.Find("HeroPrefab(Clone)").transform.Find("timerText").transform.GetComponent<Text>();

            UpdateDescription();
            UpdateSegmentImage();
            if (!loadedDead)
            {
                PlayerData.SaveData();
            }

            // Shown once per player.
            if (!PlayerData.deathTextShown)
            {
                MessageScript.ShowOKMessage("Uh oh!  One of your Heroes has fallen in battle.  Don't worry!  They will recover in a few seconds.\n\nYou can Lock your Quests to keep them from advancing too quickly!", -1);
                PlayerData.deathTextShown = true;
            }
        }
    }

    /// <summary>
    /// Opens a chest if one is waiting and no chest popup is open. Quality = Tier × 2 + questLevel
    /// / 25, capped at Tier × 2 + 20 below tier 8: tier 3 at level 60 gives 8, and at level 600 the
    /// cap of 26. The first value passed is (Tier − 1) × 2.
    /// </summary>
    public void ClickTreasure()
    {
        if (!hasTreasure || TreasureChestScript.POPUP_OPEN)
        {
            return;
        }
        hasTreasure = false;
        gameObject.transform.Find("treasureButton").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        // With an empty treasure list the chest is used up without opening anything.
        if (possibleTreasures.Count > 0)
        {
            TreasureChestScript.POPUP_OPEN = true;

            GameObject spawnedObj = (GameObject)Instantiate(Resources.Load("TreasureChestPopupPrefab"));

            int qualityLevel = Tier*2 + questLevel/25;
            if (Tier < 8 && qualityLevel > Tier*2 + 20) {
                qualityLevel = Tier*2 + 20;
            }
            
            spawnedObj.transform.GetComponent<TreasureChestScript>().SetLoot((Tier - 1)*2, qualityLevel, treasureEquipmentChance, possibleTreasures[PlayerData.Rand.Next(possibleTreasures.Count)], town2Quest);
            spawnedObj.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
        }
    }

    public string CurrentDescription()
    {
        return currentSegment.description;
    }


    /// <summary>
    /// Card objects and their scripts from both quest grids, rebuilt by SetQuestList.
    /// </summary>
    public static List<GameObject> QuestList;
    public static List<QuestScript> QuestScriptList;
    /// <summary>
    /// Collects every child of the two QuestList grids whose name contains QuestPrefab, first grid
    /// first, into both static lists. BuildRandomQuest's duplicate-name check reads
    /// QuestScriptList.
    /// </summary>
    public static void SetQuestList()
    {
        QuestScriptList = new List<QuestScript>();
        List<GameObject> list = new List<GameObject>();
        Transform parent = GameObject.Find("QuestList").transform.Find("Grid").transform;

        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name.Contains("QuestPrefab"))
            {
                list.Add(parent.GetChild(i).gameObject);
                QuestScriptList.Add(parent.GetChild(i).GetComponent<QuestScript>());
            }
        }
        parent = GameObject.Find("QuestList2").transform.Find("Grid").transform;

        for (int i = 0; i < parent.childCount; i++)
        {
            if (parent.GetChild(i).name.Contains("QuestPrefab"))
            {
                list.Add(parent.GetChild(i).gameObject);
                QuestScriptList.Add(parent.GetChild(i).GetComponent<QuestScript>());
            }
        }
        QuestList = list;
    }
}
