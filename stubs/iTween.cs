// Working replacement (own code) for the two path calls of the iTween animation library: a point
// that far along the path's nodes, straight between neighbouring nodes.
using UnityEngine;

public class iTween
{
    /// <summary>0 gives the first node, 1 the last; each section between two nodes takes an equal share.</summary>
    public static Vector3 PointOnPath(Transform[] path, float percent)
    {
        int sections = path.Length - 1;
        float along = System.Math.Clamp(percent, 0f, 1f) * sections;
        int i = System.Math.Min((int)along, sections - 1);
        return Vector3.Lerp(path[i].position, path[i + 1].position, along - i);
    }

    public static void PutOnPath(GameObject target, Transform[] path, float percent)
    {
        target.transform.position = PointOnPath(path, percent);
    }
}
