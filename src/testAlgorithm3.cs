/*
 * Lays out one cloned object per map index in a staggered grid and offers on-screen buttons for
 * working with node selections. These buttons record offsets of GREEN nodes from a RED node,
 * reselect nodes from such offsets, run pathfinding from the RED node to a GREEN node, and load
 * per-node types from a comma list. State is shared through each NodeBehaviour's editorType and
 * active flag: FindSelections gathers the active nodes, and NodeBehaviourMap turns a node's
 * editorType into the neighbors a path may step to. Start must run before the buttons, since they
 * all read map.nodes.
 */
using CellularChessBoard.Algorithm;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class testAlgorithm3 : MonoBehaviour
{
    private const int GREEN = 10;

    private const int RED = 11;

    [Tooltip("棋盤的列數")]
    public int rows = 10;

    [Tooltip("棋盤的行數")]
    public int cols = 19;

    private NodeBehaviourMap map;

    private string inputText = string.Empty;

    private string inputData = string.Empty;

    private void Start()
    {
        map = new NodeBehaviourMap(rows, cols);

        var origin = ProjectManager.instance.cube;

        for (var i = 0; i < map.total; i++)
        {
            var indexX = map.ParseColumnIndex(i);
            // The y value is the negated row index, and indexes for which IsEven holds are lowered
            // half a unit more, so a node in row 2 sits at -2.5 instead of -2.
            var indexY = -map.ParseRowIndex(i) + (map.IsEven(i) ? -0.5f : 0f);

            var gameobject = Instantiate(origin);
            gameobject.name = i.ToString();
            gameobject.transform.parent = this.transform;
            gameobject.transform.localPosition = new Vector3(indexX, indexY, 0f);

            var node = gameobject.AddComponent<NodeBehaviour>();
            node.index = i;
            // Nodes are added in index order, so map.nodes[i] is always the node whose index is i;
            // the buttons and FindNeighbors rely on this.
            map.nodes.Add(node);
        }
    }

    private void OnGUI()
    {
        if (GUILayout.Button("Find relative index"))
        {
            var frist = FindSelections();

            // The first active RED node is the origin, and every active GREEN node is a target.
            var start = frist.FirstOrDefault(x => x.editorType == RED);

            var targets = frist.Where(x => x.editorType == GREEN);

            string relative = string.Empty;

            foreach (var target in targets)
            {
                // Builds a comma list of target index minus origin index, so an origin at 20 with
                // targets at 25 and 18 logs "5,-2".
                relative += string.Format("{0}{1}", relative.Length > 0 ? "," : string.Empty, target.index - start.index);
            }
            Debug.Log(relative);
        }

        GUILayout.BeginHorizontal();

        inputText = GUILayout.TextField(inputText, GUILayout.Width(100f));

        if (GUILayout.Button("Show relative index"))
        {
            var start = FindSelections().FirstOrDefault(x => x.editorType == RED);

            // Reads a list in the format the previous button logs, and adds each offset to the RED
            // node's index: with the origin at 20, "5,-2" selects nodes 25 and 18.
            var relatives = inputText.Split(',').Select(x => int.Parse(x));

            foreach (var relative in relatives)
            {
                var index = start.index + relative;

                map.nodes[index].Select();
            }
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Pathfinding"))
        {
            var frist = FindSelections();

            var start = frist.FirstOrDefault(x => x.editorType == RED);

            var finish = frist.FirstOrDefault(x => x.editorType == GREEN);

            var pathfinding = new Pathfinding(map);

            var paths = pathfinding.Find(start.index, finish.index);

            // The length is logged first, and then the loop skips the first and last entries, so
            // only the steps between start and finish are printed.
            Debug.Log(paths.Length);

            for (var i = 1; i < paths.Length - 1; i++)
            {
                Debug.Log(paths[i]);
            }
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        inputData = GUILayout.TextField(inputData, GUILayout.Width(350f));

        if (GUILayout.Button("Parse"))
        {
            // Each value is made absolute, and anything above 9 becomes GREEN, so "-3,12,0" yields
            // 3, 10, 0. The list is read for every index below map.total.
            var parseResult = inputData.Split(',').Select(x => int.Parse(x)).Select(x => Mathf.Abs(x)).Select(x => x <= 9 ? x : GREEN).ToArray();

            for (var i = 0; i < map.total; i++)
            {
                var node = map.nodes[i];

                node.editorType = parseResult[i];

                node.SetMaterial(node.editorType);
            }
        }

        GUILayout.EndHorizontal();
    }

    /// <summary>
    /// Negative indexes are ignored.
    /// </summary>
    private void Select(int index)
    {
        if (index > -1)
            map.nodes[index].Select();
    }

    private IEnumerable<NodeBehaviour> FindSelections()
    {
        // Only active children count as selections; inactive nodes are left out.
        return transform.GetComponentsInChildren<NodeBehaviour>().Where(x => x.gameObject.activeSelf);
    }

    /// <summary>
    /// A map whose neighbor rule comes from each stored node's editorType rather than from plain
    /// adjacency.
    /// </summary>
    public class NodeBehaviourMap : Map
    {
        public List<NodeBehaviour> nodes = new List<NodeBehaviour>();

        public NodeBehaviourMap(int rows, int cols) : base(rows, cols) { }

        public override int[] FindNeighbors(int index)
        {
            // Types 1 to 9 each open exactly two of the six edges, 0 opens none, and any other
            // value, such as GREEN or RED, opens all six.
            var type = nodes[index].editorType;

            var indexes = new List<int>();

            var up = GetNextNodeIndex(index, Edge.Up);
            var leftUp = GetNextNodeIndex(index, Edge.LeftUp);
            var leftDown = GetNextNodeIndex(index, Edge.LeftDown);
            var down = GetNextNodeIndex(index, Edge.Down);
            var rightDown = GetNextNodeIndex(index, Edge.RightDown);
            var rightUp = GetNextNodeIndex(index, Edge.RightUp);

            switch (type)
            {
                // For example, a type 5 node links only up and down.
                case 1:
                    indexes.Add(leftDown);
                    indexes.Add(rightUp);
                    break;
                case 2:
                    indexes.Add(leftDown);
                    indexes.Add(rightDown);
                    break;
                case 3:
                    indexes.Add(leftUp);
                    indexes.Add(rightDown);
                    break;
                case 4:
                    indexes.Add(leftUp);
                    indexes.Add(down);
                    break;
                case 5:
                    indexes.Add(up);
                    indexes.Add(down);
                    break;
                case 6:
                    indexes.Add(leftDown);
                    indexes.Add(up);
                    break;
                case 7:
                    indexes.Add(leftUp);
                    indexes.Add(rightUp);
                    break;
                case 8:
                    indexes.Add(up);
                    indexes.Add(rightDown);
                    break;
                case 9:
                    indexes.Add(down);
                    indexes.Add(rightUp);
                    break;
                case 0:
                    break;
                default:
                    indexes.Add(up);
                    indexes.Add(leftUp);
                    indexes.Add(leftDown);
                    indexes.Add(down);
                    indexes.Add(rightDown);
                    indexes.Add(rightUp);
                    break;
            }

            return indexes.ToArray();
        }
    }
}
