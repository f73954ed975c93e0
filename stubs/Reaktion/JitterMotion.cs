// Stand-in for Reaktion's JitterMotion (a camera shake component); it keeps its settings and shakes nothing.
using UnityEngine;

namespace Reaktion
{
	/// <summary>
	/// Nothing moves here, unlike Reaktion's, which jitters the transform.
	/// </summary>
	public class JitterMotion : MonoBehaviour
	{
		public float positionFrequency = 0.2f;
	}
}
