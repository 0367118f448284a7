/*
 * Numbers hexagonal board cells column by column and derives from an index its column, row, board
 * edges and up to six neighbors. Columns come in pairs: a full column of rows cells, then a short
 * one of rows - 1 cells drawn half a cell lower, so each pair spans len indices. Each query
 * reduces the index modulo len, and sideways steps add or subtract about rows to reach the next or
 * previous column.
 */
namespace CellularChessBoard.Algorithm
{
    public class Map:IMap
    {
        public Map(int rows, int cols)
        {
            this.rows = rows;
            this.cols = cols;

            // Every second column holds one cell fewer: with 10 rows and 19 columns there are 190
            // - 9 = 181 cells.
            this.total = rows * cols - cols / 2;
            this.len = rows * 2 - 1;
        }

        public int total { get; private set; }
        public int len { get; private set; }
        public int rows { get; private set; }
        public int cols { get; private set; }

        public bool IsLeft(int index)
        {
            return index < rows;
        }

        public bool IsRight(int index)
        {
            // Cells of the last column count as the right column.
            return ParseColumnIndex(index) >= cols - 1;
        }

        public bool IsTop(int index)
        {
            int i = index % len;
            return i == 0 || i == rows;
        }

        public bool IsBottom(int index)
        {
            int i = index % len;
            return i == rows - 1 || i == len - 1;
        }

        public bool IsEven(int index)
        {
            // IsEven means the short, half-shifted column of a pair, whose column number is odd;
            // IsOdd means the full one.
            return index % len >= rows;
        }

        public bool IsOdd(int index)
        {
            return index % len < rows;
        }

        public int ParseColumnIndex(int index)
        {
            return index / len * 2 + (IsEven(index) ? 1 : 0);
        }

        public int ParseRowIndex(int index)
        {
            // In a short column the offset within the pair is rows or more, so the second modulo
            // takes off rows: with 10 rows, index 34 has offset 15 and row 5.
            return index % len % rows;
        }

        public virtual int[] FindNeighbors(int index)
        {
            int[] neighbors = new int[6];
            neighbors[0] = GetNextNodeIndex(index, Edge.Up);
            neighbors[1] = GetNextNodeIndex(index, Edge.LeftUp);
            neighbors[2] = GetNextNodeIndex(index, Edge.LeftDown);
            neighbors[3] = GetNextNodeIndex(index, Edge.Down);
            neighbors[4] = GetNextNodeIndex(index, Edge.RightDown);
            neighbors[5] = GetNextNodeIndex(index, Edge.RightUp);
            return neighbors;
        }

        public int GetNextNodeIndex(int index, Edge dir)
        {
            switch (dir)
            {
                case Edge.Up:
                    return IsTop(index) == true ? -1 : index - 1;
                case Edge.Down:
                    return IsBottom(index) == true ? -1 : index + 1;
                case Edge.LeftUp:
                    if (IsLeft(index)) return -1;
                    if (IsTop(index) && IsOdd(index)) return -1;
                    // From a full column at row r this reaches short row r - 1, which sits half a
                    // row higher; row 0 has no such cell, hence the check above.
                    return index - rows + 0;
                case Edge.LeftDown:
                    if (IsLeft(index)) return -1;
                    if (IsBottom(index) && IsOdd(index)) return -1;
                    return index - rows + 1;
                case Edge.RightDown:
                    if (IsRight(index)) return -1;
                    if (IsBottom(index) && IsOdd(index)) return -1;
                    return index + rows + 0;
                case Edge.RightUp:
                    if (IsRight(index)) return -1;
                    if (IsTop(index) && IsOdd(index)) return -1;
                    return index + rows - 1;
                default:
                    return -1;
            }
        }

        public int GetRelativeDir(int index1, int index2)
        {
            var neighbors = this.FindNeighbors(index1);

            for (int i = 0; i < neighbors.Length; i++)
            {
                if (neighbors[i] == index2)
                    return i;
            }
            return -1;
        }
    }

}
