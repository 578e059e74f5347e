/*
 * Represents one hero in the guild: its base stats as IdleNumber values, its equipment, its timed
 * skill effects and its place on screen. Stat getters such as Strength() and MaxHealth() build
 * fresh values from base stats, equipment, global and building bonuses, any Monks in the guild
 * hall, the prestige multiplier and class perks. Each frame, Update() ticks the regeneration
 * timers, ages and removes effects, refreshes the effect icon and moves a travelling hero back
 * home. Levelling runs AddXP → ShowLevelUp (spawns a button and snapshots the old stats) →
 * LevelUp. Click() either forwards to that button, levels up at once, prompts for a dead hero or
 * opens the hero popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class HeroObject : MonoBehaviour {

	public static int HighHeroID = 1;

	public string Name;
	public string Class;
	public string SpriteName;
	/// <summary>
	/// Level, health and stats are mutable IdleNumber objects changed in place by
	/// AddNumber/MultiplyBy. Code that must keep a value copies it with new IdleNumber(...) first,
	/// as the old* snapshots and the health clamp do.
	/// </summary>
	public IdleNumber heroLevel;
	public IdleNumber maxBaseHealth;
	public IdleNumber currentBaseHealth;
	public IdleNumber baseStrength;
	public IdleNumber baseIntelligence;
	public IdleNumber baseSpeed;
	public string Rarity;
	private Animator animator;
	public SkillScript skill;
	public string weaponName, armourName;

	private Text effectText;
	/// <summary>
	/// Awake gives both slots an empty EquipmentObject, so the null checks in the stat getters only
	/// matter if a slot is later set to null.
	/// </summary>
	public EquipmentObject weapon, armour;
	public int currentQuestID;
	public int heroID;
	public IdleNumber HireGoldCost;
	public IdleNumber HireMinimumPrestige;
	public IdleNumber Experience;
	public int HireGemCost;
	/// <summary>
	/// Set by ShowLevelUp and cleared by LevelUp. AddXP checks it, so only one level-up button is
	/// spawned per pending level, however much XP keeps arriving.
	/// </summary>
	public bool waitingForLevelUp;
	public GameObject textAnimationPrefab;
	public GameObject levelUpButton;
	public Sprite heroImage;

	/// <summary>
	/// Always stored with a "Location: " prefix by setLocation. Update therefore tests it with
	/// Contains ("Tavern", "Travelling home") rather than equality.
	/// </summary>
	public string location;

	public int bedroomNumber;

	/// <summary>
	/// Static, so it is shared by every hero. Once Click opens a hero popup, clicks on every hero
	/// are ignored until something resets this flag.
	/// </summary>
	public static bool popupOpen = false;

	/// <summary>
	/// Durations in seconds: 21600 = 6 × 3600, and 600 = 10 × 60.
	/// </summary>
	public static float SIX_HOURS = 21600f, TEN_MINUTES = 600f, THREE_SECONDS = 3f;

	public string quote;

	/// <summary>
	/// A timed buff holding a skill id and level. Each amount method returns a value only for its
	/// own skill type and 0 otherwise. This lets the hero sum one method over the whole effects
	/// list to get that buff's total.
	/// </summary>
	public class effect{
		int skill;
		float timeLeft;
		HeroObject heroObject;
		float amountTowardTick;

		int skillLevel = 1;

		public effect(int skillID, float duration, HeroObject ho, int level){
			skill = skillID;
			timeLeft = duration;
			heroObject = ho;
			skillLevel = level;
		}

		/// <summary>
		/// Subtracts elapsed seconds and may go below zero. IsFinished treats any value ≤ 0 as
		/// expired.
		/// </summary>
		public void Update(float seconds){
			timeLeft -= seconds;
		}

		public int SkillType(){
			return skill;
		}

		public float TimeRemaining(){
			return timeLeft;
		}

		public bool IsFinished(){
			return timeLeft <= 0;
		}

		/// <summary>
		/// Heals one HP per skill level. Update sums this over all effects once per second.
		/// </summary>
		public float RegenAmount(){
			if (skill == SkillScript.SKILL_REGEN) {
				return skillLevel;
			}
			return 0;
		}

		/// <summary>
		/// Adds to a base multiplier of 1.0. For example, level 25 gives 0.25, so
		/// SelfBoostMultiplier becomes 1.25.
		/// </summary>
		public float BoostAmount(){
			if (skill == SkillScript.SKILL_RAGE) {
				return skillLevel/100f;
			}
			return 0;
		}

		/// <summary>
		/// The skill level is added directly to damage reduction through ExtraShields().
		/// </summary>
		public int ShieldAmount(){
			if (skill == SkillScript.SKILL_SHIELDS) {
				return skillLevel;
			}
			return 0;
		}

		/// <summary>
		/// Returns 1 below skill level 20 and 2 from level 20 up. GoldMod adds this to 1, so one
		/// treasure effect gives ×2 or ×3.
		/// </summary>
		public float GoldBonusModifier(){
			if (skill == SkillScript.SKILL_TREASURE) {
				if (skillLevel < 20) {
					return 1.0f;
				} else {
					return 2.0f;
				}
			}
			return 0;
		}

		public void Apply(){
		}

		public void Finish(){
		}
	}

	public GameObject currentQuest;

	public GameObject bedroomPanel;

	public float timeTravelledHome;
	public float timeToTravel;

	public Text buttonText;

	public int strengthLevelRate;
	public int speedLevelRate;
	public int witsLevelRate;
	public int healthLevelRate;

	public IdleNumber oldHealth;
	public IdleNumber oldLevel;
	public IdleNumber oldStrength;
	public IdleNumber oldSpeed;
	public IdleNumber oldWits;

	public List<effect> effects;

	private float timeToForestRegen = 1f;

	private float timeToCloakRegen = 1f;

	private float timeToRegenEffect = 1f;

	/// <summary>
	/// The Animator is looked up only on the first call and then cached.
	/// </summary>
	public void AnimatePop(){
		if(animator == null){
			animator = transform.GetComponent<Animator>();
		}
		animator.SetTrigger("Pop");
	}

	/// <summary>
	/// With n as the level, the result is 2·(n·n·10n + 10) = 20n³ + 20 below level 4. From level 4
	/// an extra ×n gives 20n⁴ + 20. Traced: level 1 → 40, level 2 → 180, level 3 → 560, level 4 →
	/// 2·(4·4·4·40 + 10) = 5140. The copy at the start keeps heroLevel itself unchanged.
	/// </summary>
	public IdleNumber TotalXPToNextLevel() {
		IdleNumber nextLevelXP = new IdleNumber(heroLevel);

        if (nextLevelXP.IsGreaterThanOrEqualTo(new IdleNumber(4))) {
    		nextLevelXP.MultiplyBy(heroLevel);
        }
		
		nextLevelXP.MultiplyBy(heroLevel);
		nextLevelXP.MultiplyBy(new IdleNumber(heroLevel).GetMultipliedBy(new IdleNumber(10)));
		nextLevelXP.AddNumber(10);
		nextLevelXP.MultiplyBy(new IdleNumber(2));

		return nextLevelXP;
	}
		
	/// <summary>
	/// Spawns floating text as a child of the hero and destroys it after 10 seconds. SetParent
	/// keeps the world transform, so the prefab's local position and scale are copied back
	/// afterwards. raycastTarget is off so the text never intercepts clicks on the hero.
	/// </summary>
	public void InitTextAnimation(string text, Color color){
		GameObject tempTextObject = (GameObject) Instantiate(textAnimationPrefab);
		RectTransform textRect = tempTextObject.GetComponent<RectTransform>();
		tempTextObject.transform.SetParent(this.gameObject.transform);

		textRect.transform.localPosition = textAnimationPrefab.transform.localPosition;
		textRect.transform.localScale = textAnimationPrefab.transform.localScale;
		
		tempTextObject.GetComponent<Text>().text = text;
		tempTextObject.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		tempTextObject.GetComponent<Text>().color = color;
		tempTextObject.GetComponent<Text>().raycastTarget = false;

		tempTextObject.GetComponent<Animator>().SetTrigger("AddText");

		Destroy(tempTextObject, 10);
	}

	/// <summary>
	/// Finds the child "effectImage/Text" on the first call. For rage, it sums BoostAmount over all
	/// effects and shows "x" plus the total; for shields, it shows "+" plus the summed shield
	/// amount. In both cases the time shown is the longest remaining time of any effect, of any
	/// type. Other skill ids leave the text unchanged.
	/// </summary>
	public void setEffectText(int skillNum) {
		if (effectText == null) {
			effectText = gameObject.transform.Find("effectImage").transform.Find("Text").transform.GetComponent<Text>();
		}
		if (skillNum == SkillScript.SKILL_RAGE) {  //rage - power boost
			float boost = 1.0f;
			float maxTimeRemaining = 0;
			foreach (effect e in this.effects) {
				boost += e.BoostAmount();
				if (e.TimeRemaining() > maxTimeRemaining) {
					maxTimeRemaining = e.TimeRemaining();
				}
			}
			// Truncates to one decimal rather than rounding. For example, 1.25 → 12 → 1.2, shown
			// as "x1.2".
			boost = ((int)(boost*10))/10.0f;
			effectText.text = "x" + boost + "\n" + QuestScript.FormatTime(maxTimeRemaining);
		} else if (skillNum == SkillScript.SKILL_SHIELDS) {  // shields
			float boost = 0.0f;
			float maxTimeRemaining = 0;
			foreach (effect e in this.effects) {
				boost += e.ShieldAmount();
				if (e.TimeRemaining() > maxTimeRemaining) {
					maxTimeRemaining = e.TimeRemaining();
				}
			}
			effectText.text = "+" + boost + "\n" + QuestScript.FormatTime(maxTimeRemaining);
		}
	}

	public void clearEffectText() {
		if (effectText == null) {
			effectText = gameObject.transform.Find("effectImage").transform.Find("Text").transform.GetComponent<Text>();
		}
		effectText.text = string.Empty;
	}

	/// <summary>
	/// Effects stack. Adding the same skill twice creates two entries whose amounts are summed by
	/// the getters.
	/// </summary>
	public void AddEffect(int skillID, float duration, int skillLevel){
		effects.Add(new effect(skillID, duration, this, skillLevel));
		effects[effects.Count - 1].Apply();
	}

	/// <summary>
	/// Picks the skill from substrings of Class, testing them in this order; the first match wins.
	/// Each branch instantiates the button, binds the skill to this hero and sets its icon. It then
	/// parents the button under SkillPanel/Panel with worldPositionStays false, so the button keeps
	/// its local layout. If no name matches, skill stays as it was, but UpdateSkillIcon still runs.
	/// </summary>
	public void AddSkillButton(){
		if (this.Class.Contains("Knight")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_SHIELDS, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\ShieldSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Dwarven Fighter")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_RAGE, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\RageSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Elven Shaman")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_REGEN, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\RegenSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Rogue")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_TREASURE, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\TreasureSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Mage")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_BOOST, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\LightningSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Red Champion")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_RAGE, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\RageSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Feline")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
			skillScript.SetSkill(SkillScript.SKILL_CAT, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\CatSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Ninja")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
            skillScript.SetSkill(SkillScript.SKILL_SMOKE, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\SmokeSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Warlock")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
            skillScript.SetSkill(SkillScript.SKILL_DRAIN, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\DrainSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} else if (this.Class.Contains("Wolf")) {
			GameObject skillButton = (GameObject) Instantiate(Resources.Load("SkillButtonPrefab"));
			SkillScript skillScript = skillButton.transform.GetComponent<SkillScript>();
			skillScript.skillButton = skillButton;
  			skillScript.SetSkill(SkillScript.SKILL_PACK, this);
			skillScript.skillButton.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\PackSkill");
			skillScript.skillButton.transform.SetParent(GameObject.Find("SkillPanel").transform.Find("Panel").transform, false);
			this.skill = skillScript;
		} 
		// May replace the icon just set, for example with the skull if the hero is below 1 HP.
		this.UpdateSkillIcon ();
	}

	/// <summary>
	/// Destroys only the button GameObject. The skill reference itself stays assigned.
	/// </summary>
	public void RemoveSkillButton(){
		if (this.skill != null && this.skill.skillButton != null) {
			Destroy (this.skill.skillButton);
		}
	}

	/// <summary>
	/// The floating text shows the requested amount even if clamping cuts it. For example, at 18/20
	/// HP, healing 5 shows "+5 HP" but health ends at 20.
	/// </summary>
	public void HealHero(IdleNumber amount){
        currentBaseHealth.AddNumber(amount);
		InitTextAnimation("+" + amount.StringVersionA() + " HP", Color.green);

        // Clamps to a fresh copy, so currentBaseHealth never shares an object with a value
        // returned by MaxHealth().
        if (currentBaseHealth.IsGreaterThanOrEqualTo(MaxHealth())) {
			currentBaseHealth = new IdleNumber(MaxHealth());
		}
		SetHealthBar();
	}

	/// <summary>
	/// While PlayerData.secondsOfShielding is positive, incoming damage is halved before use. The
	/// floating text shows the halved value. The method returns true on every path.
	/// </summary>
	public bool DamageHero(IdleNumber damage)
	{
		if (PlayerData.secondsOfShielding > 0)
		{
			damage = new IdleNumber(damage.GetDividedBy(2.0));
		}

        // If SubtractNumber returns false, health is set to 0 instead.
        if (!currentBaseHealth.SubtractNumber(damage)) {
            currentBaseHealth = new IdleNumber(0);
        } 

		InitTextAnimation("-" + damage.StringVersionA() + " HP", Color.red);

		SetHealthBar();
		
		return true;
	}

	/// <summary>
	/// The foreground keeps the background's height. Its width is the background width scaled by
	/// CurrentHealth().PercentageOf(MaxHealth()).
	/// </summary>
	public void SetHealthBar() {
		RectTransform healthRect = gameObject.transform.Find("healthForeground").transform as RectTransform;
		RectTransform healthBackRect = gameObject.transform.Find("healthBackground").transform as RectTransform;
        healthRect.sizeDelta = new Vector2(healthBackRect.sizeDelta.x * CurrentHealth().PercentageOf(MaxHealth()), healthBackRect.sizeDelta.y);
	}

	/// <summary>
	/// Returns true only when this call spawned the level-up button. XP keeps adding up while a
	/// level-up is pending, but LevelUp resets Experience to 0, so any surplus is lost.
	/// </summary>
	public bool AddXP(IdleNumber xp, bool showanimation){
        Experience.AddNumber(xp);

		if (showanimation) {
			InitTextAnimation("+" + xp.StringVersionC() + " XP", Color.cyan);
		}

        if (Experience.IsGreaterThanOrEqualTo(TotalXPToNextLevel()) && !waitingForLevelUp) {
			ShowLevelUp();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Copies the pre-level values into the old* fields before LevelUp mutates the originals in
	/// place. The spawned child is named "levelUpButtonPrefab(Clone)" by Unity, and Click looks it
	/// up by that name.
	/// </summary>
	public void ShowLevelUp() {
		SoundEffects.PlayLevelUp();
		waitingForLevelUp = true;

		oldLevel = new IdleNumber(heroLevel);
        oldHealth = new IdleNumber(maxBaseHealth);
        oldWits = new IdleNumber(baseIntelligence);
        oldStrength = new IdleNumber(baseStrength);
        oldSpeed = new IdleNumber(baseSpeed);

		GameObject levelUpButtonTemp = (GameObject) Instantiate(Resources.Load("levelUpButtonPrefab"));
		RectTransform levelRect = levelUpButtonTemp.GetComponent<RectTransform>();
		levelUpButtonTemp.transform.SetParent(this.gameObject.transform);

		levelRect.transform.localPosition = this.gameObject.transform.localPosition;
		levelRect.transform.localScale = this.gameObject.transform.localScale;

		levelUpButtonTemp.transform.GetComponent<levelUpButtonScript>().SetHeroObject(this.gameObject, this);

		levelUpButtonTemp.GetComponent<Animator>().SetTrigger("AnimateLevelUp");
	}

	/// <summary>
	/// Gains use the level before the increment. For example, at level 3 with healthLevelRate 5,
	/// max health rises by 15, then the hero reaches level 4. Current health is refilled to the
	/// full MaxHealth(), equipment included.
	/// </summary>
	public void LevelUp(){
		maxBaseHealth.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(healthLevelRate)));
		currentBaseHealth = new IdleNumber(MaxHealth());

		baseStrength.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(strengthLevelRate)));

		baseSpeed.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(speedLevelRate)));

		baseIntelligence.AddNumber(heroLevel.GetMultipliedBy(new IdleNumber(witsLevelRate)));

		Experience = new IdleNumber(0);
		heroLevel.AddNumber(new IdleNumber(1));

		SetHealthBar();

		gameObject.transform.Find("textHeroLevel").transform.GetComponent<Text>().text = heroLevel.StringVersionA();
		waitingForLevelUp = false;

	}

	/// <summary>
	/// Handles clicks in priority order: a pending level-up button is clicked for the hero; enough
	/// XP levels up immediately and opens the level-up popup; a dead hero on a quest triggers the
	/// "deadHero" gem prompt; anything else opens the hero popup. Only the last path sets
	/// popupOpen.
	/// </summary>
	public void Click() {							
		if (!popupOpen && !QuestHeroSelectorScript.QuestHeroSelectorPopupOpen) {
			SoundEffects.PlayOpenThing();
			if (this.gameObject.transform.Find("levelUpButtonPrefab(Clone)") != null){
				this.gameObject.transform.Find("levelUpButtonPrefab(Clone)").transform.GetComponent<levelUpButtonScript>().Click();
			}
			else if(Experience.IsGreaterThanOrEqualTo(TotalXPToNextLevel())) {
				oldLevel = new IdleNumber(heroLevel);
                oldHealth = new IdleNumber(maxBaseHealth);
                oldWits = new IdleNumber(baseIntelligence);
                oldStrength = new IdleNumber(baseStrength);
                oldSpeed = new IdleNumber(baseSpeed);

				LevelUp();

				GameObject levelUpPopup = (GameObject) Instantiate(Resources.Load("levelUpPopupPrefab"));
				levelUpPopup.transform.GetComponent<LevelUpScript>().SetHero(this);

				levelUpPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
			}
			
			else if (!IsAlive() && currentQuest != null)
			{
				this.gameObject.transform.GetComponent<GemScript>().ClickObjectButton("deadHero");
			}
			
			else
			{
				popupOpen = true;

				// Clears any earlier hero popup so at most one tagged popup remains after this
				// click.
				removePopups();

				GameObject heroPopup = (GameObject) Instantiate(Resources.Load("HeroPopupPrefab"));
				heroPopup.tag = "HeroPopup";

				heroPopup.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);

				// The popup is parented to MainGameCanvas and then placed at the world position of
				// the "heroPopupPanel" object.
				heroPopup.transform.position = GameObject.Find ("heroPopupPanel").transform.position;
				
				HeroPopupScript heroPopupScript = heroPopup.GetComponent<HeroPopupScript>();
				heroPopupScript.heroObject = this;

				heroPopupScript.SetData();
			}
		}
	}
	
	private void removePopups() {								
		// Destroy is deferred to the end of the frame, so the removed popups disappear in the same
		// frame the new one is created.
		GameObject[] removes = GameObject.FindGameObjectsWithTag("HeroPopup");
		for (int i = 0; i < removes.Length; i++) {
			Destroy(removes[i]);
		}
	}

	/// <summary>
	/// Sets default values for a new hero. A single shared PlayerData.Rand is created if none
	/// exists yet, seeded from a new Guid's hash.
	/// </summary>
	void Awake(){
	
		effects = new List<effect>();

		weaponName = string.Empty;
		armourName = string.Empty;

		weapon = new EquipmentObject();
		armour = new EquipmentObject();

		this.Name = "Ima Hero";

        heroLevel = new IdleNumber(1);
        maxBaseHealth = new IdleNumber(20);
        currentBaseHealth = new IdleNumber(20);

		Experience = new IdleNumber(0);

        if (PlayerData.Rand == null) {
            PlayerData.Rand = new System.Random(System.Guid.NewGuid().GetHashCode());
        }

        // Random.Next's upper bound is exclusive, so each base stat starts between 5 and 14
        // inclusive.
        baseIntelligence = new IdleNumber(PlayerData.Rand.Next(5, 15));
		baseSpeed = new IdleNumber(PlayerData.Rand.Next(5, 15));
		baseStrength = new IdleNumber(PlayerData.Rand.Next(5, 15));

		Rarity = "Common";

		weaponName = "Fists";
		armourName = "Shirt and Trousers";

		quote = @"""I have a lot to say..."; 

		HireGoldCost = new IdleNumber(100);
		HireMinimumPrestige = new IdleNumber(0);

		SpriteName = "KnightPortrait";
		heroImage = Resources.Load<Sprite>(@"HeroImages\" + SpriteName);


	}

	/// <summary>
	/// With no effects, clears the text and sets the icon's alpha to 0. Otherwise, the effect with
	/// the longest remaining time chooses the sprite, shown at alpha 0.7. Because the comparison is
	/// strict, ties keep the earlier effect. Skill types without a branch keep the previous sprite,
	/// but the text is still refreshed.
	/// </summary>
	public void SetEffectIcon() {
		if (effects.Count == 0) {
			clearEffectText();
			gameObject.transform.Find("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		} else {
			float maxTimeRemaining = 0;
			int newSkillId = 0;
			foreach (HeroObject.effect e in effects) {
				if (e.TimeRemaining() > maxTimeRemaining) {
					maxTimeRemaining = e.TimeRemaining();
					newSkillId = e.SkillType();
				}
			}
			if (newSkillId == SkillScript.SKILL_RAGE) {
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\RageSkill");
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, (float)0.7);
			} else if (newSkillId == SkillScript.SKILL_REGEN) {
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\RegenSkill");
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, (float)0.7);
			} else if (newSkillId == SkillScript.SKILL_SHIELDS) {
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().sprite = Resources.Load<Sprite>(@"Skills\ShieldSkill");
				gameObject.transform.Find("effectImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, (float)0.7);
			}
			setEffectText(newSkillId);
		}
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

		// Nothing here runs while SkillScript.skillGameActive is set. The regeneration timers
		// advance only while the hero is alive and below max health, so they pause at full health.
		if (!SkillScript.skillGameActive) {
			if (!CurrentHealth().IsGreaterThanOrEqualTo(MaxHealth()) && IsAlive()) {
				// Forest regeneration heals once per second outside the tavern while
				// ForestScript.abilityRegenLeft is positive.
				if (!location.Contains("Tavern") && ForestScript.abilityRegenLeft > 0) {
					timeToForestRegen -= Time.deltaTime;
					if (timeToForestRegen <= 0) {
						HealHero(new IdleNumber(ForestScript.regenBonus()));
						timeToForestRegen = 1;
					}
				}
				// The first cloak heal comes after 1 second, then every 2 seconds, for armour
				// level + 1 HP each time.
				if (armourName.Contains("Cloak of Regeneration")) {
					timeToCloakRegen -= Time.deltaTime;
					if (timeToCloakRegen <= 0) {
                        HealHero(new IdleNumber(armour.equipmentLevel + 1));
						timeToCloakRegen = 2;
					}
				}
				// This timer counts down everywhere but is only reset after a check outside the
				// tavern. A hero leaving the tavern therefore gets the effect heal on the first
				// frame there.
				timeToRegenEffect -= Time.deltaTime;
				if (!location.Contains("Tavern") && timeToRegenEffect <= 0) {
					float healAmount = 0; 
					for (int i = 0; i < effects.Count; i++) {
						if (effects[i].RegenAmount() > 0) {
							healAmount += effects[i].RegenAmount();					
						}
					}
					if (healAmount > 0) {
                        HealHero(new IdleNumber(healAmount));
					}
					timeToRegenEffect = 1;
				}
			}
			// After RemoveAt, the following element shifts into slot i, so i-- stops it from being
			// skipped.
			for (int i = 0; i < effects.Count; i++) {
				effects[i].Update(Time.deltaTime);
				if (effects[i].IsFinished()) {
					effects[i].Finish();
					effects.RemoveAt(i);
					i--;
					SetEffectIcon();
				}
			}
			// Refreshes the icon every frame so the countdown in the effect text stays current.
			if (effects.Count > 0) {
				SetEffectIcon();
			}
			// The button counts down the remaining travel time. On arrival, the hero is
			// re-parented under its bedroom panel with worldPositionStays false, the panel image
			// is made transparent and a banner announces the return.
			if (location.Contains("Travelling home")) {
				timeTravelledHome += Time.deltaTime;
				buttonText.text = QuestScript.FormatTime(timeToTravel - timeTravelledHome);
				if (timeTravelledHome >= timeToTravel) {
					setLocation("Guildhall");
					gameObject.transform.position = new Vector2(0, 0);
					bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0);
					gameObject.transform.SetParent(bedroomPanel.gameObject.transform, false);
					buttonText.text = "";
					PlayerData.ShowBigText(Name + " has returned!");
				}
			}
		}
	}

	/// <summary>
	/// Uses the same 1 HP threshold as IsAlive. A living hero shows the class skill's sprite, and a
	/// dead hero shows the skull.
	/// </summary>
	public void UpdateSkillIcon() {
		if (CurrentHealth().IsGreaterThanOrEqualTo(1) == true) {
			if(this.skill != null && this.skill.skillButton != null) {
				this.skill.skillButton.transform.GetComponent <Image>().sprite = SkillScript.SkillSprite (this.skill.skillID);
			}
		} else {
			if (this.skill != null && this.skill.skillButton != null) {
				this.skill.skillButton.transform.GetComponent <Image>().sprite = Resources.Load<Sprite>(@"SkullAndBones");
			}
		}
	}

	/// <summary>
	/// Only clears the hero's UI traces (button text, bedroom panel image and skill button); the
	/// hero object itself is not destroyed here.
	/// </summary>
	public void Fire(){
		buttonText.text = string.Empty;
		bedroomPanel.GetComponent<Image>().color = new Color(255, 255, 255, 0);
		RemoveSkillButton ();
	}

	public void setLocation(string _location){
		location = "Location: " + _location;
	}

	public bool IsAlive() {
        return CurrentHealth().IsGreaterThanOrEqualTo(new IdleNumber(1));
	}

	/// <summary>
	/// Returns a new value on each call. The Dwarven Fighter/Red Champion ×1.1 applies to base
	/// health only; equipment bonuses are added after and are not scaled. For example, base 100 at
	/// level 10 plus a +5 weapon gives 110 + 5 = 115.
	/// </summary>
	public IdleNumber MaxHealth() {
        IdleNumber healthReturn = new IdleNumber(maxBaseHealth);

		if(this.Class.Contains("Dwarven Fighter") || this.Class.Contains("Red Champion")) {
			if (this.heroLevel.IsGreaterThanOrEqualTo(10)){
				healthReturn.MultiplyBy(1.1f);
			}
		}

		if (weapon != null)
			healthReturn.AddNumber(weapon.healthBonus);

		if (armour != null)
			healthReturn.AddNumber(armour.healthBonus);

		return healthReturn;
	}
	
	public IdleNumber CurrentHealth() {
        return currentBaseHealth;
	}

	// Returns strength of hero, including bonus from level, weapon and armour
	public IdleNumber Strength() {
		IdleNumber strengthReturn = new IdleNumber (baseStrength.toDouble ());
		
		strengthReturn.AddNumber (PlayerData.GlobalStrengthBonus ());
		
		if (weapon != null)
			strengthReturn.AddNumber (weapon.strBonus);
		
		if (armour != null)
			strengthReturn.AddNumber (armour.strBonus);

		if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
			strengthReturn.AddNumber (PlayerData.statueScript1.boostPerTick);
		}
		if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
			strengthReturn.AddNumber (PlayerData.statueScript2.boostPerTick);
		}	

		if (MineScript.abilityStatsTimeLeft > 0) {
			strengthReturn.AddNumber(MineScript.statBonus());
		}

		// Matches Class exactly, unlike the Contains checks elsewhere. Every Monk adds 2 × its
		// level, plus ⌊level^1.75⌋ from level 10. For example, a level 16 Monk adds 32 + 128 =
		// 160.
		foreach (HeroObject heroObject in GuildHallScript.HeroList()){
			if (heroObject.Class == "Monk") {
                strengthReturn.AddNumber(heroObject.heroLevel);
                strengthReturn.AddNumber(heroObject.heroLevel);
                if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
                {
                    strengthReturn.AddNumber ((int)System.Math.Pow(heroObject.heroLevel.toDouble() ,1.75));
                }
            }
		}
		
		strengthReturn.MultiplyBy (PlayerData.PrestigeMultiplier ());

		if (this.Class.Contains("Dwarven Fighter") || this.Class.Contains("Red Champion")) {
			if (this.heroLevel.IsGreaterThanOrEqualTo(10)){
				strengthReturn.MultiplyBy(1.1f);
			}
		}

		return strengthReturn;
	}
	
	// Returns Intelligence of hero, including bonus from level, weapon and armour
	public IdleNumber Intelligence() {
		IdleNumber intelligenceReturn = new IdleNumber (baseIntelligence.toDouble ());
		
		intelligenceReturn.AddNumber (PlayerData.GlobalWitBonus ());
		
		if (weapon != null)
			intelligenceReturn.AddNumber (weapon.witBonus);
		
		if (armour != null)
			intelligenceReturn.AddNumber (armour.witBonus);

		if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
			intelligenceReturn.AddNumber (PlayerData.statueScript1.boostPerTick);
		}
		if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
			intelligenceReturn.AddNumber (PlayerData.statueScript2.boostPerTick);
		}	

		if (TempleScript.abilityStatsTimeLeft > 0) {
			intelligenceReturn.AddNumber(TempleScript.statBonus());
		}

		// Each Monk adds its level once, or 4 × its level from level 10.
		foreach (HeroObject heroObject in GuildHallScript.HeroList()) {
			if (heroObject.Class == "Monk") {
				intelligenceReturn.AddNumber(heroObject.heroLevel);

                if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
                {
					intelligenceReturn.AddNumber(heroObject.heroLevel);
					intelligenceReturn.AddNumber(heroObject.heroLevel);
					intelligenceReturn.AddNumber(heroObject.heroLevel);
                }
			}
		}
		
		intelligenceReturn.MultiplyBy (PlayerData.PrestigeMultiplier ());

		if (this.Class.Contains ("Mage") && this.heroLevel.IsGreaterThanOrEqualTo(10)) {
			intelligenceReturn.MultiplyBy(1.15f);
		}				
		
		return intelligenceReturn;
	}

// Returns Speed of hero, including bonus from level, weapon and armour
public IdleNumber Speed() {
	IdleNumber speedReturn = new IdleNumber (baseSpeed.toDouble ());

	speedReturn.AddNumber (PlayerData.GlobalSpeedBonus ());
	
	if (weapon != null)
		speedReturn.AddNumber (weapon.spdBonus);
	
	if (armour != null)
		speedReturn.AddNumber (armour.spdBonus);

	if (PlayerData.statueScript1.type == StatueScript.TYPE_STATS && !PlayerData.statueScript1.UnderConstruction) {
		speedReturn.AddNumber (PlayerData.statueScript1.boostPerTick);
	}
	if (PlayerData.statueScript2.type == StatueScript.TYPE_STATS && !PlayerData.statueScript2.UnderConstruction) {
		speedReturn.AddNumber (PlayerData.statueScript2.boostPerTick);
	}

	if (ForestScript.abilityStatsTimeLeft > 0) {
		speedReturn.AddNumber(ForestScript.statBonus());
	}

	foreach (HeroObject heroObject in GuildHallScript.HeroList()){
		if (heroObject.Class == "Monk") {
            speedReturn.AddNumber(heroObject.heroLevel);
            if (heroObject.heroLevel.IsGreaterThanOrEqualTo(10))
            {
                speedReturn.AddNumber(heroObject.heroLevel);
                speedReturn.AddNumber(heroObject.heroLevel);
                speedReturn.AddNumber(heroObject.heroLevel);
            }
        }
	}
	
	speedReturn.MultiplyBy (PlayerData.PrestigeMultiplier ());
	
	return speedReturn;
}

	/// <summary>
	/// Starts from the weapon's reduction, or 0 without a weapon. It then adds the armour's
	/// reduction, all shield effects and the mine armour bonus while that is active.
	/// </summary>
	public IdleNumber DamageReduction() {

		IdleNumber reductionReturn = new IdleNumber(0);

		if (weapon != null) {
			reductionReturn = new IdleNumber(weapon.damageReduction);
		}

		if (armour != null) {
			reductionReturn.AddNumber(armour.damageReduction);
        }

        reductionReturn.AddNumber(ExtraShields());

        if (MineScript.abilityArmourTimeLeft > 0) {
            reductionReturn.AddNumber(MineScript.armourBonus());
        }
        return reductionReturn;
    }

	/// <summary>
	/// Starts at 1 plus all rage boosts. Quicksilver Cloak adds (level + 1)/5, then scales by 1 +
	/// tier/10; for example, no effects, level 4 and tier 2 give (1 + 1) × 1.2 = 2.4. Ninja bonuses
	/// are added after that scaling, so the cloak does not multiply them.
	/// </summary>
	public float SelfBoostMultiplier() {
		float boostReturn = 1.0f;
		foreach (HeroObject.effect e in this.effects) {
			boostReturn += e.BoostAmount();
		}
		if (armourName.Contains("Quicksilver Cloak")) {
			boostReturn += ((armour.equipmentLevel + 1) / 5.0f);
			boostReturn *= 1+(armour.equipmentTier/10.0f);
		}
		if (Class.Contains("Ninja")) {
			if (heroLevel.IsGreaterThanOrEqualTo(10)) {
				boostReturn += 0.1f;
			}
			if (heroLevel.IsGreaterThanOrEqualTo(20)) {
				boostReturn += 0.1f;
			}
		}
		return boostReturn;
	}
		
	public int ExtraShields() {
		int shieldReturn = 0;
		foreach (HeroObject.effect e in this.effects) {
			shieldReturn += e.ShieldAmount();
		}
        return shieldReturn;
	}


	/// <summary>
	/// Starts at 1 and adds each effect's gold modifier. For example, one treasure effect at level
	/// 20 gives 3.
	/// </summary>
	public float GoldMod() {
		float goldReturn = 1;
		foreach (HeroObject.effect e in this.effects) {
			goldReturn += e.GoldBonusModifier();
		}
		return goldReturn;
	}

	/// <summary>
	/// Returns 0.1 only for an Elven Shaman at level 10 or above, and 0 for every other hero.
	/// </summary>
	public float GlobalSkillTimeReduction() {
		if (this.Class.Contains ("Elven Shaman") && this.heroLevel.IsGreaterThanOrEqualTo(10)) {
			return 0.1f;
		}
		return 0;
	}
		
}
