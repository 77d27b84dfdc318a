/*
 * Previews a throw as a pooled row of dots. Awake creates one hidden dot per timestep over
 * duration. ShowTrajectory places the dots by stepping the given start position and velocity under
 * Physics.gravity, and HideTrajectory turns them all off.
 */
using System.Collections.Generic;
using UnityEngine;

public class FoodTrajectoryTutorial : MonoBehaviour
{
    public float duration;
    public float space = 2;

    private float timestep;

    public GameObject trajectory;

    public List<GameObject> trajectories = new List<GameObject>();

    private void Awake()
    {
        // With fixedDeltaTime 0.02 and space 2 the step is 0.04 s, so duration 1 gives 25 dots.
        // duration, space and fixedDeltaTime must keep their Awake values, since each loop
        // recomputes the count and a larger count would index past the list.
        timestep = Time.fixedDeltaTime * space;
        for (int i = 0; i < duration / timestep; i++)
        {
            var obj = Instantiate(trajectory, transform);
            trajectories.Add(obj);

            trajectories[i].SetActive(false);
        }
    }

    public void ShowTrajectory(Vector3 position, Vector3 velocity)
    {
        for (int i = 0; i < duration / timestep; i++)
        {
            // Velocity is updated before position, so the first dot already includes one step of
            // gravity.
            velocity += Physics.gravity * timestep;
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
