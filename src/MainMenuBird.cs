/*
 * Drives a main-menu bird that flies to a perch, waits there, and leaves on request, using an
 * integer state stepped in Update. Each frame the active state produces a unit direction, which is
 * scaled by speed into the Rigidbody2D velocity. GoBack starts a visit from the spawn point and
 * GoAway ends it. Clicking the perched bird opens the right-hand typewriter balloon and freezes
 * it, and clicking again closes it.
 */
using UnityEngine;

public class MainMenuBird : MonoBehaviour
{

    public Transform spawnPoint;
    public Transform targetPos1;
    public Transform goAway;

    private float danceCD = 1f;
    private float danceCDC;
    private float danceTime = 0.5f;

    public Animator animator;

    private Rigidbody2D rb;

    private int state;
    /*
    states
    0 - indo pra fase 1
    1 - fase 1 (espera)
    3 - indo pra fora da tela
    4 - diz um texto 

    */


    private float inputX;
    private float inputY;
    private float speed = 5;

    public GameObject ballon;
    public GameObject ballonRight;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        transform.position = spawnPoint.position;
        // State 2 has no case in Update, so velocity stays zero and the bird holds at the spawn
        // point until GoBack sets state 0.
        state = 2;
        speed = 5;
        animator.SetTrigger("Fly");

        ballonRight.SetActive(false);
    }

    public void GoAway()
    {
        speed = 5;
        state = 3;
        animator.SetTrigger("Fly");

        ballonRight.SetActive(false);
    }

    public void GoBack()
    {
        // Teleports to the spawn point before flying, so every approach starts from the same
        // place.
        transform.position = spawnPoint.position;
        state = 0;
        speed = 5;
        animator.SetTrigger("Fly");

        ballonRight.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (state == 1)
        {
            // Moves the balloon container to the bird's position in screen pixels; clicks have an
            // effect only while perched (state 1) or talking (state 4).
            ballon.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            ballonRight.SetActive(true);
            ballonRight.GetComponentInChildren<Febucci.UI.TypewriterByCharacter>().StartShowingText(true);
            state = 4;
        }
        else if (state == 4)
        {
            ballonRight.SetActive(false);
            state = 1;
        }
    }

    private void Walk()
    {
        animator.SetTrigger("Attack");
        danceCDC = 0;
    }

    private void Walk2()
    {
        danceCDC = 0;
        state = 1;
    }

    private void Update()
    {
        inputX = 0;
        inputY = 0;


        switch (state)
        {
            case 0:
                // Arrival counts within 0.1 units, after which the position is snapped exactly
                // onto the target and the Land trigger fires.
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
                    animator.SetTrigger("Land");
                    speed = 5;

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

        // dir is unit length, so speed 5 gives 5 units per second; states that set no input leave
        // it at 0, which stops the body.
        rb.velocity = new Vector2(inputX * speed, inputY * speed);
    }

}
