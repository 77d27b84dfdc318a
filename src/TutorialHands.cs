/*
 * Guides the player with pointing hands in two tutorials: picking and throwing food on level 1,
 * and picking and swiping rocks once StartRock is called. A small state machine in Update does the
 * work. State 0 waits; state 1 keeps the tap hand on a target until something is selected; state 2
 * shows the swipe hand until the target is launched or gone, after which a new target is sought.
 * StopRocks moves to state 3, which no case handles, so the hands stay hidden. Targets are found
 * with FindObjectsOfType, so a search sees only objects in the scene at that moment.
 */
using UnityEngine;

public class TutorialHands : MonoBehaviour
{
    private FoodController[] foods;
    private GameObject foodTarget;
    private FoodController foodTargetF;
    private RockController[] rocks;
    private GameObject rockTarget;
    private RockController rockTargetF;

    /// <summary>
    /// Foods at or right of this x are not offered as targets, and a target that drifts there is
    /// dropped.
    /// </summary>
    private float maxXPos = 3;

    public GameObject touchHand;
    public GameObject touchHandCanvas;
    public Vector3 touchPos;
    public Vector3 touchPosRock;
    public Vector3 touchRotRock;

    public GameObject swipeHand;
    public Vector3 swipePos;

    public int state = 0;

    public bool working = false;

    private void Start()
    {
        // Delayed so the level and its foods exist before the first search.
        Invoke("StartFood", .1f);
    }

    private bool level1;
    private void StartFood()
    {
        // Only level 1 starts the food guide; on other levels working stays false until StartRock.
        if(FindAnyObjectByType<LevelSelectionControl>().level == 1)
        {
            working = true;
            level1 = true;
            state = 0;
            SelectFood();
        }
    }

    public void StartRock()
    {
        working = true;
        level1 = false;
        state = 0;
        Invoke("SelectRock", .1f);
    }

    public void StopRocks()
    {
        touchHand.SetActive(false);
        swipeHand.SetActive(false);
        // A search still pending from the last throw would show the tap hand again.
        CancelInvoke("SelectRock");
        state = 3;
    }

    /// <summary>
    /// Picks the first food in scene order that is left of maxXPos, not yet selected, has equalD
    /// set and has not been launched. With no match, the state and hands stay as they were.
    /// </summary>
    void SelectFood()
    {
        foods = FindObjectsOfType<FoodController>();

        for (int i = 0; i < foods.Length; i++)
        {
            if(foods[i].transform.position.x < maxXPos)
            {
                if(!foods[i].selected && foods[i].equalD && !foods[i].hasLaunch)
                {
                    state = 1;
                    foodTarget = foods[i].gameObject;
                    foodTargetF = foods[i];
                    touchHand.SetActive(true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Picks the first unselected, unlaunched rock; the array found here is kept for CheckRocks.
    /// </summary>
    void SelectRock()
    {
        rocks = FindObjectsOfType<RockController>();

        for (int i = 0; i < rocks.Length; i++)
        {
            if (!rocks[i].selected && !rocks[i].hasLaunch)
            {
                state = 1;
                rockTarget = rocks[i].gameObject;
                rockTargetF = rocks[i];
                touchHand.SetActive(true);
                return;
            }
        }
    }

    /// <summary>
    /// Reuses the rocks array from the last SelectRock, so rocks spawned since then are not seen;
    /// the first selected rock becomes the target.
    /// </summary>
    private bool CheckRocks()
    {
        for (int i = 0; i < rocks.Length; i++)
        {
            if (rocks[i].selected)
            {
                rockTarget = rocks[i].gameObject;
                rockTargetF = rocks[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Searches the scene again and retargets to the first selected food, which may differ from the
    /// one the hand pointed at.
    /// </summary>
    private bool CheckFoods()
    {
        foods = FindObjectsOfType<FoodController>();
        for (int i = 0; i < foods.Length; i++)
        {
            if (foods[i].selected)
            {
                foodTarget = foods[i].gameObject;
                foodTargetF = foods[i];
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when the target has at least one segment chosen, which is when the swipe hand replaces
    /// the tap hand.
    /// </summary>
    private bool HasSelected()
    {
        for (int i = 0; i < foodTargetF.segmentsSelected.Length; i++)
        {
            if (foodTargetF.segmentsSelected[i])
            {
                return true;
            }
        }

        return false;
    }

    void Update()
    {
        if(working)
        {
            if (level1)
            {
                switch (state)
                {
                    case 0:
                        break;
                    case 1:
                        // A target that is gone or moves past maxXPos triggers a new search.
                        if (foodTarget != null && foodTarget.transform.position.x < maxXPos) {
                            touchHand.transform.position = foodTarget.transform.position + touchPos;
                            if (CheckFoods())
                            {
                                state = 2;

                                // On mobile the tap hint moves to the canvas hand, and the world
                                // hand is hidden.
                                if (SetMobile.isMobile)
                                {
                                    touchHand.SetActive(false);
                                    touchHandCanvas.SetActive(true);
                                }
                            }
                        }
                        else
                        {
                            SelectFood();
                        }
                        break;
                    case 2:
                        // A launched or destroyed target resets to state 0 and searches at once;
                        // SelectFood sets state 1 again only if it finds a food.
                        if (foodTargetF.hasLaunch || foodTarget == null)
                        {
                            swipeHand.SetActive(false);

                            touchHand.SetActive(false);
                            state = 0;

                            SelectFood();
                        }
                        else
                        {
                            // Each frame the hint follows the target: swipe after a segment is
                            // chosen, tap while none is, so removing every segment brings the tap
                            // hand back.
                            if (HasSelected())
                            {
                                if (SetMobile.isMobile)
                                {
                                    touchHandCanvas.SetActive(false);
                                    swipeHand.SetActive(true);
                                    swipeHand.transform.position = foodTarget.transform.position + swipePos;
                                }
                                else
                                {
                                    touchHand.SetActive(false);
                                    swipeHand.SetActive(true);
                                    swipeHand.transform.position = foodTarget.transform.position + swipePos;
                                }
                            }
                            else
                            {
                                if (SetMobile.isMobile)
                                {
                                    touchHandCanvas.SetActive(true);
                                    swipeHand.SetActive(false);
                                }
                                else
                                {
                                    touchHand.SetActive(true);
                                    swipeHand.SetActive(false);
                                }
                                touchHand.transform.position = foodTarget.transform.position + touchPos;
                            }
                        }
                        break;
                }
            }
            else
            {
                switch (state)
                {
                    case 0:
                        break;
                    case 1:
                        // A target that is gone before it is picked gives way to the next rock.
                        if (rockTarget == null)
                        {
                            SelectRock();
                        }
                        else
                        {
                            touchHand.transform.position = rockTarget.transform.position + touchPosRock;
                            touchHand.transform.rotation = Quaternion.Euler(touchRotRock);
                        }
                        // Checked every frame, even right after a new target is picked, so a
                        // selected rock moves to state 2 straight away.
                        if (CheckRocks())
                        {
                            state = 2;
                            touchHand.SetActive(false);
                        }
                        break;
                    case 2:
                        // Both a launch and the loss of the target wait 0.1 s before the next
                        // search, staying in state 0 meanwhile.
                        if (rockTargetF.hasLaunch)
                        {
                            swipeHand.SetActive(false);

                            state = 0;
                            Invoke("SelectRock", .1f);
                        }
                        else
                        {
                            if (rockTarget == null)
                            {
                                swipeHand.SetActive(false);

                                state = 0;
                                Invoke("SelectRock", .1f);
                            }
                            else
                            {
                                swipeHand.transform.position = rockTarget.transform.position + swipePos;
                                swipeHand.SetActive(true);
                            }
                        }
                        break;
                }
            }

        }
    }
}
