/*
 * Fires one lobbed shot from shotplace along this object's forward and up axes, carrying this
 * character's attribute and its chara as the owner.
 */
using UnityEngine;

public class kanishot : MonoBehaviour {

    public GameObject fire;
    public Transform shotplace;

    chara ca;

	// Use this for initialization
	void Start () {
	    ca = this.GetComponent<chara>();	
    }
    void Shot()
    {
        GameObject ob;
        ob = Instantiate(fire, shotplace.position, Quaternion.identity) as GameObject;
        firecannonshot f = ob.GetComponent<firecannonshot>();
        f.Inst(ca.attribute, this.transform.up, this.transform.forward, ca);
    }
}
