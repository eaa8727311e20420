/*
 * Returns true when the object's layer bit is in the mask; for example, layer 3 is in mask 8.
 */
using UnityEngine;

public static class LayerMaskExtensions
{
    public static bool IsInLayerMasks(this GameObject gameObject, int layerMasks)
    {
        return layerMasks == (layerMasks | (1 << gameObject.layer));
    }
}
