namespace CellularChessBoard.Algorithm
{
    /// <summary>
    /// The six directions of a hex cell, numbered as the positions of Map.FindNeighbors and the
    /// results of GetRelativeDir.
    /// </summary>
    public enum Edge
    {
        Up = 0,
        LeftUp = 1,
        LeftDown = 2,
        Down = 3,
        RightDown = 4,
        RightUp = 5,
    }
}
