/*
 * Moves a menu character that flies from spawnPoint to targetPos1, lands, and then reacts to
 * clicks with a speech balloon and animations. Update turns the current state into a Rigidbody2D
 * velocity: state 0 flies toward the target, state 3 flies toward goAway, and other states stand
 * still. A click in state 1 shows the balloon and switches to state 4, and a click in state 4
 * hides it; each schedules a delayed Walk or Walk2 step. GoBack puts it back at the spawn in state
 * 0, while GoAway only hides the balloon.
 */
using UnityEngine;

public class MainMenuGuara : MonoBehaviour
{
    public Transform spawnPoint;
    public Transform targetPos1;
    public Transform goAway;
    private float danceCDC;
    public GameObject ballon;
    public GameObject ballonLeft;

    float danceCD = 1f;
    /// <summary>
    /// Delay in seconds before Walk or Walk2 runs after a click.
    /// </summary>
    float danceTime = 0.5f;

    public Animator animator;
    Rigidbody2D rb;

    /// <summary>
    /// 0 flying in, 1 landed and idle, 3 flying to goAway, 4 balloon shown or waiting to go back to
    /// idle.
    /// </summary>
    int state;
    float speed = 5;
    float inputX;
    float inputY;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();

        // Starts at the spawn point already in state 0, so it flies in as soon as Update runs.
        transform.position = spawnPoint.position;
        state = 0;
        speed = 5f;
        animator.SetTrigger("Fly");
        ballonLeft.SetActive(false);
    }
    public void GoAway()
    {
        ballonLeft.SetActive(false);
    }
    public void GoBack()
    {
        transform.position = spawnPoint.position;
        state = 0;
        speed = 5f;
        animator.SetTrigger("Fly");
        // Clears a queued Attack trigger so it cannot fire after the character has been reset.
        animator.ResetTrigger("Attack");
        // A step still pending from a click would land it mid-flight.
        CancelInvoke();
        ballonLeft.SetActive(false);
    }

    private void OnMouseDown()
    {
        if (state == 1)
        {
            // Only starts charging if that clip is not already playing, so repeated clicks don't
            // restart it; layer 0 must have at least one clip playing.
            if (animator.GetCurrentAnimatorClipInfo(0)[0].clip.name != "ChargingAttack")
                animator.SetTrigger("Charging");
            // Drops any pending Walk or Walk2 so only the step scheduled below runs.
            CancelInvoke();
            // Converts the character's world position to screen pixels, which suits a balloon on a
            // screen-space canvas.
            ballon.transform.position = Camera.main.WorldToScreenPoint(transform.position);
            ballonLeft.SetActive(true);
            ballonLeft.GetComponentInChildren<Febucci.UI.TypewriterByCharacter>().StartShowingText(true);
            // After 0.5 s Walk fires the Attack trigger; state is already 4, so the next click
            // hides the balloon.
            Invoke("Walk", danceTime);
            state = 4;
        }
        else if (state == 4)
        {
            ballonLeft.SetActive(false);
            CancelInvoke();
            // State stays 4 until Walk2 sets it back to 1 after 0.5 s, and another click in that
            // window restarts the delay.
            Invoke("Walk2", danceTime);
            state = 4;
        }
    }
    void Walk()
    {
        animator.SetTrigger("Attack");
        danceCDC = 0f;
    }
    void Walk2()
    {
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
                // Within 0.1 units it counts as arrived; at speed 5 a frame rarely overshoots
                // that.
                if (Vector2.Distance(targetPos1.position, transform.position) > 0.1f)
                {
                    inputX = (targetPos1.position - transform.position).normalized.x;
                    inputY = (targetPos1.position - transform.position).normalized.y;
                }
                else
                {
                    // Snaps exactly onto the target and lands, which stops the movement from the
                    // next frame on.
                    transform.position = targetPos1.position;
                    state = 1;
                    animator.SetTrigger("Land");
                    speed = 5;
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

        // Direction times speed: a target straight to the right gives velocity (5, 0), and any
        // state that leaves the inputs at 0 stops the body.
        rb.velocity = new Vector2(inputX * speed, inputY * speed);
    }
}
