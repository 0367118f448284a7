/*
 * Lays out one object per board cell and offers three buttons. Clicking a cell cycles its
 * material, and the values RED and GREEN mark a start cell and target cells. Pathfinding logs the
 * slot sequence to each green cell. Position and Rotate read pathText in that same format, walk
 * each sequence from the red cell with GetNextNodeIndex and paint the cell reached green; Rotate
 * first shifts every direction.
 */
using UnityEngine;
using System.Collections;
using CellularChessBoard.Algorithm;
using System.Linq;
using System.Collections.Generic;

public class testAlgorithm2 : MonoBehaviour
{
    /// <summary>
    /// Values of NodeBehaviour.editorType, which are also slots in materials.
    /// </summary>
    const int GREEN = 1;
    const int RED = 2;
    public GameObject original;
    public Material[] materials;
    [Tooltip("棋盤的列數")]
    public int rows = 10;
    [Tooltip("棋盤的行數")]
    public int cols = 19;

    /// <summary>
    /// Semicolons separate paths, and commas separate direction numbers within one path.
    /// </summary>
    public string pathText = "2,3,3;3;3,3;4,3,3";
    private Map map;
    private List<NodeBehaviour> nodes = new List<NodeBehaviour>();

    public int rotationCount = 1;

    void Start()
    {
        this.map = new Map(this.rows, this.cols);

        for (int i = 0; i < this.map.total; i++)
        {

            // x is the column and y the negated row, with short columns half a row lower: with 10
            // rows, cell 15 sits at (1, -5.5).
            float x = this.map.ParseColumnIndex(i);
            float y = -this.map.ParseRowIndex(i) + (this.map.IsEven(i) ? -0.5f : 0);

            GameObject nodeObject = GameObject.Instantiate(original);
            nodeObject.transform.parent = this.transform;
            nodeObject.transform.localPosition = new Vector3(x, y, 0);
            var node = nodeObject.AddComponent<NodeBehaviour>();
            node.materials = this.materials;
            node.index = i;
            this.nodes.Add(node);
        }
    }

    void OnGUI()
    {
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Pathfinding"))
        {
            var selection = FindSelections();
            var from = selection.FirstOrDefault(x => x.editorType == RED);
            var targets = selection.Where(x => x.editorType == GREEN);

            var pathfinding = new Pathfinding(this.map);

            List<int[]> dirsList = new List<int[]>();
            foreach (var target in targets)
            {
                var dirs = pathfinding.FindDirPath(from.index, target.index);
                dirsList.Add(dirs);
            }
            // Directions join with commas and paths with semicolons, the format pathText uses.
            var result = dirsList.
                Select(x => x.
                Select(x1 => x1.ToString()).
                Aggregate((a, b) => string.Format("{0},{1}", a, b))).
                Aggregate((x, y) => string.Format("{0};{1}", x, y));

            Debug.Log(result);
        }
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Position"))
        {
            var selection = FindSelections();
            var from = selection.FirstOrDefault(x => x.editorType == RED);

            var texts = this.pathText.Split(';');
            var points = texts.
                Select(x => x.Split(',')).
                Select(x => x.Select(x1 => int.Parse(x1)));

            foreach (var point in points)
            {
                int p = from.index;
                foreach (int dir in point)
                {
                    p = map.GetNextNodeIndex(p, (Edge)dir);
                }
                // Only the material changes and editorType stays, so painted cells are not picked
                // up as targets by the Pathfinding button.
                this.nodes[p].SetMaterial(GREEN);
            }
        }
        GUILayout.EndHorizontal();


        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Rotate"))
        {
            var selection = FindSelections();
            var from = selection.FirstOrDefault(x => x.editorType == RED);

            var text = this.pathText;
            var texts = text.Split(';');
            var dirs = texts.
                Select(x => x.Split(',')).
                Select(x => x.Select(x1 => int.Parse(x1)).ToArray()).
                ToArray();

            foreach (var dir in dirs)
            {
                for (int i = 0; i < dir.Length; i++)
                {
                    // The arrays come from a fresh parse on each click, so pathText is unchanged
                    // and rotations do not pile up; with rotationCount 1, direction 5 becomes 0.
                    dir[i] = (dir[i] + this.rotationCount) % 6;
                }
            }

            foreach (var dir in dirs)
            {
                int p = from.index;
                foreach (int dir1 in dir)
                {
                    p = map.GetNextNodeIndex(p, (Edge)dir1);
                }
                this.nodes[p].SetMaterial(GREEN);
            }
        }
        GUILayout.EndHorizontal();
    }

    private void Select(int index)
    {
        if (index > -1)
            this.nodes[index].Select();
    }

    private IEnumerable<NodeBehaviour> FindSelections()
    {
        // Returns every active cell; callers filter by editorType.
        return this.transform.
            GetComponentsInChildren<NodeBehaviour>().
            Where(x => x.gameObject.activeSelf);
    }
}
