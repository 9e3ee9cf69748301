/*
 * Collects one particle system per child in Awake and stops every one of them. PlayFlare stops all
 * flares before starting the one at the given index, so at most one plays through it.
 */
using UnityEngine;

/// <summary>
/// Controls the behaviour of flare particles
/// </summary>
public class FlareManager : MonoBehaviour
{
    private ParticleSystem[] flares;
    private bool flareActive;

    public bool FlareActive { get { return flareActive; } }

    // Use this for initialization
    void Awake()
    {
        flares = new ParticleSystem[transform.childCount];

        //Fill to list
        for (int i = 0; i < transform.childCount; i++)
        {
            flares[i] = transform.GetChild(i).GetComponent<ParticleSystem>();
            StopFlare(i); // Stop particles
        }
    }

    public void PlayFlare(int index)
    {
        StopFlares();

        flares[index].Play();
        flareActive = true;

    }

    /// <summary>
    /// Needs at least two children. It pushes the first flare along +x and the second along −x by
    /// the same amount.
    /// </summary>
    public void EnlargeFlareLocations(float amount)
    {
        //First flare active 1
        flares[0].transform.position += new Vector3(amount, 0, 0);
        //First flare active 2
        flares[1].transform.position += new Vector3(-amount, 0, 0);
    }

    public void StopFlare(int index)
    {
        flares[index].Stop();

        flareActive = false;
    }

    public void StopFlares()
    {
        // StopFlares only loops while the flag is set, and each StopFlare call clears the flag.
        if (flareActive)
        {
            for (int i = 0; i < flares.Length; i++)
            {
                StopFlare(i);
            }
        }
    }
}
