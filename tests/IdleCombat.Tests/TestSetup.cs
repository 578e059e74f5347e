using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

// The game keeps its state in static fields: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, and plays as the player does, through the host's commands.
public static class Game
{
    // The title (scene 0) as a fresh start finds it: the game's static fields as a new process has them, an empty save folder.
    public static void Title()
    {
        // Every static field in the game's assembly goes back to its start value, so no state
        // carries over between tests.
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
        {
            // Static fields of an open generic type cannot be set.
            if (type.IsGenericTypeDefinition) continue;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly) field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            if (type.TypeInitializer == null) continue;
            // Running the static constructor again gives fields their initial values, as a new
            // process would.
            DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, type.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, type.TypeInitializer);
            il.Emit(OpCodes.Ret);
            ((Action)rerun.CreateDelegate(typeof(Action)))();
        }
        Engine.QuitRequested = false;
        // Each title gets a new, empty temporary folder, so no save from an earlier test is found.
        Environment.SetEnvironmentVariable("IDLECOMBAT_DATA", Directory.CreateTempSubdirectory("idlecombat").FullName);
        Scenes.Start();
        // One frame, so the title's objects exist before the first command.
        Engine.Frame(Host.FrameTime);
    }

    // A new game: the title's start button, the intro's button, then the first four seconds of play (the tavern fills at the third).
    public static void New()
    {
        Title();
        Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Run("click IntroCanvas/continueButton LoadOnClick.LoadScene 1");
        Run("wait 4");
    }

    // One host command (click, tap, key, focus, wait, text); returns what it printed.
    public static string Run(string line)
    {
        StringWriter output = new StringWriter();
        Host.Run(line, output);
        return output.ToString();
    }

    // Hires the hero of the tavern's heroPanel1, heroPanel2... through its popup.
    public static void Hire(int panel)
    {
        Run("click tavernImage/heroPanel" + panel + "/HeroPrefab(Clone) HeroObject.Click");
        Run("click HeroPopupPrefab(Clone) HeroPopupScript.ClickHire");
    }

    // Accepts the quest of the tavern's questPanel1, questPanel2... through its popup.
    public static void AcceptQuest(int panel)
    {
        Run("click tavernImage/questPanel" + panel + "/TavernQuestPrefab(Clone) TavernQuestScript.QuestClick true");
        Run("click QuestPopupPrefab(Clone) QuestPopupScript.ClickButton");
    }

    // Clicks OK on every message that is open (the tutorial's among them).
    public static void CloseMessages()
    {
        while (GameObject.Find("PopupOKDialog(Clone)") != null) Run("click PopupOKDialog(Clone) PopupOkScript.OkClick");
    }

    public static T Find<T>(string path)
    {
        // Throws NullReferenceException if nothing is found at the path.
        return GameObject.Find(path).GetComponent<T>();
    }
}
