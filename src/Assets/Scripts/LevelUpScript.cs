/*
 * Drives a level-up popup for one hero. SetHero must be called first: it stores the hero and fills
 * the panel with the hero's name, previous level and pre-level stats, plus four "+gain" labels.
 * Every figure shown is scaled by the prestige multiplier. The first Tap plays the pop effects,
 * animates the gain labels and switches the texts to the new stats. A later Tap destroys the
 * panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpScript : MonoBehaviour {

    /// <summary>
    /// Gates Tap: false until the first tap reveals the new stats, after which any tap destroys the
    /// panel.
    /// </summary>
    private bool tapped = false;
    /// <summary>
    /// Set only by SetHero and dereferenced in Tap, so SetHero must run before any tap.
    /// </summary>
    private HeroObject heroObject;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetHero(HeroObject ho) {
        heroObject = ho;
        transform.Find("textName").transform.GetComponent<Text>().text = ho.Name;
        // heroLevel already holds the new level, so one less is shown until Tap. For example,
        // heroLevel 5 shows "LVL 4", then "LVL 5" after the tap.
        transform.Find("textLevel").transform.GetComponent<Text>().text = "LVL " + (ho.heroLevel.toDouble() - 1);

        // Old stats are scaled by the same multiplier that Tap applies to the new stats, so before
        // and after values are comparable.
        transform.Find("textStrength").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * ho.oldStrength.toDouble()).StringVersionA();
        transform.Find("textWits").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * ho.oldWits.toDouble()).StringVersionA();
        transform.Find("textSpeed").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * ho.oldSpeed.toDouble()).StringVersionA();
        transform.Find("textHealth").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * ho.oldHealth.toDouble()).StringVersionA();

        transform.Find("HeroImage").transform.GetComponent<Image>().sprite = ho.heroImage;

        // The gain is the multiplier times (new minus old). With multiplier 2, base 15 and old 10,
        // this gives "+" and the formatted 10. Here "Image" holds strength, "(1)" speed, "(2)"
        // intelligence and "(3)" health, which differs from the order of the text fields.
        transform.Find("Image").transform.Find("AnimatedText").transform.GetComponent<Text>().text = "+" + new IdleNumber(PlayerData.PrestigeMultiplier() * (ho.baseStrength.toDouble() - ho.oldStrength.toDouble())).StringVersionA();
        transform.Find("Image (1)").transform.Find("AnimatedText").transform.GetComponent<Text>().text = "+" + new IdleNumber(PlayerData.PrestigeMultiplier() * (ho.baseSpeed.toDouble() - ho.oldSpeed.toDouble())).StringVersionA();
        transform.Find("Image (2)").transform.Find("AnimatedText").transform.GetComponent<Text>().text = "+" + new IdleNumber(PlayerData.PrestigeMultiplier() * (ho.baseIntelligence.toDouble() - ho.oldWits.toDouble())).StringVersionA();
        transform.Find("Image (3)").transform.Find("AnimatedText").transform.GetComponent<Text>().text = "+" + new IdleNumber(PlayerData.PrestigeMultiplier() * (ho.maxBaseHealth.toDouble() - ho.oldHealth.toDouble())).StringVersionA();

    }

    public void Tap()
    {
        // Do oneeeeee time.
        if (tapped == false)
        {
            heroObject.AnimatePop();
            SoundEffects.PlayJingle();
            transform.GetComponent<Animator>().SetTrigger("Pop");
            tapped = true;

            Transform child1 = transform.Find("Image").transform.Find("AnimatedText").transform;
            Transform child2 = transform.Find("Image (1)").transform.Find("AnimatedText").transform;
            Transform child3= transform.Find("Image (2)").transform.Find("AnimatedText").transform;
            Transform child4 = transform.Find("Image (3)").transform.Find("AnimatedText").transform;

            // The labels are activated before their triggers fire so their Animators can play
            // "AddText".
            child1.gameObject.SetActive(true);
            child2.gameObject.SetActive(true);
            child3.gameObject.SetActive(true);
            child4.gameObject.SetActive(true);

            child1.GetComponent<Animator>().SetTrigger("AddText");
            child2.GetComponent<Animator>().SetTrigger("AddText");
            child3.GetComponent<Animator>().SetTrigger("AddText");
            child4.GetComponent<Animator>().SetTrigger("AddText");

            // The labels are gone after 4 seconds, so SetHero's Find calls for them would then
            // fail on this panel.
            Destroy(child1.gameObject,4f);
            Destroy(child2.gameObject, 4f);
            Destroy(child3.gameObject, 4f);
            Destroy(child4.gameObject, 4f);

            // The stat texts switch from the old values to the multiplied new values.
            transform.Find("textStrength").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * heroObject.baseStrength.toDouble()).StringVersionA();
            transform.Find("textWits").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * heroObject.baseIntelligence.toDouble()).StringVersionA();
            transform.Find("textSpeed").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * heroObject.baseSpeed.toDouble()).StringVersionA();
            transform.Find("textHealth").transform.GetComponent<Text>().text = new IdleNumber(PlayerData.PrestigeMultiplier() * heroObject.maxBaseHealth.toDouble()).StringVersionA();
            transform.Find("textLevel").transform.GetComponent<Text>().text = "LVL " + heroObject.heroLevel.StringVersionA();

            // Returns so the first tap does not also reach the Destroy below.
            return;
        }
        Destroy(gameObject);
        // Clean Up.
    }

}
