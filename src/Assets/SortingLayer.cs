/*
 * Pushes a serialized sorting layer name and order to the Renderers on this GameObject on Awake
 * and whenever inspector values change, in edit mode as well as in play mode.
 */
using UnityEngine;

[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour
{

	[SerializeField]
	[SortingLayerAttribute]
	private string layerName = "Default";

	[SerializeField]
	private int orderInLayer;

	private Renderer _renderer;

	// Use this for initialization
	void Awake () 
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}

	public string LayerName
	{
		set
		{
			layerName = value;
			// Every Renderer on the object is updated, not only the first.
			foreach (var renderer in GetComponents<Renderer>())
			{
				renderer.sortingLayerName = layerName;
			}
		}

		get { return layerName; }
	}
		
	public int OrderInLayer
	{
		set
		{
			orderInLayer = value;
			foreach (var renderer in GetComponents<Renderer>())
			{
				renderer.sortingOrder = orderInLayer;
			}
		}
		get { return orderInLayer; }
	}

	void OnValidate()
	{
		LayerName = layerName;
		OrderInLayer = orderInLayer;
	}
}
