using UnityEngine;

//inputMoveDirectionの向きにspeedでCharacterControllerを動かす
public class CharacterMotorZ : MonoBehaviour {
	public Vector3 inputMoveDirection = Vector3.zero;
	public float speed = 6.0f;
	private CharacterController cc;

	// Use this for initialization
	void Start () {
		cc = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		cc.Move(inputMoveDirection*speed*Time.deltaTime);
	}
}
