using UnityEngine;

/// <summary>
/// Plays the menu sound effects through the AudioSource on the same object, following the sound
/// setting (GameController.instance.sound, 1 on).
/// </summary>
public class SoundAndAudioManager : MonoBehaviour
{
    public static SoundAndAudioManager instance;

    public AudioClip clickButton;
    public AudioClip clickButtonInfoScroll;
    public AudioClip scroll;
    public AudioClip spin;
    public AudioClip openBox;

    private AudioSource audioOther;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        audioOther = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Mutes the source while the sound setting is off.
    /// </summary>
    public void SetSound(AudioSource audioSource)
    {
        audioSource.mute = GameController.instance.sound == 0;
    }

    public void SetAudioOther(AudioClip clip)
    {
        if (GameController.instance.sound == 1)
        {
            audioOther.PlayOneShot(clip);
        }
    }
}
