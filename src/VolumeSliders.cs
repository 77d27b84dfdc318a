/*
 * slidersID selects the group: 0 master, 1 music, 2 effects.
 */
using UnityEngine;

public class VolumeSliders : MonoBehaviour
{
    public int slidersID;

    void Start()
    {

    }

    void Update()
    {

    }
}
