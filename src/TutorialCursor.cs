/*
 * Drives the on-screen tutorial cursor and relays its clicks, holds and releases to the tutorial
 * food. Awake shows the PC or mobile visual according to SetMobile.isMobile and remembers the
 * choice. On PC each action plays the press particles and calls FoodControllerTutorial; on mobile
 * it only sets animator parameters, so the food is not driven from here.
 */
using UnityEngine;

public class TutorialCursor : MonoBehaviour
{
    public GameObject pc;
    public ParticleSystem press;
    public GameObject mobile;
    public Animator anim;
    private bool isM;

    public FoodControllerTutorial fc;

    private void Awake()
    {
        if (SetMobile.isMobile)
        {
            mobile.SetActive(true);
            pc.SetActive(false);
            isM = true;
        }
        else
        {
            mobile.SetActive(false);
            pc.SetActive(true);
            isM = false;
        }
    }

    public void Click()
    {
        if (!isM)
        {
            press.Play();
            fc.CursorUp(false);
        }
        else
        {
           anim.SetTrigger("Touch");
        }
    }

    public void Hold()
    {
        if (!isM)
        {
            // Looping keeps the particles playing for the whole hold; Release switches it back
            // off.
            var main = press.main;
            main.loop = true;
            press.Play();
            fc.CursorDragS(true);
        }
        else
        {
            anim.SetBool("Hold", true);
        }
    }

    public void Release()
    {
        if (!isM)
        {
            var main = press.main;
            main.loop = false;
            fc.CursorDragS(false);
            // Holding is cleared first, then the food is launched.
            fc.CursorUp(true);
        }
        else
        {
            anim.SetBool("Hold", false);
        }
    }

    void Update()
    {
        
    }
}
