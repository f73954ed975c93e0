/*
 * Fires a soldier's gun. fire spawns soundball, plays the muzzle particles, then casts a 50-unit
 * ray that skips layers 9 and 10. The ray goes from firerayplace toward the target of the
 * soldier_gunner found on the child named Mesh.
 */
using UnityEngine;

public class sol_gun_unique : MonoBehaviour
{

	public GameObject soundball;
	public GameObject firerayplace;
	public GameObject mazzleparticle;



	private chara ca;
	private soldier_gunner sol;
	RaycastHit hitobj;
	public int gundamage;
	public GameObject enemyhiteffect;
	


	// Use this for initialization
	void Start ()
	{

		sol = transform.FindChild ("Mesh").GetComponent<soldier_gunner> ();
		ca=GetComponent<chara>();
		
	}
	void fire ()
	{
	Instantiate (soundball, transform.position, Quaternion.identity);
	
	mazzleparticle.GetComponent<ParticleSystem>().Play();
	
		
		int mask=1<<9 | 1<<10;
		mask=~mask;
		if (Physics.Raycast (firerayplace.transform.position, sol.target.transform.position-firerayplace.transform.position, out hitobj,50f,mask)) {
			// Half of the shots that reach a chara hit. Damage is ca.pw plus gundamage, and the
			// push is that sum times 4.7: pw 10 with gundamage 5 gives 15 damage and 70.5 impact.
			// The hit object must also carry ImpactReceiver.
			if(hitobj.transform.gameObject.GetComponent<chara>()!=null && Random.Range(0.0f,1.0f)>=0.5f){
					Instantiate(enemyhiteffect,hitobj.point,Quaternion.LookRotation(transform.position-hitobj.transform.position));
					
			hitobj.transform.gameObject.GetComponent<chara>().damaged (ca.pw+gundamage, transform.position, gameObject,true);
			
			hitobj.transform.gameObject.GetComponent<ImpactReceiver>().AddImpact(hitobj.transform.position-transform.position,(ca.pw+gundamage)*4.7f,false);
			
		}}
	}
}
