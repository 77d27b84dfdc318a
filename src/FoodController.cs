/*
 * Drives one food item from spawning to launch. Initiate builds its segments, and Update drifts it
 * along x until it is selected, then pins it to the FoodPos spot. FoodSelect accepts an equally
 * divided food, but an unequal one is reported as wrong and destroyed. While the food is selected,
 * clicks or the mobile plus and minus buttons mark segments, updating the divisor fraction and
 * GameLogic hints. Dragging past pullRadius arms a slingshot and shows the trajectory, and
 * releasing while armed detaches the unselected segments and hands the object to 2D physics.
 */
using UnityEngine;
using DG.Tweening;

public class FoodController : MonoBehaviour
{
    public int slices;

    public SpriteRenderer sliceSpriteRenderer,
                          contorno;

    public GameObject segment;

    public GameObject[] segments;

    /// <summary>
    /// Parallel to segments and always the same length; true marks a segment counted in the
    /// numerator.
    /// </summary>
    public bool[] segmentsSelected;

    public bool equalD;

    public Transform selectedPos;

    public bool selected = false;

    public Color segmentSelectedColor;

    Color segmentOriColor;

    FoodTrajectory fT;

    GameLogic gL;

    /// <summary>
    /// True only while the pointer is dragged beyond pullRadius; OnMouseUp launches only when it is
    /// set.
    /// </summary>
    public bool beingLaunch = false;

    /// <summary>
    /// Set once on release; it blocks all further input and stops Update from pinning the object,
    /// so physics moves it.
    /// </summary>
    public bool hasLaunch = false;

    /// <summary>
    /// Horizontal drift in units per second, set by Initiate and applied only while not selected.
    /// </summary>
    float speed;

    InteractableHighlight highlight;

    public float power = 6f;

    /// <summary>
    /// Distance from the center the pointer must exceed during a drag before the throw is armed.
    /// </summary>
    public float pullRadius = .5f;

    DivisorController divisor;

    CrabController crab;

    FoodSound foodSound;

    FoodButtons fb;

    private void Awake()
    {
        crab = FindAnyObjectByType<CrabController>();
        foodSound = FindAnyObjectByType<FoodSound>();
        highlight = GetComponent<InteractableHighlight>();
        divisor = FindAnyObjectByType<DivisorController>();
        // Overwrites selectedPos with the FoodPos object's transform, replacing any value set in
        // the Inspector.
        selectedPos = FindAnyObjectByType<FoodPos>().gameObject.transform;
        fT = FindAnyObjectByType<FoodTrajectory>();
        gL = FindAnyObjectByType<GameLogic>();
    }

    /// <summary>
    /// Must run after instantiation and before any selection or click, since the segment arrays
    /// only exist after it.
    /// </summary>
    public void Initiate(int totalSlices, bool equal, float speedS)
    {
        slices = totalSlices;

        speed = speedS;
        equalD = equal;

        if (equalD)
        {
            //Create total divisions
            segments = new GameObject[slices];
            segmentsSelected = new bool[slices];

            for (int i = 0; i < slices; i++)
            {
                segmentsSelected[i] = false;
                segments[i] = Instantiate(segment, transform);
                SpriteRenderer segSprRend = segments[i].GetComponent<SpriteRenderer>();
                // 360 / slices is integer division, so 4 slices give a 90 step, _Arc1 270 and
                // _Angle 270, 360, 450, 540; with 7 slices the step is 51.
                segSprRend.material.SetFloat("_Arc1", 360 - (360 / slices));
                segSprRend.material.SetFloat("_Angle", 270 + ((360 / slices) * i));
            }
        }
        else
        {
            // An unequal food gets a single segment with both shader values 0, so its selection
            // arrays have length 1.
            segments = new GameObject[1];
            segmentsSelected = new bool[1];

            segmentsSelected[0] = false;
            segments[0] = Instantiate(segment, transform);
            SpriteRenderer segSprRend = segments[0].GetComponent<SpriteRenderer>();
            segSprRend.material.SetFloat("_Arc1", 0);
            segSprRend.material.SetFloat("_Angle", 0);
        }



        sliceSpriteRenderer.material.SetFloat("_Slices_Number", slices);
        // Half a slice step in integer degrees, e.g. 45 for 4 slices.
        sliceSpriteRenderer.material.SetFloat("_Slices_Rotation", ((360 / slices) / 2));

        //Random sprite offset
        if (!equalD)
        {
            // Draws between .25 and .75 and redraws while within .1 of .5, so each center
            // coordinate lands in [.25, .4] or [.6, .75].
            float vX;
            do
            {
                vX = Random.Range(.25f, .75f);
            } while (Mathf.Abs(vX - .5f) < .1f);

            float vY;
            do
            {
                vY = Random.Range(.25f, .75f);
            } while (Mathf.Abs(vY - .5f) < .1f);

            sliceSpriteRenderer.material.SetFloat("_Slices_CenterX", vX);
            sliceSpriteRenderer.material.SetFloat("_Slices_CenterY", vY);
        }

        // Read after the segments exist; all are instantiated from the same prefab, and this color
        // restores a segment when it is deselected.
        segmentOriColor = segments[0].GetComponent<SpriteRenderer>().color;
    }

    public void FoodSelect()
    {
        if (equalD)
        {
            selected = true;

            highlight.Highlight(false);

            gL.DicaSele(true);

            PutOnTopLayer();

            // On mobile the plus and minus buttons are rebound to this food, and clearing the old
            // listeners keeps a previously selected food from also responding. On desktop the
            // other foods' colliders are switched off instead, so clicks reach only this one.
            if (SetMobile.isMobile)
            {
                fb = FindAnyObjectByType<FoodButtons>();
                fb.Activate(true);
                fb.plus.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                fb.plus.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(AddPart);

                fb.minus.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                fb.minus.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(RemovePart);
            }
            else
                EnableAllFoodColiders(false);

            divisor.ChangeDivisorD(slices, true);
            divisor.ChangeDivisorN(SelectedSegmentsN(), true);

            transform.DORotate(Vector3.zero, .25f);
        }
        else
        {
            // Picking an unequally divided food counts as wrong: the crab returns to Face,
            // TimeController is told, and the object is destroyed.
            crab.crabState = CrabController.CrabState.Face;
            crab.StoppedHolding();
            FindAnyObjectByType<TimeController>().WrongFood();
            Destroy(gameObject);
        }
    }

    void PutOnTopLayer()
    {
        // Includes the segments, so the held food draws above the others.
        foreach (SpriteRenderer sprRends in GetComponentsInChildren<SpriteRenderer>())
        {
            sprRends.sortingLayerName = "Foreground";
        }
    }

    public void AddPart()
    {
        // Zero deltaTime means time is paused, so input is ignored; the same guard opens
        // RemovePart, OnMouseUp and OnMouseDrag.
        if (Time.deltaTime == 0)
            return;

        // Fills from the lowest unselected index; with segments 0 and 1 selected, the next press
        // selects 2. Once all are selected nothing happens and no sound plays.
        for(int i = 0; i < segments.Length; i++)
        {
            if (!segmentsSelected[i])
            {
                segmentsSelected[i] = true;
                segments[i].GetComponent<SpriteRenderer>().color = segmentSelectedColor;
                print(AbleToLaunch());
                divisor.ChangeDivisorN(SelectedSegmentsN(), true);

                foodSound.FoodS(true);
                break;
            }     
        }
    }

    public void RemovePart()
    {
        if (Time.deltaTime == 0)
            return;

        // Clears the highest selected index and does nothing when none is selected. On mobile only
        // the buttons change the selection, so the selected segments stay a run starting at index
        // 0.
        for (int i = segments.Length - 1; i >= 0; i--)
        {
            if (segmentsSelected[i])
            {
                segmentsSelected[i] = false;
                segments[i].GetComponent<SpriteRenderer>().color = segmentOriColor;
                print(AbleToLaunch());
                divisor.ChangeDivisorN(SelectedSegmentsN(), true);
                break;
            }
        }
    }

    public void EnableAllFoodColiders(bool enable)
    {
        // Leaves the selected food's collider untouched and sets SpawnFoods.collision to the same
        // value.
        FoodController[] foods = FindObjectsOfType<FoodController>();

        for(int i = 0; i < foods.Length; i++)
        {
            if (!foods[i].selected)            
                foods[i].GetComponent<CircleCollider2D>().enabled = enable;            
        }

        FindAnyObjectByType<SpawnFoods>().collision = enable;
    }

    public void OnMouseUp()
    {
        if (Time.deltaTime == 0)
            return;

        if (hasLaunch)
            return;

        Vector3 mousePos;

        // Uses the first touch on mobile. The z is zeroed so distances below are measured in the
        // 2D plane.
        if (SetMobile.isMobile)        
            mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        else
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        mousePos.z = 0;

        // Releasing while armed launches the food: colliders come back, the throw sound plays, the
        // trajectory hides, birds stop asking and the fraction labels clear.
        if (beingLaunch)
        {
            EnableAllFoodColiders(true);
            foodSound.FoodS(false);
            fT.HideTrajectory();
            hasLaunch = true;
            DetachSegments();
            BirdController[] birds;
            birds = FindObjectsOfType<BirdController>();
            foreach (BirdController bird in birds)
            {
                bird.askingForFood = false;
            }
            divisor.ChangeDivisorD(-1, true);
            divisor.ChangeDivisorN(-1, true);

            crab.StoppedHolding();
            crab.crabState = CrabController.CrabState.Land;
            crab.justLaunch = true;

            // The base slice sprite and outline turn invisible, while the selected segments still
            // parented keep their color.
            sliceSpriteRenderer.color = Color.clear;
            contorno.color = Color.clear;

            Rigidbody2D rb = GetComponent<Rigidbody2D>();
            rb.gravityScale = 1;
            // Velocity points from the pointer through the food; a pointer 2 units left of it with
            // power 6 gives 12 units per second to the right. gravityScale 1 starts gravity for
            // the flight.
            rb.velocity = (transform.position - mousePos) * power;
        }
        else
        {
            if (selected)
            {
                //Detect if pressed over the center circle
                if (Vector3.Distance(mousePos, transform.position) < 1f && !SetMobile.isMobile)
                {

                    for (int i = 0; i < segments.Length; i++)
                    {
                        // Segment i takes angles strictly between step*i and step*(i+1), so with 4
                        // slices an angle of 100 toggles segment 1. An angle exactly on a boundary
                        // matches no segment.
                        if (GetAngle() > (360 / slices) * i && GetAngle() < (360 / slices) * (i + 1))
                        {
                            if (segmentsSelected[i])
                            {
                                segmentsSelected[i] = false;
                                segments[i].GetComponent<SpriteRenderer>().color = segmentOriColor;
                                print(AbleToLaunch());
                                divisor.ChangeDivisorN(SelectedSegmentsN(), true);
                            }
                            else
                            {
                                segmentsSelected[i] = true;
                                segments[i].GetComponent<SpriteRenderer>().color = segmentSelectedColor;
                                print(AbleToLaunch());
                                divisor.ChangeDivisorN(SelectedSegmentsN(), true);

                                foodSound.FoodS(true);
                            }

                            break;
                        }
                    }
                }

                // Runs on every release while selected, swapping the selection hint for the
                // trajectory hint once any segment is chosen.
                if (AbleToLaunch())
                {
                    gL.DicaSele(false);
                    gL.DicaTraj(true);
                }
                else
                {
                    gL.DicaSele(true);
                    gL.DicaTraj(false);
                }
            }            
        }
    }

    public void OnMouseDown()
    {
    }

    public void OnMouseDrag()
    {
        if (Time.deltaTime == 0)
            return;

        if (hasLaunch)
            return;

        // Dragging does nothing until the food is selected and holds at least one segment.
        if (selected && AbleToLaunch())
        {
            Vector3 mousePos;

            if (SetMobile.isMobile)
                mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
            else
                mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            mousePos.z = 0;

            // Rechecked every drag frame: past pullRadius the throw is armed, the crab enters
            // Throw and the predicted path is redrawn from the current pull. Back inside, e.g. 0.4
            // from the center with the default 0.5, the throw disarms, the crab returns to Holded
            // and the path hides.
            if (Vector3.Distance(mousePos, transform.position) > pullRadius)
            {
                crab.crabState = CrabController.CrabState.Throw;

                beingLaunch = true;
                Vector3 pos = transform.position;
                Vector3 velocity = (pos - mousePos) * power;

                // fb is only assigned in FoodSelect's mobile branch, which these mobile-only calls
                // rely on.
                if(SetMobile.isMobile)
                    fb.Activate(false);

                fT.ShowTrajectory(pos, velocity);
                BirdController[] birds;
                birds = FindObjectsOfType<BirdController>();
                foreach (BirdController bird in birds)
                {
                    bird.askingForFood = true;
                }
            }
            else
            {
                if(SetMobile.isMobile)
                    fb.Activate(true);

                beingLaunch = false;
                crab.crabState = CrabController.CrabState.Holded;

                fT.HideTrajectory();
                BirdController[] birds;
                birds = FindObjectsOfType<BirdController>();
                foreach (BirdController bird in birds)
                {
                    bird.askingForFood = false;
                }
            }

            // The trajectory hint shows only while the throw is not armed.
            if (beingLaunch)
            {
                gL.DicaTraj(false);
            }
            else
                gL.DicaTraj(true);

        }
    }

    void DetachSegments()
    {
        // Unselected segments are unparented and tween on their own, 10 units down and a random
        // spin about y over 3 seconds; selected ones stay children and fly with the food.
        for(int i = 0; i < segmentsSelected.Length; i++)
        {
            if (!segmentsSelected[i])
            {
                segments[i].transform.parent = null;
                segments[i].transform.DOMove(transform.position + (Vector3.down * 10f), 3f);
                segments[i].transform.DORotate(new Vector3(0f, Random.Range(0f, 360f), 0f), 3f);
            }
        }
    }

    /// <summary>
    /// True as soon as any segment is selected, false when none is or the array is empty.
    /// </summary>
    bool AbleToLaunch()
    {
        for(int i = 0; i < segmentsSelected.Length; i++)
        {
            if (segmentsSelected[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Count of selected segments, shown as the fraction's numerator.
    /// </summary>
    public int SelectedSegmentsN()
    {
        int seleSeg = 0;

        for (int i = 0; i < segmentsSelected.Length; i++)
        {
            if (segmentsSelected[i])
                seleSeg = seleSeg + 1;
        }
        
        return seleSeg;
    }

    float GetAngle()
    {
        float angle;
        Vector3 mousePos;

        if (SetMobile.isMobile)
            mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        else
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        mousePos.z = 0;
        Vector3 mouseDirection = mousePos - transform.position;

        // Vector2.Angle only returns 0 to 180, so points below the center are mirrored to 180 to
        // 360.
        if (mousePos.y > transform.position.y)
            angle = (Vector2.Angle(mouseDirection, transform.right));
        else
            angle = (360f - Vector2.Angle(mouseDirection, transform.right));

        // The 270 shift and wrap keep the result in 0 to 360. With an unrotated transform, a point
        // below gives 0, right 90, above 180 and left 270, running counterclockwise from straight
        // down.
        angle -= 270f;
        if (angle < 0)
            angle += 360;

        return angle;
    }


    // Update is called once per frame
    void Update()
    {
        // An unselected food drifts along x each frame. A selected one is pinned to selectedPos
        // until launch, after which the Rigidbody moves it.
        if (!selected)
            transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, transform.position.z);
        else
        {
            if(!hasLaunch)
                transform.position = selectedPos.position;
        }
    }

    public Vector2 startPos;
    public Vector2 direction;
}
