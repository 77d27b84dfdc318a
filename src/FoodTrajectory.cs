/*
 * Previews a launch arc with a pool of markers built in Awake. ShowTrajectory steps a simulated
 * flight and places one marker per step, and HideTrajectory deactivates them. Both loop the same
 * count as Awake, so indices stay inside the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodTrajectory : MonoBehaviour
{
    public float space = 2f,
                 duration;

    float timestep;

    public List<GameObject> trajectories = new List<GameObject>();

    public GameObject trajectory;

    void Awake()
    {
        // Markers are space physics steps apart; with a 0.02 fixed step and space 2 the step is
        // 0.04, so a duration of 2 gives 50 markers.
        timestep = Time.fixedDeltaTime * space;

        for(int i = 0; i < duration / timestep; i++)
        {
            GameObject obj = Instantiate(trajectory, transform);
            trajectories.Add(obj);
            trajectories[i].SetActive(false);
        }
    }

    public void ShowTrajectory(Vector3 position, Vector3 velocity)
    {
        for(int i = 0; i < duration / timestep; i++)
        {
            // Velocity updates before position, so the first marker already includes one step of
            // gravity.
            velocity += (Physics.gravity * timestep);
            position += velocity * timestep;
            trajectories[i].SetActive(true);
            trajectories[i].transform.position = position;
        }
    }

    public void HideTrajectory()
    {
        for (int i = 0; i < duration / timestep; i++)
        {
            trajectories[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
