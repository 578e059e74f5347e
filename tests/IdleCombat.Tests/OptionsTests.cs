/*
 * Checks the options panel by sending text commands through Game.Run and reading back scene
 * objects and the text dump. The first test turns music, sound effects and the skill game off. It
 * then goes through Escape and the title's start button to show that all three settings survive a
 * save and reload. The second test shows music coming back on, the sound-effects switch deciding
 * which clip the quick-item button leaves behind, and the link button writing its address to
 * standard output.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void OptionsAreSwitchedOffAndKeptAcrossAReload()
    {
        Game.New();
        Game.Run("click optionsButton OptionsScript.ClickOptions");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleMusic");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleSoundEffects");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ClickSkillGameButton");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ClickClose");
        // Close destroys the cloned panel, so the panel opened after the reload is a fresh copy
        // whose labels come from the restored settings.
        Assert.Null(GameObject.Find("OptionsPrefab(Clone)"));
        Assert.True(Game.Find<AudioSource>("backgroundMusic").mute);

        Game.Run("key Escape");
        Game.Run("click TitleCanvas/startButton LoadOnClick.LoadScene 1");
        Game.Run("wait 1");
        Assert.True(Game.Find<AudioSource>("backgroundMusic").mute);
        Game.Run("click optionsButton OptionsScript.ClickOptions");
        string options = Game.Run("text OptionsPrefab(Clone)");
        Assert.Contains("OptionsPrefab(Clone)/Text (4): Music: Off", options);
        Assert.Contains("OptionsPrefab(Clone)/Text (5): Sound Effects: Off", options);
        Assert.Contains("OptionsPrefab(Clone)/SkillGameText: Skill Game: Disabled", options);
    }

    [Fact]
    public void MusicComesBackSoundEffectsFollowTheirSwitchAndTheLinkOpens()
    {
        Game.New();
        Game.Run("click optionsButton OptionsScript.ClickOptions");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleMusic");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleMusic");
        Assert.Contains("Music: On", Game.Run("text OptionsPrefab(Clone)"));
        Assert.False(Game.Find<AudioSource>("backgroundMusic").mute);

        AudioSource sounds = Game.Find<AudioSource>("SoundEffects");
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleSoundEffects");
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        // With effects switched off, the quick-item click leaves the last clip at "Click"; once
        // they are back on, the same click records "Buzz".
        Assert.Equal("Click", sounds.lastClip.name);
        Game.Run("click OptionsPrefab(Clone) OptionsScript.ToggleSoundEffects");
        Game.Run("click MainGameCanvas/quickItemButton quickItemScript.clickButton");
        Assert.Equal("Buzz", sounds.lastClip.name);

        StringWriter console = new StringWriter();
        TextWriter standard = Console.Out;
        // Output is redirected only around the link click and is restored in finally, so a failing
        // click cannot leave later tests writing into this buffer.
        Console.SetOut(console);
        try { Game.Run("click OptionsPrefab(Clone) OptionsScript.ClickLink"); }
        finally { Console.SetOut(standard); }
        Assert.Contains("https://www.reddit.com/r/IdleCombatPixels/", console.ToString());
    }
}
