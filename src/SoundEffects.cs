/*
 * Plays the game's short sound effects. Start caches the AudioSource on this object and loads
 * every clip from Resources into static fields. Each static Play method fires its clip as a
 * one-shot on that source when OptionsScript.SoundEffectsOn is set. Because the fields are static,
 * callers such as SkillScript use them without a reference, but only after this component's Start
 * has run.
 */
using UnityEngine;


public class SoundEffects : MonoBehaviour
{
    /// <summary>
    /// Shared across instances. A second SoundEffects would reload the clips and replace the stored
    /// source with its own.
    /// </summary>
    static AudioClip newTreasure, getItem, levelUp, notification, openThing, buzz, chime, saw, jingle,click2;
    static AudioSource audio;

    void Start()
	{
        audio = transform.gameObject.GetComponent<AudioSource>();
        openThing = Resources.Load<AudioClip>("SoundEffects/Click");
        levelUp = Resources.Load<AudioClip>("SoundEffects/LevelUp");
        notification = Resources.Load<AudioClip>("SoundEffects/Notification");
        getItem = Resources.Load<AudioClip>("SoundEffects/GetItem");
        newTreasure = Resources.Load<AudioClip>("SoundEffects/NewTreasure");
        buzz = Resources.Load<AudioClip>("SoundEffects/Buzz");
        chime = Resources.Load<AudioClip>("SoundEffects/Chime");
        saw = Resources.Load<AudioClip>("SoundEffects/Saw");
        jingle = Resources.Load<AudioClip>("SoundEffects/Jingle");
        click2 = Resources.Load<AudioClip>("SoundEffects/Click2");
    }

	void Update()
	{
		
	}
    public static void PlaySaw()
    {
        if (OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(saw);
    }
    public static void PlayJingle()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(jingle);
    }
    public static void PlayBuzz()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(buzz);
    }
    /// <summary>
    /// SkillScript plays this when a mini-game starts and again when its summary appears.
    /// </summary>
    public static void PlayChime()
    {
        if(OptionsScript.SoundEffectsOn)
        audio.PlayOneShot(chime);
    }
    public static void PlayNewTreasure()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(newTreasure);
    }
    public static void PlayGetItem()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(getItem);
    }
    public static void PlayLevelUp()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(levelUp);
    }
    public static void PlayNotification()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(notification);
    }
    public static void PlayOpenThing()
    {
        if(OptionsScript.SoundEffectsOn)
        audio.PlayOneShot(openThing);
    }
    /// <summary>
    /// Plays the Click2 clip, while PlayOpenThing plays Click.
    /// </summary>
    public static void PlayClick()
    {
        if(OptionsScript.SoundEffectsOn)
            audio.PlayOneShot(click2);
    }


}
