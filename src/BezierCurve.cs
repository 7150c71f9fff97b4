using System.Collections.Generic;
using UnityEngine;

//This script not only stores, as the name suggests, the bezier curve, but also it's anchors and control point.
//Apart from the positions of the anchor and control point where the bezier curve is based on, - 
//it stores the coords, so their point on the grid instead of it's real location. This makes  the creation of the PathFinding a lot easier.
//It also stores the location of the real points where each enemy checks if they need to turn - 
//different from the anchors since they can exist on a diagonal grid point instead of a horizontal grid point. 

[System.Serializable]
public class BezierCurve
{

    /// <summary>
    /// Kept between 0 and 1 by the inspector range.
    /// </summary>
    [Range(0.0f, 1.0f)] public float ExtraCurvesOffset;
    [SerializeField, Min(0)] public float ControlPointWeight;
    /// <summary>
    /// Coords are positions on the grid, while Pos are real world positions of the same anchors.
    /// </summary>
    public List<Vector3> AnchorPointCoords;
    public List<Vector3> AnchorPointPos;
    public List<Vector3> AnchorPointUsedForBezierCurve;
    public List<Vector3> ControlPointUsedForBezierCurve;
    /// <summary>
    /// Curve points are where enemies check whether to turn and may lie on diagonal grid points,
    /// unlike the anchors.
    /// </summary>
    public List<Vector3> CurrentCurvePointPos;
    public List<Vector3> CurrentCurvePointCoords;
    public List<Vector3> CurrentCurvePointGridCoords;

}
