using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Script.LeagueBattle.Model;

namespace Assets.Scripts.LeagueBattle.Model
{
    /// <summary>
    /// The territory map: one grid per TerritoryWarData row (its id is the grid index), laid out
    /// column by column in a hex map whose odd columns sit half a row lower.
    /// </summary>
    public class GridMapModel
    {
        /// <summary>
        /// Grid index to GridItemModel.
        /// </summary>
        public Hashtable mapGrids;
        public Dictionary<int, TerritoryWarData> warTableData;
        public int cols;
        public int rows;
        /// <summary>
        /// The map background prefab, named by the rows' mapData.
        /// </summary>
        public string mapAssetId;

        public GridMapModel()
        {
            mapGrids = new Hashtable();
            warTableData = new Dictionary<int, TerritoryWarData>();
            TerritoryWarData[] datas = TeldatiaModuleManager.dataModule.LoadSourceData<TerritoryWarData>();
            foreach (TerritoryWarData data in datas)
            {
                warTableData[(int)data.id] = data;
                if (string.IsNullOrEmpty(mapAssetId) && !string.IsNullOrEmpty(data.mapData))
                    mapAssetId = data.mapData;
            }
            int count = warTableData.Count == 0 ? 0 : warTableData.Keys.Max() + 1;
            cols = Math.Max(1, (int)Math.Ceiling(Math.Sqrt(count)));
            rows = Math.Max(1, (count + cols - 1) / cols);
            foreach (KeyValuePair<int, TerritoryWarData> pair in warTableData.OrderBy(x => x.Key))
            {
                mapGrids.Add(pair.Key, new GridItemModel(this, pair.Key, pair.Value));
            }
        }

        public int ParseColumnIndex(int index)
        {
            return index % cols;
        }

        public int ParseRowIndex(int index)
        {
            return index / cols;
        }

        /// <summary>
        /// True for the even-numbered columns counted from one (column index 1, 3, ...), the ones
        /// set half a row lower.
        /// </summary>
        public bool IsEven(int index)
        {
            return ParseColumnIndex(index) % 2 == 1;
        }

        public GridItemModel GetGrid(int col, int row)
        {
            if (col < 0 || col >= cols || row < 0 || row >= rows)
                return null;
            return mapGrids[row * cols + col] as GridItemModel;
        }

        /// <summary>
        /// The grids around a grid on the hex map.
        /// </summary>
        public List<GridItemModel> GetNeighbors(int index)
        {
            int col = ParseColumnIndex(index);
            int row = ParseRowIndex(index);
            // A lower column touches its side neighbours on its own row and the row below; a
            // higher one on its own row and the row above.
            int sideRow = IsEven(index) ? row + 1 : row - 1;
            int[,] offsets = new int[,] { { 0, -1 }, { 0, 1 }, { -1, 0 }, { 1, 0 }, { -1, sideRow - row }, { 1, sideRow - row } };
            List<GridItemModel> neighbors = new List<GridItemModel>();
            for (int i = 0; i < offsets.GetLength(0); i++)
            {
                GridItemModel grid = GetGrid(col + offsets[i, 0], row + offsets[i, 1]);
                if (grid != null)
                    neighbors.Add(grid);
            }
            return neighbors;
        }
    }
}
