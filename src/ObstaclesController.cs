/*
 * Schedules up to three obstacle events in a round, for toucan, pufferfish and guara, and fires
 * each one when the round timer reaches its start time. SetObstacles picks the start times as
 * random percentages of the round length, rerolling until their time windows don't overlap.
 * StartObstacles then unpauses the timer, and Update fires each pending event once. The guara
 * event pauses both this timer and the TimeController, and they stay paused until
 * PauseGuara(false) is called.
 */
using UnityEngine;

public class ObstaclesController : MonoBehaviour
{
    public GameObject tucano;
    public float tucanoMinTime;
    public float tucanoMaxTime;
    public float tucanoTotalTime;
    private float tucanoStartTime;
    public Transform tucanoSpawnPoint;
    public Transform tucanoHoverPoint;
    public Transform tucanoGoAwayPoint;
    public AudioSource tucanoAudio;

    public GameObject baiacu;
    public float baiacuMinTime;
    public float baiacuMaxTime;
    public float baiacuTotalTime;
    private float baiacuStartTime;
    public Transform baiacuSpawnPoint;
    public Transform baiacuStartPoint;
    public Transform baiacuGoAwayPoint;
    public AudioSource baiacuAudio;

    public GameObject guara;
    public float guaraMinTime;
    public float guaraMaxTime;
    public float guaraTotalTime;
    private float guaraStartTime;
    public Transform guaraSpawnPoint;
    public Transform guaraGoPoint;
    public Transform guaraGoAwayPoint;
    public AudioSource guaraAttack;
    public GameObject bubbles;

    public Transform water;

    /// <summary>
    /// Set only when a pufferfish event is scheduled; until then Update does nothing.
    /// </summary>
    bool working;
    /// <summary>
    /// For each event flag, true means it won't fire: either it already fired or it was not
    /// scheduled.
    /// </summary>
    bool tucanoS = true;
    bool baiacuS = true;
    bool guaraS = true;

    /// <summary>
    /// Starts paused, so the timer only runs after StartObstacles.
    /// </summary>
    public bool paused = true;

    private float totalTime;
    private float timer;

    public TimeController time;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void SetObstacles(float faseTime, bool tucano, bool baiacu, bool guara)
    {
        // Each round's start times count from the round's own start.
        timer = 0;
        var levelSelection = FindAnyObjectByType<LevelSelectionControl>();
        // These level overrides change the public fields themselves, so they stay in effect for
        // later calls on this instance.
        if (levelSelection.level == 3)
        {
            baiacuMinTime = 0;
            baiacuMaxTime = 15;
        }
        if (levelSelection.level == 8)
        {
            baiacuMinTime = 16;
            tucanoMinTime = 0;
            tucanoMaxTime = 15;
        }
        if (levelSelection.level == 13)
        {
            baiacuMinTime = 16;
            baiacuMaxTime = 60;
            tucanoMinTime = 16;
            tucanoMaxTime = 60;
            guaraMinTime = 0;
            guaraMaxTime = 15;
        }

        // The events are chained: a toucan is only scheduled with a pufferfish, and a guara only
        // with both.
        if (baiacu)
        {
            working = true;
            // A round length of 0 is treated as 60 seconds.
            if (faseTime == 0)
                faseTime = 60;
            // Min and max are percentages of the round: a roll of 10 with faseTime 60 gives 6
            // seconds.
            baiacuStartTime = Random.Range(baiacuMinTime, baiacuMaxTime) / 100f * faseTime;
            print("Baiacu: " + baiacuStartTime);
            baiacuS = false;
            if (tucano)
            {
                int rolls = 0;
                do
                {
                    tucanoStartTime = Random.Range(tucanoMinTime, tucanoMaxTime) / 100f * faseTime;
                    rolls++;
                } while (tucanoStartTime >= baiacuStartTime - tucanoTotalTime && tucanoStartTime <= baiacuStartTime + baiacuTotalTime);
                print("Tucano: " + tucanoStartTime+" rodado: "+rolls);
                tucanoS = false;
                if (guara)
                {
                    rolls = 0;
                    do
                    {
                        guaraStartTime = Random.Range(guaraMinTime, guaraMaxTime) / 100f * faseTime;
                        rolls++;
                    } while ((guaraStartTime >= tucanoStartTime - guaraTotalTime && guaraStartTime <= tucanoStartTime + tucanoTotalTime) 
                             || (guaraStartTime >= baiacuStartTime - guaraTotalTime && guaraStartTime <= baiacuStartTime + baiacuTotalTime));
                    print("Guara: " + guaraStartTime+" rodado: "+rolls);
                    guaraS = false;
                }
                else
                {
                    guaraS = true;
                }
            }
            else
            {
                tucanoS = true;
            }
        }
        else
        {
            baiacuS = true;
        }
    }

    public void StartObstacles()
    {
        paused = false;
    }

    /// <summary>
    /// Pauses or resumes the round timer and the TimeController together.
    /// </summary>
    public void PauseGuara(bool pause)
    {
        paused = pause;
        time.PauseTime(pause);
    }

    private void StartTucanoEvent()
    {
        GameObject InGameTucano = Instantiate(tucano, tucanoSpawnPoint.position, Quaternion.identity);
        InGameTucano.transform.parent = null;
        // The audio source is assigned before Scream is called.
        InGameTucano.GetComponent<TucanoController>().audioso = tucanoAudio;
        InGameTucano.GetComponent<TucanoController>().Scream();
    }
    private void StartBaiacuEvent()
    {
        GameObject InBaiacu = Instantiate(baiacu, baiacuSpawnPoint.position, Quaternion.identity);
        InBaiacu.transform.parent = null;
        InBaiacu.GetComponent<BaiacuController>().audioso = baiacuAudio;
        // The pufferfish is given its entry and exit points when it is activated.
        InBaiacu.GetComponent<BaiacuController>().Activate(baiacuStartPoint, baiacuGoAwayPoint);
    }
    private void StartGuaraEvent()
    {
        // Stops the timer first, so no other event can fire while the guara is on screen.
        PauseGuara(true);
        GameObject InGuara = Instantiate(guara, guaraSpawnPoint.position, Quaternion.identity);
        InGuara.transform.parent = null;
        // The scream sound comes from the AudioSource on the spawn point's object.
        InGuara.GetComponent<GuaraController>().guaraScream = guaraSpawnPoint.gameObject.GetComponent<AudioSource>();
        InGuara.GetComponent<GuaraController>().guaraGoPoint = guaraGoPoint;
        InGuara.GetComponent<GuaraController>().guaraGoAway = guaraGoAwayPoint;
        InGuara.GetComponent<GuaraController>().water = water;
        InGuara.GetComponent<GuaraController>().bubbles = bubbles;
        InGuara.GetComponent<GuaraController>().guaraAttack = guaraAttack;
        // Called last, once every reference the guara uses has been assigned.
        InGuara.GetComponent<GuaraController>().LowerWater();
    }


    // Update is called once per frame
    void Update()
    {
        if(working)
        {
            if (!paused)
            {
                // Counts scaled time, so the events also follow Time.timeScale.
                timer += Time.deltaTime;

                // The three checks are independent, so more than one event can fire in the same
                // frame.
                if (timer >= tucanoStartTime && !tucanoS)
                {
                    tucanoS = true;
                    StartTucanoEvent();
                }
                if (timer >= baiacuStartTime && !baiacuS)
                {
                    baiacuS = true;
                    StartBaiacuEvent();
                }
                if (timer >= guaraStartTime && !guaraS)
                {
                    print("Spawn Guara");
                    guaraS = true;
                    StartGuaraEvent();
                }
            }
        }
    }
}
