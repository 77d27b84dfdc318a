/*
 * Inspector-set arrays of bird fly, land and spawn points and dolly carts.
 */
using Cinemachine;
using UnityEngine;

public class BirdFlytransforms : MonoBehaviour
{
    public Transform[] birdsFlyTransforms;
    public Transform[] birdsLandTransforms;
    public Transform[] birdsSpawnTransforms;
    public CinemachineDollyCart[] carts;

}
