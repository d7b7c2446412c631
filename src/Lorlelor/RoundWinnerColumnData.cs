namespace Lorlelor
{
    /// <summary>
    /// One row of the round-winner column dialog: the column number and its left offset, plain
    /// data with no validation. ColumnLeft is an int because it is written back to
    /// SceneColumnRepository.ColumnLeft.
    /// </summary>
    public class RoundWinnerColumnData
    {
        public int ColumnOrder { get; set; }
        public int ColumnLeft { get; set; }
    }
}
