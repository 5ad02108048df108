/*
 * Options holds the PlayerPrefs keys and the default hex colours read elsewhere. OptionsMenu keeps
 * a mute toggle in sync with the "mute" pref.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options {
	public const string MUTE = "mute";
	public const string INVISIBLE_CONTROLS = "invisible controls";
	public const string COLOR_JACKET = "color jacket";
	public const string COLOR_PANTS = "color pants";
	public const string COLOR_SKIS = "color skis";
	public const string COLOR_SKI_BASES = "color ski bases";
	public const string COLOR_JACKET_DEFAULT = "1B9EE0";
	public const string COLOR_PANTS_DEFAULT = "757575";
	public const string COLOR_SKIS_DEFAULT = "66001A";
	public const string COLOR_SKI_BASES_DEFAULT = "00DD00";
}
public class OptionsMenu : MonoBehaviour {
    public Toggle muteSoundEffectsToggle;


	// Use this for initialization
	void Awake () {
		// An unset pref reads as 0, so the toggle starts off and sound starts on.
		muteSoundEffectsToggle.isOn = PlayerPrefs.GetInt(Options.MUTE) == 1;

    }

	public void setMuteSoundEffects(bool value)
	{
		// Stored as 1 or 0; AbstractState.pop plays the jump sound only while this reads 0.
		PlayerPrefs.SetInt(Options.MUTE, value ? 1 : 0);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
