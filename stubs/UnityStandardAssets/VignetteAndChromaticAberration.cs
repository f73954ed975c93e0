// Stand-in for Unity Standard Assets' VignetteAndChromaticAberration image effect; it keeps its value and draws nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class VignetteAndChromaticAberration : MonoBehaviour
	{
		public float chromaticAberration = 0.2f;
	}
}
