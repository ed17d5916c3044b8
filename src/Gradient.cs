using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Simple效果实现，实现继承UI的Mesh public方法
/// </summary>
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField] private Color32 topColor = Color.white;
    [SerializeField] private Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
            return;

        List<UIVertex> vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        ApplyGradient(vertexList, 0, count);
        // GetUIVertexStream gives a flat triangle list, so the mesh is cleared and refilled as a
        // triangle stream rather than as quads.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);
    }

    private void ApplyGradient(List<UIVertex> vertexList, int start, int end)
    {
        if (vertexList.Count == 0 || start >= end)
            return;

        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
 
        for (int i = start; i < end; ++i)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
            else if (y < bottomY)
            {
                bottomY = y;
            }
        }

        float height = topY - bottomY;

        for (int i = start; i < end; ++i)
        {
            UIVertex uiVertex = vertexList[i];
            // Height within the span sets the blend. With bottom 0 and top 100, a vertex at 25
            // sits a quarter of the way from bottomColor to topColor. A flat span takes bottomColor.
            uiVertex.color = Color32.Lerp(bottomColor, topColor, height > 0 ? (uiVertex.position.y - bottomY) / height : 0);
            vertexList[i] = uiVertex;
        }
    }
}
