/*
 * Runs a main-menu fish as an integer state machine stepped in Update. After GoBack it swims from
 * the spawn point toward the mouse cursor on desktop, or toward targetPos1 on mobile. Reaching the
 * cursor starts a bite and schedules Check through Invoke, and a hit sends it to goAway, where
 * GoBack restarts the loop. Clicks open a speech balloon and pause it, and a second click sends it
 * off. Each frame the vertical motion is clamped so it cannot swim above the waterY line.
 */
using UnityEngine;
using Febucci.UI;

public class MainMenuBaiacu : MonoBehaviour
{

    public Transform spawnPoint;
    public Transform targetPos1;
    public Transform goAway;

    private float danceCD = 0.04f;
    private float danceCDC;
    private float danceTime = 0.2f;

    private Animator animator;
    public SpriteRenderer sprite;

    private Rigidbody2D rb;

    private int state;
    /*
    states
    0 - indo pra comida 
    1 - esperando check da comida
    2 - voltando pra fora
    3 - indo pra fora da tela
    4 - dizendo texto
    */


    private float inputX;
    private float inputY;
    private float speed = 3;

    private bool goingRight;
    private bool full;

    public GameObject ballon;
    public GameObject ballonRight;
    public GameObject ballonLeft;
    public Transform waterY;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        transform.position = spawnPoint.position;
        // Starts in state 3, swimming straight to goAway and stopping there until GoBack is
        // called.
        state = 3;
        speed = 3;
    }

    public void GoAway()
    {
        // A bite check still pending would bring it back to chasing.
        CancelInvoke();
        // Leaves at speed 5, faster than the chasing speed of 3.
        speed = 5;
        state = 3;
        animator.SetTrigger("Touch");

        ballonLeft.SetActive(false);
        ballonRight.SetActive(false);
    }

    public void GoBack()
    {
        ballonLeft.SetActive(false);
        ballonRight.SetActive(false);
        animator.SetTrigger("Touch");
        transform.position = spawnPoint.position;
        state = 0;
        speed = 3;
    }

    private void OnMouseDown()
    {
        if (state == 0 || state == 2 || state == 1)
        {
            // Stops a scheduled Check; otherwise Check would overwrite state 4 with 0 or 2 when it
            // fires.
            CancelInvoke();
            ballon.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            // The side is chosen from the fish's world x: at x 1.5 it shows ballonLeft, and at x 0
            // or -1.5 it shows ballonRight.
            if (transform.position.x > 0)
            {
                ballonLeft.SetActive(true);
                ballonLeft.GetComponentInChildren<Febucci.UI.TypewriterByCharacter>().StartShowingText(true);
            }
            else
            {
                ballonRight.SetActive(true);
                ballonRight.GetComponentInChildren<Febucci.UI.TypewriterByCharacter>().StartShowingText(true);
            }


            state = 4;
        }
        else if (state == 4)
        {
            ballonLeft.SetActive(false);
            ballonRight.SetActive(false);
            // Closing the balloon sends it away in state 2, and reaching goAway respawns it
            // through GoBack.
            state = 2;
        }

    }

    /// <summary>
    /// Resumes after an interruption: back to leaving if full, otherwise back to chasing.
    /// </summary>
    private void Walk()
    {
        danceCDC = 0;
        if (full)
        {
            state = 2;
        }
        else
        {
            state = 0;
        }

    }

    /// <summary>
    /// Runs 0.6 s after the bite begins. The cursor must still be within 0.2 units, a wider ring
    /// than the 0.1 that started the bite, or the fish goes back to chasing.
    /// </summary>
    private void Check()
    {
        Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePos = new Vector3(mousePos.x, mousePos.y, 0);

        if (Vector2.Distance(mousePos, transform.position) < 0.2f)
        {
            // Sets the eaten state in the animator and slows the exit to speed 2; full then makes
            // Walk send it away instead of back to the chase.
            animator.SetBool("Eated", true);
            state = 2;
            speed = 2;
            full = true;
        }
        else
        {
            state = 0;
        }
    }

    private void Update()
    {
        inputX = 0;
        inputY = 0;


        switch (state)
        {
            case 0:
                // When SetMobile.isMobile is true it swims to the fixed targetPos1 instead and
                // then waits in state 1, which has no Update case.
                if (SetMobile.isMobile)
                {
                    if (Vector2.Distance(targetPos1.position, transform.position) > 0.1f)
                    {
                        Vector3 dir = (targetPos1.position - transform.position).normalized;

                        inputX = dir.x;
                        inputY = dir.y;
                    }
                    else
                    {
                        transform.position = targetPos1.position;
                        state = 1;

                        inputX = 0;
                        inputY = 0;
                    }
                }
                else
                {
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Input.mousePosition has z 0, so the converted point sits at the camera's z;
                    // zeroing it keeps the normalized direction below in the 2D plane.
                    mousePos = new Vector3(mousePos.x, mousePos.y, 0);
                    if (Vector2.Distance(mousePos, transform.position) > 0.1f)
                    {
                        Vector3 dir = (mousePos - transform.position).normalized;

                        inputX = dir.x;
                        inputY = dir.y;
                    }
                    else
                    {
                        // The bite: state 1 holds the fish still until Check decides whether the
                        // cursor was caught.
                        animator.SetTrigger("Eats");
                        Invoke("Check", 0.6f);
                        state = 1;

                        inputX = 0;
                        inputY = 0;
                    }
                }
                break;

            case 2:
                if (Vector2.Distance(goAway.position, transform.position) > 0.1f)
                {
                    Vector3 dir = (goAway.position - transform.position).normalized;

                    inputX = dir.x;
                    inputY = dir.y;
                }
                else
                {
                    // Respawns and chases again, so the fish keeps looping until GoAway.
                    GoBack();

                    inputX = 0;
                    inputY = 0;
                }
                break;
            case 3:
                if (Vector2.Distance(goAway.position, transform.position) > 0.1f)
                {
                    Vector3 dir = (goAway.position - transform.position).normalized;

                    inputX = dir.x;
                    inputY = dir.y;
                }
                else
                {
                    inputX = 0;
                    inputY = 0;
                }
                break;
            case 4:
                break;
            default:
                break;
        }

        // Facing follows horizontal input only; with inputX 0 the sprite is unflipped.
        if (inputX > 0)
        {
            sprite.flipX = true;
        }
        else
        {
            sprite.flipX = false;
        }

        // Predicts next frame's y. For example, y -0.05 with inputY 1, speed 3 and deltaTime 0.02
        // gives 0.01, which is above a water line at 0, so y snaps to 0 and vertical velocity is
        // zeroed while horizontal motion continues.
        if (transform.position.y +(inputY*(speed*Time.deltaTime)) > waterY.position.y)
        {
            transform.position = new Vector3(transform.position.x, waterY.position.y, transform.position.z);
            inputY = 0;
        }

        rb.velocity = new Vector2(inputX * speed, inputY * speed);
    }

}
