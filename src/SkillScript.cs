/*
 * Runs the hero skills. Each SkillScript instance holds one skill ID, its owner hero and its
 * cooldown. ClickSkillButton either applies the effect at once, when
 * OptionsScript.SkillGameDisabled is set, or starts a timed tap mini-game. Running mini-games
 * share static state: one overlay object in skillGamePrefab, the list activeSkills of running
 * instances, and the per-run tallies in skillRecords. Each running instance's Update spawns
 * clickable nodes onto the overlay, and the last one to finish destroys the overlay and shows a
 * summary. Update also counts the cooldown down and restores the skill button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillScript : MonoBehaviour
{
    /// <summary>
    /// Instances whose mini-game is still running, in start order. The list is created lazily on
    /// the first click, and each entry is removed in Update when its time runs out. The last entry
    /// drives the shared countdown text.
    /// </summary>
    public static List<SkillScript> activeSkills;

    /// <summary>
    /// Shared overlay for all running mini-games. It is non-null exactly while a game is shown,
    /// which is what skillGameActive reports.
    /// </summary>
    public static GameObject skillGamePrefab = null;
    /// <summary>
    /// Gets one record per StartSkillGame call and is cleared only when a new overlay is created.
    /// Tallies from skills started while the same overlay is open therefore all land in one
    /// summary.
    /// </summary>
    public static List<skillGameRecord> skillRecords = new List<skillGameRecord>();
    /// <summary>
    /// Skill identifiers. The same values are passed as effect types to HeroObject.AddEffect and to
    /// each spawned node through SetData.
    /// </summary>
    public const int SKILL_RAGE = 1;
    public const int SKILL_REGEN = 2;
    public const int SKILL_SHIELDS = 3;
    public const int SKILL_TREASURE = 4;
    public const int SKILL_BOOST = 5;
    public const int SKILL_CAT = 6;
    public const int SKILL_SMOKE = 7;
    public const int SKILL_DRAIN = 8;
    public const int SKILL_PACK = 9;
    /// <summary>
    /// Extra nodes for the current spawn tick, recounted each tick from eligible Monk heroes.
    /// </summary>
    int addMonkNode;
    Text timeText;
    RectTransform skillGameRectTransform;
    HeroObject skillOwner;

    public int skillID = SKILL_RAGE;
    /// <summary>
    /// Seconds left before the skill can be used again. Update counts it down only while skillReady
    /// is false.
    /// </summary>
    public float timeToCooldown;
    /// <summary>
    /// Base cooldown chosen by SetSkill, then reduced on each use in ClickSkillButton.
    /// </summary>
    float maxCooldownTime = 300f;
    /// <summary>
    /// Seconds left in this instance's mini-game. Update does game work only while this is
    /// positive.
    /// </summary>
    float activeTimeLeft;
    /// <summary>
    /// Seconds between node spawns. It is rerolled after every node.
    /// </summary>
    float timePerAdd = 0.33f;
    float timeSinceGameAdd;

    public bool skillReady = true;

    public GameObject skillButton;
    Image buttonImage;

    public static bool skillGameActive
    {
        get
        {
            return skillGamePrefab != null;
        }
    }

    /// <summary>
    /// Maps a skill ID to its icon loaded from Resources. Any unknown ID falls back to the shield
    /// icon.
    /// </summary>
    public static Sprite SkillSprite(int id)
    {
        switch (id)
        {
            case SKILL_RAGE:
                return Resources.Load<Sprite>("Skills/RageSkill");
            case SKILL_REGEN:
                return Resources.Load<Sprite>("Skills/RegenSkill");
            case SKILL_SHIELDS:
                return Resources.Load<Sprite>("Skills/ShieldSkill");
            case SKILL_TREASURE:
                return Resources.Load<Sprite>("Skills/TreasureSkill");
            case SKILL_BOOST:
                return Resources.Load<Sprite>("Skills/LightningSkill");
            case SKILL_CAT:
                return Resources.Load<Sprite>("Skills/CatSkill");
            case SKILL_SMOKE:
                return Resources.Load<Sprite>("Skills/SmokeSkill");
            case SKILL_DRAIN:
                return Resources.Load<Sprite>("Skills/DrainSkill");
            case SKILL_PACK:
                return Resources.Load<Sprite>("Skills/PackSkill");
            default:
                return Resources.Load<Sprite>("Skills/ShieldSkill");
        }
    }

    /// <summary>
    /// Assigns the skill and owner and picks the base cooldown: 120 seconds for Drain and 300 for
    /// every other known ID. An unknown ID keeps whatever maxCooldownTime held before.
    /// timeToCooldown is zeroed but skillReady is left unchanged, so a skill that is already
    /// cooling becomes ready on the next Update.
    /// </summary>
    public void SetSkill(int ID, HeroObject owner)
    {
        skillID = ID;
        skillOwner = owner;

        if (skillID == SKILL_RAGE)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_REGEN)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_SHIELDS)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_BOOST)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_TREASURE)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_CAT)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_SMOKE)
        {
            maxCooldownTime = 300f;
        }
        else if (skillID == SKILL_DRAIN)
        {
            maxCooldownTime = 120f;
        }
        else if (skillID == SKILL_PACK)
        {
            maxCooldownTime = 300f;
        }

        timeToCooldown = 0f;
    }

    /// <summary>
    /// Uses the skill only if it is ready and its owner is alive. Every ID except Drain has two
    /// paths. With the mini-game enabled it sets a 15 second game, registers this instance in
    /// activeSkills and calls StartSkillGame. Otherwise the effect is applied immediately.
    /// Afterwards the cooldown starts unless noCooldown was set.
    /// </summary>
    public void ClickSkillButton()
    {
        // Set only by Drain when the owner is not questing, so a failed use leaves the skill
        // ready.
        bool noCooldown = false;
        if (skillReady && skillOwner.IsAlive())
        {
            if (skillID == SKILL_RAGE)
            {
                //skill game rage
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);
                }
                else
                {
                    // Example: a Strength of 1e10 gives 1e10^0.1 = 10, so (10 + 10 / 2) * 12 =
                    // 180. Owners at level 20 or above receive the effect twice.
                    int rgeAmt = (int)((10 + (Math.Pow(skillOwner.Strength().toDouble(), 0.1) / 2)) * 12);
                    skillOwner.AddEffect(SKILL_RAGE, 45f, rgeAmt);
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        skillOwner.AddEffect(SKILL_RAGE, 45f, rgeAmt);
                    }
                    skillOwner.SetEffectIcon();
                }
            }
            else if (skillID == SKILL_REGEN)
            {
                //skill game regen
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);

                    // Level 20 owners also zero the revive timer of every dead hero that has a
                    // quest, in both paths. Living heroes are left alone here.
                    foreach (HeroObject ho in GuildHallScript.HeroList())
                    {
                        if (ho.IsAlive())
                        {

                        }
                        else if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20) && ho.currentQuest != null)
                        {
                            ho.currentQuest.transform.gameObject.GetComponent<QuestScript>().timeToRevive = 0f;
                        }
                    }
                }
                else
                {
                    // The regen amount grows as the tenth root of Intelligence and is floored at
                    // 5. For example, Intelligence 1e6 gives about 3.98, which is cast to 3 and
                    // then raised to 5.
                    int rgnAmt = (int)Math.Pow(skillOwner.Intelligence().toDouble(), 0.1);
                    if (rgnAmt < 5)
                    {
                        rgnAmt = 5;
                    }
                    foreach (HeroObject ho in GuildHallScript.HeroList())
                    {
                        if (!ho.IsAlive())
                        {
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20) && ho.currentQuest != null)
                            {
                                ho.currentQuest.transform.gameObject.GetComponent<QuestScript>().timeToRevive = 0f;
                            }
                        }
                        else
                        {
                            ho.AddEffect(SKILL_REGEN, 30f, rgnAmt);
                        }
                    }
                }
            }
            else if (skillID == SKILL_SHIELDS)
            {
                //skill game shields
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);
                }
                else
                {
                    // Example: Strength 1e20 gives 10^1.5 ≈ 31.6, times 0.25 ≈ 7.9, cast to 7.
                    // Anything under 5 is raised to 5. Level 20 owners add a second effect at half
                    // strength with integer division, so 7 gives 3.
                    int shdAmt = (int)(Math.Pow(skillOwner.Strength().toDouble(), 0.075) * 0.25);
                    if (shdAmt < 5)
                    {
                        shdAmt = 5;
                    }
                    foreach (HeroObject ho in GuildHallScript.HeroList())
                    {
                        if (ho.IsAlive())
                        {
                            ho.AddEffect(SKILL_SHIELDS, 30f, shdAmt);
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                            {
                                ho.AddEffect(SKILL_SHIELDS, 30f, shdAmt / 2);
                            }

                            ho.SetEffectIcon();
                        }
                    }
                }
            }
            else if (skillID == SKILL_BOOST)
            {
                //skill game boost
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);

                    // At level 20 the mini-game path also grants an immediate 45 second boost of
                    // 1, on top of what the nodes give.
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        PlayerData.AddBoost(45f, 1f);
                    }

                    StartSkillGame(skillID);
                }
                else
                {
                    // Example: Intelligence 1e10 gives 0.1 + 10 / 4 = 2.6, doubled to 5.2 for
                    // level 20 owners, lasting 45 seconds.
                    float bstAmt = (float)(0.1f + Math.Pow(skillOwner.Intelligence().toDouble(), 0.1) / 4);
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        bstAmt = bstAmt * 2;
                    }
                    PlayerData.AddBoost(45f, bstAmt);
                }
            }
            else if (skillID == SKILL_TREASURE)
            {
                //skill game TREASURE
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);
                }
                else
                {
                    // Gold rises steeply with hero level. Level 10 gives 100, times 10 for level 5
                    // or more, then times 10 * 0.5 for level 10 or more, which is 5000, and times
                    // 12 is 60000. Level 20 owners receive the amount twice. The mini-game's
                    // per-node worth uses the same curve without the factor of 12.
                    double temp = (float)(skillOwner.heroLevel.toDouble() * skillOwner.heroLevel.toDouble());
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(5))
                    {
                        temp = temp * skillOwner.heroLevel.toDouble();
                    }
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(10))
                    {
                        temp = temp * skillOwner.heroLevel.toDouble() * 0.5;
                    }
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(15))
                    {
                        temp = temp * skillOwner.heroLevel.toDouble() * 0.5;
                    }

                    temp *= 12;

                    PlayerData.AddGold(new IdleNumber(temp));
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        PlayerData.AddGold(new IdleNumber(temp));
                    }
                }
            }
            else if (skillID == SKILL_CAT)
            {
                //skill game cat

                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);
                }
                else
                {
                    // Grants at least 20 seconds of quest time, more only when Speed^0.1 exceeds
                    // 20. It applies only if the owner has a quest, and twice at level 20.
                    float temp = Mathf.Max((float)Math.Pow(skillOwner.Speed().toDouble(), 0.1), 20);
                    if (skillOwner.currentQuest != null)
                    {
                        skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(temp, true);

                        if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                        {
                            skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(temp, true);
                        }
                    }
                }
            }
            else if (skillID == SKILL_SMOKE)
            {
                //skill game smoke

                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);
                }
                else
                {
                    // Runs ten rounds. Each round makes up to HeroList().Count random picks, with
                    // repeats possible, and stops at the first alive hero on a quest, whether or
                    // not that quest qualifies. The same quest can therefore be advanced more than
                    // once.
                    for (int k = 0; k < 10; k++)
                    {

                        for (int i = 0; i < GuildHallScript.HeroList().Count; i++)
                        {
                            int j = PlayerData.Rand.Next(GuildHallScript.HeroList().Count);
                            if (GuildHallScript.HeroList()[j].IsAlive() && GuildHallScript.HeroList()[j].location.Contains("Quest")
                                && GuildHallScript.HeroList()[j].currentQuest != null)
                            {
                                QuestScript qs = GuildHallScript.HeroList()[j].currentQuest.transform.GetComponent<QuestScript>();
                                // Only quests past travel or their first segment, and neither boss
                                // nor arena quests, are advanced.
                                if (qs.travelRemoved || qs.qSegmentIndex > 0)
                                {
                                    if (qs.bossLevel < 1 && !qs.arenaQuest)
                                    {
                                        // Grants the quest's end gold times the player's gold
                                        // bonus times a quarter of the hero's GoldMod, truncated
                                        // to an integer (a GoldMod of 10 gives 2). The quest then
                                        // moves up one level and is marked camping.
                                        IdleNumber tempIN = new IdleNumber(qs.EndGoldReward);
                                        tempIN.MultiplyBy(PlayerData.GoldBonusMultiplier());
                                        tempIN.MultiplyBy(new IdleNumber((int)(qs.heroObject.GoldMod() * 0.25f)));
                                        PlayerData.AddGold(tempIN);
                                        if (qs.EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                        {
                                            qs.ShowGoldAnimation();
                                        }
                                        qs.questLevel++;
                                        qs.SetLevel(qs.questLevel);
                                        qs.SetHero(false, true);
                                        if (qs.addHighLevel(qs.questLevel))
                                        {
                                            qs.showQuestText("New High Level!!!", Color.cyan);
                                        }
                                        qs.camping = true;
                                        qs.UpdateDescription();
                                        qs.UpdateSegmentImage();
                                    }
                                }
                                // Ends the inner search once a questing hero is found.
                                i = GuildHallScript.HeroList().Count;
                            }
                        }
                    }
                }
            }
            else if (skillID == SKILL_PACK)
            {
                //skill game pack
                if (!OptionsScript.SkillGameDisabled)
                {
                    activeTimeLeft = 15f;
                    if (activeSkills == null)
                    {
                        activeSkills = new List<SkillScript>();
                    }
                    activeSkills.Add(this);
                    StartSkillGame(skillID);

                }
                else
                {
                    // Adds to the existing auto-tap rate rather than replacing it, and resets the
                    // duration to 30 seconds.
                    float temp = 0.5f;
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                    {
                        temp = 0.75f;
                    }
                    PlayerData.AutoTapPerSecond += temp;
                    PlayerData.AutoTapTimeLeft = 30f;
                }
            }
            else if (skillID == SKILL_DRAIN)
            {
                //skill drain
                if (skillOwner.location.Contains("Quest") && skillOwner.currentQuest != null)
                {
                    // Owners at level 10 double both the time added and the healing.
                    float drainMod = 1f;
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(10))
                    {
                        drainMod = 2f;
                    }
                    QuestScript qs = skillOwner.currentQuest.transform.GetComponent<QuestScript>();
                    if (qs.travelRemoved || qs.qSegmentIndex > 0)
                    {


                        if (qs.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1))
                        {
                            // Adds 15 seconds, or 30 with drainMod 2, capped at the time left in
                            // the current segment. This happens only when the segment's dpsMax is
                            // at least 1.
                            qs.AddTime(Mathf.Min(15 * drainMod, qs.currentSegment.modifiedTimeToComplete - qs.timeSinceSegmentChange), true);
                        }
                    }
                    for (int i = 0; i < GuildHallScript.HeroList().Count; i++)
                    {
                        HeroObject tempHero = GuildHallScript.HeroList()[i];
                        if (tempHero.IsAlive())
                        {
                            // Heals every living hero by Tier^4 plus the quest level, scaled by
                            // drainMod. For example, Tier 2, quest level 5 and drainMod 2 give (16
                            // + 5) * 2 = 42. At level 20, other questing heroes get the same
                            // capped time advance on their own quests.
                            tempHero.HealHero(new IdleNumber((Mathf.Pow(qs.Tier, 4) + qs.questLevel) * drainMod));
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                            {
                                if (tempHero.location.Contains("Quest") && tempHero.currentQuest != null)
                                {
                                    QuestScript qs2 = tempHero.currentQuest.transform.GetComponent<QuestScript>();
                                    if (tempHero != skillOwner)
                                    {
                                        if (qs2.travelRemoved || qs2.qSegmentIndex > 0)
                                        {


                                            if (qs2.currentSegment.dpsMax.IsGreaterThanOrEqualTo(1))
                                            {
                                                qs2.AddTime(Mathf.Min(15 * drainMod, qs2.currentSegment.modifiedTimeToComplete - qs2.timeSinceSegmentChange), true);
                                            }
                                        }


                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    noCooldown = true;
                    MessageScript.ShowMessage("Your Warlock must be on a Quest to use this skill!", 2f);
                }
            }

            // The cooldown starts from the base time. A Recharge Staff scales it by max(0.33, 0.8
            // - equipmentLevel / 100); level 20 gives 300 * 0.6 = 180. It is then multiplied by (1
            // - reduction) for each hero, so reductions compound: two heroes at 0.1 turn 180 into
            // 145.8.
            if (!noCooldown)
            {
                skillReady = false;
                timeToCooldown = maxCooldownTime;

                if (skillOwner.weaponName.Contains("Recharge Staff"))
                {
                    timeToCooldown *= Mathf.Max(0.33f, 0.8f - skillOwner.weapon.equipmentLevel / 100f);
                }
                foreach (var h in GuildHallScript.HeroList())
                {
                    timeToCooldown *= 1f - h.GlobalSkillTimeReduction();
                }
            }
        }
    }

    /// <summary>
    /// Creates the shared overlay under MainGameCanvas only if none exists, resetting skillRecords
    /// at that point. It always appends a fresh record for this skill, so a skill started during a
    /// running game joins the same overlay.
    /// </summary>
    void StartSkillGame(int id)
    {
        if (skillGamePrefab == null)
        {
            skillGamePrefab = (GameObject)Instantiate(Resources.Load("skillGamePrefab"));
            skillGamePrefab.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            skillRecords = new List<skillGameRecord>();
        }

        // Counts and benefit start at zero. Update increments nodesPossible on the first record
        // with this ID.
        skillRecords.Add(new skillGameRecord { sgskillID = id, nodesClicked = 0, nodesPossible = 0, totalBenefit = 0 });

        SoundEffects.PlayChime();
    }

    /// <summary>
    /// Tally for one mini-game run, read back when the summary message is built.
    /// </summary>
    public class skillGameRecord
    {
        public int sgskillID;
        public int nodesPossible;
        public int nodesClicked;
        public float totalBenefit;
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Mini-game phase, which runs only while this instance's game time is positive.
        if (activeTimeLeft > 0)
        {
            activeTimeLeft -= Time.deltaTime;
            timeSinceGameAdd += Time.deltaTime;

            if (skillGameRectTransform == null)
            {
                skillGameRectTransform = skillGamePrefab.GetComponent<RectTransform>();
            }

            if (skillGamePrefab != null)
            {
                // Only the most recently started running skill writes the shared countdown text,
                // so with overlapping games the display follows the newest one.
                if (activeSkills.Count > 0 && this == activeSkills[activeSkills.Count - 1])
                {

                    if (timeText == null)
                    {
                        timeText = skillGamePrefab.transform.Find("textTime").transform.GetComponent<Text>();
                    }
                    timeText.text = QuestScript.FormatTime(activeTimeLeft);
                }

                // On each spawn tick, creates one node plus one for each level 20 Monk that passes
                // a 50% roll. For example, two such Monks give 1 to 3 nodes.
                if (timeSinceGameAdd >= timePerAdd)
                {
                    addMonkNode = 0;
                    foreach (HeroObject ho in GuildHallScript.HeroList())
                    {
                        if (ho.Class == "Monk" && ho.heroLevel.IsGreaterThanOrEqualTo(20) && PlayerData.Rand.NextDouble() < 0.5)
                        {
                            addMonkNode += 1;
                        }

                    }
                    int nodeAmount = 1 + addMonkNode;
                    for (int i = 0; i < nodeAmount; i++)
                    {


                        // Default side layout: x comes from the overlay width and is later
                        // multiplied by dir, and y is random in [-260, 260). sizeMod is in [0,
                        // 0.5) and enlarges each node's scale.
                        float tempX = skillGameRectTransform.sizeDelta.x;
                        float sizeMod = (float)(PlayerData.Rand.NextDouble() * 0.5);
                        bool tapStyle = false;
                        float createY = 0;
                        float dir = 1;

                        GameObject newGO = (GameObject)GameObject.Instantiate(Resources.Load("skillGameButton"));
                        float pointWorth = 1;
                        // Each skill sets the node's worth from the same stats as its immediate
                        // effect, and also sets its layout. Tap-style nodes start at y 285 with
                        // the x chosen here; the others use the side layout.
                        if (skillID == SKILL_REGEN)
                        {
                            pointWorth = (float)(Math.Pow(skillOwner.Intelligence().toDouble(), 0.1) / 10);
                            if (pointWorth < 1)
                            {
                                pointWorth = 1;
                            }
                            tapStyle = true;
                            // x lands in [width / 4, width / 4 + width / 3). For example, a width
                            // of 900 gives 225 to 524.
                            createY = -160 - PlayerData.Rand.Next(90);

                            tempX = PlayerData.Rand.Next((int)(skillGameRectTransform.sizeDelta.x / 3)) + skillGameRectTransform.sizeDelta.x / 4;
                        }
                        else if (skillID == SKILL_RAGE)
                        {
                            // Uses the same per-node figure as the immediate Rage amount, without
                            // its factor of 12.
                            pointWorth = (float)(10 + (Math.Pow(skillOwner.Strength().toDouble(), 0.1) / 2));
                        }
                        else if (skillID == SKILL_TREASURE)
                        {
                            pointWorth = (float)(skillOwner.heroLevel.toDouble() * skillOwner.heroLevel.toDouble());
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(5))
                            {
                                pointWorth = (float)(pointWorth * skillOwner.heroLevel.toDouble());
                            }
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(10))
                            {
                                pointWorth = (float)(pointWorth * skillOwner.heroLevel.toDouble() * 0.5);
                            }
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(15))
                            {
                                pointWorth = (float)(pointWorth * skillOwner.heroLevel.toDouble() * 0.5);
                            }

                            dir = -1;
                        }
                        else if (skillID == SKILL_SHIELDS)
                        {
                            // dir 0 zeroes the fifth SetData argument. x spans from -width / 2 to
                            // roughly +width / 2.
                            pointWorth = (float)(Math.Pow(skillOwner.Strength().toDouble(), 0.1) * 0.25);

                            if (pointWorth < 0.5f)
                            {
                                pointWorth = 0.5f;
                            }
                            tapStyle = true;
                            createY = -140 - PlayerData.Rand.Next(90);

                            dir = 0;
                            tempX = (skillGameRectTransform.sizeDelta.x * -0.5f) + (PlayerData.Rand.Next((int)(skillGameRectTransform.sizeDelta.x - (0.4f * sizeMod))));
                        }
                        else if (skillID == SKILL_CAT)
                        {
                            // Each node is worth at least 2.
                            pointWorth = Mathf.Max((float)(Math.Pow(skillOwner.Speed().toDouble(), 0.1) / 10), 2);
                            dir = -1;
                        }
                        else if (skillID == SKILL_PACK)
                        {
                            pointWorth = 0.5f;
                            if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20))
                            {
                                pointWorth = 0.75f;
                            }
                            dir = -1;
                        }
                        else if (skillID == SKILL_SMOKE)
                        {
                            pointWorth = 1;
                            dir = -1;
                        }
                        else if (skillID == SKILL_BOOST)
                        {
                            pointWorth = (float)(0.1f + (Math.Pow(skillOwner.Intelligence().toDouble(), 0.1) / 40));

                            tapStyle = true;
                            createY = -140 - PlayerData.Rand.Next(90);
                            dir = -1;
                            // x lands in roughly [-width / 2, 0), the left half of the overlay.
                            tempX = PlayerData.Rand.Next((int)(skillGameRectTransform.sizeDelta.x / 2 - (0.4f * sizeMod))) - skillGameRectTransform.sizeDelta.x / 2;
                        }
                        if (tapStyle == true)
                        {
                            newGO.transform.GetComponent<SkillGameObjectScript>().SetData(new Vector2(tempX, 285),
                                                                                          new Vector2(0.55f + sizeMod, 0.60f + sizeMod),
                                                                                          Color.white,
                                                                                          12, (-140 - PlayerData.Rand.Next(90)) * dir, createY, 0, 0, skillID, pointWorth, skillOwner);
                        }
                        else
                        {
                            // x is mirrored by dir, so dir -1 places side nodes at -width.
                            newGO.transform.GetComponent<SkillGameObjectScript>().SetData(new Vector2(tempX * dir, -260 + PlayerData.Rand.Next(260 * 2)),
                                                                                          new Vector2(0.55f + sizeMod, 0.60f + sizeMod),
                                                                                          Color.white,
                                                                                          12, (-140 - PlayerData.Rand.Next(90)) * dir, createY, 0, 0, skillID, pointWorth, skillOwner);
                        }
                        // Resets the timer and rerolls the spawn interval to between 0.2 and 1.45
                        // seconds. This runs inside the node loop, so each extra node rerolls it
                        // again.
                        timeSinceGameAdd = 0;
                        timePerAdd = (float)(PlayerData.Rand.NextDouble() * 1.25 + 0.2);
                        // Counts the node against the first record with this skill ID. If a run of
                        // the same skill was recorded earlier under this overlay, that older
                        // record gets the count.
                        skillRecords.Find(delegate (skillGameRecord x) { return x.sgskillID == skillID; }).nodesPossible++;
                    }
                }


            }
            // When this instance's game ends, the overlay is destroyed and a summary built only if
            // this is the only instance still listed. In either case the instance leaves
            // activeSkills.
            if (activeTimeLeft <= 0)
            {
                if (activeSkills.Count <= 1)
                {
                    Destroy(skillGamePrefab);
                    skillGamePrefab = null;
                    string message = "Skill Summary\n";
                    // One flag per skill type, so each type appears once, using its first record.
                    // Drain never runs a game and has no slot.
                    int[] doneID = new int[8] { 0, 0, 0, 0, 0, 0, 0, 0 };
                    foreach (skillGameRecord sgr in skillRecords)
                    {
                        if (sgr.sgskillID == SKILL_BOOST && doneID[0] == 0)
                        {
                            message += "\nBoost: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + "X Boost.";
                            doneID[0] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_RAGE && doneID[1] == 0)
                        {
                            // The Rage benefit is shown divided by 100, keeping three decimals.
                            // For example, 123.45 becomes 1234 / 1000 = 1.234.
                            message += "\nRage: " + sgr.nodesClicked + " Collected, +" + (int)(sgr.totalBenefit * 10) / 1000f + "X Self Boost.";
                            doneID[1] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_REGEN && doneID[2] == 0)
                        {
                            message += "\nRegeneration: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Health Regen Granted.";
                            doneID[2] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_TREASURE && doneID[3] == 0)
                        {
                            message += "\nTreasure: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Gold.";
                            doneID[3] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_SHIELDS && doneID[4] == 0)
                        {
                            message += "\nShields: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Armour.";
                            doneID[4] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_CAT && doneID[5] == 0)
                        {
                            message += "\nClaws: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Quest Seconds.";
                            doneID[5] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_SMOKE && doneID[6] == 0)
                        {
                            message += "\nSmoke: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Quests Skipped.";
                            doneID[6] = 1;
                        }
                        else if (sgr.sgskillID == SKILL_PACK && doneID[7] == 0)
                        {
                            message += "\nPack: " + sgr.nodesClicked + " Collected, +" + sgr.totalBenefit + " Taps/second.";
                            doneID[7] = 1;
                        }
                    }

                    SoundEffects.PlayChime();
                    MessageScript.ShowOKMessage(message, -1);
                }
                activeSkills.Remove(this);


            }
        }

        // Cooldown phase: grays the button, counts down and shows the remaining time. When it
        // finishes, it clears the text and restores full color.
        if (!skillReady)
        {
            // The image is fetched lazily, and the frame that fetches it skips tinting, so the
            // gray appears from the next frame.
            if (buttonImage == null)
            {
                buttonImage = skillButton.transform.GetComponent<Image>();
            }
            else
            {
                buttonImage.color = new Color(0.5f, 0.5f, 0.5f, 0.7f);
            }

            timeToCooldown = timeToCooldown - Time.deltaTime;

            // Once the countdown reaches zero the skill is ready again. The color restore likewise
            // needs buttonImage to be cached already.
            if (timeToCooldown <= 0)
            {
                skillButton.transform.Find("Text").transform.GetComponent<Text>().text = System.String.Empty;
                skillReady = true;

                if(buttonImage == null)
                {
                    buttonImage = skillButton.transform.GetComponent<Image>();
                }
                else
                {
                    buttonImage.color = new Color(1, 1, 1, 1);

                }

            }
            else if (skillButton != null)
            {
                skillButton.transform.Find("Text").transform.GetComponent<Text>().text = QuestScript.FormatTimeB(timeToCooldown);
            }
        }

    }
}
