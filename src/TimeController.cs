/*
 * Runs the level's countdown once StartTime is given a non-zero duration. Update lowers sunTime,
 * draws the elapsed fraction as a shader arc, and switches to low-time music once a quarter
 * remains. At zero it ends the game. PauseTime and SuperPauseTime freeze the countdown. WrongFood
 * subtracts a penalty, blinks a color and plays a sound.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{
    public float time;
    float sunTime;
    public bool startTime;
    public SpriteRenderer sunSpriteRenderer;

    public SpriteRenderer blink;
    public Color blinkColor;
    Color oriColor;

    GameLogic gameLogic;
    AudioSource audioS;
    public float timeMistake = 2;

    public bool paused;
    bool superPause;

    bool changeMusic;

    public GameObject blink2;

    public Toggle timeToggle;

    void Awake()
    {
        oriColor = blink.color;
        gameLogic = FindAnyObjectByType<GameLogic>();
        audioS = GetComponent<AudioSource>();
    }

    public void StartTime(float gLTime)
    {
        // A duration of 0 means no time limit: the countdown never starts, and the time toggle is
        // locked on.
        if (gLTime != 0)
        {
            time = gLTime;
            sunTime = time;
            startTime = true;
        }
        else
        {
            timeToggle.isOn = true;
            timeToggle.interactable = false;
        }
    }
    public void PauseTime(bool pause)
    {
        paused = pause;
    }

    void Update()
    {
        // superPause freezes the timer even when paused is false.
        if (superPause)
        {
            return;
        }

        if (startTime && !paused)
        {
            if (sunTime > 0)
            {
                sunTime -= Time.deltaTime;
                // Elapsed fraction in degrees; with time 60 and sunTime 45, the arc is 90.
                sunSpriteRenderer.material.SetFloat("_Arc1", 360 - (sunTime / time * 360));
                // changeMusic makes this switch happen only once per countdown.
                if (changeMusic == false && sunTime / time < 0.25f)
                {
                    changeMusic = true;
                    blink2.SetActive(true);
                    gameLogic.MusiclowTime(true);
                }
            }
            else
            {
                //Tempo do Mergulho Chegou a 0 = Derrota
                startTime = false;
                gameLogic.EndGame();

            }

        }
    }

    public void SuperPauseTime(bool pause)
    {
        superPause = pause;
    }

    void BlinkColor()
    {
        // Stopping the running tween and resetting the color makes repeated mistakes restart the
        // blink from the original color.
        blink.DOKill();
        blink.color = oriColor;
        blink.DOColor(blinkColor, .5f);
        Invoke("EndBlink", .5f);
    }

    void EndBlink()
    {
        blink.DOColor(oriColor, .5f);
    }

    public void WrongFood()
    {
        BlinkColor();
        // The penalty can push sunTime below zero; the next unpaused Update then ends the game.
        sunTime -= timeMistake;
        audioS.Play();
    }
}
