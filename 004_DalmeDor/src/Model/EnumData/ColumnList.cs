/*
 * Named column numbers; the values skip 5, 8 and 9.
 */
namespace DalmeDor.Model.EnumData
{
    public enum ColumnList
    {
        FullPath = 0,
        Width = 1,
        Height = 2,
        FileSize = 3,
        Resize = 4,
        Channel = 6,
        Label = 7,
        NewFileSize = 10,
        IsResized = 11,
        ModelName = 12
    }
}
