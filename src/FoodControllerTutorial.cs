/*
 * Runs the tutorial food piece: a disk of selectable segments that the player fills and then
 * slings toward the bird. Awake caches the sound, cursor and trajectory helpers and builds four
 * segments. Clicks relayed by TutorialCursor add segments in order, holding shows a trajectory
 * preview every frame in Update, and releasing launches the body along the pull vector from the
 * cursor to the food. On launch the unselected segments drop away, so only the selected share
 * flies.
 */
using DG.Tweening;
using UnityEngine;

public class FoodControllerTutorial : MonoBehaviour
{
    public int slices;
    public SpriteRenderer sliceSpriteRenderer;
    public SpriteRenderer contorno;

    public float power = 6;
    public float pullRadius = .5f;

    public GameObject segment;
    public GameObject[] segments;
    
    public bool[] segmentsSelected;

    public Color segmentSelectedColor;
    private Color segmentOriColor;

    private FoodTrajectoryTutorial fT;

    private FoodSound foodSound;
    private FoodButtons fb;

    public TutorialCursor cursor;
    bool holding = false;

    public Vector2 startPos;
    public Vector2 direction;
   
    private void Awake()
    {
        foodSound = FindAnyObjectByType<FoodSound>();
        cursor = FindAnyObjectByType<TutorialCursor>();
        fT = FindAnyObjectByType<FoodTrajectoryTutorial>();
        Initiate(4, true, 0);
    }

    /// <summary>
    /// Segments are created as children of the food. slices must be at least 1, since the original
    /// color is read from segment 0 and 360 / slices is integer division.
    /// </summary>
    public void Initiate(int totalSlices, bool equal, float speedS)
    {
        slices = totalSlices;

        segments = new GameObject[slices];
        segmentsSelected = new bool[slices];

        for (int i = 0; i < slices; i++)
        {
            segmentsSelected[i] = false;
            segments[i] = Instantiate(segment, this.transform);

            SpriteRenderer segmentRenderer = segments[i].GetComponent<SpriteRenderer>();
            // Each segment draws one slice: for 4 slices the arc value is 360 - 90 = 270, and the
            // angles step from 270 by 90 (270, 360, 450, 540).
            segmentRenderer.material.SetFloat("_Arc1", (360 - 360 / slices));
            segmentRenderer.material.SetFloat("_Angle", 270 + (360 / slices) * i);
        }

        segmentOriColor = segments[0].GetComponent<SpriteRenderer>().color;
    }

    public void AddPart()
    {
        // A zero deltaTime, as when the time scale is 0, means input is ignored while paused.
        if (Time.deltaTime == 0)
        {
            return;
        }

        // Fills the first unselected segment in index order and stops; when all segments are
        // selected, nothing changes and no sound plays.
        for (int i = 0; i < segments.Length; i++)
        {
            if (!segmentsSelected[i])
            {
                segmentsSelected[i] = true;
                segments[i].GetComponent<SpriteRenderer>().color = segmentSelectedColor;
                foodSound.FoodS(true);
                return;
            }
        }
    }

    public void RemovePart()
    {
        if (Time.deltaTime == 0)
        {
            return;
        }

        // Walks from the end, so the most recently added segment is cleared first, undoing AddPart
        // in reverse order.
        for (int i = segments.Length - 1; i > -1; i--)
        {
            if (segmentsSelected[i])
            {
                segmentsSelected[i] = false;
                segments[i].GetComponent<SpriteRenderer>().color = segmentOriColor;
                return;
            }
        }
    }

    public void Launch()
    {
    }

    public void CursorUp(bool beingLaunch)
    {
        if (beingLaunch)
        {
            // z is flattened so the launch vector stays in the 2D plane.
            Vector3 pos = cursor.transform.position;
            pos.z = 0;

            foodSound.FoodS(false);
            fT.HideTrajectory();

            DetachSegments();

            // Every BirdController in the scene stops asking for food once something is thrown.
            BirdController[] birds = FindObjectsOfType<BirdController>();
            foreach (var item in birds)
            {
                item.askingForFood = false;
            }

            sliceSpriteRenderer.color = Color.clear;
            contorno.color = Color.clear;
            Rigidbody2D rig = GetComponent<Rigidbody2D>();

            rig.gravityScale = 1;

            // Velocity points from the cursor to the food, slingshot style: food at (0,0), cursor
            // at (-1,-0.5) and power 6 give (6,3).
            rig.velocity = (transform.position - pos) * power;
        }
        else
        {
            // A press without a launch adds one segment.
            AddPart();
        }
    }


    public void CursorDragS(bool state)
    {
        holding = state;
    }

    public void CursorDrag()
    {
        Vector3 pos = cursor.transform.position;
        pos.z = 0;

        Vector3 position = transform.position;
        // Uses the same formula as the launch, so the preview starts with the throw's velocity.
        Vector3 velocity = (position - pos) * power;
        fT.ShowTrajectory(position, velocity);
    }

    void DetachSegments()
    {
        for (int i = 0; i < segmentsSelected.Length; i++)
        {
            if (!segmentsSelected[i])
            {
                segments[i].transform.parent = null;
                // Unselected segments fall 10 units below the food over 3 seconds, with a random
                // spin about y, via DOTween.
                segments[i].transform.DOMove(transform.position + Vector3.down * 10, 3);
                segments[i].transform.DORotate(new Vector3(0, Random.Range(0, 360f), 0), 3);
            }
        }
    }

    /// <summary>
    /// Angle of the pointer around the food, read from the first touch on mobile or the mouse
    /// otherwise, measured from transform.right and shifted so straight down is 0: a pointer
    /// straight up gives 90, minus 270 is -180, wrapped to 180.
    /// </summary>
    float GetAngle()
    {
        Vector3 mousePos;
        if (SetMobile.isMobile)
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
        }
        else
        {
            mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        mousePos.z = 0;

        var relativePos = mousePos - transform.position;

        float angle;

        if (mousePos.y > transform.position.y)
        {
            angle = Vector2.Angle(relativePos, transform.right);
        }
        else
        {
            angle = 360 - Vector2.Angle(relativePos, transform.right);
        }

        angle -= 270;

        if (angle < 0)
        {
            angle += 360;
        }

        return angle;
    }

    // Update is called once per frame
    void Update()
    {
        if (holding)
        {
            CursorDrag();
        }
        else
        {
            fT.HideTrajectory();
        }
    }
}
