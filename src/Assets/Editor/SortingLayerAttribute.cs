/*
 * Empty marker attribute that SortingLayer puts on its layerName field.
 */
using UnityEngine;

internal class SortingLayerAttribute : PropertyAttribute
{
}
