/*
 * Shows or hides a single highlight GameObject on request; Start and Update do nothing.
 */
using DG.Tweening;
using UnityEngine;

public class InteractableHighlight : MonoBehaviour
{
    public GameObject highlight;

    private void Start()
    {
    }

    public void Highlight(bool isHighlighted)
    {
        highlight.SetActive(isHighlighted);
    }

    private void Update()
    {
    }
}
