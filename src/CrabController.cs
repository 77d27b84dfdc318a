/*
 * Moves a 2D player character inside a rectangle marked by four transforms and lets it pick up and
 * let go of objects tagged Food or Rock. Update runs MoveCrab, then InteractInput, then
 * AnimateCrab. MoveCrab turns input into inputX and inputY, clamps them at the water edges and
 * writes the Rigidbody2D velocity. InteractInput sets the touch flag and handles keyboard pick-up
 * and drop, and the touch flag is not read until MoveCrab runs on the next frame. With
 * touchControls on, crabState drives a small state machine of idle, heading to a target, holding
 * and frozen; with it off, the trigger callbacks keep the nearest overlapping Food or Rock in
 * interactObj. Hold, Drop and StoppedHolding share lastInteractObj, isHolding and the collider's
 * enabled flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrabController : MonoBehaviour
{
    /// <summary>
    /// Scales inputX and inputY, each roughly in -1..1, into velocity in world units per second;
    /// the edge clamp uses it too, to predict the next position.
    /// </summary>
    public float swimSpeed;
    public bool withItem;
    public bool withFood;
    /// <summary>
    /// Read by index only: [0] gives the top y, [1] the bottom y, [2] the right x and [3] the left
    /// x, so at least four entries are needed. Entry [0] also caps the y of every tapped or clicked
    /// point target.
    /// </summary>
    public Transform[] waterLimits;
    /// <summary>
    /// Usually toggled through InterectText, but on level 8 the trigger callbacks set it directly
    /// for rocks, bypassing the intText check.
    /// </summary>
    public GameObject interactText;
    /// <summary>
    /// Current candidate or target. Keyboard mode sets it from the trigger callbacks; touch mode
    /// sets it from a raycast or NewTarget. It is set to null once the object is picked up, so the
    /// same object is not taken twice.
    /// </summary>
    private GameObject interactObj;
    /// <summary>
    /// The object being held. Drop, the drop paths in InteractInput, WaterDown and CrabTucano8 all
    /// end by destroying it.
    /// </summary>
    private GameObject lastInteractObj;
    private Rigidbody2D rb;
    public Animator animator;
    /// <summary>
    /// True from a pick-up until StoppedHolding. While it is true, all three trigger callbacks
    /// return early, so no new candidates are collected.
    /// </summary>
    public bool isHolding;
    /// <summary>
    /// Direction for this frame. MoveCrab writes it, the edge clamp may zero either axis, and both
    /// the animator and rb.velocity read it. Under touch controls it keeps its value across frames
    /// until a branch overwrites it.
    /// </summary>
    private float inputX, inputY;
    private DivisorController divisor;
    private CircleCollider2D circleCollider;
    private GameLogic gL;
    private FoodTrajectory fT;
    /// <summary>
    /// Starts true and WaterDown sets it false. When it is false, picking up a rock leaves the
    /// circle collider enabled.
    /// </summary>
    public bool inWater = true;
    /// <summary>
    /// Food and Rock objects that entered the trigger while not holding, in keyboard mode only. A
    /// pick-up empties it.
    /// </summary>
    private List<GameObject> interactList = new List<GameObject>();
    /// <summary>
    /// Loaded in Awake from the PlayerPrefs key "TouchControls": only the value 1 turns it on, and
    /// a missing key reads as 0, which means off.
    /// </summary>
    public bool touchControls;
    /// <summary>
    /// Written by InteractInput and read by MoveCrab on the following frame.
    /// </summary>
    private bool touch;
    private float touchTimer;
    /// <summary>
    /// targetPos starts at the spawn position. mousePos holds the pointer or tap converted to world
    /// space with z forced to 0.
    /// </summary>
    Vector3 mousePos, targetPos;
    bool goingToTarget;
    /// <summary>
    /// MoveCrab's switch handles 0 to 3; any other value falls to default and leaves the previous
    /// inputX and inputY in effect.
    /// </summary>
    public int crabState;
    // 0 - nada, 1 - indo pra comida, 2 - já tem comida esperando onde jogar
    /// <summary>
    /// Names for the crabState values that FoodController sets.
    /// </summary>
    public static class CrabState
    {
        /// <summary>
        /// Holded matches the value 2 that Hold sets. Throw matches 3, the state in which MoveCrab
        /// zeroes input and InteractInput forces touch to false.
        /// </summary>
        public const int Face = 0, Land = 0, Holded = 2, Throw = 3;
    }
    /// <summary>
    /// While true, InteractInput treats input as it does in state 3: touch stays false until Fire1
    /// is released on desktop, or the first touch ends or is cancelled on mobile, which clears this
    /// flag.
    /// </summary>
    public bool justLaunch;
    private LevelController levelController;
    private FoodButtons fb;
    /// <summary>
    /// When set, Update returns before any movement or input handling.
    /// </summary>
    public bool pause;

    /// <summary>
    /// Start overwrites this with gL.CrabInteractText(). It gates InterectText, so false keeps the
    /// prompt hidden except for the level 8 rock case.
    /// </summary>
    public bool intText = true;

    private float touchCooldown = 0.2f;

    /// <summary>
    /// CheckBordersTouch uses these four bounds (x from -8 to 8, y from -3.356 to 1.5) to reject
    /// mobile taps that land outside that window.
    /// </summary>
    private float mouseMaxY = 1.5f;
    private float mouseMinY = -3.356f;
    float mouseMaxX = 8f;
    float mouseMinX = -8f;

    /// <summary>
    /// Arrival radius for point targets: within 0.2 units the crab stops or snaps. Object targets
    /// use 0.75 instead.
    /// </summary>
    private float touchControlsColi = 0.2f;

    /// <summary>
    /// Caches scene lookups and components once. Every later method dereferences these without null
    /// checks, so each object must exist in the scene.
    /// </summary>
    void Awake()
    {
        touchTimer = touchCooldown;
        targetPos = transform.position;
        divisor = FindAnyObjectByType<DivisorController>();
        levelController = FindAnyObjectByType<LevelController>();
        gL = FindObjectOfType<GameLogic>();
        fT = FindAnyObjectByType<FoodTrajectory>();
        circleCollider = GetComponent<CircleCollider2D>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        fb = FindAnyObjectByType<FoodButtons>();
        touchControls = PlayerPrefs.GetInt("TouchControls") == 1;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Runs after every Awake, so gL is already assigned here.
        intText = gL.CrabInteractText();
    }

    // Update is called once per frame
    void Update()
    {
        // Time.deltaTime is 0 when Time.timeScale is 0, so nothing moves or reacts while time is
        // stopped. Returning here also skips the velocity write, so rb.velocity keeps whatever
        // MoveCrab last set.
        if (Time.deltaTime == 0 || pause)
            return;

        // MoveCrab runs before InteractInput, so a tap or click registered this frame only affects
        // movement on the next frame.
        MoveCrab();
        InteractInput();
        AnimateCrab();

        if (interactObj != null)
        {
            print(interactObj);
        }
    }

    /// <summary>
    /// Turns raw input into the touch flag and handles keyboard pick-up and drop. On mobile touch
    /// lasts from Began until Ended or Canceled. On desktop it is true only on the frame Fire1 goes
    /// down.
    /// </summary>
    private void InteractInput()
    {
        if (SetMobile.isMobile)
        {

            // On mobile without touch controls nothing happens here; keyboard pick-up and drop
            // exist only off mobile.
            if (touchControls)
            {
                // Tracks the first touch regardless of state. The block below repeats this for
                // free states or forces touch to false in state 3 and after a launch.
                if (Input.touchCount > 0)
                {
                    Touch tap = Input.GetTouch(0);
                    switch (tap.phase)
                    {
                        case TouchPhase.Began:
                            touch = true;
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            touch = false;
                            break;
                    }
                }
                if (crabState != 3 && !justLaunch)
                {
                    if (Input.touchCount > 0)
                    {
                        Touch tap = Input.GetTouch(0);
                        switch (tap.phase)
                        {
                            case TouchPhase.Began:
                                touch = true;
                                break;
                            case TouchPhase.Ended:
                            case TouchPhase.Canceled:
                                touch = false;
                                break;
                        }
                    }

                }
                else
                {
                    touch = false;
                    if (Input.touchCount > 0)
                    {
                        // The finger lifting, or the touch being cancelled, after a launch
                        // re-arms input for the next tap.
                        if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                        {
                            justLaunch = false;
                        }
                    }
                }

            }
        }
        else
        {
            if (touchControls)
            {
                // On desktop, touch is true only on the frame Fire1 goes down, so MoveCrab sees a
                // click once. On mobile, touch stays true while the finger is down and the raycast
                // repeats every frame.
                if (crabState != 3 && !justLaunch)
                {
                    touch = Input.GetButtonDown("Fire1");

                    // Fire2 while holding discards the held object: crabState goes back to 0 and
                    // Drop runs, which also calls StoppedHolding.
                    if (Input.GetButtonDown("Fire2") && isHolding)
                    {
                        fT.HideTrajectory();

                        gL.DicaSele(false);
                        gL.DicaTraj(false);

                        crabState = 0;

                        Drop();

                        Destroy(lastInteractObj);
                        StoppedHolding();
                    }
                }
                else
                {
                    touch = false;
                    if (Input.GetButtonUp("Fire1"))
                    {
                        justLaunch = false;
                    }
                }


            }
            else
            {
                // Keyboard mode: E or Space picks up the current candidate. The triggers clear and
                // ignore candidates while holding, so interactObj is normally null at that point.
                if (interactObj != null)
                {
                    if (Input.GetKeyDown(KeyCode.E) || (Input.GetKeyDown(KeyCode.Space) && !isHolding))
                    {
                        // Anything without a FoodController takes the rock path, which assumes a
                        // RockController is present and throws a NullReferenceException otherwise.
                        if (interactObj.GetComponent<FoodController>() != null)
                        {
                            // The same steps as Hold, except crabState is left unchanged.
                            lastInteractObj = interactObj;

                            isHolding = true;
                            InterectText(false);
                            interactList.Clear();

                            // Turning the collider off stops trigger callbacks while the food is
                            // held; StoppedHolding turns it back on.
                            circleCollider.enabled = false;
                            interactObj.GetComponent<FoodController>().FoodSelect();

                            interactObj = null;
                            // Returning here keeps the drop block below from seeing isHolding as
                            // true and undoing the pick-up on the same key press.
                            return;
                        }
                        else
                        {
                            lastInteractObj = interactObj;

                            isHolding = true;
                            InterectText(false);

                            interactObj.GetComponent<RockController>().RockSelect();
                            interactList.Clear();
                            interactText.SetActive(false);

                            // A rock picked up out of water leaves the collider on.
                            if (inWater)
                                circleCollider.enabled = false;

                            interactObj = null;
                            return;
                        }
                    }
                }

                // Either key drops while holding. These are the same steps as Drop, minus the
                // mobile-only fb call.
                if ((Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space)) && isHolding)
                {
                    fT.HideTrajectory();

                    gL.DicaSele(false);
                    gL.DicaTraj(false);

                    // The food's colliders are turned back on before it is destroyed.
                    if (lastInteractObj.GetComponent<FoodController>() != null)
                    {
                        lastInteractObj.GetComponent<FoodController>().EnableAllFoodColiders(true);
                    }

                    if (lastInteractObj.GetComponent<RockController>() != null)
                    {
                        // CheckRocks gets the rock while it still exists. Unity's Destroy takes
                        // effect at the end of the frame, so lastInteractObj stays usable for the
                        // rest of this one.
                        FindObjectOfType<SpawnRocks>().CheckRocks(lastInteractObj);
                    }

                    Destroy(lastInteractObj);

                    StoppedHolding();
                }

            }

        }
    }

    /// <summary>
    /// Requires interactObj to be non-null. It hands the object over to lastInteractObj, sets state
    /// 2 and sets interactObj to null, so MoveCrab's idle branch in state 2 does not pick it up
    /// again.
    /// </summary>
    private void Hold()
    {
        if (interactObj.GetComponent<FoodController>() != null)
        {
            // Hold food
            crabState = 2;
            lastInteractObj = interactObj;

            isHolding = true;
            InterectText(false);
            interactList.Clear();

            circleCollider.enabled = false;
            interactObj.GetComponent<FoodController>().FoodSelect();

            interactObj = null;
        }
        else
        {
            // Hold Rock
            crabState = 2;
            lastInteractObj = interactObj;

            isHolding = true;
            InterectText(false);

            interactObj.GetComponent<RockController>().RockSelect();
            interactList.Clear();

            if (inWater)
                circleCollider.enabled = false;

            interactObj = null;
        }
    }

    /// <summary>
    /// Requires lastInteractObj to still be set. It resets the hint and trajectory calls, lets
    /// CheckRocks see a rock, destroys the held object and then calls StoppedHolding. It leaves
    /// crabState alone, so callers set the next state themselves.
    /// </summary>
    private void Drop()
    {
        fT.HideTrajectory();

        gL.DicaSele(false);
        gL.DicaTraj(false);

        if (lastInteractObj.GetComponent<FoodController>() != null)
        {
            lastInteractObj.GetComponent<FoodController>().EnableAllFoodColiders(true);
        }

        if (SetMobile.isMobile)
        {
            fb.Activate(false);
        }

        if (lastInteractObj.GetComponent<RockController>() != null)
        {
            FindObjectOfType<SpawnRocks>().CheckRocks(lastInteractObj);
        }

        Destroy(lastInteractObj);



        StoppedHolding();

    }

    /// <summary>
    /// Only shows or hides the prompt in keyboard mode, and only when intText is true; otherwise it
    /// does nothing.
    /// </summary>
    private void InterectText(bool interactSet)
    {
        if (intText && !touchControls)
        {
            interactText.SetActive(interactSet);
        }

    }

    /// <summary>
    /// Produces inputX and inputY from the current mode and then applies the edge clamp and
    /// velocity. In touch mode, each branch converts the pointer to world space and raycasts there,
    /// then either targets a Food or Rock, or moves toward the tapped point.
    /// </summary>
    private void MoveCrab()
    {
        if (SetMobile.isMobile)
        {
            if (touchControls)
            {

                switch (crabState)
                {
                    case 0:

                        if (touch)
                        {
                            // A raycast with direction Vector2.zero acts as a point query: it
                            // returns the collider under the tap, if any.
                            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                            if (hit.collider != null)
                            {
                                print(hit.collider.gameObject);

                                // Only Food and Rock hits start a chase. A hit on any other
                                // collider matches neither branch nor the else, so that tap is
                                // ignored.
                                if (hit.collider.gameObject.CompareTag("Food"))
                                {
                                    crabState = 1;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }
                                else if (hit.collider.gameObject.CompareTag("Rock"))
                                {
                                    crabState = 1;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }

                            }
                            else
                            {
                                crabState = 1;

                                mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                                // A rejected tap still leaves crabState at 1 from the line above,
                                // with targetPos unchanged.
                                if (CheckBordersTouch(mousePos))
                                {
                                    // Leaving the switch keeps the previous input, which the edge
                                    // clamp and the velocity update below still apply to.
                                    break;
                                }
                                // Caps the target at the top edge. For example, with
                                // waterLimits[0] at y = 1.0, a tap at y = 2.3 becomes a target at
                                // y = 1.0.
                                if (mousePos.y > waterLimits[0].position.y)
                                {
                                    mousePos.y = waterLimits[0].position.y;
                                }

                                mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                targetPos = mousePos;

                                // Direction is the normalized offset. For example, with the crab
                                // at (0,0) and the target at (3,4), the distance is 5, which is
                                // more than 0.2, so inputX = 0.6 and inputY = 0.8, and the
                                // velocity becomes (0.6, 0.8) times swimSpeed.
                                if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                {
                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    inputX = 0;
                                    inputY = 0;
                                }
                            }
                        }
                        break;

                    case 1:

                        if (touch)
                        {
                            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                            if (hit.collider != null)
                            {
                                print(hit.collider.gameObject);

                                if (hit.collider.gameObject.CompareTag("Food"))
                                {
                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;

                                }
                                else if (hit.collider.gameObject.CompareTag("Rock"))
                                {
                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }

                            }
                            else
                            {
                                interactObj = null;

                                mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                                if (CheckBordersTouch(mousePos))
                                {
                                    break;
                                }

                                if (mousePos.y > waterLimits[0].position.y)
                                {
                                    mousePos.y = waterLimits[0].position.y;
                                }

                                mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                targetPos = mousePos;

                                if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                {
                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    inputX = 0;
                                    inputY = 0;

                                    crabState = 0;
                                }
                            }
                        }
                        else
                        {
                            // With no new tap, the crab chases the object's current position each
                            // frame and picks it up via Hold once within 0.75 units.
                            if (interactObj != null)
                            {
                                targetPos = interactObj.transform.position;

                                if (Vector2.Distance(targetPos, transform.position) > 0.75f)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    crabState = 2;
                                    Hold();

                                    inputX = 0;
                                    inputY = 0;
                                }

                            }
                            else
                            {
                                // Point target: inside the 0.2 radius, the crab snaps exactly onto
                                // targetPos and returns to idle.
                                if (Vector2.Distance(targetPos, transform.position) > touchControlsColi)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;
                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    transform.position = targetPos;
                                    inputX = 0;
                                    inputY = 0;
                                    crabState = 0;
                                }
                            }
                        }
                        break;

                    case 2:

                        if (touch)
                        {
                            mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                            mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                            // Taps within 1.5 units of the held object are ignored, so touching
                            // near it does not retarget.
                            if (Vector2.Distance(mousePos, lastInteractObj.transform.position) > 1.5f)
                            {
                                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                                if (hit.collider != null)
                                {
                                    print(hit.collider.gameObject);

                                    if (hit.collider.gameObject.CompareTag("Food"))
                                    {
                                        interactObj = hit.collider.gameObject;
                                        targetPos = interactObj.transform.position;
                                    }
                                    else if (hit.collider.gameObject.CompareTag("Rock"))
                                    {
                                        interactObj = hit.collider.gameObject;

                                        targetPos = interactObj.transform.position;
                                    }

                                }
                                else
                                {
                                    mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

                                    if (CheckBordersTouch(mousePos))
                                    {
                                        break;
                                    }
                                    if (mousePos.y > waterLimits[0].position.y)
                                    {
                                        mousePos.y = waterLimits[0].position.y;
                                    }

                                    mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                    targetPos = mousePos;

                                    if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                    {
                                        Vector3 distance = (targetPos - transform.position).normalized;

                                        inputX = distance.x;
                                        inputY = distance.y;
                                    }
                                    else
                                    {
                                        inputX = 0;
                                        inputY = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (interactObj != null)
                            {
                                targetPos = interactObj.transform.position;

                                if (Vector2.Distance(targetPos, transform.position) > 0.75f)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    // Reaching another object while holding swaps them: Drop
                                    // destroys the held one and calls StoppedHolding, then Hold
                                    // takes the new one.
                                    crabState = 2;
                                    Drop();
                                    Hold();

                                    inputX = 0;
                                    inputY = 0;
                                }

                            }
                            else
                            {
                                if (Vector2.Distance(targetPos, transform.position) > touchControlsColi)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;
                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    transform.position = targetPos;
                                    inputX = 0;
                                    inputY = 0;
                                    // Reaching a point while holding keeps state 2, so the object
                                    // stays held.
                                    crabState = 2;
                                }
                            }
                        }
                        break;

                    // Frozen state: no movement until something outside this switch changes
                    // crabState.
                    case 3:

                        inputX = 0;
                        inputY = 0;
                        break;

                    default:

                        break;

                }

            }
            else
            {
                // Without touch controls, the axes drive movement directly, using Unity's smoothed
                // GetAxis values.
                inputX = Input.GetAxis("Horizontal");
                inputY = Input.GetAxis("Vertical");
            }
        }
        else
        {
            if (touchControls)
            {

                switch (crabState)
                {
                    case 0:

                        if (touch)
                        {
                            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                            if (hit.collider != null)
                            {
                                print(hit.collider.gameObject);

                                if (hit.collider.gameObject.CompareTag("Food"))
                                {
                                    // Objects already launched cannot be targeted. The return
                                    // exits MoveCrab entirely, so the edge clamp and velocity
                                    // write are skipped and the previous velocity carries on this
                                    // frame.
                                    if (hit.collider.gameObject.GetComponent<FoodController>().hasLaunch)
                                        return;

                                    crabState = 1;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }
                                else if (hit.collider.gameObject.CompareTag("Rock"))
                                {
                                    if (hit.collider.gameObject.GetComponent<RockController>().hasLaunch)
                                        return;

                                    crabState = 1;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }

                            }
                            else
                            {
                                crabState = 1;

                                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                                // Returning here also skips the clamp and velocity write, unlike
                                // the mobile branch, which uses break.
                                if (CheckBordersTouch(mousePos))
                                {
                                    return;
                                }
                                if (mousePos.y > waterLimits[0].position.y)
                                {
                                    mousePos.y = waterLimits[0].position.y;
                                }

                                mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                targetPos = mousePos;

                                if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                {
                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    inputX = 0;
                                    inputY = 0;
                                }
                            }
                        }
                        break;

                    case 1:

                        if (touch)
                        {
                            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                            if (hit.collider != null)
                            {
                                print(hit.collider.gameObject);

                                if (hit.collider.gameObject.CompareTag("Food"))
                                {
                                    if (hit.collider.gameObject.GetComponent<FoodController>().hasLaunch)
                                        return;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;

                                }
                                else if (hit.collider.gameObject.CompareTag("Rock"))
                                {
                                    if (hit.collider.gameObject.GetComponent<RockController>().hasLaunch)
                                        return;

                                    interactObj = hit.collider.gameObject;

                                    targetPos = interactObj.transform.position;
                                }

                            }
                            else
                            {
                                interactObj = null;

                                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                                if (CheckBordersTouch(mousePos))
                                {
                                    return;
                                }

                                if (mousePos.y > waterLimits[0].position.y)
                                {
                                    mousePos.y = waterLimits[0].position.y;
                                }

                                mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                targetPos = mousePos;

                                if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                {
                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    inputX = 0;
                                    inputY = 0;

                                    crabState = 0;
                                }
                            }
                        }
                        else
                        {
                            if (interactObj != null)
                            {
                                targetPos = interactObj.transform.position;

                                if (Vector2.Distance(targetPos, transform.position) > 0.75f)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    crabState = 2;
                                    Hold();

                                    inputX = 0;
                                    inputY = 0;
                                }

                            }
                            else
                            {
                                if (Vector2.Distance(targetPos, transform.position) > touchControlsColi)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;
                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    transform.position = targetPos;
                                    inputX = 0;
                                    inputY = 0;
                                    crabState = 0;
                                }
                            }
                        }
                        break;

                    case 2:

                        if (touch)
                        {
                            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                            // On desktop the border check and top cap run before the 1.5 unit
                            // distance test; on mobile that test uses the raw point.
                            if (CheckBordersTouch(mousePos))
                            {
                                return;
                            }
                            if (mousePos.y > waterLimits[0].position.y)
                            {
                                mousePos.y = waterLimits[0].position.y;
                            }

                            mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                            if (Vector2.Distance(mousePos, lastInteractObj.transform.position) > 1.5f)
                            {
                                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                                if (hit.collider != null)
                                {
                                    print(hit.collider.gameObject);

                                    if (hit.collider.gameObject.CompareTag("Food"))
                                    {
                                        if (hit.collider.gameObject.GetComponent<FoodController>().hasLaunch)
                                            return;


                                        interactObj = hit.collider.gameObject;
                                        targetPos = interactObj.transform.position;
                                    }
                                    else if (hit.collider.gameObject.CompareTag("Rock"))
                                    {
                                        if (hit.collider.gameObject.GetComponent<RockController>().hasLaunch)
                                            return;

                                        interactObj = hit.collider.gameObject;

                                        targetPos = interactObj.transform.position;
                                    }

                                }
                                else
                                {
                                    mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                                    if (CheckBordersTouch(mousePos))
                                    {
                                        return;
                                    }
                                    if (mousePos.y > waterLimits[0].position.y)
                                    {
                                        mousePos.y = waterLimits[0].position.y;
                                    }

                                    mousePos = new Vector3(mousePos.x, mousePos.y, 0);

                                    targetPos = mousePos;

                                    if (Vector2.Distance(mousePos, transform.position) > touchControlsColi)
                                    {
                                        Vector3 distance = (targetPos - transform.position).normalized;

                                        inputX = distance.x;
                                        inputY = distance.y;
                                    }
                                    else
                                    {
                                        inputX = 0;
                                        inputY = 0;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (interactObj != null)
                            {
                                targetPos = interactObj.transform.position;

                                if (Vector2.Distance(targetPos, transform.position) > 0.75f)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;

                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    // The same swap as the mobile branch: Drop the held object,
                                    // then Hold the newly reached one.
                                    crabState = 2;
                                    Drop();
                                    Hold();

                                    inputX = 0;
                                    inputY = 0;
                                }

                            }
                            else
                            {
                                if (Vector2.Distance(targetPos, transform.position) > touchControlsColi)
                                {

                                    Vector3 distance = (targetPos - transform.position).normalized;
                                    inputX = distance.x;
                                    inputY = distance.y;
                                }
                                else
                                {
                                    transform.position = targetPos;
                                    inputX = 0;
                                    inputY = 0;
                                    crabState = 2;
                                }
                            }
                        }
                        break;

                    case 3:

                        inputX = 0;
                        inputY = 0;
                        break;

                    default:

                        break;

                }

            }
            else
            {
                // The desktop keyboard or gamepad path reads the axes the same way as the mobile
                // path.
                inputX = Input.GetAxis("Horizontal");
                inputY = Input.GetAxis("Vertical");
            }
        }

        // Checa se o caranguejo vai sair da tela
        if (transform.position.y + inputY * swimSpeed * Time.deltaTime > waterLimits[0].position.y)
        {
            // Predicts next frame's y from inputY * swimSpeed * deltaTime. For example, with the
            // top at 2.0, y = 1.95, inputY = 1, swimSpeed = 3 and deltaTime = 0.02, the prediction
            // is 2.01, which is more than 2.0, so y is snapped to 2.0 and inputY is zeroed.
            transform.position = new Vector3(transform.position.x, waterLimits[0].position.y, transform.position.z);
            inputY = 0;
            print("UpWall");
        }
        if (transform.position.y + inputY * swimSpeed * Time.deltaTime < waterLimits[1].position.y)
        {
            // Same test against the bottom edge: the crab is pinned to waterLimits[1] and vertical
            // input is dropped.
            transform.position = new Vector3(transform.position.x, waterLimits[1].position.y, transform.position.z);
            inputY = 0;
            print("DownWall");
        }
        if (transform.position.x + inputX * swimSpeed * Time.deltaTime > waterLimits[2].position.x)
        {
            // Right edge check on x: the position is snapped to waterLimits[2] and inputX is
            // zeroed.
            transform.position = new Vector3(waterLimits[2].position.x, transform.position.y, transform.position.z);
            inputX = 0;
            print("RightWall");
        }
        if (transform.position.x + inputX * swimSpeed * Time.deltaTime < waterLimits[3].position.x)
        {
            // Left edge check on x against waterLimits[3].
            transform.position = new Vector3(waterLimits[3].position.x, transform.position.y, transform.position.z);
            inputX = 0;
            print("LeftWall");
        }
        // The animator gets the values after clamping, so pushing into a wall plays no movement on
        // that axis.
        animator.SetFloat("SpeedX", inputX);
        animator.SetFloat("SpeedY", inputY);

        // Velocity is set directly each frame rather than accumulated, so zeroed input stops the
        // body at once.
        rb.velocity = new Vector2(inputX * swimSpeed, inputY * swimSpeed);
    }

    /// <summary>
    /// Sets the target object and its position but leaves crabState alone, so under touch controls
    /// the crab only heads there while in state 1 or 2. In keyboard mode it simply becomes the
    /// candidate for E or Space.
    /// </summary>
    public void NewTarget(GameObject target)
    {
        goingToTarget = true;

        interactObj = target;

        targetPos = interactObj.transform.position;
    }

    /// <summary>
    /// Writes the same parameters MoveCrab already set. InteractInput does not change inputX or
    /// inputY, so the values match.
    /// </summary>
    private void AnimateCrab()
    {
        animator.SetFloat("SpeedX", inputX);
        animator.SetFloat("SpeedY", inputY);
    }

    /// <summary>
    /// Ends holding: both divisor calls get -1 and false, the value the trigger callbacks also pass
    /// when no equal-slice food is selected. It clears isHolding and turns the collider back on so
    /// the triggers resume. crabState and lastInteractObj are left for callers to handle.
    /// </summary>
    public void StoppedHolding()
    {

        divisor.ChangeDivisorN(-1, false);
        divisor.ChangeDivisorD(-1, false);

        if (SetMobile.isMobile)
        {
            fb.Activate(false);
        }

        isHolding = false;
        circleCollider.enabled = true;
    }

    /// <summary>
    /// Marks the crab as out of water. If it is holding, every BirdController found gets
    /// askingForFood set to false, and the held object is discarded with input zeroed and state
    /// reset to 0.
    /// </summary>
    public void WaterDown()
    {
        inWater = false;
        if (isHolding)
        {
            BirdController[] birds = FindObjectsOfType<BirdController>();
            foreach (BirdController b in birds)
            {
                b.askingForFood = false;
            }

            fT.HideTrajectory();

            gL.DicaSele(false);
            gL.DicaTraj(false);

            crabState = 0;

            Drop();

            inputX = 0;
            inputY = 0;

            Destroy(lastInteractObj);
            StoppedHolding();
        }
    }

    /// <summary>
    /// Discards the held object the same way as WaterDown, without touching inWater or the birds.
    /// It does nothing when not holding.
    /// </summary>
    public void CrabTucano8()
    {
        if (isHolding)
        {
            fT.HideTrajectory();

            gL.DicaSele(false);
            gL.DicaTraj(false);

            crabState = 0;

            Drop();

            inputX = 0;
            inputY = 0;

            Destroy(lastInteractObj);
            StoppedHolding();
        }
    }

    /// <summary>
    /// Returns true for a point outside the x range of -8 to 8 or the y range of -3.356 to 1.5. For
    /// example, a tap at (9, 0) returns true and is ignored. It always returns false when not on
    /// mobile.
    /// </summary>
    private bool CheckBordersTouch(Vector3 mousePos)
    {
        if (!SetMobile.isMobile) return false;

        if (mousePos.x > mouseMaxX || mousePos.x < mouseMinX || mousePos.y > mouseMaxY || mousePos.y < mouseMinY)
        {
            return true;
        }
        return false;
    }

    public void PauseBalloonCrab()
    {
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Checked before the mode and holding returns, so touching this tag ends the game in every
        // control mode.
        if (collision.CompareTag("BicoGuara"))
        {
            gL.LoseGuara();
            gL.EndGame();
        }

        if (touchControls) return;
        if (isHolding) return;

        // Keyboard mode only: each entering Food or Rock is added to the candidate list and the
        // prompt is shown.
        if (collision.CompareTag("Food") || collision.CompareTag("Rock"))
        {

            interactList.Add(collision.gameObject);
            // On level 8, rocks show the prompt directly, skipping the intText check in
            // InterectText.
            if (levelController.level == 8 && collision.CompareTag("Rock"))
            {
                interactText.SetActive(true);
            }
            else
                InterectText(true);


        }
    }

    /// <summary>
    /// Runs for each overlapping collider every physics step. It turns off the previous highlight,
    /// then picks the candidate and updates the divisor from that food's slices when equalD is
    /// true, or from -1 otherwise. Every Food and Rock needs an InteractableHighlight.
    /// </summary>
    void OnTriggerStay2D(Collider2D collision)
    {
        if (touchControls) return;
        if (isHolding) return;

        if (collision.CompareTag("Food") || collision.CompareTag("Rock"))
        {
            if (interactObj != null)
            {
                interactObj.GetComponent<InteractableHighlight>().Highlight(false);
            }

            // With one candidate, the collider reporting this callback becomes interactObj.
            if (interactList.Count == 1)
            {
                interactObj = collision.gameObject;
                if (interactObj.GetComponent<FoodController>() != null)
                {

                    // Checa a divisão do objeto
                    if (interactObj.GetComponent<FoodController>().equalD)
                    {
                        divisor.ChangeDivisorD(interactObj.GetComponent<FoodController>().slices, false);
                    }
                    else
                    {
                        divisor.ChangeDivisorD(-1, false);
                    }
                }
                interactObj.GetComponent<InteractableHighlight>().Highlight(true);
            }
            // With several candidates, the nearest one wins, and ties keep the earlier entry. For
            // example, with the crab at (0,0) and the list [A at (2,0), B at (1,0)], B is chosen.
            if (interactList.Count > 1)
            {
                for (int i = 0; i < interactList.Count; i++)
                {
                    if (i == 0)
                    {
                        interactObj = interactList[i];
                    }
                    else
                    {
                        if (Vector3.Distance(transform.position, interactObj.transform.position) >
                            Vector3.Distance(transform.position, interactList[i].transform.position))
                        {
                            interactObj = interactList[i];
                        }
                    }
                }
                interactObj.GetComponent<InteractableHighlight>().Highlight(true);
                if (interactObj.GetComponent<FoodController>() != null)
                {
                    // Checa a divisão do objeto
                    if (interactObj.GetComponent<FoodController>().equalD)
                    {
                        divisor.ChangeDivisorD(interactObj.GetComponent<FoodController>().slices, false);
                    }
                    else
                    {
                        divisor.ChangeDivisorD(-1, false);
                    }
                }
                else
                {
                    divisor.ChangeDivisorD(-1, false);
                }
            }
        }
    }

    /// <summary>
    /// Keyboard mode: removes the leaving object. Only when the list becomes empty are the
    /// highlight, divisor, interactObj and prompt cleared.
    /// </summary>
    void OnTriggerExit2D(Collider2D collision)
    {
        if (touchControls) return;
        if (isHolding) return;

        if (collision.CompareTag("Food") || collision.CompareTag("Rock"))
        {
            interactList.Remove(collision.gameObject);
            if (interactList.Count == 0)
            {
                if (interactObj != null)
                {
                    interactObj.GetComponent<InteractableHighlight>().Highlight(false);
                }
                divisor.ChangeDivisorD(-1, false);
                interactObj = null;
                if (levelController.level == 8 && collision.CompareTag("Rock"))
                {
                    interactText.SetActive(false);
                }
                else
                    InterectText(false);
            }
        }
    }
}
