/*
 * Runs one floating node of the skill mini-game. SetData places the node, sets its speed,
 * lifetime, strength and owner, and picks its sprite. Update then moves it each frame until its
 * lifetime runs out, and hovering it with the pointer applies the skill's effect. SetData must run
 * before the node moves or is hovered, because Update and mouseEntered read the fields it sets.
 * The shared done flag stops both movement and later hovers, so each node applies its effect at
 * most once. After applying it, the node updates its record in SkillScript.skillRecords (gems
 * excluded), plays its animation and is destroyed a second later.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SkillGameObjectScript : MonoBehaviour,  IPointerEnterHandler {

    /// <summary>
    /// Becomes true when the node is hovered or its lifetime runs out. Update and mouseEntered do
    /// nothing after that, so a second hover during the one-second delayed destroy cannot apply the
    /// effect again.
    /// </summary>
    public bool done;

    /// <summary>
    /// Static sprites and prefab are shared by every node. Each one is loaded the first time a node
    /// needs it and reused after that.
    /// </summary>
    static GameObject skillButtonPrefab;
    static Sprite boostSprite, rageSprite, regenSprite, shieldSprite, treasureSprite, catSprite, smokeSprite, gemSprite, packSprite;
    /// <summary>
    /// Horizontal and vertical velocity in local-position units per second, applied by Update
    /// scaled by Time.deltaTime.
    /// </summary>
    public float hPixelsPerSecond;
    public float vPixelsPerSecond;
    public float sizePerSecond;
    public float alphaPerSecond;
    /// <summary>
    /// Counts down by Time.deltaTime in Update; at zero or below the node is destroyed without
    /// applying any effect.
    /// </summary>
    public float secondsLeft;
    /// <summary>
    /// One of the SkillScript skill constants, or 777 when SetData turns the node into a gem.
    /// </summary>
    public int sID;
    /// <summary>
    /// Base amount for every skill effect; the level-20 and perfect-click bonuses are built from
    /// it.
    /// </summary>
    public float skillStrength = 1f;
    /// <summary>
    /// Hero whose level and liveness gate several effects, and whose quest the cat skill speeds up.
    /// </summary>
    HeroObject skillOwner;
    public void SetData(Vector2 initialPosition, Vector2 initialSize, Color color, float secondsToLive,  float hPerSecond, float vPerSecond, float sPerSecond, float aPerSecond, int sid, float sStrength, HeroObject sOwner)
    {

        // The prefab is loaded only once, by the first SetData call of any node.
        if (skillButtonPrefab == null)
        {
            
            skillButtonPrefab = (GameObject)Resources.Load("skillGameButton");
        }

        hPixelsPerSecond = hPerSecond;
        vPixelsPerSecond = vPerSecond;
        secondsLeft = secondsToLive;
        sizePerSecond = sPerSecond;
        alphaPerSecond = aPerSecond;
        skillStrength = sStrength;
        skillOwner = sOwner;
        // The node is attached under the mini-game's backgroundColor child with worldPositionStays
        // false, so initialPosition and initialSize below are read in that parent's local space.
        // If skillGamePrefab is null, the node keeps its current parent.
        if (SkillScript.skillGamePrefab != null)
        {
            this.gameObject.transform.SetParent(SkillScript.skillGamePrefab.transform.Find("backgroundColor").transform, false);
        }
        this.gameObject.transform.localPosition = initialPosition;
        this.gameObject.transform.localScale = initialSize;
        this.gameObject.transform.GetComponent<Image>().color = color;

        // When free gems are available, each node has a 3% chance to become a gem in place of the
        // requested skill. For example, a roll of 0.02 gives a gem and a roll of 0.5 keeps sid.
        if (PlayerData.FreeInGameGemsAvailable() && PlayerData.Rand.NextDouble() < .03)



        {
            sID = 777;
        }
        else
        {
            sID = sid;
        }

        // Picks the sprite from sID and loads it only once per type; an sID that matches no branch
        // keeps the Image's existing sprite.
        if (sID == 777)
        {
            if (gemSprite == null)
            {
                gemSprite = Resources.Load < Sprite >("Gems");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = gemSprite;
        }
        else if (sID == SkillScript.SKILL_BOOST)
        {
            if (boostSprite == null)
            {
                boostSprite = Resources.Load<Sprite>("Skills/LightningSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = boostSprite;
        }
        else if (sID == SkillScript.SKILL_RAGE)
        {
            if (rageSprite == null)
            {
                rageSprite = Resources.Load<Sprite>("Skills/RageSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = rageSprite;
        }
        else if (sID == SkillScript.SKILL_REGEN)
        {
            if (regenSprite == null)
            {
                regenSprite = Resources.Load<Sprite>("Skills/RegenSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = regenSprite;
        }
        else if (sID == SkillScript.SKILL_SHIELDS)
        {
            if (shieldSprite == null)
            {
                shieldSprite = Resources.Load<Sprite>("Skills/ShieldSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = shieldSprite;
        }
        else if (sID == SkillScript.SKILL_TREASURE)
        {
            if (treasureSprite == null)
            {
                treasureSprite = Resources.Load<Sprite>("Skills/TreasureSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = treasureSprite;
        }
        else if (sID == SkillScript.SKILL_CAT)
        {
            if (catSprite == null)
            {
                catSprite = Resources.Load<Sprite>("Skills/CatSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = catSprite;
        }
        else if (sID == SkillScript.SKILL_PACK)
        {
            if (packSprite == null)
            {
                packSprite = Resources.Load<Sprite>("Skills/PackSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = packSprite;
        }
        else if (sID == SkillScript.SKILL_SMOKE)
        {
            if (smokeSprite == null)
            {
                smokeSprite = Resources.Load<Sprite>("Skills/SmokeSkill");
            }
            this.gameObject.transform.GetComponent<Image>().sprite = smokeSprite;
        }

    }

    void Start () {
	
	}
	
	void Update () {
	    if(done == false)
        {
            // Moves the node by velocity times frame time. For example, hPixelsPerSecond 120 over
            // a 0.016 s frame moves it 1.92 units right.
            this.gameObject.transform.localPosition = new Vector2(this.gameObject.transform.localPosition.x + hPixelsPerSecond*Time.deltaTime, this.gameObject.transform.localPosition.y + vPixelsPerSecond * Time.deltaTime);

            this.secondsLeft = this.secondsLeft - Time.deltaTime;
            if (this.secondsLeft <= 0)
            {
                done = true;
                
                // Destroyed at once, with no delay and no effect, because the node was never
                // hovered.
                Destroy(this.gameObject);
               
            }
        }
    }

    /// <summary>
    /// Fires when the pointer enters the node, so hovering alone triggers the skill; no click is
    /// needed.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        this.mouseEntered();
    }

    public void mouseEntered()
    {
        if (done == false)
        {
            // Set only when a non-gem node's rect lies within fixed local bounds at the moment of
            // the hover; it raises the strength of each skill effect below.
            bool perfectClick = false;
            RectTransform rt = this.gameObject.GetComponent<RectTransform>();

            // Gem nodes never count as a perfect click.
            if (sID != 777)
            {
                // All four tests must pass: x + width > -100, x < 135, y + height > -105 and y -
                // height < 70. For example, x = 0, y = 0 and size 50 give 50 > -100, 0 < 135, 50 >
                // -105 and -50 < 70, so the click is perfect and the child "Image" is shown.
                if (rt.localPosition.x + rt.sizeDelta.x > 100 - 200)
                {
                    if (rt.localPosition.x < 100 + 35)
                    {
                        if (rt.localPosition.y + rt.sizeDelta.y > 80 - 185)
                        {
                            if (rt.localPosition.y - rt.sizeDelta.y < 80 - 10)
                            {
                                perfectClick = true;
                                this.gameObject.transform.Find("Image").gameObject.SetActive(true);
                            }
                        }
                    }
                }
            }


            // The Clicked trigger fires for every hover, whether the node is a gem or a skill.
            this.gameObject.GetComponent<Animator>().SetTrigger("Clicked");

            if (sID == 777)
            {
                // The lifetime count is checked before it is increased below, so entering at 9
                // means this is the 10th gem. The same holds for the 30th, 70th, 300th and 1000th
                // gems, each of which flags a gem reward.
                if (PlayerData.gemsCollectedLifetime == 9)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 29)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 69)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 299)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }
                else if (PlayerData.gemsCollectedLifetime == 999)
                {
                    PlayerData.ShowBigText("Achievement Unlocked!!!");
                    AchievementsScript.AnimateExlam();
                    PlayerData.gemRewardReady = true;
                }

                PlayerData.Gems.AddNumber(1);
                PlayerData.gemsCollectedToday = PlayerData.gemsCollectedToday + 1;
                PlayerData.gemsCollectedLifetime++;
                // The daily message always shows the day's count over a fixed 10.
                PlayerData.ShowBigText("Daily Gems Collected: " + PlayerData.gemsCollectedToday + "/" + 10);
            }
            else if (sID == SkillScript.SKILL_BOOST)
            {
                // Each condition adds one more skillStrength to the base. For example, strength 2
                // with a hero at level 20 or above and a perfect click gives 6, applied as a
                // 45-second boost.
                float skillStrengthMod = skillStrength;

                if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20d))
                {
                    skillStrengthMod = skillStrengthMod + skillStrength;
                }

                if (perfectClick)
                {
                    skillStrengthMod = skillStrengthMod + skillStrength;
                }

                PlayerData.AddBoost(45f, skillStrengthMod);
            }
            else if(sID == SkillScript.SKILL_REGEN)
            {
                // Every living hero gets regen. (int)skillStrength*2 truncates before doubling, so
                // a strength of 2.7 becomes 2 and then 4.
                foreach (HeroObject h in GuildHallScript.HeroList())
                {

                    if(h.IsAlive() == true)
                    {
                        if(!perfectClick)
                        {
                            h.AddEffect(SkillScript.SKILL_REGEN, 30, (int)skillStrength);
                        }

                        if(perfectClick)
                        {
                            h.AddEffect(SkillScript.SKILL_REGEN, 30, (int)skillStrength*2);
                        }
                    }
                }
            }
            else if(sID == SkillScript.SKILL_RAGE)
            {
                // Up to three separate AddEffect calls of the same amount are made: one base, one
                // for level 20 or above, one for a perfect click. How repeated effects combine is
                // left to AddEffect; the icon is refreshed after all of them.
                if(skillOwner.IsAlive() == true)
                {
         
                    skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int)skillStrength);
                    if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20d))
                    {

                        skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int)skillStrength);
                    }
                    if (perfectClick)
                    {
                        skillOwner.AddEffect(SkillScript.SKILL_RAGE, 45, (int)skillStrength);
                       
                    }
                    skillOwner.SetEffectIcon();
                }
            }
            else if (sID == SkillScript.SKILL_TREASURE)
            {
                // Gold comes in up to three AddGold calls. For example, strength 10 at level 20 or
                // above with a perfect click gives 10 + 30 + 10 = 50, and each amount is truncated
                // to an int first.
                PlayerData.AddGold(new IdleNumber((int)this.skillStrength));
                if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20d))
                {
                    PlayerData.AddGold(new IdleNumber((int)(this.skillStrength*3f)));
                }
                if (perfectClick == true)
                {
                    PlayerData.AddGold(new IdleNumber((int)this.skillStrength));
                }

            }
            else if (sID == SkillScript.SKILL_SHIELDS)
            {
                // Every living hero gets shields. The level-20 bonus uses integer division after
                // the cast, so strength 5.9 gives 5 and then 2. Each hero's icon is refreshed
                // after its effects.
                foreach (HeroObject h in GuildHallScript.HeroList())
                {

                    if (h.IsAlive() == true)
                    {
                        h.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int)skillStrength);
                        if(skillOwner.heroLevel.IsGreaterThanOrEqualTo(20d))
                        {
                            h.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int)skillStrength/2);
                        }
                        if (perfectClick == true)
                        {
                            h.AddEffect(SkillScript.SKILL_SHIELDS, 30, (int)skillStrength);
                        }
                        h.SetEffectIcon();
                    }
                }
            }
            else if (sID == SkillScript.SKILL_CAT)
            {
                if (skillOwner.IsAlive() == true)
                {
                    // Nothing happens unless the owner is alive and has a current quest. The
                    // quest's time is then advanced up to three times by skillStrength.
                    if (skillOwner.currentQuest != null)
                    {
                        skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength, true);

                        if (skillOwner.heroLevel.IsGreaterThanOrEqualTo(20d))
                        {
                            skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength, true);
                        }
                        if (perfectClick == true)
                        {
                            skillOwner.currentQuest.transform.GetComponent<QuestScript>().AddTime(skillStrength, true);
                        }
                    }
                }
            }
            else if (sID == SkillScript.SKILL_PACK)
            {
                if (skillOwner.IsAlive() == true)
                {
                    // The auto-tap rate grows by skillStrength, and the timer is reset to 30
                    // seconds, not extended. For example, a rate of 1.5, strength 2 and a perfect
                    // click give 5.5.
                    PlayerData.AutoTapPerSecond = PlayerData.AutoTapPerSecond + skillStrength;
                    PlayerData.AutoTapTimeLeft = 30f;
                    if (perfectClick == true)
                    {
                        PlayerData.AutoTapPerSecond = PlayerData.AutoTapPerSecond + skillStrength;
                    }
                }
            }
            else if (sID == SkillScript.SKILL_SMOKE)
            {
                if (skillOwner.IsAlive() == true)
                {

                    // Draws up to Count random heroes, with repeats possible. The loop stops at
                    // the first hero that is alive, on a quest location and has a current quest,
                    // even if that quest then fails the checks below. So at most one quest
                    // advances per pass, and none if no draw qualifies.
                    for(int i = 0; i < GuildHallScript.HeroList().Count; i++)
                    {
                        int tmpInt = PlayerData.Rand.Next(GuildHallScript.HeroList().Count);
                     
                        if (GuildHallScript.HeroList()[tmpInt].IsAlive() == true && GuildHallScript.HeroList()[tmpInt].location.Contains("Quest") && GuildHallScript.HeroList()[tmpInt].currentQuest != null)
                        {
                            QuestScript tmpQuest = GuildHallScript.HeroList()[tmpInt].currentQuest.transform.GetComponent<QuestScript>();
                            // The quest must have its travel removed or be past segment 0, and it
                            // must not be a boss or arena quest.
                            if (tmpQuest.travelRemoved == true || tmpQuest.qSegmentIndex > 0)
                            {
                                if (tmpQuest.bossLevel < 1 && tmpQuest.arenaQuest == false)
                                {
                                    // Gold equals EndGoldReward × GoldBonusMultiplier ×
                                    // (int)(GoldMod × 0.25). For example, GoldMod 6 gives 1.5,
                                    // which truncates to 1, while a GoldMod below 4 truncates to
                                    // 0.
                                    IdleNumber gb = new IdleNumber(tmpQuest.EndGoldReward);
                                    gb.MultiplyBy(PlayerData.GoldBonusMultiplier());
                                    gb.MultiplyBy(new IdleNumber((int)(tmpQuest.heroObject.GoldMod() * .25f)));
                                    PlayerData.AddGold(gb);

                                    if (tmpQuest.EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                    {
                                        tmpQuest.ShowGoldAnimation();
                                    }

                                    // Advances the quest one level and refreshes its hero, then
                                    // checks for a new high level, marks it as camping, and
                                    // redraws its description and segment image.
                                    tmpQuest.questLevel = tmpQuest.questLevel + 1;
                                    tmpQuest.SetLevel(tmpQuest.questLevel);
                                    tmpQuest.SetHero(false, true);
                                    if (tmpQuest.addHighLevel(tmpQuest.questLevel))
                                    {
                                        tmpQuest.showQuestText("New High Level!!!", Color.cyan);
                                    }
                                    tmpQuest.camping = true;
                                    tmpQuest.UpdateDescription();
                                    tmpQuest.UpdateSegmentImage();
                                }
                             
                            }
                            // Setting i to Count ends the search after the first qualifying hero.
                            i = GuildHallScript.HeroList().Count;
                        }
                    }

                    // A perfect click runs the same single-quest pass a second time with new
                    // random draws, which can land on the same quest again.
                    if (perfectClick == true)
                    {
                        for (int i = 0; i < GuildHallScript.HeroList().Count; i++)
                        {
                            int tmpInt = PlayerData.Rand.Next(GuildHallScript.HeroList().Count);

                            if (GuildHallScript.HeroList()[tmpInt].IsAlive() == true && GuildHallScript.HeroList()[tmpInt].location.Contains("Quest") && GuildHallScript.HeroList()[tmpInt].currentQuest != null)
                            {
                                QuestScript tmpQuest = GuildHallScript.HeroList()[tmpInt].currentQuest.transform.GetComponent<QuestScript>();
                                if (tmpQuest.travelRemoved == true || tmpQuest.qSegmentIndex > 0)
                                {
                                    if (tmpQuest.bossLevel < 1 && tmpQuest.arenaQuest == false)
                                    {
                                        IdleNumber gb = new IdleNumber(tmpQuest.EndGoldReward);
                                        gb.MultiplyBy(PlayerData.GoldBonusMultiplier());
                                        gb.MultiplyBy(new IdleNumber((int)(tmpQuest.heroObject.GoldMod() * .25f)));
                                        PlayerData.AddGold(gb);

                                        if (tmpQuest.EndGoldReward.IsGreaterThanOrEqualTo(new IdleNumber(1)))
                                        {
                                            tmpQuest.ShowGoldAnimation();
                                        }

                                        tmpQuest.questLevel = tmpQuest.questLevel + 1;
                                        tmpQuest.SetLevel(tmpQuest.questLevel);
                                        tmpQuest.SetHero(false, true);
                                        if (tmpQuest.addHighLevel(tmpQuest.questLevel))
                                        {
                                            tmpQuest.showQuestText("New High Level!!!", Color.cyan);
                                        }
                                        tmpQuest.camping = true;
                                        tmpQuest.UpdateDescription();
                                        tmpQuest.UpdateSegmentImage();
                                    }

                                }
                                i = GuildHallScript.HeroList().Count;
                            }
                        }
                    }
                    
                }
            }
            if (sID != 777)
            {
                // Expects a record with a matching sgskillID for each non-gem sID. A perfect click
                // adds skillStrength to totalBenefit twice.
                SkillScript.skillRecords.Find(x => x.sgskillID == this.sID).nodesClicked++;
                SkillScript.skillRecords.Find(x => x.sgskillID == this.sID).totalBenefit += this.skillStrength;
                if(perfectClick == true)
                {
                    SkillScript.skillRecords.Find(x => x.sgskillID == this.sID).totalBenefit += this.skillStrength;
                }

            }
            SoundEffects.PlayChime();
            done = true;
            // The one-second delay keeps the node on screen after the Clicked trigger, and done
            // blocks any further hovers during that time.
            Destroy(this.gameObject,1f);
        }
    }
}
