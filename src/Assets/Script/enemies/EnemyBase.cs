using UnityEngine;

public class EnemyBase : MonoBehaviour {

    protected bool de = false;

    protected chara checkpara;

    protected GameObject dg;

	// Use this for initialization
	void Awake () {
        // Needs a parent carrying chara; subclasses read its paralysis flag.
        checkpara = this.transform.parent.GetComponent<chara>();
	}
	
	// Update is called once per frame
	void Update () {
	}
}
