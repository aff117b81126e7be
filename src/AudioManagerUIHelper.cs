/*
 * Adds one shared click sound to every Button and maps 0–1 slider values onto exposed audio mixer
 * parameters.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioManager))]
public class AudioManagerUIHelper : MonoSingleton<AudioManagerUIHelper> {

	Button[] buttons;
	UnityAction onClickUnityAction;

	AudioManager audioManager;
	private void Awake () {
		// This turns off multi-touch for the whole app, not just this component.
		Input.multiTouchEnabled = false;
	}

	void OnEnable () {
		// Play button sound everytime it is pressed
		onClickUnityAction = () => { Play("UI v3"); };
		// FindObjectsOfTypeAll also returns inactive buttons, so hidden UI gets the sound too, but
		// buttons created after OnEnable don't. The delegate instance is kept so that OnDisable
		// removes exactly this listener.
		buttons = Resources.FindObjectsOfTypeAll<Button>();
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].onClick.AddListener(onClickUnityAction);
		}

		audioManager = GetComponent<AudioManager>();
	}

	void OnDisable () {
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].onClick.RemoveListener(onClickUnityAction);
		}
	}

	public void Play (string name) {
		AudioManager.Play(name, "SFX_Battle");
	}
	
	public void SetBGMVolume (float value) {
		// Lerp clamps value to 0–1 and maps it linearly onto -80..0 dB, so 0.5 gives -40 dB.
		float volume = Mathf.Lerp(-80.0f, 0.0f, value);
		audioManager.mixer.SetFloat("BGMVolume", volume);
	}
	
	public void SetSFXMainVolume (float value) {
		float volume = Mathf.Lerp(-80.0f, 0.0f, value);
		audioManager.mixer.SetFloat("SFXMainVolume", volume);
	}
	
	public void SetSFXVolume (float value) {
		float volume = Mathf.Lerp(-80.0f, 0.0f, value);
		audioManager.mixer.SetFloat("SFXVolume", volume);
	}
} 
