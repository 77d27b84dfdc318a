/*
 * Plays bird sound clips as one-shots on the attached AudioSource, at a volume read from saved
 * master and effects settings. Awake caches that AudioSource, so it must run before any play
 * method is called.
 */
using UnityEngine;

public class BirdSound : MonoBehaviour
{
    public bool canPlay = true;
    AudioSource audioS;
    public AudioClip birdSingleAudio, birdDoubleAudio, birdFull1, birdFull2;
    float timer;
    void Awake() {
        audioS = GetComponent<AudioSource>();
    }

    public void PlayBirdSound(bool isSingle) {
        if (isSingle) {
            // Volume is master times effects, for example 0.5 × 0.8 = 0.4. A key that was never
            // saved reads as 0, which silences the clip.
            audioS.PlayOneShot(birdSingleAudio, PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("FXVolume"));
        }
        else {
            audioS.PlayOneShot(birdDoubleAudio, PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("FXVolume"));
        }
    }

    public void PlayBirdFull1() {
            audioS.PlayOneShot(birdFull1, PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("FXVolume"));
    }
    public void PlayBirdFull2() {
            audioS.PlayOneShot(birdFull2, PlayerPrefs.GetFloat("MasterVolume") * PlayerPrefs.GetFloat("FXVolume"));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
