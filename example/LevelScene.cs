/// <summary>Scene 2: a level, set up by LevelController from the level chosen in the menu.</summary>
public static class LevelScene
{
    public static void Build()
    {
        global::Build.MainCamera();
    }
}
