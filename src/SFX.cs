using UnityEngine;

/// <summary>
/// Plays sound effects by name through the AudioSource on the object named "SFX".
/// </summary>
public class SFX : MonoBehaviour
{
    static SFX instance;
    AudioSource audioSource;

    public void Init()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public static void Play(string clipName)
    {
        instance.audioSource.PlayOneShot(AudioManager.GetClip(clipName));
    }
}
