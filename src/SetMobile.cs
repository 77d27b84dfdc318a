using UnityEngine;

/// <summary>
/// Whether the game runs on a phone or tablet; the scripts read it to switch to touch controls.
/// </summary>
public static class SetMobile
{
    public static bool isMobile => Application.isMobilePlatform;
}
