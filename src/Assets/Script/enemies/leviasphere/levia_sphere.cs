/*
 * Each physics step adds one to a counter. Once the counter exceeds shotcount, a cannon shot is
 * launched toward target with the chara's attribute and pw and the parent as owner, and the
 * counter restarts.
 */
using UnityEngine;

public class levia_sphere : MonoBehaviour {
    public GameObject target;
    public chara ca;
    private float count;
    public int shotcount = 200;

    public GameObject shot;

	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () {
        count += 1;
        // With the default of 200 this fires on the 201st step, about 4 s at a 0.02 s fixed step.
        if (count > shotcount)
        {
            Vector3 targ = target.transform.position;
            targ.y = this.transform.position.y;
            GameObject ob;
            ob = Instantiate(shot,this.transform.position,Quaternion.LookRotation(target.transform.position-this.transform.position)) as GameObject;
            ob.GetComponent<cannon>().SetUp(target.transform.position - this.transform.position, ca.attribute, this.transform.parent.gameObject, ca.pw);
            // The spawn rotation is then replaced by the parent's rotation, turned at most
            // noticerotatespeed degrees toward the level target point.
            ob.transform.rotation = Quaternion.RotateTowards(this.transform.parent.rotation, Quaternion.LookRotation(targ - this.transform.parent.position), ca.noticerotatespeed);
            count = 0;
        }

	}
}
