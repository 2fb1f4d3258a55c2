/*
 * Maps a ZNCOMPTM row to an entity with one column, COMP_CODE, empty by default.
 */
namespace Ixlelin.Entity
{
    using Dot.StreamObject;

    /// <summary>A row of ZNCOMPTM.</summary>
    public class ZNCOMPTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "ZNCOMPTM", ColumnName = "COMP_CODE")]
        public string COMP_CODE { get; set; } = "";
    }
}
