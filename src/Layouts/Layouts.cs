// Registers every scene and prefab the scripts load, in place of the editor's build settings.
public static class Layouts
{
    public static void Register ()
    {
        VehicleLayout.Register ();
        MainMenuLayout.Register ();
        LevelLayout.Register ();
        WwiseTesterLayout.Register ();
    }
}
