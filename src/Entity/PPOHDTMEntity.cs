/*
 * Maps one row of table PPOHDTM to an entity derived from EntityObject, each property tied by its
 * AttributeMapping to the column of the same name. The string properties start as "" rather than
 * null, so a new entity carries empty text in every text column. The two DateTime properties start
 * at DateTime.MinValue and ZSECURITY_RIGHT at 0 until they are set.
 */
namespace Ixlelin.Entity
{
    using System;
    using Dot.StreamObject;

    /// <summary>A row of PPOHDTM.</summary>
    public class PPOHDTMEntity : EntityObject
    {
        /// <summary>
        /// Every mapping in this class names the table PPOHDTM, so all of its properties belong to
        /// that one table.
        /// </summary>
        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "PPO_NO")]
        public string PPO_NO { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ODTP_STATUS")]
        public string ODTP_STATUS { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ODTP_CODE")]
        public string ODTP_CODE { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "COMP_CODE")]
        public string COMP_CODE { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "PPO_ODTP_RMKS")]
        public string PPO_ODTP_RMKS { get; set; } = "";

        /// <summary>
        /// Stays at DateTime.MinValue until it is set; nothing in this class stamps it when the
        /// entity is created.
        /// </summary>
        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE { get; set; }

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER { get; set; } = "";

        /// <summary>
        /// Like ZADD_DATE, this holds DateTime.MinValue until it is set.
        /// </summary>
        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE { get; set; }

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER { get; set; } = "";

        /// <summary>
        /// ZSECURITY_CODE1 through ZSECURITY_CODE6 are declared alike: six string columns, each
        /// empty by default.
        /// </summary>
        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1 { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2 { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3 { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4 { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5 { get; set; } = "";

        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6 { get; set; } = "";

        /// <summary>
        /// This is the class's one integer column, and it reads 0 until it is set.
        /// </summary>
        [AttributeMapping(TableName = "PPOHDTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT { get; set; }
    }
}
