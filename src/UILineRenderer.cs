/*
 * Turns the Points polyline into one rectangle per segment in the graphic's color; with fewer than
 * two points the mesh is left empty.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws Points (screen positions) on the canvas as one quad per segment, LineThickness wide.
/// </summary>
public class UILineRenderer : Graphic
{
    public float LineThickness = 2;
    public Vector2[] Points = new Vector2[0];

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        for (int i = 1; i < Points.Length; i++)
        {
            Vector2 start = Points[i - 1];
            Vector2 end = Points[i];
            Vector2 along = (end - start).normalized;
            // The offset is the segment's left-hand normal at half the thickness. From (0,0) to
            // (10,0) at thickness 2, it is (0,1), giving the corners (0,-1), (0,1), (10,1) and
            // (10,-1).
            Vector2 side = new Vector2(-along.y, along.x) * (LineThickness / 2);
            UIVertex[] quad = new UIVertex[4];
            quad[0].position = start - side;
            quad[1].position = start + side;
            quad[2].position = end + side;
            quad[3].position = end - side;
            quad[0].color = quad[1].color = quad[2].color = quad[3].color = color;
            vh.AddUIVertexQuad(quad);
        }
    }
}
