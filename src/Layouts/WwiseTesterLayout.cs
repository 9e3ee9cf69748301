using UnityEngine;

// The sound test scene: WwiseTester plays, stops and pauses its event on F, G and H.
public static class WwiseTesterLayout
{
    public static void Register ()
    {
        EngineHost.RegisterScene ("WwiseTester", () => new GameObject ("WwiseTester").AddComponent<WwiseTester> ());
    }
}
