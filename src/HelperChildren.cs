/*
 * Extensions to list or destroy a GameObject's direct children, not deeper descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HelperChildren
{

    public static List<GameObject> GetChildren(this GameObject go)
    {
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in go.transform) children.Add(child.gameObject);
        return children;
    }

    public static Transform DestroyAllChildren(this Transform transform)
    {
        // Object.Destroy is deferred to frame end, so children remain until then.
        foreach (Transform child in transform) Object.Destroy(child.gameObject);
        return transform;
    }
}
