/*
 * iD true marks the music mute toggle; false marks the effects toggle.
 */
using UnityEngine;

public class VolumeToggle : MonoBehaviour
{
    public bool iD;
}
