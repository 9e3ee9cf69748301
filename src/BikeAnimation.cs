using System;
using UnityEngine;

/// <summary>
/// On the vehicle: the steering wheel and the points the rider's hands and feet hold. The rider
/// (a CharacterObject under the vehicle) gets this component when the vehicle wakes, before any
/// IK pass.
/// </summary>
public class BikeAnimation : MonoBehaviour
{
    [Serializable]
    public class IKPointSet
    {
        public Transform leftHand;
        public Transform rightHand;
        public Transform leftFoot;
        public Transform rightFoot;
    }

    public bool ikActive = true;
    public IKPointSet IKPoints = new IKPointSet();
    public Transform steeringWheel;

    void Awake()
    {
        CharacterObject rider = GetComponentInChildren<CharacterObject>(true);
        if (rider != null)
            rider.BikeAnimation = this;
    }
}
