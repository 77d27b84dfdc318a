using UnityEngine;

/// <summary>
/// Marker component: an AudioSource on the same object is treated as music by SoundsController.
/// </summary>
public class Music : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
