/*
 * Plays one of two clips on this object's AudioSource, cut for true and throw for false; each call
 * swaps the clip and restarts playback.
 */
using UnityEngine;

public class FoodSound : MonoBehaviour
{
    public AudioClip foodCut,
                     foodThrow;

    AudioSource foodSound;

    void Start()
    {
        foodSound = GetComponent<AudioSource>();
    }

    public void FoodS(bool cut)
    {
        foodSound.clip = cut ? foodCut : foodThrow;
        foodSound.Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
