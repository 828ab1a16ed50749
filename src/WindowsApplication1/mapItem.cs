using System;

namespace WindowsApplication1
{
    /// <summary>
    /// One field of the mapping: where it is held (data_block_cell) and where it goes in the
    /// output file (output_file_cell). ArrayList.Sort orders the items by output_file_cell.
    /// </summary>
    public class mapItem : IComparable
    {
        public int data_block_cell;
        public int output_file_cell;

        public int CompareTo(object o)
        {
            return output_file_cell.CompareTo(((mapItem)o).output_file_cell);
        }
    }
}
