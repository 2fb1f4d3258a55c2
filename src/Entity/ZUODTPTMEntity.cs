/*
 * Maps a ZUODTPTM row to an entity with one column, ODTP_CODE, empty by default.
 */
namespace Ixlelin.Entity
{
    using Dot.StreamObject;

    /// <summary>A row of ZUODTPTM.</summary>
    public class ZUODTPTMEntity : EntityObject
    {
        [AttributeMapping(TableName = "ZUODTPTM", ColumnName = "ODTP_CODE")]
        public string ODTP_CODE { get; set; } = "";
    }
}
