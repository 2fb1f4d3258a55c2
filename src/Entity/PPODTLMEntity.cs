/*
 * Maps one row of table PPODTLM to an entity with the string column PPO_NO, empty by default, and
 * the integer column PPO_SEQ.
 */
namespace Ixlelin.Entity
{
    using Dot.StreamObject;

    /// <summary>A row of PPODTLM.</summary>
    public class PPODTLMEntity : EntityObject
    {
        [AttributeMapping(TableName = "PPODTLM", ColumnName = "PPO_NO")]
        public string PPO_NO { get; set; } = "";

        [AttributeMapping(TableName = "PPODTLM", ColumnName = "PPO_SEQ")]
        public int PPO_SEQ { get; set; }
    }
}
