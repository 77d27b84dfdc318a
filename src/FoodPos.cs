using UnityEngine;

/// <summary>
/// Empty component; only its presence on a GameObject counts.
/// </summary>
public class FoodPos : MonoBehaviour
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
