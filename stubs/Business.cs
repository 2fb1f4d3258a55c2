// Stand-in for the framework library's business classes (Ixlelin.Framework.Business), which is not to
// be had; each reads its framework table (stubs/framework.sql) through Trans or DbName.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class ZZDocsPermission : BLogic
    {
        /// <summary>Whether the user holds the right (ACCESS, ADDNEW, UPDATE, DELETE, SECURITY_CODE) on the screen.</summary>
        public bool AccessRight(string uid, string logon, string right)
        {
            return Trans.Select("SELECT 1 FROM ZZDOCSPERMISSION WHERE UID_CODE = ? AND LOGON_ID = ? AND RIGHT_CODE = ?", uid, logon, right).Count > 0;
        }
    }

    /// <summary>The user's security codes per table; each code set limits the rows to those that carry it.</summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; } = "";
        public VContexts ACCESS_AUTH { get; private set; } = new VContexts();

        private VContexts Row()
        {
            var rows = Trans.Select("SELECT * FROM ZZDATAPERMISSION WHERE LOGON_ID = ? AND TABLE_NAME = ?", ZZLOGON_ID, TABLE_NAME);
            return rows.Count > 0 ? new VContexts(rows[0]) : new VContexts();
        }

        public void DataAccessRight()
        {
            ACCESS_AUTH = Row();
        }

        /// <summary>Each ZSECURITY_CODEn column with the code that the user's row for TABLE_NAME sets for it.</summary>
        public Dictionary<string, string> AccessCodes()
        {
            VContexts row = Row();
            var codes = new Dictionary<string, string>();
            for (int n = 1; n <= 6; n++)
                if (row.getValue("SECURITY_CODE" + n) != "") codes["ZSECURITY_CODE" + n] = row.getValue("SECURITY_CODE" + n);
            return codes;
        }

        public void AccessCondition(Condition objCondition)
        {
            foreach (var c in AccessCodes()) objCondition.Equals(c.Key, c.Value);
        }

        public void UpdateCondition(Condition objCondition) { AccessCondition(objCondition); }
        public void DeleteCondition(Condition objCondition) { AccessCondition(objCondition); }
    }

    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string defaultValue)
        {
            var rows = Trans.Select("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = ?", code);
            return VContexts.IsTrue(rows.Count > 0 ? rows[0]["SETTING_VALUE"].ToString() : defaultValue);
        }
    }

    public class ZZDefault : BLogic
    {
        public string UID_CODE { get; set; } = "";

        public string getDefault(string column, string value)
        {
            if (!Util.Util.IsNullOrEmpty(value)) return value;
            var rows = Trans.Select("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = ? AND COLUMN_NAME = ?", UID_CODE, column);
            return rows.Count > 0 ? rows[0]["DEFAULT_VALUE"].ToString() : value;
        }
    }

    public class ZZCaptions
    {
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();
        public string DbName { get; set; } = "";

        public void LoadCaption()
        {
            foreach (var r in new StreamContext(DbName).Select("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _Captions[r["UID_CODE"] + "." + r["LABEL_ID"]] = r["CAPTION"].ToString();
        }

        /// <summary>The caption of a label, or the label itself when it has none.</summary>
        public string Caption(string uid, string label)
        {
            string c;
            return _Captions.TryGetValue(uid + "." + label, out c) ? c : label;
        }
    }

    /// <summary>Rows of a framework table that belong to one screen.</summary>
    public class ScreenRows : BLogic
    {
        public string UID_CODE { get; set; } = "";

        protected List<VContexts> Load(string table)
        {
            return Trans.Select("SELECT * FROM " + table + " WHERE UID_CODE = ? ORDER BY ORDINAL", UID_CODE).Select(r => new VContexts(r)).ToList();
        }
    }

    /// <summary>The screen's extra fields.</summary>
    public class ZZCDF : ScreenRows
    {
        public List<VContexts> ZZCDFS { get; private set; } = new List<VContexts>();
        public void Process() { ZZCDFS = Load("ZZCDF"); }
    }

    /// <summary>The screen's field dependencies.</summary>
    public class XDepend : ScreenRows
    {
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();
        public void Process() { Depends = Load("ZZDEPEND"); }
    }

    public class XOption : ScreenRows
    {
    }

    /// <summary>The screen's panels, holding the panel values that the page posted back.</summary>
    public class dbTab : ScreenRows
    {
        public WebPanels Panels { get; private set; } = new WebPanels();

        public void Create()
        {
            Panels = new WebPanels();
            if (HttpContext.Current != null) Panels.Load(HttpContext.Current.Request);
        }
    }

    /// <summary>The buttons of the ';'-separated BTNS_CODEs (and class), less those needing a Verified record when there is none.</summary>
    public class ZZBTNS : BLogic
    {
        public string BTNS_CODE { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string BTN_CLASS_CODE { get; set; } = "";
        public string DATA_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public WebBTNS BTNS { get; private set; }

        public void Process()
        {
            var o = new WebBTNS();
            foreach (string code in BTNS_CODE.Split(';').Where(c => c != ""))
                foreach (var r in Trans.Select("SELECT * FROM ZZBTNS WHERE BTNS_CODE = ? AND (? = '' OR BTN_CLASS_CODE = ?) ORDER BY ORDINAL", code, BTN_CLASS_CODE, BTN_CLASS_CODE))
                {
                    var b = new VContexts(r);
                    if (b.getValue("DATA_STATUS_CODE") == "" || b.getValue("DATA_STATUS_CODE") == DATA_STATUS_CODE) o.Add(b);
                }
            BTNS = o.Count > 0 ? o : null;
        }
    }

    public class dbToolbar : ZZBTNS
    {
        public WebBTNS XWebBTNS { get { return BTNS; } }
    }

    /// <summary>Loads a query's column rows (ZZSQL) into a ZZQLite, limited to the rows that the data permission
    /// of the user of ZZLiveBlock lets through on each of the query's tables.</summary>
    public class ZZSQLStatement : BLogic
    {
        public string UID_CODE { get; set; } = "";
        /// <summary>The row limit; 0 for none.</summary>
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; private set; }

        public void Process(string usql)
        {
            ZZLOGON_ID = XLiveManagement.getInstance()[ZZLiveBlock].getValue("LOGON_ID");
            oZZQLite = new ZZQLite(Trans, Restrict);
            foreach (var r in Trans.Select("SELECT TABLE_NAME, COLUMN_NAME, LABEL_ID FROM ZZSQL WHERE USQL_CODE = ? ORDER BY ORDINAL", usql))
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = r["TABLE_NAME"].ToString(), ColumnName = r["COLUMN_NAME"].ToString(), Name = r["LABEL_ID"].ToString() });
            var permission = new ZZDataPermission { Trans = Trans, ZZLOGON_ID = ZZLOGON_ID };
            foreach (string table in oZZQLite.AttributeMappings.Select(m => m.TableName).Distinct())
            {
                permission.TABLE_NAME = table;
                foreach (var c in permission.AccessCodes()) oZZQLite.AddXWhereEquals(table + "." + c.Key, c.Value);
            }
        }
    }

    /// <summary>A query over the declared columns, with filters whose values go to QueryRows as parameters.</summary>
    public class ZZQLite
    {
        private StreamContext _Trans;
        private int _Restrict;
        private List<string> _Where = new List<string>();
        private List<object> _Values = new List<object>();
        public List<AttributeMapping> AttributeMappings { get; } = new List<AttributeMapping>();
        public string SQLStatement { get; private set; } = "";

        public ZZQLite(StreamContext trans, int restrict)
        {
            _Trans = trans;
            _Restrict = restrict;
        }

        private string Resolve(string column)
        {
            var a = AttributeMappings.FirstOrDefault(m => column.Equals(m.TableName + "." + m.ColumnName, StringComparison.OrdinalIgnoreCase)
                || column.Equals(m.ColumnName, StringComparison.OrdinalIgnoreCase));
            return a == null ? null : a.TableName + "." + a.ColumnName;
        }

        /// <summary>"" kind: the one column contains the value; ZZLOOKUP_ANY_COLUMN: any of the ';'-separated columns does.</summary>
        public void AddXWhereClause(string kind, string columns, string value)
        {
            if (Util.Util.IsNullOrEmpty(value)) return;
            var list = (kind == "ZZLOOKUP_ANY_COLUMN" ? (columns ?? "").Split(';') : new[] { columns ?? "" })
                .Select(Resolve).Where(c => c != null).ToList();
            if (list.Count == 0) return;
            _Where.Add("(" + string.Join(" OR ", list.Select(c => c + " LIKE ?")) + ")");
            _Values.AddRange(list.Select(c => (object)("%" + value + "%")));
        }

        internal void AddXWhereEquals(string column, string value)
        {
            _Where.Add(column + " = ?");
            _Values.Add(value);
        }

        public void Make()
        {
            var cols = AttributeMappings.Select(m => m.TableName + "." + m.ColumnName).ToList();
            SQLStatement = "SELECT " + string.Join(", ", cols) + " FROM " + string.Join(", ", AttributeMappings.Select(m => m.TableName).Distinct())
                + (_Where.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _Where))
                + " ORDER BY " + cols[0] + (_Restrict > 0 ? " LIMIT " + _Restrict : "");
            _Trans.QueryValues = new List<object>(_Values);
        }
    }

    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.PrimaryKeys(table).Contains(column, StringComparer.OrdinalIgnoreCase);
        }
    }

    /// <summary>The next order number of the series (ODTP_CLASS_CODE, ODTP_CODE), whichever company, from its
    /// counter row in ZZHDKEY: the number carries no company, so one series serves them all.</summary>
    public class ZZHDKeyLib : BLogic
    {
        public string COMP_CODE { get; set; } = "";
        public string ODTP_CLASS_CODE { get; set; } = "";
        public string ODTP_CODE { get; set; } = "";
        public string ORD_NO { get; private set; } = "";

        public void Process()
        {
            object[] key = { ODTP_CLASS_CODE, ODTP_CODE };
            var rows = Trans.Select("SELECT LAST_NO FROM ZZHDKEY WHERE ODTP_CLASS_CODE = ? AND ODTP_CODE = ?", key);
            int next = rows.Count == 0 ? 1 : Convert.ToInt32(rows[0]["LAST_NO"]) + 1;
            if (rows.Count == 0)
                Trans.Execute("INSERT INTO ZZHDKEY (LAST_NO, ODTP_CLASS_CODE, ODTP_CODE) VALUES (?, ?, ?)", new object[] { next }.Concat(key).ToArray());
            else
                Trans.Execute("UPDATE ZZHDKEY SET LAST_NO = ? WHERE ODTP_CLASS_CODE = ? AND ODTP_CODE = ?", new object[] { next }.Concat(key).ToArray());
            ORD_NO = ODTP_CODE + next.ToString().PadLeft(Math.Max(0, 12 - ODTP_CODE.Length), '0');
        }
    }
}
