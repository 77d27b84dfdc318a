/*
 * Instantiates the single or double bird prefab at a spawn transform, detaches it, and hands its
 * fraction values to its BirdController.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnBirds : MonoBehaviour
{
    public List<GameObject> birdList = new List<GameObject>();
    public GameObject birdSingle;
    public GameObject birdDouble;

    // Start is called before the first frame update
    void Start()
    {

    }

    public void SpawnBird(bool isSingle, Transform trans, int birdDenominator, int birdNumerator1, int birdNumerator2)
    {
        if (isSingle)
        {

            GameObject bird = Instantiate(birdSingle, trans);
            // Instantiating under the transform places the bird at that spot; clearing the parent
            // then keeps that world position, so moving the spawn point later does not carry the
            // bird along.
            bird.transform.parent = null;
            bird.GetComponent<BirdController>().Initiate(isSingle, birdDenominator, birdNumerator1, birdNumerator2);


        }
        else
        {

            GameObject bird = Instantiate(birdDouble, trans);
            bird.transform.parent = null;
            bird.GetComponent<BirdController>().Initiate(isSingle, birdDenominator, birdNumerator1, birdNumerator2);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
