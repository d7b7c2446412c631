namespace DataBlockStore
{
/// <summary>
/// Source of a data-block column, compared as an int with ColumnConfig.ColumnType: 0 is a
/// customer column, 1 a house column.
/// </summary>
public enum CustomerHouseColumn
{
    Customer = 0,
    House = 1
}
}
