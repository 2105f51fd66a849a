/*
 * Spawns SplineLine prefabs as children, sets each one's endpoints and tracks them. DestroyLines
 * hides and destroys every tracked line, then empties the list so later calls start fresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineLinesController : MonoBehaviour
{
    public GameObject SplineLinePrefab;
    
    public List<SplineLine> SplineLines = new List<SplineLine>();

    public void CreateLine(Vector3 startPos, Vector3 endPos)
    {
        var lineGO = Instantiate(SplineLinePrefab, Vector3.zero, Quaternion.identity, transform);
        var line = lineGO.GetComponent<SplineLine>();
        line.SetPositions(startPos, endPos);
        
        SplineLines.Add(line);
    }

    public void DestroyLines()
    {
        foreach (var splineLine in SplineLines)
        {
            splineLine.Hide();
            Destroy(splineLine.gameObject);
        }
        
        SplineLines.Clear();
    }
}
