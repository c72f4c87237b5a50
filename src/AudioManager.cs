using UnityEngine;

/// <summary>
/// Holds the scene's named sounds and plays one by name through the AudioSource on its object.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public AudioClip[] sounds;

    public void Play(string name)
    {
        foreach (AudioClip sound in sounds)
        {
            if (sound.name == name)
            {
                GetComponent<AudioSource>().PlayOneShot(sound);
            }
        }
    }
}
