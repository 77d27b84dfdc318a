/*
 * Marker component: SoundsController puts its AudioSource in the effects volume group.
 */
using UnityEngine;

public class FX : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
