/*
 * Holds a depth value, a Rect and a Texture as public inspector fields.
 */
using UnityEngine;

public class setdepth : MonoBehaviour
{
		void OnGUI()
		{
		}
	public int depth;
	public Rect texrect;
	public Texture tex;
}
