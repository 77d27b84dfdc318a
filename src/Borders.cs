using UnityEngine;

public class Borders : MonoBehaviour
{
    GameLogic gameL;
    TimeController sunC;
    // Start is called before the first frame update
    void Start()
    {
        gameL = FindAnyObjectByType<GameLogic>();
        sunC = FindAnyObjectByType<TimeController>();
    }

    /// <summary>
    /// Food or rocks leaving the play area are destroyed; rocks are passed to SpawnRocks first.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.CompareTag("Food")){
            Destroy(collision.gameObject);
        }
        if(collision.gameObject.CompareTag("Rock")){
            FindObjectOfType<SpawnRocks>().CheckRocks(collision.gameObject);
            Destroy(collision.gameObject);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
