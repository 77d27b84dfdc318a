/*
 * Runs one toucan raid on a bird that still has food. Awake picks the first bird found with a
 * non-zero numerator and takes its side from the bird's x. It mirrors the shared hover and leave
 * points to that side, or destroys itself if no bird has food. Scream starts an Invoke chain:
 * FlytoHover, Hover, FlyToSteal, Steal, GoAway, then GetDestroy. The collider is on only while
 * flying to hover and hovering, so a rock hit then cancels the chain and sends the toucan away. On
 * level 8, Awake and Hover also run a rock tutorial that pauses other play, and EndRockTutorial
 * lifts that pause.
 */
using UnityEngine;
using DG.Tweening;

public class TucanoController : MonoBehaviour
{
    public float screamTime = 3f;
    public float hoverTime = 5f;
    public float flySpeed = 1f;

    public AudioClip scream;
    public AudioClip hitByRock;
    public AudioClip stealFood;

    public Transform hoverTransform;
    public Transform goAwayTransform;

    bool goRight;
    CircleCollider2D circleCollider;


    public AudioSource audioso;
    BirdController[] birdControllers;
    BirdController birdTarget;
    Transform body;
    public SpriteRenderer bodySpriteRenderer;
    Animator animator;
    bool started;

    void Awake()
    {
        birdControllers = FindObjectsOfType<BirdController>();
        animator = GetComponent<Animator>();
        body = GetComponentInChildren<Transform>();
        ObstaclesController obstaclesController = FindObjectOfType<ObstaclesController>();
        hoverTransform = obstaclesController.tucanoHoverPoint;
        goAwayTransform = obstaclesController.tucanoGoAwayPoint;

        bool hasTarget = false;

        // The level 8 tutorial pauses the guará and food spawning and starts the rock hand. It
        // also removes food that was neither launched nor selected, so only rocks matter.
        if (FindAnyObjectByType<LevelSelectionControl>().level == 8)
        {
            FindAnyObjectByType<ObstaclesController>().PauseGuara(true);
            FindObjectOfType<CrabController>().CrabTucano8();
            FindObjectOfType<TutorialHands>().StartRock();
            // The hover is effectively endless, so on this level the toucan leaves only when hit
            // by a rock or when its target disappears.
            hoverTime = 9999999;
            FindObjectOfType<SpawnFoods>().PauseSpawnning(true);

            FoodController[] foodControllers = FindObjectsOfType<FoodController>();

            for (int i = 0; i < foodControllers.Length; i++)
            {
                if (foodControllers[i].hasLaunch == false && foodControllers[i].selected == false)
                {
                    Destroy(foodControllers[i].gameObject);
                }
            }
        }

        for (int i = 0; i < birdControllers.Length; i++)
        {
            // A single bird qualifies when numerator1 is non-zero; a double bird qualifies when
            // either numerator is non-zero. The first match ends the search.
            if (birdControllers[i].isSingle)
            {
                if (birdControllers[i].numerator1 == 0)
                {
                    continue;
                }
                hasTarget = true;
                birdTarget = birdControllers[i];
                // A bird at x > 0 sends the toucan right; x = 0 or less sends it left.
                if (birdControllers[i].gameObject.transform.position.x > 0)
                {
                    goRight = true;
                    break;
                }
                goRight = false;
                break;
            }
            else if (birdControllers[i].numerator1 != 0 || birdControllers[i].numerator2 != 0)
            {
                hasTarget = true;
                birdTarget = birdControllers[i];
                if (birdControllers[i].gameObject.transform.position.x > 0)
                {
                    goRight = true;
                    break;
                }
                goRight = false;
                break;
            }
        }

        if (hasTarget == false)
        {
            // Also ends the level 8 tutorial pause set up above. started stays false, so Update
            // does nothing for this toucan.
            GetDestroy();
            return;
        }

        if (goRight == false)
        {
            // Puts the shared hover and leave points on the obstacles controller on the left,
            // whichever side an earlier toucan left them on.
            hoverTransform.position = new Vector3(-Mathf.Abs(hoverTransform.position.x), hoverTransform.position.y, hoverTransform.position.z);
            goAwayTransform.position = new Vector3(-Mathf.Abs(goAwayTransform.position.x), goAwayTransform.position.y, goAwayTransform.position.z);

            // A 180° turn about the y axis mirrors the sprite to face left.
            transform.Rotate(0, 180, 0);
        }
        else
        {
            hoverTransform.position = new Vector3(Mathf.Abs(hoverTransform.position.x), hoverTransform.position.y, hoverTransform.position.z);
            goAwayTransform.position = new Vector3(Mathf.Abs(goAwayTransform.position.x), goAwayTransform.position.y, goAwayTransform.position.z);
        }


        circleCollider = GetComponent<CircleCollider2D>();
        // The collider stays off until FlytoHover, so rocks cannot hit the toucan while it enters.
        circleCollider.enabled = false;
        started = true;
    }

    void GoAway()
    {
        bodySpriteRenderer.color = new Color(1, 1, 1);

        transform.DOMove(new Vector3(goAwayTransform.position.x, goAwayTransform.position.y, goAwayTransform.position.z), flySpeed);
        // Destroys the toucan once the leave tween, lasting flySpeed seconds, is done.
        Invoke("GetDestroy", flySpeed);
    }

    void GetDestroy()
    {
        // On level 8 the rock tutorial's pause ends with the toucan, hit by a rock or not.
        EndRockTutorial();
        FindAnyObjectByType<GameLogic>().DicaTucano(false);
        Destroy(gameObject);
    }

    void EndRockTutorial()
    {
        if (FindAnyObjectByType<LevelSelectionControl>().level == 8)
        {
            FindAnyObjectByType<ObstaclesController>().PauseGuara(false);
            FindObjectOfType<TutorialHands>().StopRocks();
            FindObjectOfType<SpawnFoods>().PauseSpawnning(false);
        }
    }

    /// <summary>
    /// The red tint shows the hit. The toucan leaves after flySpeed seconds without stealing, since
    /// the steal step was cancelled.
    /// </summary>
    void HitByRock()
    {
        EndRockTutorial();

        bodySpriteRenderer.color = new Color(1, .5f, .5f);
        animator.SetTrigger("Hit");

        audioso.clip = hitByRock;
        audioso.Play();
        Invoke("GoAway", flySpeed);
    }


    public void Scream()
    {
        audioso.clip = scream;
        audioso.Play();
        // Starting the flight flySpeed seconds early makes the toucan arrive as the scream time
        // ends: with 3 and 1, it leaves at 2 s and arrives at 3 s.
        Invoke("FlytoHover", screamTime - flySpeed);
    }



    void FlytoHover()
    {
        transform.DOMove(new Vector3(hoverTransform.position.x, hoverTransform.position.y, hoverTransform.position.z), flySpeed);
        circleCollider.enabled = true;
        Invoke("Hover", flySpeed);
    }

    void Hover()
    {
        int currentLevel = FindAnyObjectByType<LevelSelectionControl>().level;
        if (currentLevel == 8)
        {
            // On level 8, the hover also shows the toucan's balloon and pauses the game until the
            // player dismisses it.
            FindAnyObjectByType<TextBalloonsController>().TucanoText(transform.position, goRight);
            FindAnyObjectByType<GameLogic>().PauseBalloon(true);
        }

        Invoke("FlyToSteal", hoverTime);

    }


    void FlyToSteal()
    {
        animator.SetTrigger("Attack");
        // The collider goes off for the attack, so a rock can no longer stop the steal.
        circleCollider.enabled = false;
        // Flies to where the target is now; the tween does not follow the bird if it moves.
        transform.DOMove(new Vector3(birdTarget.transform.position.x, birdTarget.transform.position.y, birdTarget.transform.position.z), flySpeed);
        Invoke("Steal", flySpeed);
    }

    /// <summary>
    /// Takes one unit of food. A double bird with both numerators non-zero loses from a random
    /// side; otherwise it loses from the non-zero side. Example: numerators 2 and 0 become 1 and 0.
    /// </summary>
    void Steal()
    {
        if (birdTarget.isSingle)
        {
            birdTarget.numerator1--;
        }
        else
        {
            if (birdTarget.numerator1 != 0 && birdTarget.numerator2 != 0)
            {
                if (Random.Range(0, 2) == 0)
                {
                    birdTarget.numerator1--;
                }
                else
                {
                    birdTarget.numerator2--;
                }
            }
            else if (birdTarget.numerator1 != 0)
            {
                birdTarget.numerator1--;
            }
            else
            {
                birdTarget.numerator2--;
            }
        }

        birdTarget.UpdateSegments();
        audioso.clip = stealFood;
        audioso.Play();
        animator.SetTrigger("StopAttacking");
        GoAway();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Rock"))
        {
            circleCollider.enabled = false;
            // Cancels every pending step, such as hover or steal, before HitByRock schedules the
            // leave.
            CancelInvoke();
            HitByRock();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The target was destroyed, for example when fed, so the toucan leaves with nothing and is
        // destroyed, its tip with it, once it has flown off.
        if (birdTarget == null && started)
        {
            // Clearing started makes this leave sequence run only once.
            started = false;

            bodySpriteRenderer.color = new Color(1, 1, 1);

            transform.DOMove(new Vector3(goAwayTransform.position.x, goAwayTransform.position.y, goAwayTransform.position.z), flySpeed);
            // A pending hover or steal would reach for the bird that is gone.
            CancelInvoke();
            Invoke("GetDestroy", flySpeed);

        }

    }
}
