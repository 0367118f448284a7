/*
 * On Start, paints every vertex of this object's mesh with one color, through a static helper that
 * works on any mesh.
 */
using UnityEngine;

public class SetVertexColor : MonoBehaviour
{
    public Color32 color;

    // Use this for initialization
    void Start()
    {
        var mesh = GetComponent<MeshFilter>().mesh; //靜態模型

        AlterMeshVertexColor(mesh, color);
    }

    //改頂點顏色
    public static void AlterMeshVertexColor(Mesh mesh, Color color)
    {
        var newVertices = mesh.vertices;
        // The color array has one entry per vertex, as Mesh.colors requires.
        var newColor = new Color[newVertices.Length];
        for (int k = 0; k < newVertices.Length; k++)
        {
            newColor[k] = color;
        }

        mesh.colors = newColor;
    }

}
