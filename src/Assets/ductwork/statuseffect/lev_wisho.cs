/*
 * Randomly casts a thunder effect in two stages: a chant, then a burn with its collider on, before
 * going idle again.
 */
using UnityEngine;

public class lev_wisho : MonoBehaviour {
	public ParticleSystem thu_burn;
	public ParticleSystem thu_eisho;
	
	public AudioSource thu_burn_au;
	public AudioSource thu_eisho_au;
	
	public SphereCollider thu_burn_sc;
	
	bool magicf = false;
	// Use this for initialization
	void Start () {
		
	}
	// Update is called once per frame
	void Update () {
	
		if(magicf){
			// The collider is turned off once the burn particles finish, and the cycle closes.
			if(thu_burn_sc.enabled && !thu_burn.isPlaying){
				thu_burn_sc.enabled = false;
				magicf = false;
				return;
			}
			// The burn starts only after the chant has stopped playing.
			if(!thu_eisho.isPlaying && !thu_burn_sc.enabled){
				thu_burn.Play();
				thu_burn_au.Play();
				thu_burn_sc.enabled = true;
			}
			
		}
		
		// The integer range is 0 to 299, so 0 and 1 pass. That is a 2 in 300 chance per idle
		// frame.
		if(!magicf && Random.Range(0, 300) <= 1){
			magicf = true;
			thu_eisho.Play();
			thu_eisho_au.Play();
		}
	
	}
}
