/*
 * Moves a main-menu crab along a fixed route. It flies to targetPos1, drops straight down to
 * groundY, then paces between the x positions of walkPoint1 and walkPoint2. An integer state picks
 * each leg in Update, and the unit direction both becomes the Rigidbody2D velocity and feeds the
 * animator's SpeedX and SpeedY. Clicking while it paces opens a typewriter balloon and freezes it,
 * and clicking again resumes pacing. GoAway sends it to goAway, and GoBack restarts the route from
 * spawnPoint.
 */
using UnityEngine;

public class MainMenuCrab : MonoBehaviour
{

    public Transform spawnPoint;
    public Transform targetPos1;
    public Transform walkPoint1;
    public Transform walkPoint2;
    public Transform goAway;

    /// <summary>
    /// Default ground height, replaced by any inspector value; state 1 drops the crab vertically
    /// onto it.
    /// </summary>
    public float groundY = -3.29f;

    private float danceCD = 0.04f;
    private float danceCDC;
    private float danceTime = 0.2f;

    private Animator animator;

    private Rigidbody2D rb;

    private int state;
    /*
    states
    0 - indo pra fase 1
    1 - indo pro chão
    2 - andando no chão na fase 1
    3 - indo pra fora da tela
    4 - diz um texto 

    */

    private float inputX;
    private float inputY;
    private float speed = 3;

    /// <summary>
    /// Starts false, so the first pacing leg heads for walkPoint1 before turning toward walkPoint2.
    /// </summary>
    private bool goingRight;

    public GameObject ballon;
    public GameObject ballonRight;
    public GameObject ballonLeft;

    public Transform bodyT;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        transform.position = spawnPoint.position;
        state = 0;
        speed = 3;
        // Walking stays false through the approach and the drop, and turns true only on landing.
        animator.SetBool("Walking", false);
    }

    public void GoAway()
    {
        speed = 5;
        state = 3;
        // Clears both animator flags whichever state the crab was in, including mid-walk or
        // mid-talk.
        animator.SetBool("Walking", false);
        animator.SetBool("Talking", false);

        ballonLeft.SetActive(false);
        ballonRight.SetActive(false);
    }

    public void GoBack()
    {
        transform.position = spawnPoint.position;
        state = 0;
        speed = 3;
        animator.SetBool("Walking", false);
        animator.SetBool("Talking", false);

        ballonLeft.SetActive(false);
        ballonRight.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (state == 2)
        {
            CancelInvoke();
            ballon.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            // The side is chosen from the crab's world x: at x 2 it shows ballonLeft, and at x 0
            // or -2 it shows ballonRight.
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

            // Talking stays true until the second click or GoAway/GoBack clears it.
            animator.SetBool("Talking", true);
            state = 4;
        }
        else if (state == 4)
        {
            ballonLeft.SetActive(false);
            ballonRight.SetActive(false);
            animator.SetBool("Talking", false);
            // Pacing resumes in the same direction, because goingRight is untouched while talking.
            state = 2;
        }
    }

    private void Walk()
    {
        danceCDC = 0;
        state = 2;
    }

    private void Update()
    {
        inputX = 0;
        inputY = 0;

        switch (state)
        {
            case 0:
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
                    // The drop to the ground runs at speed 2, slower than the approach at 3.
                    speed = 2;

                    inputX = 0;
                    inputY = 0;
                }
                break;

            case 1:

                // The target shares the crab's x, so dir is (0, -1) above the ground or (0, 1)
                // below it. For example, from y 0 with groundY -3.29 it falls at 2 units per
                // second for about 1.6 s.
                if (Vector2.Distance(new Vector3(transform.position.x, groundY, transform.position.z), transform.position) > 0.1f)
                {
                    Vector3 dir = (new Vector3(transform.position.x, groundY, transform.position.z) - transform.position).normalized;

                    inputX = dir.x;
                    inputY = dir.y;
                }
                else
                {
                    transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
                    // The only place bodyT's rotation is reset, done just before walking starts.
                    bodyT.rotation = Quaternion.Euler(0, 0, 0);
                    animator.SetBool("Walking", true);
                    state = 2;
                    speed = 3;

                    inputX = 0;
                    inputY = 0;
                }
                break;
            case 2:
                if (goingRight)
                {
                    // Targets are built at the crab's own y and z, so dir is purely horizontal:
                    // inputX is +1 or -1 and inputY is 0.
                    if (Vector2.Distance(new Vector3(walkPoint2.position.x, transform.position.y, transform.position.z), transform.position) > 0.1f)
                    {
                        Vector3 dir = (new Vector3(walkPoint2.position.x, transform.position.y, transform.position.z) - transform.position).normalized;

                        inputX = dir.x;
                        inputY = dir.y;
                    }
                    else
                    {
                        // On arrival only the direction flips and input stays 0, so the crab
                        // stands still for one frame at each end.
                        goingRight = false;
                    }
                }
                else
                {
                    if (Vector2.Distance(new Vector3(walkPoint1.position.x, transform.position.y, transform.position.z), transform.position) > 0.1f)
                    {
                        Vector3 dir = (new Vector3(walkPoint1.position.x, transform.position.y, transform.position.z) - transform.position).normalized;

                        inputX = dir.x;
                        inputY = dir.y;
                    }
                    else
                    {
                        goingRight = true;
                    }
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

        // The animator receives the unit direction, not the velocity, so SpeedX and SpeedY stay
        // between -1 and 1 at any speed.
        animator.SetFloat("SpeedX", inputX);
        animator.SetFloat("SpeedY", inputY);

        // At speed 3 the crab paces at 3 units per second; state 4 leaves input at 0, which stops
        // it in place while talking.
        rb.velocity = new Vector2(inputX * speed, inputY * speed);
    }

}
