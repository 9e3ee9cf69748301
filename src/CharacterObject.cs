/*
 * Drives a rider character's animator, ragdoll and optional child camera. Awake caches the
 * animator, switches the ragdoll off so child rigidbodies are kinematic and child colliders
 * disabled, and turns off any child camera. On each IK pass outside the MainMenu_Racer scene, it
 * feeds the player's steering to the animator. When the assigned bike animation has IK active, it
 * also pins hands and feet to that bike's IK points. BikeAnimation is read on every such pass, so
 * it has to be set before the first one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CharacterObject : MonoBehaviour {
    // Bu nesnenin animatör bileşenidir
    public Animator animator = null;

    // Bu nesnenin ID'si
    public int characterId;

    // Bu nesnenin adıdır
    public string name;

    // Bu nesnenin profil fotoğrafıdır
    public Sprite profilePicture;

    // Bu nesnenin fiyatıdır
    public int price;

    private BikeAnimation bikeAnimation;

    private Camera characterCamera;

    public Camera CharacterCamera {
        get { return characterCamera; }
    }

    public BikeAnimation BikeAnimation {  
		get { return bikeAnimation; } 
		set { bikeAnimation = value; }
	}  

    // Hareketten önce karakter yüklendiğinde bu metot çağrılır
    private void Awake() {
        // Animatör bileşenini al
        animator = GetComponent<Animator>();

        // Kinematic limb bodies are not moved by physics, so the animator alone poses the
        // character until the ragdoll is switched on.
        SetRagdollActive(false);

        characterCamera = GetComponentInChildren<Camera>();
        // The camera stays off until something enables it through CharacterCamera.
        if (characterCamera != null) { characterCamera.enabled = false; }
    }

    private void OnAnimatorIK() {
        if (!animator.enabled){
            return;
        }
        // In the MainMenu_Racer scene no steering or IK is applied, so the character keeps its
        // plain animation there.
        if (SceneManager.GetActiveScene().name == "MainMenu_Racer") { return; }
        if (animator) {
            // SteerMotor is refreshed from the player's steer value on every IK pass, whether or
            // not IK is active.
            animator.SetFloat("SteerMotor", GameManager.Player.Steer);

			// All four limbs get full position and rotation weight, so each limb with a target
			// matches its IK point exactly.
			if(bikeAnimation.ikActive) {
                animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                animator.SetIKPositionWeight(AvatarIKGoal.RightFoot, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.RightFoot, 1);
                animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, 1);
                animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, 1);

                if (bikeAnimation.IKPoints.leftHand != null) {
                    animator.SetIKPosition(AvatarIKGoal.LeftHand, bikeAnimation.IKPoints.leftHand.position);
                    animator.SetIKRotation(AvatarIKGoal.LeftHand, bikeAnimation.IKPoints.leftHand.rotation);
                }

                // The right hand and both feet follow their points only while SpeedWithoutEffects
                // is above -1; the left hand follows them at any speed.
                if (GameManager.Player.SpeedWithoutEffects > -1f) {
                    if (bikeAnimation.IKPoints.rightHand != null) {
                        animator.SetIKPosition(AvatarIKGoal.RightHand, bikeAnimation.IKPoints.rightHand.position);
                        animator.SetIKRotation(AvatarIKGoal.RightHand, bikeAnimation.IKPoints.rightHand.rotation);
                    }
                    if (bikeAnimation.IKPoints.rightFoot != null) {
                        animator.SetIKPosition(AvatarIKGoal.RightFoot, bikeAnimation.IKPoints.rightFoot.position);
                        animator.SetIKRotation(AvatarIKGoal.RightFoot, bikeAnimation.IKPoints.rightFoot.rotation);
                    }
                    if (bikeAnimation.IKPoints.leftFoot != null) {
                        animator.SetIKPosition(AvatarIKGoal.LeftFoot, bikeAnimation.IKPoints.leftFoot.position);
                        animator.SetIKRotation(AvatarIKGoal.LeftFoot, bikeAnimation.IKPoints.leftFoot.rotation);
                    }
                }

            }
			else{
			// With IK off, only the right hand weights drop to 0; the other three limbs keep
			// whatever weights they had.
			animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0);
            animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0);}

        }
    }

    public void FreezeCameraRotation(bool condition) {
	}

    // Ragdoll efektini yönetir
    public void SetRagdollActive(bool active) {
        // Ragdollun uzuvlarının fiziğini yönet
        var rb = GetComponentsInChildren(typeof(Rigidbody));
        // true makes every found rigidbody simulated and enables every found collider; false does
        // the reverse. The non-generic lookup includes this object's own components but skips
        // inactive children.
        foreach (Rigidbody r in rb) {
            r.isKinematic = !active;
        }

        // Ragdollun uzuvlarının çarpışma modellerini yönet
        var coll = GetComponentsInChildren(typeof(Collider));
        foreach (Collider c in coll) {
            c.enabled = active;
        }
    }
}
