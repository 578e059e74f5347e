// The host's part of Unity: the objects and scripts that each scene holds, with their inspector values.
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fills each scene as it loads. Start hooks Build to SceneManager.sceneLoaded and loads build
/// index 0. Build then fetches that scene's objects by path and adds the game's scripts and
/// settings to them: the title for index 0, the intro's continue button for index 2 and the whole
/// town for index 1. With the engine shown, GameObject.Find and Transform.Find create any object
/// missing from the path, so Make builds the hierarchy as it goes.
/// </summary>
public static class Scenes
{
    // Registers the scenes and loads the title (scene 0).
    public static void Start()
    {
        // Removing the handler before adding it keeps Build subscribed once, so a second call to
        // Start does not build each scene twice.
        SceneManager.sceneLoaded -= Build;
        SceneManager.sceneLoaded += Build;
        // Program calls Start before the first frame, so this load and its Build run at once
        // rather than at the end of a frame.
        SceneManager.LoadScene(0);
    }

    static void Build(Scene scene, LoadSceneMode mode)
    {
        if (scene.buildIndex == 0)
        {
            // The child that Find returns is discarded; the call is kept for its effect, which is
            // to create TitleCanvas's textVersion child.
            Make("TitleCanvas").AddComponent<GameStartScript>().transform.Find("textVersion");
            LoadButton("TitleCanvas/startButton");
        }
        else if (scene.buildIndex == 2)
        {
            LoadButton("IntroCanvas/continueButton");
        }
        else if (scene.buildIndex == 1)
        {
            Make("MainGameCanvas").AddComponent<PlayerData>();
            Make("MainGameCanvas/QuestListParent/QuestList/Grid");
            Make("MainGameCanvas/QuestList2/Grid");
            // There are two taverns and two apothecaries, each pair sharing one script. They are
            // told apart by TavernNumber and index: 1 here, and 2 for the pair under
            // tempSkyPanel2.
            Make("MainGameCanvas/Town/SkyBackground/tavernImage").AddComponent<TavernScript>().TavernNumber = 1;
            Make("MainGameCanvas/Town/SkyBackground/guildHallImage").AddComponent<GuildHallScript>();
            Make("MainGameCanvas/Town/SkyBackground/guildHallImage/bedroomPanel1");
            Make("MainGameCanvas/Town/SkyBackground/guildHallImage/bedroomPanel2");
            Make("MainGameCanvas/Town/SkyBackground/marketplaceImage").AddComponent<MarketScript>();
            Make("MainGameCanvas/Town/SkyBackground/blacksmithImage").AddComponent<BlacksmithScript>();
            Make("MainGameCanvas/Town/SkyBackground/buildersImage").AddComponent<BuildersScript>();
            Make("MainGameCanvas/Town/SkyBackground/apothecaryImage").AddComponent<ApothecaryScript>().index = 1;
            Make("MainGameCanvas/Town/SkyBackground/mineImage").AddComponent<MineScript>();
            Make("MainGameCanvas/Town/SkyBackground/forestImage").AddComponent<ForestScript>();
            Make("MainGameCanvas/Town/SkyBackground/templeImage").AddComponent<TempleScript>();
            Make("MainGameCanvas/Town/SkyBackground/trainingGrounds").AddComponent<DojoScript>();
            // Both statues share StatueScript, which tells them apart by these object names.
            Make("MainGameCanvas/Town/SkyBackground/statueImage1").AddComponent<StatueScript>();
            Make("MainGameCanvas/Town/SkyBackground/statueImage2").AddComponent<StatueScript>();
            Make("MainGameCanvas/tempSkyPanel/ArenaBackground").AddComponent<ArenaScript>();
            Make("MainGameCanvas/tempSkyPanel2/SkyBackground2/tavernImage2").AddComponent<TavernScript>().TavernNumber = 2;
            Make("MainGameCanvas/tempSkyPanel2/SkyBackground2/apothecaryImage2").AddComponent<ApothecaryScript>().index = 2;
            Make("MainGameCanvas/Chest").AddComponent<ChestScript>();
            Make("MainGameCanvas/quickItemButton").AddComponent<quickItemScript>();
            Make("MainGameCanvas/optionsButton").AddComponent<OptionsScript>();
            Make("SoundEffects").AddComponent<SoundEffects>();
            Resources.Load<GameObject>("GemPrefab").GetComponent<GemButtonScript>(); // the gem bird's gem carries its script (falls, adds itself after 30 s)
            HeroObject heroPrefab = Resources.Load<GameObject>("HeroPrefab").GetComponent<HeroObject>();
            // The prefab's own AnimatedText child becomes its textAnimationPrefab.
            heroPrefab.textAnimationPrefab = heroPrefab.transform.Find("AnimatedText").gameObject;
        }
    }

    static GameObject Make(string path)
    {
        return GameObject.Find(path);
    }

    static void LoadButton(string path)
    {
        LoadOnClick button = Make(path).AddComponent<LoadOnClick>();
        // The button needs a parent, because loadingImage is looked up as the button's sibling;
        // the image starts hidden.
        button.loadingImage = button.transform.parent.Find("loadingImage").gameObject;
        button.loadingImage.SetActive(false);
    }
}
