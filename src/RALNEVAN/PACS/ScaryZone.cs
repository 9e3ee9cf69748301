/*
 * Attaches a GenericObject component on Awake and holds an Inspector-editable scaredTime, nine by
 * default.
 */
using UnityEngine;

namespace RALNEVAN.PACS
{
    public class ScaryZone : MonoBehaviour
    {
        public float scaredTime = 9.0f;

        void Awake()
        {
            gameObject.AddComponent<GenericObject>();
        }
    }
}
