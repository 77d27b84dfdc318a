/*
 * Toggles fast-forward with the Q key, using the speed flag to track which state is on. One press
 * sets Time.timeScale to timeSpeed, shows the effects object and raises sound pitch to 2. The next
 * press restores scale 1 and pitch 1 and hides the effects.
 */
using UnityEngine;

public class FastFowardTime : MonoBehaviour
{
    public float timeSpeed;

    bool speed = false;

    public GameObject effects;

    private SoundsController soundsController;

    private void Awake()
    {
        soundsController = FindAnyObjectByType<SoundsController>();
    }

    void Update()
    {
        // A time scale of 0 means paused, so the key is ignored; otherwise a press would set
        // timeSpeed and unpause.
        if (Time.timeScale == 0)
            return;

        if(Input.GetKeyDown(KeyCode.Q))
        {
            if (speed)
            {
                soundsController.PitchSpeed(1);

                speed = false;
                effects.SetActive(false);
                Time.timeScale = 1;
            }
            else
            {
                soundsController.PitchSpeed(2);

                Time.timeScale = timeSpeed;
                effects.SetActive(true);
                speed = true;
            }                
        }
    }
}
