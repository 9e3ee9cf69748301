// Stands in for Unity Standard Assets' image effects: the camera components the scripts switch on and off
// (Grayscale with its effectAmount); no rendering here.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : MonoBehaviour
    {
        public float effectAmount;
    }

    public class VignetteAndChromaticAberration : MonoBehaviour { }
}
