using UnityEngine;

/// <summary>
/// Plays the right-answer sound on its AudioSource; BirdController calls it on every right feed.
/// </summary>
public class RightSound : MonoBehaviour
{
    AudioSource rightSound;

    void Start()
    {
        rightSound = GetComponent<AudioSource>();
    }

    public void Play()
    {
        rightSound.Play();
    }
}
