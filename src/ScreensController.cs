using UnityEngine;

/// <summary>
/// Holds the win, lose and hint screen objects for other scripts to toggle.
/// </summary>
public class ScreensController : MonoBehaviour
{
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject dicaSele;
    public GameObject dicaTraj;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
