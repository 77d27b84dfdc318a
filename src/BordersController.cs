/*
 * Set moves every listed object to one world x, taken from this object's position read as a screen
 * point through the main camera, and keeps their y and z.
 */
using UnityEngine;

public class BordersController : MonoBehaviour
{
    public GameObject[] objects;
    public void Set(){
        var borderLeft = Camera.main.ScreenToWorldPoint(transform.position).x;
        for(int i = 0; i < objects.Length; i++){
            objects[i].transform.position = new Vector3(borderLeft, objects[i].transform.position.y, objects[i].transform.position.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
