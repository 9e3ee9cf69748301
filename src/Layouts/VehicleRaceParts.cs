/*
 * Adds the race-side parts to a vehicle that VehicleLayout.Build has just made. Scripts go on the
 * root, then a trigger box, projector lights, particles, wheel rotators, two cameras through
 * AddCamera, rider IK points through Point, and the rider's Animator and CharacterObject. The
 * wheel and steer paths match those used in VehicleLayout.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

// What the race needs on a vehicle beyond the menu's parts: crash sensing, lights, sound, cameras,
// the rider, flares and turning wheels. On the menu's stand Vehicle3DList disables these scripts.
public static class VehicleRaceParts
{
    public static void Add (GameObject vehicle, int index)
    {
        // The root's Rigidbody hands the trigger of Visuals/VehicleCollider to CollisionDetector.
        vehicle.AddComponent<Rigidbody> ().isKinematic = true;
        vehicle.AddComponent<CollisionDetector> ();
        vehicle.AddComponent<VehicleLightManager> ();
        vehicle.AddComponent<VehicleAudioWwise> ();

        var body = LayoutKit.Add<BoxCollider> (vehicle, "Visuals/VehicleCollider");
        body.isTrigger = true;
        // The centre height of 0.6 is half the 1.2 height, so the box runs from the root's level
        // up to 1.2, with a width of 0.8 and a length of 2.2.
        body.center = new Vector3 (0, 0.6f, 0);
        body.size = new Vector3 (0.8f, 1.2f, 2.2f);
        body.gameObject.tag = "PlayerCollider";
        // The project needs a layer named Player; NameToLayer returns -1 when it finds none.
        body.gameObject.layer = LayerMask.NameToLayer ("Player");

        // The horn's selector lights, off until it flashes them.
        LayoutKit.Add<Projector> (vehicle, "Visuals/LightProjectors/HeadLight");
        // The LightProjectors parent is made inactive after its HeadLight is added, so the
        // projector exists but starts hidden.
        LayoutKit.Child (vehicle, "Visuals/LightProjectors").SetActive (false);
        LayoutKit.Add<ParticleSystem> (vehicle, "Visuals/NitroSmoke");

        LayoutKit.Add<FlareManager> (vehicle, "Visuals/Flares");
        // The two flares mirror each other at x ±0.3, 0.4 up and 1 behind.
        LayoutKit.Add<ParticleSystem> (vehicle, "Visuals/Flares/LeftFlare").transform.localPosition = new Vector3 (-0.3f, 0.4f, -1f);
        LayoutKit.Add<ParticleSystem> (vehicle, "Visuals/Flares/RightFlare").transform.localPosition = new Vector3 (0.3f, 0.4f, -1f);

        LayoutKit.Add<WheelRotater> (vehicle, "Visuals/Moto/Main/Steer/SteerAxle/FrontAxle/WheelFront");
        LayoutKit.Add<WheelRotater> (vehicle, "Visuals/Moto/Main/Rear/WheelBack");

        // Cameras in CameraType order: outer, then inner.
        vehicle.AddComponent<VehicleCameraControllerClass> ();
        // Camera positions are relative to this raised parent: the outer camera ends up 2.0 above
        // the root and 4 behind it, the inner one 1.5 up and 0.2 forward.
        LayoutKit.Child (vehicle, "InGameCameras").transform.localPosition = new Vector3 (0, 1.4f, 0);
        AddCamera (vehicle, "InGameCameras/OuterCamera", new Vector3 (0, 0.6f, -4f));
        AddCamera (vehicle, "InGameCameras/InnerCamera", new Vector3 (0, 0.1f, 0.2f));

        var bike = vehicle.AddComponent<BikeAnimation> ();
        bike.steeringWheel = LayoutKit.Child (vehicle, "Visuals/Moto/Main/Steer").transform;
        // Point sets the world position, but this runs inside Build while the new root still sits
        // unrotated at the origin, so each value is an offset from the root; the hands mirror at x
        // ±0.35, and so do the feet at ±0.25.
        bike.IKPoints.leftHand = Point (vehicle, "Visuals/Moto/Main/Steer/LeftGrip", -0.35f, 1.1f, 0.6f);
        bike.IKPoints.rightHand = Point (vehicle, "Visuals/Moto/Main/Steer/RightGrip", 0.35f, 1.1f, 0.6f);
        bike.IKPoints.leftFoot = Point (vehicle, "Visuals/Moto/Main/LeftPeg", -0.25f, 0.4f, -0.2f);
        bike.IKPoints.rightFoot = Point (vehicle, "Visuals/Moto/Main/RightPeg", 0.25f, 0.4f, -0.2f);

        LayoutKit.Add<Animator> (vehicle, "Visuals/Rider");
        LayoutKit.Add<CharacterObject> (vehicle, "Visuals/Rider");
    }

    static void AddCamera (GameObject vehicle, string path, Vector3 position)
    {
        var camera = LayoutKit.Add<Camera> (vehicle, path);
        camera.fieldOfView = 60;
        camera.transform.localPosition = position;
        // Both image effects start disabled.
        LayoutKit.Add<Grayscale> (vehicle, path).enabled = false;
        LayoutKit.Add<VignetteAndChromaticAberration> (vehicle, path).enabled = false;
    }

    static Transform Point (GameObject vehicle, string path, float x, float y, float z)
    {
        Transform point = LayoutKit.Child (vehicle, path).transform;
        point.position = new Vector3 (x, y, z);
        return point;
    }
}
