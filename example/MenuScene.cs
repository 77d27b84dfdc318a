/// <summary>Scene 1: the main menu.</summary>
public static class MenuScene
{
    public static void Build()
    {
        global::Build.MainCamera();
    }
}
