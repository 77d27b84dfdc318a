/*
 * Places two nests at random heights and shows or hides each one. Half the time it swaps entries 0
 * and 1 in all four arrays together, so each nest keeps its own height range and bird position,
 * and the swap stays in the arrays for later calls.
 */
using UnityEngine;

public class NestController : MonoBehaviour
{
    public GameObject[] nests;
    public float[] nestsMaxY;
    public float[] nestsMinY;
    public Transform[] birdsPosition;

    public void SpawnNests(bool ifNest1, bool ifNest2)
    {
        // Integer Random.Range excludes its maximum, so this yields 0 or 1, a 50% chance to swap.
        if (Random.Range(0,2) == 0)
        {
            (nests[1], nests[0]) = (nests[0], nests[1]);
            (nestsMaxY[1], nestsMaxY[0]) = (nestsMaxY[0], nestsMaxY[1]);
            (nestsMinY[1], nestsMinY[0]) = (nestsMinY[0], nestsMinY[1]);
            (birdsPosition[1], birdsPosition[0]) = (birdsPosition[0], birdsPosition[1]);
        }
        // Float Random.Range includes both ends, so each nest lands anywhere in its own min to max
        // height, keeping its x and z.
        nests[0].transform.position = new Vector3(nests[0].transform.position.x, Random.Range(nestsMinY[0], nestsMaxY[0]), nests[0].transform.position.z);
        nests[1].transform.position = new Vector3(nests[1].transform.position.x, Random.Range(nestsMinY[1], nestsMaxY[1]), nests[1].transform.position.z);
        // The flags apply to the slots after any swap, so ifNest1 may now control the nest that
        // started in slot 1.
        nests[0].SetActive(ifNest1);
        nests[1].SetActive(ifNest2);
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
