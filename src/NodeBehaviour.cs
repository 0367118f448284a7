using UnityEngine;

public class NodeBehaviour : MonoBehaviour
{
    public Material[] materials;
    public int editorType = 0;
    public int index;

    /// <summary>
    /// Falls back to the shared materials of the ProjectManager, if one has woken (it sets instance in Awake).
    /// </summary>
    void Start()
    {
        if ((this.materials == null || this.materials.Length == 0) && ProjectManager.instance != null)
        {
            this.materials = ProjectManager.instance.materials;
        }
    }

    void OnMouseDown()
    {
        this.Select();
    }

    public void Select()
    {
        // Steps and wraps: with three materials it goes 0, 1, 2, 0. An empty array throws
        // DivideByZeroException.
        editorType = (editorType += 1) % materials.Length;
        this.SetMaterial(editorType);
    }

    public void SetMaterial(int index)
    {
        this.GetComponent<Renderer>().material = materials[index];
    }
}
