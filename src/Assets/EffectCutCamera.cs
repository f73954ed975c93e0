/*
 * Drives the chromatic aberration of a vignette effect as a one-shot pulse: WaveChoromatic arms it
 * and resets the timer, and Update raises the value along a half sine wave and brings it back to
 * zero.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class EffectCutCamera : MonoBehaviour {
	public VignetteAndChromaticAberration va;

	private bool ch_enable;//クロマティックアバレーション有効orNo
	private float ch_max;
	private float ch_maxtime;
	private float ch_time;

	// Use this for initialization
	void Start () {
	
	}

	public void WaveChoromatic(float maxtime,float maxvalue){
		ch_time = 0;
		ch_enable = true;
		ch_max = maxvalue;
		ch_maxtime = maxtime;
	}

	// Update is called once per frame
	void Update () {
		if(ch_enable){
			ch_time += Time.deltaTime;
			if(ch_time > ch_maxtime){
				ch_time = ch_maxtime;
			}
			// The value is sin(pi*t/maxtime)*max: with maxtime 1 and max 2, t=0.5 gives 2 and t=1
			// gives about 0.
			va.chromaticAberration = Mathf.Sin(Mathf.PI*(ch_time/ch_maxtime))*ch_max;
			if(ch_time+0.001f >= ch_maxtime){
				ch_enable = false;
			}
		}
	}
}
