/*
 * Spawns the two attack payloads of the character it sits on. The first is a shockwave five units
 * ahead whose user is this object. The second is a cannon shot from shotplace, aimed at the target
 * held by the hollow script on the child named Mesh.
 */
using UnityEngine;

public class hollow_uniqueattack : MonoBehaviour {

    public GameObject shockwave;

    public GameObject shot;
    public GameObject shotplace;

    void shock()
    {
        GameObject obj;
        obj = Instantiate(shockwave, this.transform.position + this.transform.forward * 5, Quaternion.identity) as GameObject;
        shockwave s = obj.GetComponent<shockwave>();
        s.user = this.gameObject;
    }

    void Shot()
    {
        GameObject ob;
        ob = Instantiate(shot, shotplace.transform.position, Quaternion.identity) as GameObject;
        chara ca = this.GetComponent<chara>();

        GameObject target = this.transform.FindChild("Mesh").GetComponent<hollow>().target;

        if (target != null) {
            // Damage is (int)(5 * pw), so pw 3 gives 15.
            ob.GetComponent<cannon>().SetUp(target.transform.position - shotplace.transform.position, ca.attribute, this.gameObject, (int)(5f * ca.pw));
        }
    }
}
