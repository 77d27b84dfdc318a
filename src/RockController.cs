/*
 * Lets the player drag a rock to aim it and release to throw it, once. RockSelect marks the rock
 * selected, and Update keeps it at the FoodPos point until launch. Dragging more than 0.6 units
 * away arms the throw, shows the predicted path and puts the crab in its throw state. Releasing
 * while armed turns on gravity and launches the rock opposite the drag. hasLaunch then blocks
 * further input.
 */
using UnityEngine;

public class RockController : MonoBehaviour
{
    FoodTrajectory fT;
    public float power = 6f;
    public bool beingLaunch;
    public bool hasLaunch;
    public bool selected;
    InteractableHighlight highlight;
    private Transform selectedPos;
    GameLogic gL;

    /// <summary>
    /// The scene references are looked up once here and reused on every drag and release.
    /// </summary>
    private void Awake() {
        fT = FindAnyObjectByType<FoodTrajectory>();
        gL = FindAnyObjectByType<GameLogic>();
        highlight = GetComponent<InteractableHighlight>();
        selectedPos = FindAnyObjectByType<FoodPos>().gameObject.transform;
    }

    public void OnMouseUp()
    {
        // A rock that was already thrown ignores any further release.
        if(hasLaunch)
            return;
        Vector3 mousePos;
        // On mobile the position of the first touch stands in for the mouse.
        if(SetMobile.isMobile)
        {mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);}
        else
        {mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);}
        // Z is zeroed so distances and velocities stay in the 2D plane.
        mousePos.z = 0;
        if (beingLaunch)
        {
            fT.HideTrajectory();
            selected = false;
            hasLaunch = true;
            var Crab = FindAnyObjectByType<CrabController>();
            Crab.crabState = CrabController.CrabState.Land;
            Crab.justLaunch = true;
            Crab.StoppedHolding();
            var rb = GetComponent<Rigidbody2D>();
            // Gravity is only switched on at launch, so the rock can follow selectedPos until
            // then.
            rb.gravityScale = 1f;
            // Pull back and release: with the pointer 1 unit left of the rock and power 6,
            // velocity is (6, 0).
            rb.velocity = (transform.position - mousePos) * power;
            // Spin grows with pull distance: 1 unit × 6 × 25 gives 150 degrees per second.
            rb.angularVelocity = Vector3.Distance(transform.position, mousePos) * power * 25;
        }
    }

    public void OnMouseDrag()
    {
        if(selected)
        {
            Vector3 mousePos;
            if(SetMobile.isMobile)
            {mousePos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);}
            else
            {mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);}
            mousePos.z = 0;
            var Crab = FindAnyObjectByType<CrabController>();
            // Within 0.6 units the throw is disarmed, so the player can cancel by moving back
            // close to the rock.
            if(Vector3.Distance(mousePos, transform.position) > 0.6f)
            {
                beingLaunch = true;
                Crab.crabState = CrabController.CrabState.Throw;
                Vector3 v0 = transform.position;
                // The same formula as the launch in OnMouseUp, so the preview matches the real
                // throw.
                Vector3 v = (v0 - mousePos) * power;
                fT.ShowTrajectory(v0,v);
            }
            else
            {
                Crab.crabState = CrabController.CrabState.Holded;
                beingLaunch = false;
                fT.HideTrajectory();
            }
            // The hint is hidden while a throw is armed and shown again when it is cancelled.
            if(beingLaunch)
                gL.DicaTucano(false);
            else
                gL.DicaTucano(true);
        }
    }

    public void RockSelect()
    {
        selected = true;
        highlight.Highlight(false);
        gL.DicaTucano(true);
    }
    private void Update() {
        // Held on the FoodPos point each frame from selection until the throw.
        if(!hasLaunch && selected)
            transform.position = selectedPos.position;
    }
}
