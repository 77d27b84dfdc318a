using UnityEngine;

/// <summary>
/// Runs in edit mode as well as play mode.
/// </summary>
[ExecuteInEditMode]//this line makes the script execute in edit mode
public class WaterCulling : MonoBehaviour
{
}
