/*
 * Runs one Guara event as a chain of timed calls. LowerWater drains the water, clears unlaunched
 * food and pauses spawning. After waterUDTime, GuaraGettingHere flies the bird in;
 * GuaraGettingHere2 then lands it, and 0.875 s later the chase starts. Update moves the bird
 * toward the crab and charges an attack when close. GoAway, reached after totalTime or on a rock
 * hit, cancels pending calls and flies off; WaterUp and then SpawnFoods resume play and destroy
 * the object. LowerWater must run first because it fills gl, crab and obstacles.
 */
using DG.Tweening;
using UnityEngine;

public class GuaraController : MonoBehaviour
{
    public float guaraSpeed = 2f;
    public float chargingTime = 1f;
    public float totalTime = 10f;
    public float guaraReachingTime = 3.1f;
    public float waterUDTime = 6f;
    public float waterY = -5.94f;
    public float timeLanded = 10f;
    private float chargingTimer;
    private float crabXPosD = 0.1f; //distance from guara to crab for him to stop

    [Space]
    public Transform water;
    /// <summary>
    /// Water height and first water-limit height before lowering, restored by WaterUp.
    /// </summary>
    private float waterOriY;
    private float waterLimitOri;

    [Space]
    public GameObject bubbles;
    public SpriteRenderer sprite;

    [Space]
    public AudioSource guaraScream;
    public AudioSource guaraAttack;
    public AudioClip guaraHitRock;
    public AudioClip waterDown;
    public AudioClip waterUp;

    private bool chasing;
    private bool chargingAttack;
    private bool hit;

    [Space]
    public GameObject bick;
    public GameObject chargingEffect;

    [Space]
    public Animator anim;
    public Transform guaraGoPoint;
    public Transform guaraGoAway;

    private CrabController crab;
    private ObstaclesController obstacles;
    private GameLogic gl;

    private void Awake()
    {
    }

    public void LowerWater()
    {
        gl = FindAnyObjectByType<GameLogic>();
        BaiacuController baiacu = FindAnyObjectByType<BaiacuController>();
        if (baiacu != null)
        {
            Destroy(baiacu.gameObject);
        }

        obstacles = FindObjectOfType<ObstaclesController>();
        // Starts fully transparent; GuaraGettingHere fades alpha to 1 over guaraReachingTime.
        sprite.color = new Color(1, 1, 1, 0f);

        crab = FindObjectOfType<CrabController>();
        crab.WaterDown();
        FindObjectOfType<SpawnFoods>().PauseSpawnning(true);
        // Only foods not yet launched are destroyed; launched ones stay in flight.
        FoodController[] foods = FindObjectsOfType<FoodController>();
        for (int i = 0; i < foods.Length; i++)
        {
            if (!foods[i].hasLaunch)
            {
                Destroy(foods[i].gameObject);
            }
        }
        waterOriY = water.transform.position.y;
        bubbles.SetActive(false);

        water.DOMoveY(waterY, waterUDTime);
        waterLimitOri = crab.waterLimits[0].position.y;
        // waterLimits[0] moves down to the height of waterLimits[1] over the same duration as the
        // water.
        crab.waterLimits[0].DOMoveY(crab.waterLimits[1].position.y, waterUDTime);

        water.GetComponent<AudioSource>().clip = waterDown;
        water.GetComponent<AudioSource>().Play();

        Invoke("GuaraGettingHere", waterUDTime);
        // Both delays count from this call in scaled time. With the defaults the arrival starts at
        // 6 s and GoAway fires at 10 s. A frozen timeScale, as during a level-13 balloon, holds
        // both back.
        Invoke("GoAway", totalTime);
    }

    public void GuaraGettingHere()
    {
        LevelSelectionControl levelSelect = FindAnyObjectByType<LevelSelectionControl>();

        gl.MusicGuara(true);
        crab.animator.SetBool("Walking", true);
        guaraScream.Play();
        transform.DOMove(guaraGoPoint.position, guaraReachingTime);

        sprite.DOFade(1f, guaraReachingTime);

        // On level 13 a text balloon freezes time as the approach starts.
        // GameLogic.PauseBalloon(false) then calls GuaraGettingHere2 in place of the Invoke below.
        if (levelSelect.level == 13)
        {
            FindAnyObjectByType<TextBalloonsController>().GuaraText(transform.position, transform.position.x > 0);
            gl.PauseBalloon(true);
        }
        else
        {
            Invoke("GuaraGettingHere2", guaraReachingTime);
        }
    }

    public void GuaraGettingHere2()
    {
        anim.SetTrigger("Land");
        Invoke("GuaraStartChasing", 0.875f);
    }

    public void GuaraStartChasing()
    {
        chasing = true;
    }

    void Attack()
    {
        anim.SetTrigger("Attack");
        bick.SetActive(true);
        chargingEffect.SetActive(false);

        guaraAttack.Play();
        Invoke("FinishAttack", chargingTime / 4f);
    }

    void FinishAttack()
    {
        bick.SetActive(false);
        chargingAttack = false;
    }

    public void GoAway()
    {
        gl.MusicGuara(false);

        chargingEffect.SetActive(false);
        bick.SetActive(false);
        chargingAttack = false;

        // CancelInvoke with no arguments drops every pending Invoke on this component. That
        // includes the totalTime GoAway when a rock triggered this early, and any pending Attack
        // or chase start.
        CancelInvoke();
        chasing = false;
        guaraScream.Play();
        anim.SetTrigger("Fly");
        transform.DOMove(guaraGoAway.position, guaraReachingTime);
        Invoke("WaterUp", guaraReachingTime);
    }

    public void WaterUp()
    {
        crab.animator.SetBool("Walking", false);
        bubbles.SetActive(true);
        water.DOMoveY(waterOriY, waterUDTime);
        crab.waterLimits[0].DOMoveY(waterLimitOri, waterUDTime);
        crab.inWater = true;

        water.GetComponent<AudioSource>().clip = waterUp;
        water.GetComponent<AudioSource>().Play();

        Invoke("SpawnFoods", waterUDTime);
    }

    public void SpawnFoods()
    {
        obstacles.PauseGuara(false);
        FindObjectOfType<SpawnFoods>().PauseSpawnning(false);
        Destroy(gameObject);
    }

    private void Update()
    {
        if (chasing && !chargingAttack)
        {
            // Within crabXPosD (0.1) on x, the bird stops, shows the charging effect and schedules
            // Attack after chargingTime. chargingAttack then blocks movement until FinishAttack
            // runs chargingTime / 4 after the strike. Otherwise the bird steps guaraSpeed units
            // per second toward the crab. Example: crab at x 2 and Guara at 1.5 moves right with
            // Velocity -1.
            if (Mathf.Abs(crab.transform.position.x - transform.position.x) < crabXPosD)
            {
                chargingAttack = true;
                chargingEffect.SetActive(true);

                anim.SetTrigger("Charging");

                chargingTimer = chargingTime;
                Invoke("Attack", chargingTime);
            }
            else if (crab.transform.position.x - transform.position.x > crabXPosD)
            {
                transform.position += guaraSpeed * Time.deltaTime * Vector3.right;
                anim.SetFloat("Velocity", -1);
            }
            else if (crab.transform.position.x - transform.position.x < crabXPosD)
            {
                transform.position -= guaraSpeed * Time.deltaTime * Vector3.right;
                anim.SetFloat("Velocity", 1);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Rock"))
        {
            if (!hit)
            {
                print("hitByRock");
                hit = true;
                foreach (var col in gameObject.GetComponents<BoxCollider2D>())
                {
                    col.enabled = false;
                }
                // The hit-rock clip is swapped in before GoAway plays guaraScream, so the hit
                // sound is what plays. hit and the disabled colliders make this run only once.
                guaraScream.clip = guaraHitRock;
                GoAway();
            }
        }
    }

}
