using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger around a traffic car that reports one near miss per enable when the player passes faster
/// than 20.
/// </summary>
public class CloseCallCollision : MonoBehaviour {
	// İki araç arasında tam teması önlemek için kullanılan yardımcı bir bool
	bool closeCallDetected;

	// Close Call'un sol tarafta mı yoksa sağ tarafta mı gerçekleştiğini belirten bool
	bool closeCallSide;

	/// <summary>
	/// Objects are reused, so the flag is reset on every enable to allow a fresh near miss.
	/// </summary>
	void OnEnable() { closeCallDetected = false; }

	void OnTriggerEnter(Collider collider) {
		// Eğer var olan bir Close Call işlemi varsa ve bu araç oyuncu aracıysa, bu fonksiyonu devre dışı bırak
		if (collider.tag.Contains("PlayerCollider") && !closeCallDetected && GameManager.Player.SpeedWithoutEffects > 20) {
			closeCallDetected = true;
			SoundManagerWwise.instance.PlayEvent(SoundManagerWwise.whoosh);

			// Arabanın yan kısmının hangi tarafta olduğunu belirleme
			closeCallSide = false;
			// True when this car is at or right of the player's centre on x; an exact tie counts
			// as true.
			if (GetComponent<Collider>().bounds.center.x >= collider.bounds.center.x) { closeCallSide = true; }

            if(GameManager.instance.OnCloseCall != null)
            {
                GameManager.instance.OnCloseCall(closeCallSide);

              
            }
        }
	}
}
