using UnityEngine;

//手　銃を使えるかどうか
public class gunready : MonoBehaviour {
	public bool gunuseready = true;
}
