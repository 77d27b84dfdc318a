/*
 * Shows or hides the mobile plus and minus buttons together; FoodController binds their click
 * listeners.
 */
using UnityEngine;

public class FoodButtons : MonoBehaviour
{
    public GameObject plus,
                      minus;

    public void Activate(bool active)
    {
        plus.SetActive(active);
        minus.SetActive(active);
    }
    public void Plus()
    {

    }

    public void Minus()
    {

    }
}
