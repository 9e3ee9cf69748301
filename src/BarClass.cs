/*
 * Finds the child images named Potential and Full once in Awake and exposes them read-only to
 * other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BarClass : MonoBehaviour {
    Image potential;
    Image full;

    public Image Potential {
        get { return potential; }
    }

    public Image Full {
        get { return full; }
    }

    void Awake() {
        potential = transform.Find("Potential").GetComponent<Image>();
        full = transform.Find("Full").GetComponent<Image>();
    }
}
