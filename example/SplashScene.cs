/*
 * Builds scene 0 in code: a main camera, a canvas, and a SplashScreen object whose VideoPlayer is
 * given a length of VideoLength seconds and whose SplashScreenController is wired to Intro.mp4, a
 * fully transparent black fade image, a loading panel and a loading fill that starts empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>Scene 0: the intro video, its fade and the loading bar of the menu scene.</summary>
public static class SplashScene
{
    public const float VideoLength = 8;

    public static void Build()
    {
        global::Build.MainCamera();
        var canvas = global::Build.Obj("Canvas");
        var splash = global::Build.Obj("SplashScreen");
        var video = splash.AddComponent<VideoPlayer>();
        video.length = VideoLength;
        var controller = splash.AddComponent<SplashScreenController>();
        controller.videoFileName = "Intro.mp4";
        controller.fade = global::Build.Add<Image>("Fade", canvas.transform);
        controller.fade.color = new Color(0, 0, 0, 0);
        controller.loadingPanel = global::Build.Obj("LoadingPanel", canvas.transform, 0, 0, false);
        controller.imageFill = global::Build.Add<Image>("LoadingFill", controller.loadingPanel.transform);
        controller.imageFill.fillAmount = 0;
    }
}
