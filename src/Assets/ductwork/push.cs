/*
 * Lets a `CharacterController` shove the non-kinematic rigidbodies it walks into.
 */
using UnityEngine;

public class push : MonoBehaviour  {

	public float pushPower = 50f;
	
	// コントローラのコライダーがヒットしたときに呼び出される
	void OnControllerColliderHit (ControllerColliderHit hit) {
		
		Rigidbody body = hit.collider.attachedRigidbody;
		
		// ヒットした相手がRigidbodyを持たないかKinematicなら何もしない
		if (body == null || body.isKinematic) {
			return;
		}
		// ラジコンから見てヒットしたオブジェクトの方向を計算
		Vector3 dir = new Vector3 (hit.moveDirection.x, 0, hit.moveDirection.z);
		// The vertical part of the move is dropped, so pushes are horizontal only, scaled by
		// `pushPower`.
		body.AddForce (dir * pushPower);
	}
	
}
