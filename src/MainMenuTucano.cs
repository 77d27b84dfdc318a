/*
 * Moves a menu character that flies from spawnPoint to targetPos1 with a Rigidbody2D and then
 * waits for clicks. Update sets velocity from the state: state 0 heads for the target at speed 3,
 * state 3 heads for goAway, and other states stand still. A click in state 1 shows the right-hand
 * speech balloon and sets the Attack bool, entering state 4; a click in state 4 hides it and Walk
 * returns to state 1 at once. GoBack resets position, state, speed and animator so it flies in
 * again, and GoAway does nothing.
 */
using UnityEngine;

public class MainMenuTucano : MonoBehaviour
{
    public Transform spawnPoint;
    public Transform targetPos1;
    public Transform goAway;
    private float danceCDC;
    public GameObject ballon;
    public GameObject ballonRight;

    float danceCD = 1f;
    float danceTime = 0.5f;

    Animator animator;
    Rigidbody2D rb;

    int state;
    float speed = 3;
    float inputX;
    float inputY;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        // The animator is taken from this object here, rather than assigned in the Inspector.
        animator = GetComponent<Animator>();

        transform.position = spawnPoint.position;
        state = 0;
        speed = 3f;
        // Starting pose for the flight; Attack is cleared so it doesn't carry into the flight.
        animator.SetTrigger("Hit");
        animator.SetBool("Attack", false);
        ballonRight.SetActive(false);
    }
    public void GoAway()
    {
    }
    public void GoBack()
    {
        transform.position = spawnPoint.position;
        state = 0;
        speed = 3f;
        animator.SetTrigger("Hit");
        animator.SetBool("Attack", false);
        ballonRight.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (state == 1)
        {
            // Places the balloon at the character's screen-pixel position before showing it.
            ballon.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            ballonRight.SetActive(true);
            ballonRight.GetComponentInChildren<Febucci.UI.TypewriterByCharacter>().StartShowingText(true);
            // The Attack bool holds the animation until Walk clears it, unlike a one-shot trigger.
            animator.SetBool("Attack", true);
            state = 4;
        }
        else if(state == 4)
        {
            ballonRight.SetActive(false);
            // Unlike the clicked state-1 branch, this has no delay: it leaves attack and returns
            // to idle in the same click.
            Walk();
        }
    }
    void Walk()
    {
        // StopAttacking trigger plus clearing the bool together leave the attack animation.
        animator.SetTrigger("StopAttacking");
        animator.SetBool("Attack", false);
        danceCDC = 0f;
        state = 1;
    }

    // Update is called once per frame
    void Update()
    {
        inputX = 0;
        inputY = 0;

        switch (state)
        {
            case 0:
                if (Vector2.Distance(targetPos1.position, transform.position) > 0.1f)
                {
                    inputX = (targetPos1.position - transform.position).normalized.x;
                    inputY = (targetPos1.position - transform.position).normalized.y;
                }
                else
                {
                    // Snaps onto the target; speed 2 then applies only to later movement in state
                    // 3, since GoBack restores 3.
                    transform.position = targetPos1.position;
                    state = 1;
                    speed = 2;
                    inputX = 0;
                    inputY = 0;
                }
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                if (Vector2.Distance(goAway.position, transform.position) > 0.1f)
                {
                    inputX = (goAway.position - transform.position).normalized.x;
                    inputY = (goAway.position - transform.position).normalized.y;
                }
                else
                {
                    inputX = 0;
                    inputY = 0;
                }
                break;
            case 4:
                break;
        }

        // Velocity is direction times speed, e.g. (3, 0) for a target straight right while flying
        // in; zero inputs stop the body.
        rb.velocity = new Vector2(inputX * speed, inputY * speed);
    }
}
