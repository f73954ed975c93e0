/*
 * A lobbed projectile. Inst gives it its launch velocity and records its owner and attribute. On
 * its first qualifying trigger contact it spawns the explosion, passes the owner on as the
 * explosion's ca, and destroys itself.
 */
using UnityEngine;

public class firecannonshot : MonoBehaviour {

    public GameObject boom;

    public float forspeed;
    public float uppower;

    chara own;
    int attr;

	// Use this for initialization
	void Start () {
	}
    /// <summary>
    /// The velocity is forward * forspeed + up * uppower, and it is set only here.
    /// </summary>
    public void Inst(int attribute ,Vector3 up, Vector3 forward, chara owner) {
        this.GetComponent<Rigidbody>().velocity = forward * forspeed + up * uppower;
        own = owner;
        attr = attribute;
    }
	void OnTriggerEnter (Collider coll) {
        chara ca = coll.gameObject.GetComponent<chara>();
        // Explodes on non-chara colliders outside layer 11 and on charas of another attribute;
        // same-attribute charas do not set it off.
        if ((ca == null && coll.gameObject.layer != 11) || (ca != null && ca.attribute != attr))
        {
            GameObject ob;
            ob = Instantiate(boom, this.transform.position, this.transform.rotation) as GameObject;
            damageball d = ob.GetComponent<damageball>();
            d.ca = own;
            Destroy(this.gameObject);
        }
    }
    void Update () {

    }
}
