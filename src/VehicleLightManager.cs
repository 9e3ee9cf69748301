/*
 * Drives a vehicle's nitro smoke particles and a brief blinking of its light projectors. Awake
 * finds both under Visuals and activates the smoke object. StartNitro stops any emission and plays
 * it again. SelectorOnOff restarts a coroutine that waits one frame, then shows and hides the
 * projectors twice for signalDuration each, so the lights end switched off.
 */
using UnityEngine;
using System.Collections;

public class VehicleLightManager : MonoBehaviour {

    GameObject lightsParent;
    ParticleSystem nitroEffect;
    IEnumerator instanceIEnum;
    float signalDuration = 0.1f;

    // Use this for initialization
    void Awake () {

        //Get lights object
        lightsParent = transform.Find("Visuals/LightProjectors").gameObject;
        nitroEffect = transform.Find("Visuals/NitroSmoke").GetComponent<ParticleSystem>();
        nitroEffect.gameObject.SetActive(true);
    }

    //Start nitro
    public void StartNitro()
    {
        //Stop if there is any
        StopNitro();

        //Start
        nitroEffect.Play();
    }

    //Stop nitro
    public void StopNitro()
    {
        if(nitroEffect.isEmitting)
            nitroEffect.Stop();
    }

    //Selector on off
    public void SelectorOnOff()
    {
        // Stopping the previous run keeps overlapping calls from interleaving their on and off
        // steps.
        if (instanceIEnum != null)
            StopCoroutine(instanceIEnum);

        instanceIEnum = SelectorEnum();

        StartCoroutine(instanceIEnum);
    }

    void TurnOnSelector()
    {
        lightsParent.SetActive(true);
    }

    void TurnOffSelector()
    {
        lightsParent.SetActive(false);
    }

    IEnumerator SelectorEnum()
    {

        yield return null;

        for (int i = 0; i < 2; i++)
        {
            TurnOnSelector();
            yield return new WaitForSeconds(signalDuration);

            TurnOffSelector();
            yield return new WaitForSeconds(signalDuration);
        }

    }
}
