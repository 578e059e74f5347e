/*
 * Runs the gem-spending and rewarded-ad popups. ClickObjectButton runs on the button's own
 * GemScript. It records a source key and a gem price, then spawns a GemUsePrefab popup and copies
 * the key, price and construction index into the popup's GemScript. The popup's ClickUseGems pays
 * gems for the full effect, while ShowAd and HandleShowResult play a rewarded video and apply the
 * effect for the same key. Static fields (PopupOpen, the ad countdown, deadHero, the cached ad
 * image) are shared by every instance, which is how the button object and the popup copy see the
 * same hero and timer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GemScript : MonoBehaviour {

    public static bool PopupOpen;
    public static bool GoldBoostPurchased, PrestigeBoostPurchased, StarterPackPurchased, IdleBoostPurchased;
    /// <summary>
    /// Ad cooldown in seconds. AdReady needs it at or below zero, UpdateAdTimer counts it down, and
    /// ShowAd resets it to secondsPerAd (70) after each video, so the first ad can come 5 seconds
    /// after the countdown starts.
    /// </summary>
    public static float timeToNextAd = 5;
    private static float secondsPerAd = 70;
    /// <summary>
    /// Key such as "HeroRefresh" or "Construction" that selects the price, the popup text and the
    /// effect in every method here; it stays empty until ClickObjectButton sets it.
    /// </summary>
    private string sourceName = string.Empty;
    /// <summary>
    /// Price for the current action. The popup copy gets it from the button object, and
    /// ClickUseGems both checks and deducts it.
    /// </summary>
    private int gemsNeeded;

    // Index of construction being accelerated
    public int constructionIndex = -1;

    //Heroes
    public static HeroObject deadHero;

    /// <summary>
    /// Set when ShowAdAnimation makes the ad icon opaque and cleared when ShowAd hides it again.
    /// </summary>
    public static bool ShowingAdAnimation;
    /// <summary>
    /// Cached "AdImage" Image under "GemsPanel", looked up lazily by ShowAdAnimation or ShowAd and
    /// reused afterwards.
    /// </summary>
    private static Image AdAnimation;

    public static bool AdReady() {
        // Both conditions must hold: the local cooldown has run out and the ad service reports
        // ready. ShowAd separately checks the "rewardedVideo" placement.
        return (timeToNextAd <= 0 && Advertisement.IsReady());
    }

    public static void UpdateAdTimer() {
        // The countdown moves only while something calls this each frame; it has no floor and
        // keeps going negative.
        timeToNextAd -= Time.deltaTime;
    }

    public static void ShowAdAnimation() {

        ShowingAdAnimation = true;

        if (AdAnimation == null) {
            AdAnimation = GameObject.Find("GemsPanel").transform.Find("AdImage").transform.GetComponent<Image>();
        }

        AdAnimation.color = new Color(1, 1, 1, 1);
    }

    //Button pressed to use gems
    public void ClickUseGems()
    {
        // The balance is checked before any effect, so the effect and the deduction below only
        // happen together.
        if (PlayerData.Gems.IsGreaterThanOrEqualTo(gemsNeeded))
        {

            // ClickObjectButton sets no price for "GemsPanel", so this popup carries the source
            // object's gemsNeeded, which is 0 unless an earlier click set it. This branch plays an
            // ad and closes without charging.
            if (sourceName == "GemsPanel") {
                ShowAd();
                ClickNo();
                return;
            }

            // Instantly get new tavern heroes or quests
            if (sourceName == "HeroRefresh")
                TavernScript.secondsToHeroUpdate = 0.5f;
            else if (sourceName == "HeroRefresh2")
                TavernScript.secondsToHeroUpdate2 = 0.5f;
            else if (sourceName == "QuestRefresh")
                TavernScript.secondsToQuestUpdate = 0.5f;
            else if (sourceName == "QuestRefresh2")
                TavernScript.secondsToQuestUpdate2 = 0.5f;

            // Instantly finish construction
            else if (sourceName == "Construction")
                PlayerData.builderTimes[constructionIndex] = 0.5f;

            // Reduce revive time by 2 minutes
            else if (sourceName == "deadHero") {
                Debug.Log(deadHero.name);
                // Uses the static deadHero captured when the popup was opened and subtracts 120
                // seconds with no lower bound, unlike the clamped ad reductions.
                deadHero.currentQuest.transform.GetComponent<QuestScript>().timeToRevive -= 120;
            }

            // Arena retry training
            else if (sourceName == "arena") {
                // Sets elapsed time equal to the challenge period and then calls ClickPanel on the
                // arena.
                ArenaScript.timeSinceChallenge = ArenaScript.timePerChallenge;
                ArenaScript.ClickPanel();
            }
            // Dojo retry training
            else if (sourceName == "Dojo")
                DojoScript.timeTrained = 3595;

            // Complete upgrade
            else if (sourceName == "blacksmithItem")
                BlacksmithScript.secondsToFinishUpgrade = 1;

            // Complete new market items
            else if (sourceName == "MarketItems")
                MarketScript.secondsToNewItems = 1;

            //Pay for transaction
            PlayerData.Gems.SubtractNumber(new IdleNumber(gemsNeeded));
            // The deduction runs after whichever branch matched, and also when no branch matched.
            // Only "GemsPanel" returns before paying.
            ClickNo();
        }
        else
        {
            //not enough gems... go get gems!
            ClickNo();
            // Closes this popup first and then opens the gem store in its place.
            ClickGetGems();
            MessageScript.ShowMessage("You don't have enough gems!", 1);
        }
    }

    public void ClickNo() {
        PopupOpen = false;
        // Destroys the GameObject this script sits on; for the popup copy that is the popup
        // itself.
        Destroy(gameObject);
    }

    private void RemoveAdButton() {
    }

    private void ShowAd() {

        // If the placement is not ready, nothing is charged or reset and the popup stays open.
        if (Advertisement.IsReady("rewardedVideo")) {
            // Stays true until HandleShowResult clears it, whatever the video's result.
            PlayerData.gettingGems = true;
            ShowOptions options = new ShowOptions();
            // The result arrives later through HandleShowResult on this same instance, which reads
            // this instance's sourceName to pick the reward.
            options.resultCallback = HandleShowResult;

            Advertisement.Show("rewardedVideo", options);
            // Restarts the 70-second cooldown as soon as a video starts, not when it finishes.
            timeToNextAd = secondsPerAd;

            if (AdAnimation == null) {
                AdAnimation = GameObject.Find("GemsPanel").transform.Find("AdImage").transform.GetComponent<Image>();
            }

            // Alpha 0 hides the ad icon that ShowAdAnimation made visible.
            AdAnimation.color = new Color(1, 1, 1, 0);
            ShowingAdAnimation = false;

            ClickNo();
        }
        else {
            MessageScript.ShowMessage("Your ad is not yet ready.  Please try again in a moment.", 3);
        }
    }

    public void ClickAd() {
        ShowAd();
    }

    public void ClickGetGems() {
        GameObject newImage = (GameObject)Instantiate(Resources.Load("GemStorePrefab"));
        newImage.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
    }

    void HandleShowResult(ShowResult result) {
        // Cleared first so that skipped and failed videos also end the ad state.
        PlayerData.gettingGems = false;

        switch (result) {
            case ShowResult.Finished:

                // Instantly get new tavern heroes or quests
                if (sourceName == "HeroRefresh")
                    TavernScript.secondsToHeroUpdate = 0.5f;
                else if (sourceName == "HeroRefresh2")
                    TavernScript.secondsToHeroUpdate2 = 0.5f;
                else if (sourceName == "QuestRefresh")
                    TavernScript.secondsToQuestUpdate = 0.5f;
                else if (sourceName == "QuestRefresh2")
                    TavernScript.secondsToQuestUpdate2 = 0.5f;

                // Reduce revive time by 2 minutes
                else if (sourceName == "deadHero")
                    deadHero.currentQuest.transform.GetComponent<QuestScript>().timeToRevive -= 120;

                // Reduce construction time by 30 minutes
                else if (sourceName == "Construction") {
                    // The ad cuts 1800 seconds (30 minutes) and clamps at 1. For example, 2500
                    // becomes 700, while 1000 would become -800 and is raised to 1.
                    PlayerData.builderTimes[constructionIndex] -= 1800;
                    if (PlayerData.builderTimes[constructionIndex] < 1)
                        PlayerData.builderTimes[constructionIndex] = 1;
                }

                else if (sourceName == "StoreAd" || sourceName == "GemsPanel") {
                    // The reward value only feeds the log and the OK message, which is tagged with
                    // PopupOkScript.GemPopupID.
                    int reward = 5;
                    Debug.Log("Thank you!  Reward: " + reward + " Gems!");
                    MessageScript.ShowOKMessage("Thank you!  Reward: +" + reward + " Gems.", PopupOkScript.GemPopupID);
                }

                else if (sourceName == "IdleAd") {
                    // Adding each stored idle amount twice doubles the claim. For example,
                    // idleGold 300 gives +600 gold, which matches the GetMultipliedBy(2) total in
                    // the message.
                    PlayerData.AddGold(PlayerData.idleGold);
                    PlayerData.AddPrestige(PlayerData.idlePrestige);
                    PlayerData.AddGold(PlayerData.idleGold);
                    PlayerData.AddPrestige(PlayerData.idlePrestige);

                    MessageScript.ShowOKMessage("Thank you!\n2x Idle Resources!\nTotal: +" + PlayerData.idleGold.GetMultipliedBy(2).StringVersionC() + " GP, +" + PlayerData.idlePrestige.GetMultipliedBy(2).StringVersionC() + " Prestige", -1);

                    //Clear funds
                    PlayerData.idleGold = new IdleNumber(0);
                    // The reset comes after the message so that the text still shows the unreset
                    // amounts.
                    PlayerData.idlePrestige = new IdleNumber(0);

                    //Close popup
                    PlayerData.IdlePopupOpen = false;
                }

                // Reduce upgrade time by 30 minutes
                else if (sourceName == "blacksmithItem") {
                    // Same 30-minute cut with a floor of 1 second as construction. For example,
                    // 1200 becomes -600 and is raised to 1.
                    BlacksmithScript.secondsToFinishUpgrade -= 1800;
                    if (BlacksmithScript.secondsToFinishUpgrade < 1)
                        BlacksmithScript.secondsToFinishUpgrade = 1;
                }

                // Complete new market items
                else if (sourceName == "MarketItems")
                    MarketScript.secondsToNewItems = 1;

                // Only a finished video saves; skipped and failed results change nothing.
                PlayerData.SaveData();
                break;

            case ShowResult.Skipped:
                // No reward on a skip. The user sees a retry message.
                Debug.Log("It looks like the video didn't finish playing.  Please try again!");
                MessageScript.ShowMessage("It looks like the video didn't finish playing.  Please try again!", 3);
                break;
            case ShowResult.Failed:
                // Logged as an error, and no reward is given.
                Debug.LogError("Uh oh!  The video failed to be shown.  Please try again, later!");
                MessageScript.ShowMessage("Uh oh!  The video failed to be shown.  Please try again, later!", 3);
                break;
        }
    }

    public void ClickObjectButton(string sourceObject) {

        // Any open popup, as reported by PlayerData, makes the click do nothing.
        if (!PlayerData.PopupIsOpen()) {

            // Stored on the button's own instance so the popup copy can be given it below.
            sourceName = sourceObject;
            string displayText = string.Empty;

            //find out what button this was
            if (sourceName == "HeroRefresh") {
                gemsNeeded = 5;
                displayText = "Refresh the Tavern Heroes now?";
            }
            else if (sourceName == "HeroRefresh2") {
                // Second-tavern buttons are ignored until tavern2Level reaches 1.
                if (PlayerData.tavern2Level < 1)
                    return;

                gemsNeeded = 5;
                displayText = "Refresh this Tavern Heroes now?";
            }
            else if (sourceName == "QuestRefresh") {
                gemsNeeded = 5;
                displayText = "Refresh the Tavern Quests now?";
            }
            else if (sourceName == "QuestRefresh2") {
                if (PlayerData.tavern2Level < 1)
                    return;

                gemsNeeded = 5;
                displayText = "Refresh this Tavern's Quests now?";
            }

            else if (sourceName == "GemsPanel") {
                //No text needed yet
            }

            else if (sourceName == "IdleAd") {

                //Check for gems
                if (PlayerData.Gems.IsGreaterThanOrEqualTo(5)) {
                    //Pay
                    PlayerData.Gems.SubtractNumber(new IdleNumber(5));

                    //claim funds
                    PlayerData.AddGold(PlayerData.idleGold);
                    // Pays 5 gems on the spot and doubles the idle claim without showing a popup,
                    // using the same double-add as the ad branch.
                    PlayerData.AddPrestige(PlayerData.idlePrestige);
                    PlayerData.AddGold(PlayerData.idleGold);
                    PlayerData.AddPrestige(PlayerData.idlePrestige);

                    MessageScript.ShowOKMessage("Thank you!\n2x Idle Resources!\nTotal: +" + PlayerData.idleGold.GetMultipliedBy(2).StringVersionC() + " GP, +" + PlayerData.idlePrestige.GetMultipliedBy(2).StringVersionC() + " Prestige", -1);

                    //Clear funds
                    PlayerData.idleGold = new IdleNumber(0);
                    PlayerData.idlePrestige = new IdleNumber(0);

                    //Close popup
                    PlayerData.IdlePopupOpen = false;

                    SoundEffects.PlayOpenThing();
                    // Runs on the button's instance, so this destroys the object that handled the
                    // click.
                    ClickNo();
                }
                else {
                    MessageScript.ShowMessage("Uh oh!  You do not have enough gems!", 1);
                }

                // Returns whether or not the payment succeeded, so no GemUsePrefab is spawned for
                // "IdleAd".
                return;
            }

            else if (sourceName == "Construction") {
                // With a negative index the price keeps its previous value and the text stays
                // empty, but the popup still opens.
                if (constructionIndex >= 0) {

                    // Four gems per hour remaining plus a base of 5, truncated. For example, 7200
                    // s gives 2*4=8, so 13 gems; 1800 s gives 0.5*4=2, so 7 gems.
                    gemsNeeded = 5 + (int)((PlayerData.builderTimes[constructionIndex]) / (3600) * 4);

                    displayText = QuestScript.FormatTime(PlayerData.builderTimes[constructionIndex]) + " remaining!\nRush building construction?";
                }
            }

            else if (sourceName == "deadHero") {
                // Reads the HeroObject on this button's object into the static field so the popup
                // copy can reach the same hero.
                deadHero = transform.GetComponent<HeroObject>();
                gemsNeeded = 4;
                displayText = "Reduce revive time by 2 minutes for " + gemsNeeded + " gems?";
            }

            else if (sourceName == "arena") {
                gemsNeeded = 5;
                displayText = "Challenge again, instantly, for " + gemsNeeded + " gems?";
            }

            else if (sourceName == "Dojo") {
                // When confirmed, ClickUseGems sets DojoScript.timeTrained to 3595.
                gemsNeeded = 25;
                displayText = "Train, instantly, for " + gemsNeeded + " gems?";
            }

            else if (sourceName == "blacksmithItem") {
                // Items with 5 seconds or less left are treated as ready. The price is one gem per
                // 20 minutes with a minimum of 3: 7200 s gives 6 gems, while 2400 s gives 2, which
                // is raised to 3.
                if (BlacksmithScript.secondsToFinishUpgrade > 5) {
                    gemsNeeded = Mathf.Max((int)(BlacksmithScript.secondsToFinishUpgrade / (20 * 60)), 3);
                    displayText = "Complete this item upgrade for " + gemsNeeded + " gems?";
                }
                else {
                    MessageScript.ShowMessage("Your item is ready.  Tap your item to retrieve it!", 1);
                    return;
                }
            }

            else if (sourceName == "MarketItems") {
                // Resetting the shop is offered only while more than 5 seconds remain; otherwise a
                // notice is shown instead.
                if (MarketScript.secondsToNewItems > 5) {
                    gemsNeeded = 5;
                    displayText = "Reset shop inventory for " + gemsNeeded + " gems?";
                }
                else {
                    MessageScript.ShowMessage("New inventory incoming!", 1);
                    return;
                }
            }

            else if (sourceName == "StoreAd") {
                // The store ad goes straight to the video without a popup, and the reward is
                // chosen in HandleShowResult under "StoreAd".
                ShowAd();
                ClickNo();
                return;
            }

            // The popup gets its own GemScript. The fields copied into it must be set here, before
            // its Start runs and reads them.
            GameObject newImage = (GameObject)Instantiate(Resources.Load("GemUsePrefab"));
            newImage.transform.SetParent(GameObject.Find("MainGameCanvas").transform, false);
            newImage.GetComponentInChildren<GemScript>().sourceName = sourceName;
            newImage.GetComponentInChildren<GemScript>().gemsNeeded = gemsNeeded;

            newImage.transform.Find("getGemsButton").transform.Find("Text").transform.GetComponent<Text>().text = gemsNeeded + " Gems";
            // A zero price hides the pay button, which leaves only the ad option.
            if (gemsNeeded == 0)
                newImage.transform.Find("getGemsButton").gameObject.SetActive(false);

            newImage.GetComponentInChildren<GemScript>().constructionIndex = constructionIndex;
            // Zero-price popups turn okButton into a "Free Gems" ad button with a visible TV icon
            // when AdReady is true, and hide the button otherwise.
            if (gemsNeeded == 0) {
                if (AdReady()) {
                    newImage.transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "Free Gems";
                    newImage.transform.Find("tvImage").transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                }

                else {
                    newImage.transform.Find("okButton").transform.GetComponent<Button>().gameObject.SetActive(false);
                    newImage.transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = string.Empty;
                }
            }

            newImage.transform.Find("messageText").transform.GetComponent<Text>().text = displayText;

            // Stays set until ClickNo clears it.
            PopupOpen = true;
        }
    }

    // Use this for initialization
    void Start() {
        // Runs on the popup copy after ClickObjectButton has filled in its fields. It sets the
        // okButton label to the result of a rewarded ad for that source.
        if (sourceName == "Construction" || sourceName == "blacksmithItem" || sourceName == "MarketItems") {
            if (sourceName == "blacksmithItem") {
                // Under 30 minutes the ad's 1800-second cut reaches the 1-second floor, so the
                // label promises completion; otherwise it promises a 30-minute cut.
                if (BlacksmithScript.secondsToFinishUpgrade < 30 * 60)
                    transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "Finish Now!";
                else
                    transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "-30 Minutes!";
            }
            else if (sourceName == "Construction") {
                // Uses the constructionIndex copied into this popup and the same 30-minute
                // threshold as the blacksmith case.
                if ((PlayerData.builderTimes[constructionIndex]) < 30 * 60)
                    transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "Finish Now!";
                else
                    transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "-30 Minutes!";
            }
            else if (sourceName == "MarketItems")
                transform.Find("okButton").transform.Find("Text").transform.GetComponent<Text>().text = "New items, free!";
        }

    }

    // Update is called once per frame
    void Update() {

    }
}
