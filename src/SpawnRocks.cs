/*
 * SetRocks places rockCount random rock prefabs in a row at height rockY. It resamples each x
 * until that rock lies at least 2 units from every rock placed in the same call. CheckRocks drops
 * a rock from the list and places a new set once at most one RockController remains in the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnRocks : MonoBehaviour
{
    private List<GameObject> rocks = new List<GameObject>();
    public GameObject[] rock;
    public int rockCount;
    public float rockY;
    public float rockMinX;
    public float rockMaxX;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void CheckRocks(GameObject obj)
    {
        rocks.Remove(obj);

        if (FindObjectsOfType<RockController>().Length <= 1)
        {
            SetRocks();
        }
    }

    public void SetRocks()
    {
        float rockX = Random.Range(rockMinX, rockMaxX);
        for (int i = 0; i < rockCount; i++)
        {
            Vector3 spawnPos = new Vector3(rockX, rockY, 0);
            if (i != 0)
            {
                // The x range must fit rockCount rocks spaced 2 units apart, or this loop cannot
                // exit. It always resamples at least once, because the carried-over x equals the
                // previous rock's position.
                while (CheckRocksXDis(i, rockX))
                {
                    rockX = Random.Range(rockMinX, rockMaxX);
                }

                spawnPos = new Vector3(rockX, rockY, 0);
            }

            GameObject spawnedRock = Instantiate(rock[Random.Range(0, rock.Length)], spawnPos, Quaternion.identity);
            spawnedRock.transform.parent = null;
            rocks.Add(spawnedRock);
        }
    }

    bool CheckRocksXDis(int i, float rockX)
    {
        // The i rocks placed so far in this call are the last i in the list.
        for (int j = i; j > 0; j--)
        {
            // Example: with i = 2, this compares against rocks[Count - 2] and rocks[Count - 1].
            if (Mathf.Abs(rocks[rocks.Count - j].transform.position.x - rockX) < 2)
            {
                return true;
            }
        }
        return false;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
