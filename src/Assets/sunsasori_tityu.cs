/*
 * Plays the particle system while su.canmovef is set and stops it otherwise, calling Play or Stop
 * only when the current state differs.
 */
using UnityEngine;

public class sunsasori_tityu : MonoBehaviour {

	public sas_unique su;

	
	// Update is called once per frame
	void Update () {
		if (su.canmovef) {
			if(!GetComponent<ParticleSystem>().isPlaying){
				GetComponent<ParticleSystem>().Play();
			}
		}else{
			if(GetComponent<ParticleSystem>().isPlaying){
				GetComponent<ParticleSystem>().Stop();
			}
		}
	}
}
