/*
 * Turns Bezier curves whose anchors are given in grid coordinates into the hex-grid tile
 * coordinates a road should cover, and into world-space points for drawing gizmos. The owner must
 * pass tile spacing, the curve array and the outer grid settings through the three setters before
 * reading either property. Reading GizmoCurves or Curves calls GetBezierCurvePointCoords, which
 * compares the input curves with a cached copy and rebuilds the copy on any difference. A rebuild
 * places anchors in world space, derives control points and samples each segment. It then snaps
 * every sample to the nearest tile centre, removes repeats and maps the centres back to integer
 * coordinates.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GridSystemBezierCurve
{
    /// <summary>
    /// Derived copies built by SetNewAnchorPoints. They hold the computed points and double as the
    /// cache compared against newCurves, and they are replaced wholesale on every rebuild.
    /// </summary>
    private List<BezierCurve> currentCurves;
    /// <summary>
    /// The caller's array as given to SetBezierInfo. It is read again on each property access, so
    /// inspector edits show up on the next read.
    /// </summary>
    private BezierCurve[] newCurves;
    
    // Since we offset the odd tiles we need to change this on the gizmos aswell.
    // This is done since the final grid has offset on odd tiles aswell where we want to spawn our road.
    private float tileXSpaceCorrection;
    private float tileZSpaceCorrection;
    private float tileXOddOffset;

    /// <summary>
    /// Its GridXLength and GridZLength bound both the nearest-tile search and the reverse
    /// coordinate lookup, so it has to be set before a rebuild samples any point.
    /// </summary>
    private OuterGridSettings outerGrid;
    
    /// <summary>
    /// Each read may trigger a rebuild and returns a fresh flat list of (x, 0, z) tile coordinates
    /// from all curves; a coordinate covered by two curves appears once per curve.
    /// </summary>
    public List<Vector3> Curves
    {
        get { return GetAllCurvePointGridCoords(); }
    }
    
    /// <summary>
    /// Null when no curve array has been set; otherwise the cached list, refreshed first if the
    /// input changed.
    /// </summary>
    public IReadOnlyList<BezierCurve> GizmoCurves
    {
        get { return GetBezierCurvePointCoords(); }
    }

    #region Player Functions
    public void SetInfo(OuterGridSettings outerGrid) => this.outerGrid = outerGrid;
    public void SetBezierInfo(BezierCurve[] curves) => this.newCurves = curves;

    /// <summary>
    /// GridSystem passes the same values it uses to place tiles, so snapped centres line up with
    /// real tile positions.
    /// </summary>
    public void SetTileInfo(float tileXSpaceCorrection, float tileZSpaceCorrection, float tileXOddOffset)
    {
        this.tileXSpaceCorrection = tileXSpaceCorrection;
        this.tileZSpaceCorrection = tileZSpaceCorrection;
        this.tileXOddOffset = tileXOddOffset;
    }
    #endregion
    
    #region Bezier Curve
    /// <summary>
    /// A rebuild happens when the curve count differs or, for any curve at the same index, the
    /// extra offset, control weight, anchor count or any anchor coordinate differs; the loops stop
    /// at the first difference. On the first call the empty cache mismatches any non-empty array,
    /// while an empty array returns an empty list without a rebuild.
    /// </summary>
    public List<BezierCurve> GetBezierCurvePointCoords()
    {
        bool changeParameter = false;

        if (newCurves == null)
        {
            return null;
        }

        if (currentCurves == null)
        {
            currentCurves = new List<BezierCurve>();
        }
        
        if (currentCurves.Count != newCurves.Length)
        {
            changeParameter = true;
        }

        if (changeParameter)
        {
            CreateBezierCurvePointCoords();
        }
        else
        {
            for (int i = 0; i < currentCurves.Count; i++)
            {
                BezierCurve currentCurve = currentCurves[i];
                BezierCurve newCurve = newCurves[i];
                if (currentCurve.ExtraCurvesOffset != newCurve.ExtraCurvesOffset)
                {
                    changeParameter = true;
                }
                
                if (currentCurve.ControlPointWeight != newCurve.ControlPointWeight)
                {
                    changeParameter = true;
                }
                
                if (currentCurve.AnchorPointCoords.Count != newCurve.AnchorPointCoords.Count)
                {
                    changeParameter = true;
                }

                if (changeParameter)
                {
                    break;
                }
                
                for (int j = 0; j < currentCurve.AnchorPointCoords.Count; j++)
                {
                    Vector3 currentCurvePos = currentCurve.AnchorPointCoords[j];
                    Vector3 newCurvePos = newCurve.AnchorPointCoords[j];

                    if (currentCurvePos != newCurvePos)
                    {
                        changeParameter = true;
                    }
                    
                    if (changeParameter)
                    {
                        break;
                    }
                }

                if (changeParameter)
                {
                    break;
                }
            }

            if (changeParameter)
            {
                CreateBezierCurvePointCoords();
            }
        }

        return currentCurves;
    }

    /// <summary>
    /// Each curve's anchors and control points sit in one list as A0, C, C, A1, C, C, ..., An-1, so
    /// segment j uses the four entries starting at index 3j. A segment gets as many samples as its
    /// anchor distance rounds to, at t = k/amount for k from 0 up to but not including amount; a
    /// distance of 4.6 gives 5 samples at t = 0, 0.2, 0.4, 0.6 and 0.8. Curves with fewer than two
    /// anchors get no samples.
    /// </summary>
    public void CreateBezierCurvePointCoords()
    {
        SetNewAnchorPoints();
        for (int i = 0; i < currentCurves.Count; i++)
        {
            BezierCurve curve = currentCurves[i];
            List<Vector3> points = CreateTotalPoints(curve);
            
            List<Vector3> totalCurvePoints = new List<Vector3>();
            int curPointsCount = 0;
            for (int j = 0; j < curve.AnchorPointPos.Count - 1; j++)
            {
                // Calculate amount of points for tile uning bezier curve.
                float distance = Vector3.Distance(curve.AnchorPointPos[j], curve.AnchorPointPos[j + 1]);
                int amountOfPoints = Mathf.RoundToInt(distance);

                for (int k = 0; k < amountOfPoints; k++)
                {
                    Vector3 p0 = points[curPointsCount];
                    Vector3 p1 = points[curPointsCount + 1];
                    Vector3 p2 = points[curPointsCount + 2];
                    Vector3 p3 = points[curPointsCount + 3];

                    float tValue = (float)k / amountOfPoints;
                    // Each sample is widened into a plus shape: the curve point and four points
                    // shifted by ExtraCurvesOffset along -x, -z, +x and +z, so a larger offset
                    // lets the road cover neighbouring tiles; each of the five is snapped on its
                    // own.
                    Vector3[] calcPoints = new Vector3[5];
                    calcPoints[0] = GetCurvePointPos(p0, p1, p2, p3, tValue);
                    calcPoints[1] = new Vector3(calcPoints[0].x - curve.ExtraCurvesOffset, 0, calcPoints[0].z);
                    calcPoints[2] = new Vector3(calcPoints[0].x, 0, calcPoints[0].z - curve.ExtraCurvesOffset);
                    calcPoints[3] = new Vector3(calcPoints[0].x + curve.ExtraCurvesOffset, 0, calcPoints[0].z);
                    calcPoints[4] = new Vector3(calcPoints[0].x, 0, calcPoints[0].z + curve.ExtraCurvesOffset);
                    curve.CurrentCurvePointPos.AddRange(calcPoints);

                    Vector3[] calcCoordPoints = new Vector3[5];
                    calcCoordPoints[0] = GetCurvePointGridPos(calcPoints[0]);
                    calcCoordPoints[1] = GetCurvePointGridPos(calcPoints[1]);
                    calcCoordPoints[2] = GetCurvePointGridPos(calcPoints[2]);
                    calcCoordPoints[3] = GetCurvePointGridPos(calcPoints[3]);
                    calcCoordPoints[4] = GetCurvePointGridPos(calcPoints[4]);
                    totalCurvePoints.AddRange(calcCoordPoints);
                }
                
                // Moves the window from this segment's first anchor to its last one, which is also
                // the next segment's first anchor.
                curPointsCount += 3; //4-1
            }
            
            // Repeats are removed on snapped world positions, before conversion to integer
            // coordinates.
            curve.CurrentCurvePointCoords = RemoveDuplicateCurvePoints(totalCurvePoints);
            curve.CurrentCurvePointGridCoords = ConvertGridPosToCoord(curve.CurrentCurvePointCoords);
        }
    }

    /// <summary>
    /// Only x and z are kept, and positions use the same layout as the generated tiles. With
    /// spacing 1.5 and 1.3 and odd offset 0.5, coordinate (2.2, 0, 3) becomes world (3.75, 0, 3.9):
    /// x is 2 * 1.5 = 3 plus 0.5 * 1.5 for the odd row, and z is 3 * 1.3.
    /// </summary>
    private void SetNewAnchorPoints()
    {
        currentCurves = new List<BezierCurve>();
        for (int i = 0; i < newCurves.Length; i++)
        {
            BezierCurve newCurve = newCurves[i];
            BezierCurve calcCurve = new BezierCurve()
            {
                ExtraCurvesOffset = newCurve.ExtraCurvesOffset,
                ControlPointWeight = newCurve.ControlPointWeight,
                AnchorPointCoords = new List<Vector3>(),
                AnchorPointPos = new List<Vector3>(),
                AnchorPointUsedForBezierCurve = new List<Vector3>(),
                ControlPointUsedForBezierCurve = new List<Vector3>(),
                CurrentCurvePointPos = new List<Vector3>(),
                CurrentCurvePointCoords = new List<Vector3>(),
                CurrentCurvePointGridCoords = new List<Vector3>()
            };
            
            for (int j = 0; j < newCurve.AnchorPointCoords.Count; j++)
            {
                Vector3 pos = newCurve.AnchorPointCoords[j];
                Vector3 calcPos = new Vector3(pos.x, 0, pos.z);
                calcCurve.AnchorPointCoords.Add(calcPos);
                
                // Rounding before scaling puts each anchor exactly on a tile centre, while
                // AnchorPointCoords keeps the unrounded x and z for the change check.
                float xCurrentPos = Mathf.RoundToInt(calcPos.x) * tileXSpaceCorrection;
                // Has to be on ODD zPos are the rows that is odd
                if (Mathf.RoundToInt(calcPos.z) % 2 == 1)
                {
                    xCurrentPos += (tileXOddOffset * tileXSpaceCorrection);
                }
                
                float zCurrentPos = Mathf.RoundToInt(calcPos.z) * tileZSpaceCorrection;

                calcCurve.AnchorPointPos.Add(new Vector3(xCurrentPos, 0, zCurrentPos));
            }

            currentCurves.Add(calcCurve);
        }
    }

    /// <summary>
    /// For two or more anchors, builds a list of 3n - 2 slots with anchors at multiples of three
    /// and zero placeholders in the control slots, which SetTotalPointCoords fills in. Every anchor
    /// is also recorded in AnchorPointUsedForBezierCurve.
    /// </summary>
    private List<Vector3> CreateTotalPoints(BezierCurve curve)
    {
        List<Vector3> points = new List<Vector3>();
        
        for (int i = 0; i < curve.AnchorPointPos.Count; i++)
        {
            curve.AnchorPointUsedForBezierCurve.Add(curve.AnchorPointPos[i]);
            if (i == 0)
            {
                // First point
                points.Add(curve.AnchorPointPos[i]);
                points.Add(new Vector3());
            }
            else if (i == curve.AnchorPointPos.Count - 1)
            {
                // Last point
                points.Add(new Vector3());
                points.Add(curve.AnchorPointPos[i]);
            }
            else
            {
                // Mid points
                points.Add(new Vector3());
                points.Add(curve.AnchorPointPos[i]);
                points.Add(new Vector3());
            }
        }

        return SetTotalPointCoords(curve, points);
    }

    /// <summary>
    /// Each anchor's tangent is the normalised difference of the unit vectors toward its previous
    /// and next anchors. The control before the anchor lies along that direction at weight times
    /// the distance to the previous anchor, and the control after it lies the opposite way at
    /// weight times the distance to the next. With previous (-2,0,0), anchor at the origin, next
    /// (4,0,0) and weight 0.5, the controls land at (-1,0,0) and (2,0,0). End anchors get only the
    /// one control that fits inside the list.
    /// </summary>
    private List<Vector3> SetTotalPointCoords(BezierCurve curve, List<Vector3> points)
    {
        for (int i = 0; i < curve.AnchorPointPos.Count; i++)
        {
            // Where the mid point are positioned.
            int currentIndex = i * 3;
            Vector3 currentPoint = points[currentIndex];
            Vector3 controlPointDir = Vector3.zero;
            float[] controlPointLength = new float[2];
            if (currentIndex - 3 >= 0)
            {
                // Calculate the control points position/coords at previous points.
                Vector3 prevPoint = points[currentIndex - 3] - currentPoint;
                controlPointDir += prevPoint.normalized;
                controlPointLength[0] = prevPoint.magnitude;
            }

            if (currentIndex + 3 < points.Count)
            {
                // Calculate the control points position/coords at next points.
                Vector3 nextPoint = points[currentIndex + 3] - currentPoint;
                controlPointDir -= nextPoint.normalized;
                controlPointLength[1] = -nextPoint.magnitude;
            }
            controlPointDir.Normalize();

            for (int j = 0; j < 2; j++)
            {
                // j = 0 => Sets the first control points.
                // j = 1 => Sets the latter control points.
                // -1 since start value we want is prev control.
                // -1 additionally since it is currentIndex - 1 == we move left on the list <--
                int currentControlPoint = currentIndex + j * 2 - 1;
                if (currentControlPoint >= 0 && currentControlPoint < points.Count)
                {
                    points[currentControlPoint] =
                        currentPoint + curve.ControlPointWeight * controlPointLength[j] * controlPointDir;
                    // Controls are appended in list order, so the control before anchor j is at
                    // index 2j - 1 and the one after it at 2j, which the gizmo drawing in
                    // GridSystem indexes by.
                    curve.ControlPointUsedForBezierCurve.Add(points[currentControlPoint]);
                }
            }
        }
        
        return points;
    }

    /// <summary>
    /// Cubic Bernstein form: t = 0 returns p0, t = 1 returns p3, and at t = 0.5 the four weights
    /// are 0.125, 0.375, 0.375 and 0.125.
    /// </summary>
    private Vector3 GetCurvePointPos(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float posOnCurve)
    {
        // B(t) = (1 - t)^3 * P0 + 3(1 - t)^2 * t * P1 + 3(1 - t) * t^2 * P2 + t^3 * P3
        float weight = 3f;
        float inverseCurvePos = 1 - posOnCurve;
        float inverseCurvePosSquared = inverseCurvePos * inverseCurvePos;
        float inverseCurvePosTriple = inverseCurvePosSquared * inverseCurvePos;
        
        float curvePosSquared = posOnCurve * posOnCurve;
        float curvePosTriple = curvePosSquared * posOnCurve;

        // First anchor point (1-t)^3 P0
        Vector3 firstAnchorPoint = inverseCurvePosTriple * p0;
        // Mid control points which connect to anchor points 3(1-t)^2 t P1 and 3(1-t) t^2 P2
        Vector3 firstControlPoint = weight * inverseCurvePosSquared * posOnCurve * p1;
        Vector3 secondControlPoint = weight * inverseCurvePos * curvePosSquared * p2;
        // Last anchor point t^3 P3
        Vector3 lastAnchorPoint = curvePosTriple * p3;
        return firstAnchorPoint + firstControlPoint + secondControlPoint + lastAnchorPoint;
    }

    /// <summary>
    /// Checks every tile centre of the outer grid for each sample. On equal distances the first
    /// tile found (lowest z, then lowest x) is kept because the comparison is strict, and an empty
    /// grid returns the zero vector.
    /// </summary>
    private Vector3 GetCurvePointGridPos(Vector3 curvePoint)
    {
        float closestDistance = float.MaxValue;
        Vector3 gridPos = Vector3.zero;
        for (int j = 0; j < outerGrid.GridZLength; j++)
        {
            for (int i = 0; i < outerGrid.GridXLength; i++)
            {
                float xCurrentPos = i * tileXSpaceCorrection;
                // Has to be on ODD zPos are the rows that is odd
                if (j % 2 == 1)
                {
                    xCurrentPos += (tileXOddOffset * tileXSpaceCorrection);
                }
                
                float zCurrentPos = j * tileZSpaceCorrection;

                Vector3 worldPos = new Vector3(xCurrentPos, 0, zCurrentPos);
                float distance = Vector3.Distance(curvePoint, worldPos);
                
                if (closestDistance > distance)
                {
                    closestDistance = distance;
                    gridPos = worldPos;
                }
            }
        }

        return gridPos;
    }

    /// <summary>
    /// Keeps the first occurrence of each position in input order by comparing each one against all
    /// positions kept so far.
    /// </summary>
    private List<Vector3> RemoveDuplicateCurvePoints(List<Vector3> listCurvePointGridPos)
    {
        List<Vector3> newListCurvePointGridPos = new List<Vector3>();

        for (int i = 0; i < listCurvePointGridPos.Count; i++)
        {
            Vector3 mainPos = listCurvePointGridPos[i];
            bool foundPosition = false;
            for (int j = 0; j < newListCurvePointGridPos.Count; j++)
            {
                Vector3 comparePos = newListCurvePointGridPos[j];
                if (mainPos == comparePos)
                {
                    foundPosition = true;
                }
            }

            if (!foundPosition)
            {
                newListCurvePointGridPos.Add(mainPos);
            }
        }

        return newListCurvePointGridPos;
    }

    /// <summary>
    /// Recomputes the same tile layout to find which (x, z) produced each world position and stops
    /// at the first match; a position that matches no tile is dropped. Inputs come from
    /// GetCurvePointGridPos, which uses the same formula.
    /// </summary>
    private List<Vector3> ConvertGridPosToCoord(List<Vector3> listCurvePointGridPos)
    {
        List<Vector3> convertPosList = new List<Vector3>();

        for (int i = 0; i < listCurvePointGridPos.Count; i++)
        {
            Vector3 mainWorldPos = listCurvePointGridPos[i];
            bool foundContainingCoord = false;
            for (int z = 0; z < outerGrid.GridZLength; z++)
            {
                for (int x = 0; x < outerGrid.GridXLength; x++)
                {
                    float xCurrentPos = x * tileXSpaceCorrection;
                    // Has to be on ODD zPos are the rows that is odd
                    if (z % 2 == 1)
                    {
                        xCurrentPos += (tileXOddOffset * tileXSpaceCorrection);
                    }
                
                    float zCurrentPos = z * tileZSpaceCorrection;

                    Vector3 worldPos = new Vector3(xCurrentPos, 0, zCurrentPos);
                    
                    if (mainWorldPos == worldPos)
                    {
                        convertPosList.Add(new Vector3(x, 0, z));
                        foundContainingCoord = true;
                    }

                    if (foundContainingCoord)
                    {
                        break;
                    }
                }

                if (foundContainingCoord)
                {
                    break;
                }
            }
        }

        return convertPosList;
    }

    /// <summary>
    /// Refreshes the cache through GetBezierCurvePointCoords before reading currentCurves, so the
    /// result reflects the current input curves.
    /// </summary>
    private List<Vector3> GetAllCurvePointGridCoords()
    {
        List<Vector3> allCoords = new List<Vector3>();

        // With no curves set there are no points.
        if (GetBezierCurvePointCoords() == null)
            return allCoords;
        
        for (int i = 0; i < currentCurves.Count; i++)
        {
            for (int j = 0; j < currentCurves[i].CurrentCurvePointGridCoords.Count; j++)
            {
                allCoords.Add(currentCurves[i].CurrentCurvePointGridCoords[j]);
            }
        }

        return allCoords;
    }
    #endregion

}
