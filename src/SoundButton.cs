/*
 * Toggles global audio pause on click, swaps between the Image's original sprite and
 * soundOffImage, stores 1 or -1 under BackgroundMusic in PlayerPrefs, and raises
 * onAudioPauseChanged so every subscribed sound button redraws.
 */
using Zaltarex;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class SoundButton : MonoBehaviour {

	public Sprite soundOffImage;
	private Sprite soundOnImage;

    private Image imageComponent;
	// Use this for initialization
	void Awake () {
        imageComponent = GetComponent<Image>();
        // The sprite set in the editor serves as the sound-on image.
        soundOnImage = imageComponent.sprite;

        Events.instance.AddListener<onAudioPauseChanged>(onAudioToggle);
	}

	void Start()
	{
		Button button = GetComponent<Button>();
		button.onClick.AddListener(() => OnClick());	
	}

	public void onAudioToggle(onAudioPauseChanged e)
	{
		SetButtonImage();
	}

    void OnEnable()
    {
        // Resyncs on enable because the image is otherwise only updated by clicks and the pause
        // event.
        SetButtonImage();
    }
	
	void OnClick () {

		AudioListener.pause = !AudioListener.pause;

        SetButtonImage();

		Events.instance.Raise(new onAudioPauseChanged());
	}

	private void SetButtonImage()
	{
		if(AudioListener.pause == false)
		{
            imageComponent.sprite = soundOnImage;

			PlayerPrefs.SetInt("BackgroundMusic", 1);
		}
		else
		{
			PlayerPrefs.SetInt("BackgroundMusic", -1);

            imageComponent.sprite = soundOffImage;
		}
	}

	public class onAudioPauseChanged : GameEvent
	{
	}
}
