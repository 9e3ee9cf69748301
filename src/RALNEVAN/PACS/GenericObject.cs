using UnityEngine;

namespace RALNEVAN.PACS
{
    /// <summary>
    /// Marks an object of the scary zone; it carries no behaviour of its own.
    /// </summary>
    public class GenericObject : MonoBehaviour
    {
    }
}
