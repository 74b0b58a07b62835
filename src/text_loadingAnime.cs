/*
 * UI mesh effect that makes text shake. ModifyMesh moves each group of six vertices, one glyph
 * quad drawn as two triangles, by 1.5 units in a random direction. Update marks the vertices dirty
 * about every 0.05 s, so new offsets are drawn about 20 times a second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class text_loadingAnime : BaseMeshEffect
{
    float time = 0;
    float radius = 1.5f;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        List<UIVertex> vertices = new List<UIVertex>();
        vh.GetUIVertexStream(vertices);

        TextMove(ref vertices);
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertices);
    }

    void TextMove(ref List<UIVertex> vertices)
    {
        // GetUIVertexStream gives a triangle list with six vertices per quad, so stepping by 6
        // moves each glyph as a whole.
        for (int i = 0; i < vertices.Count; i += 6)
        {
            // The integer overload excludes its maximum, so angles are whole degrees from 0 to
            // 359.
            float t = Random.Range(0, 360) * Mathf.Deg2Rad;

            Vector3 offsetPos = new Vector3(
                 radius * Mathf.Cos(t), 
                 radius * Mathf.Sin(t), 0 );

            for (int j = 0; j < 6; j++)
            {
                UIVertex uiVertex = vertices[i + j];
         
                uiVertex.position += offsetPos;
                vertices[i + j] = uiVertex;
            }
        }
    }

    private void Update(){

        time += Time.deltaTime;

        // At 60 fps this triggers every third or fourth frame; time resets to zero and any excess
        // is dropped.
        if (time > 0.05f)
        {
            time = 0.0f;
            GetComponent<Graphic>().SetVerticesDirty();
        }

    }


}
