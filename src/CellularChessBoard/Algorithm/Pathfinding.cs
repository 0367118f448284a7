/*
 * Finds a shortest route between two board cells with A* search over the neighbors a map reports,
 * and can turn that route into neighbor slot numbers. Find keeps open and closed lists of nodes.
 * Each step moves the open node with the least G + H to the closed list and scores its neighbors,
 * with parent links recording how each was reached. Once the target's index is closed, GetPath
 * walks those links back to the start. Subclasses can change step costs, the estimate, adjacency
 * or node creation through the virtual members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CellularChessBoard.Algorithm
{
    public class Pathfinding
    {
        protected List<Node> openList;
        protected List<Node> closedList;
        protected IMap map;

        public Pathfinding(IMap map)
        {
            this.map = map;
        }

        public int[] FindDirPath(int startIndex , int targetIndex)
        {
            int[] path = this.Find(startIndex, targetIndex);
            List<int> dirs = new List<int>();

            // A path of n cells gives n - 1 slot numbers from 0 to 5; a path of one cell gives
            // none.
            for (int i = 0; i < path.Length - 1; i++)
            {
                int dir = this.map.GetRelativeDir(path[i], path[i + 1]);
                dirs.Add(dir);
            }
            return dirs.ToArray();
        }

        public int[] Find(int startingIndex, int targetIndex)
        {
            return this.Find(this.CreateNode(startingIndex), this.CreateNode(targetIndex));
        }

        protected int[] Find(Node start, Node target)
        {
            Node node = null;
            openList = new List<Node>();
            closedList = new List<Node>();
            openList.Add(start);
            do
            {
                //Find the best node.
                node = openList.OrderBy(e => e.F).FirstOrDefault();
                if (node == null)
                    break;

                openList.Remove(node);
                closedList.Add(node);

                //Check neighboring nodes
                var neighbors = FindAdjacentNodes(node);

                foreach (Node neighbor in neighbors)
                {
                    // Neighbors are fresh nodes, so Contains and the lookups below match by index
                    // through Node.Equals.
                    if (closedList.Contains(neighbor))
                        continue;

                    var existingNode = openList.FirstOrDefault(x => x.index == neighbor.index);
                    if (existingNode == null)
                    {
                        neighbor.parent = node;
                        neighbor.G = ScoreMovementCost(node, neighbor);
                        neighbor.H = this.ScoreEstimatedMovementCost(neighbor, target);
                        openList.Add(neighbor);
                    }
                    else
                    {
                        int movementCost = ScoreMovementCost(node, existingNode);
                        // A cheaper route to a cell already open replaces its parent and G; H
                        // stays the same cell's estimate.
                        if (movementCost < existingNode.G)
                        {
                            existingNode.parent = node;
                            existingNode.G = movementCost;
                            existingNode.H = this.ScoreEstimatedMovementCost(existingNode, target);
                        }
                    }
                }

                //check if the contatining success.
                if (closedList.Contains(target))
                {
                    // Swap the caller's target for the closed node, which carries the parent chain
                    // back to the start. When start equals target this happens on the first pass,
                    // and the path is that single cell.
                    target = closedList.FirstOrDefault(x => x.index == target.index);
                    break;
                }

                //Check if the algorithm exhaust all possibilities.
                if (openList.Count == 0)
                    break;

            } while (true);

            // If the open list empties first, target is still the caller's node with no parent, so
            // the path holds only the target index.
            return GetPath(target);
        }

        private int[] GetPath(Node target)
        {
            //Get the path to traverse when reached target position.
            List<int> route = new List<int>();
            var reverseNode = target;
            while (reverseNode != null)
            {
                // Inserting at the front turns the target-to-start walk into start-to-target
                // order.
                route.Insert(0, reverseNode.index);
                reverseNode = reverseNode.parent;
            }
            return route.ToArray();
        }

        private void PrintPath(Node target)
        {
            //Print the path to traverse when reached target position.
            var reverseNode = target;
            while (reverseNode != null)
            {
                Debug.Log("-> " + reverseNode.index);
                reverseNode = reverseNode.parent;
            }
        }

        protected virtual int ScoreMovementCost(Node parent, Node node)
        {
            // Every step costs one, so G counts steps from the start.
            return parent.G + 1;
        }

        protected virtual int ScoreEstimatedMovementCost(Node node, Node target)
        {
            // From column 2 row 3 to a target at column 5 row 1 this scores max(3, 2) = 3. A step
            // moves one column and one row at most, so the estimate never exceeds the steps left.
            int x = map.ParseColumnIndex(target.index) - map.ParseColumnIndex(node.index);
            int y = map.ParseRowIndex(target.index) - map.ParseRowIndex(node.index);
            return Math.Max(Math.Abs(x), Math.Abs(y));
        }

        protected virtual Node[] FindAdjacentNodes(Node node)
        {
            //Get the adjacent node
            var adjacentIndexs = map.FindNeighbors(node.index);
            List<Node> adjacentNodes = new List<Node>();
            foreach (var index in adjacentIndexs)
            {
                // -1 marks a missing neighbor past the board edge.
                if (index > -1)
                    adjacentNodes.Add(CreateNode(index));
            }
            return adjacentNodes.ToArray();
        }

        protected virtual Node CreateNode(int index)
        {
            return new Node() { index = index };
        }

        /// <summary>
        /// Search node for one cell; F = G + H orders the open list.
        /// </summary>
        protected class Node
        {
            public Node parent;
            public int index;
            public int G;
            public int H;
            public int F
            {
                get
                {
                    return this.G + this.H;
                }
            }

            public override bool Equals(object obj)
            {
                // Equality by index lets a fresh node match one already in a list.
                if (obj is Node)
                    return ((Node)obj).index == this.index;
                return false;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
