namespace CellularChessBoard.Algorithm
{
    /// <summary>
    /// A hex-grid map as the pathfinding walks it: cells by index, their column and row, their
    /// neighbours by direction, and the direction from one cell to a neighbour.
    /// </summary>
    public interface IMap
    {
        int total { get; }

        int ParseColumnIndex(int index);

        int ParseRowIndex(int index);

        int[] FindNeighbors(int index);

        int GetRelativeDir(int index1, int index2);
    }
}
