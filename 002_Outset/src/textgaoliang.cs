/*
 * A mesh effect that paints a vertical two-color gradient over the graphic's vertices, from c at
 * the lowest vertex to b at the highest.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class textgaoliang : BaseMeshEffect {

    public Color c = Color.white;
    public Color b = Color.black;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
   public override void ModifyMesh(VertexHelper vh)
    {

        if (!IsActive())
        {
            return;
        }

        int count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }
        List<UIVertex> vertexList = new List<UIVertex>();
        // Get the text' vertex.
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = new UIVertex();
            vh.PopulateUIVertex(ref uiVertex, i);
            vertexList.Add(uiVertex);
        }
        //get y max and y min
        float yMax = vertexList[0].position.y;
        float yMin = vertexList[0].position.y;
        // The else-if is enough because yMin never exceeds yMax, so one vertex cannot need to move
        // both bounds.
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            float position_y = uiVertex.position.y;
            if (position_y > yMax)
            {
                yMax = position_y;
            }
            else if (position_y < yMin)
            {
                yMin = position_y;
            }
        }
        // Change color of the vertex.
        float localHeight = yMax - yMin;
        for (int i = 0; i < count; i++)
        {
            UIVertex uiVertex = vertexList[i];
            // The blend factor is the height above yMin as a fraction of the span: with yMin 0 and
            // yMax 40, a vertex at 10 gets 25% of the way from c to b.
            Color32 color = Color32.Lerp(c,b, (uiVertex.position.y - yMin) / localHeight);
            uiVertex.color = color;
            vh.SetUIVertex(uiVertex, i);
        }
    }
}
