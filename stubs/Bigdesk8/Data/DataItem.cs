// Stand-in for Bigdesk8.Data's filter items (IDataItem, IShowDataItem, DataItem, DataRelation).
namespace Bigdesk8.Data
{
    /// <summary>How an item's value is compared with its column; Equal is the default.</summary>
    public enum DataRelation
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual,
        GreaterEqual,
        Like,
        LeftLike,
        RightLike,
        Likefirst
    }

    public interface IShowDataItem
    {
        string ItemData { get; set; }
    }

    public interface IDataItem
    {
        string ItemName { get; set; }
        string ItemData { get; set; }
        DataRelation ItemRelation { get; set; }
    }

    public class DataItem : IDataItem, IShowDataItem
    {
        public string ItemName { get; set; }
        public string ItemData { get; set; }
        public DataRelation ItemRelation { get; set; }
    }
}
