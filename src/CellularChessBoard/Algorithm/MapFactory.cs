/*
 * Builds a board map for the given rows and columns, handed back as IMap.
 */
namespace CellularChessBoard.Algorithm
{
    public static class MapFactory
    {
        public static IMap Create(int rows, int columns)
        {
            return new Map(rows, columns);
        }
    }
}
