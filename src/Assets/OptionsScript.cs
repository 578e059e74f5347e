/*
 * Shows an options popup and keeps the music, sound-effect and skill-game settings in static
 * fields, so the values outlive each popup instance. ClickOptions runs on the object that opens
 * the menu: it instantiates the prefab under MainGameCanvas and rewrites a label for each setting
 * that is off or disabled. The toggle and close handlers run on the popup instance itself and find
 * their labels among its children by name. PopupOpen is set when the popup opens and cleared when
 * it is closed.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsScript : MonoBehaviour
{
	/// <summary>
	/// Being static, these flags are shared by the opener and by every popup created from the
	/// prefab.
	/// </summary>
	public static bool MusicOn = true;
	public static bool SoundEffectsOn = true;
	public static bool PopupOpen = false;
	public static bool SkillGameDisabled = false;

	public void ClickOptions()
	{
		PopupOpen = true;
		SoundEffects.PlayOpenThing();
		GameObject optionsPopup = (GameObject)Instantiate(Resources.Load("OptionsPrefab"));
		optionsPopup.transform.SetParent((GameObject.Find("MainGameCanvas").transform), false);
		if (MusicOn == false)
		{
			optionsPopup.transform.Find("Text (4)").GetComponent<Text>().text = "Music: Off";
		}
		if (SoundEffectsOn == false)
		{
			optionsPopup.transform.Find("Text (5)").GetComponent<Text>().text = "Sound Effects: Off";
		}
		if (SkillGameDisabled)
		{
			optionsPopup.transform.Find("SkillGameText").GetComponent<Text>().text = "Skill Game: Disabled";
		}
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
	public void ClickSkillGameButton()
	{
		// The flag is flipped first, and the label then shows the new state.
		SkillGameDisabled = !SkillGameDisabled;
		if (SkillGameDisabled)
		{
			gameObject.transform.Find("SkillGameText").GetComponent<Text>().text = "Skill Game: Disabled";
		}
		else
		{
			gameObject.transform.Find("SkillGameText").GetComponent<Text>().text = "Skill Game: Enabled";
		}

	}
	public void ClickLink()
	{
		Application.OpenURL("https://www.reddit.com/r/IdleCombatPixels/");
	}
	public void ClickClose()
	{
		// Cleared before Destroy so that other code no longer sees the popup as open.
		PopupOpen = false;
		Destroy(gameObject);
	}
	public void ToggleMusic()
	{
		// Music is muted on the AudioSource named backgroundMusic, which is looked up by name on
		// each toggle, rather than stopped.
		MusicOn = !MusicOn;
		if (MusicOn)
		{
			gameObject.transform.Find("Text (4)").GetComponent<Text>().text = "Music: On";
			GameObject.Find("backgroundMusic").GetComponent<AudioSource>().mute = false;

		}
		else
		{
			gameObject.transform.Find("Text (4)").GetComponent<Text>().text = "Music: Off";
			GameObject.Find("backgroundMusic").GetComponent<AudioSource>().mute = true;
		}

	}
	public static void TurnOffMusic()
	{
		GameObject.Find("backgroundMusic").GetComponent<AudioSource>().mute = true;
	}
	public static void TurnOffSoundEffects()
	{

	}
	public void ToggleSoundEffects()
	{
		// Only the flag and the label change here, and nothing is muted directly.
		SoundEffectsOn = !SoundEffectsOn;
		if (SoundEffectsOn)
		{
			gameObject.transform.Find("Text (5)").GetComponent<Text>().text = "Sound Effects: On";
		}
		else
		{
			gameObject.transform.Find("Text (5)").GetComponent<Text>().text = "Sound Effects: Off";
		}

	}

}
