/*
 * Switches its own game object off as soon as Awake runs.
 */
using UnityEngine;

namespace RALNEVAN.Basics
{
    public class DisableOnStandAlone : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.SetActive(false);
        }
    }
}
