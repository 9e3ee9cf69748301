// Stands in for Unity Standard Assets' CrossPlatformInputManager: virtual axes that the host sets
// (EngineHost.SetAxis), the on-screen controls' output.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis (string name) { return Input.GetAxis (name); }
    }
}
