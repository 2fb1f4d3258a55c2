// Stand-in for the framework's ORM (Dot.StreamObject), which is not to be had: a small mapper over
// SQLite (Mono.Data.Sqlite), with only the members that the screen and the stand-in itself call.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; } = "";
        public string ColumnName { get; set; } = "";
        public string Name { get; set; } = "";
    }

    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    public class LogisticException : Exception
    {
        public string Name { get; set; }
        public string Logistic { get; set; }
        public string Refx { get; set; }

        public LogisticException(string name, string logistic, string refx) : base(logistic + " " + name + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }
    }

    /// <summary>The mapped columns of an entity type: table, column name to property, primary keys.</summary>
    internal class EntityMap
    {
        public string Table = "";
        public Dictionary<string, PropertyInfo> Columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);

        public EntityMap(Type type)
        {
            foreach (PropertyInfo p in type.GetProperties())
            {
                var a = (AttributeMapping)Attribute.GetCustomAttribute(p, typeof(AttributeMapping));
                if (a == null) continue;
                Table = a.TableName;
                Columns[a.ColumnName] = p;
            }
        }

        /// <summary>The mapped column a name stands for, with or without its table prefix; null when unknown.</summary>
        public string Resolve(string column)
        {
            column = (column ?? "").Trim();
            int dot = column.LastIndexOf('.');
            if (dot >= 0) column = column.Substring(dot + 1);
            return Columns.Keys.FirstOrDefault(k => k.Equals(column, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class CriteriaRetrieve
    {
        internal Type Type;
        internal EntityMap Map;
        internal Condition Root;
        internal List<string> Orders = new List<string>();
        public int Top { get; set; }

        public CriteriaRetrieve(Type type)
        {
            Type = type;
            Map = new EntityMap(type);
            Root = new Condition(Map);
        }

        /// <summary>The first call gives the criteria's own condition, later calls groups ORed within it.</summary>
        public Condition NewCondition()
        {
            return Root;
        }

        public void OrderBy(string column, bool ascending)
        {
            string c = Map.Resolve(column);
            if (c != null) Orders.Add(c + (ascending ? " ASC" : " DESC"));
        }
    }

    /// <summary>ANDed terms; the child groups are ORed with one another and ANDed with the terms.</summary>
    public class Condition
    {
        private EntityMap _Map;
        private List<string> _Terms = new List<string>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Children = new List<Condition>();

        internal Condition(EntityMap map)
        {
            _Map = map;
        }

        public Condition NewCondition()
        {
            var c = new Condition(_Map);
            _Children.Add(c);
            return c;
        }

        public void Equals(string column, object value) { Add(column, "= ?", value); }
        public void GreaterThan(string column, object value) { Add(column, "> ?", value); }
        public void LessThan(string column, object value) { Add(column, "< ?", value); }
        public void Expression(string column, string value) { Add(column, "LIKE ?", "%" + value + "%"); }

        private void Add(string column, string op, object value)
        {
            string c = _Map.Resolve(column);
            if (c == null) return;
            _Terms.Add(c + " " + op);
            _Values.Add(value);
        }

        /// <summary>The SQL of this group with '?' for each value, appended to values; "" when empty.</summary>
        internal string Sql(List<object> values)
        {
            var parts = new List<string>(_Terms);
            values.AddRange(_Values);
            var ors = _Children.Select(ch => ch.Sql(values)).Where(s => s != "").ToList();
            if (ors.Count > 0) parts.Add("(" + string.Join(" OR ", ors) + ")");
            return parts.Count == 0 ? "" : "(" + string.Join(" AND ", parts) + ")";
        }
    }

    public class StreamContext
    {
        private string _ConnectionString;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        /// <summary>The values of the last query that ZZQLite made, taken by the next QueryRows.Open.</summary>
        internal List<object> QueryValues = new List<object>();

        public StreamContext(string DbName)
        {
            _ConnectionString = ConfigurationManager.ConnectionStrings[DbName].ConnectionString;
        }

        public bool Writeable
        {
            get { return _Connection != null; }
            set
            {
                if (value && _Connection == null)
                {
                    _Connection = Open();
                    _Transaction = _Connection.BeginTransaction();
                }
            }
        }

        private SqliteConnection Open()
        {
            var c = new SqliteConnection(_ConnectionString);
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA busy_timeout = 10000";
                cmd.ExecuteNonQuery();
            }
            return c;
        }

        public void Commit()
        {
            if (_Transaction == null) return;
            _Transaction.Commit();
            _Transaction = _Connection.BeginTransaction();
        }

        public void RollBack()
        {
            if (_Transaction == null) return;
            _Transaction.Rollback();
            _Transaction = _Connection.BeginTransaction();
        }

        public void Close()
        {
            if (_Connection == null) return;
            _Transaction.Rollback();
            _Connection.Dispose();
            _Connection = null;
            _Transaction = null;
        }

        /// <summary>Runs sql with its '?' placeholders bound to values, on the transaction when writeable.</summary>
        private T Run<T>(string sql, IList<object> values, Func<SqliteCommand, T> work)
        {
            SqliteConnection c = _Connection ?? Open();
            try
            {
                using (var cmd = c.CreateCommand())
                {
                    cmd.Transaction = _Transaction;
                    cmd.CommandText = sql;
                    foreach (object v in values)
                        cmd.Parameters.Add(new SqliteParameter { Value = v ?? DBNull.Value });
                    return work(cmd);
                }
            }
            finally
            {
                if (_Connection == null) c.Dispose();
            }
        }

        public int Execute(string sql, params object[] values)
        {
            return Run(sql, values, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>Writes an entity's row; a rule of the database that refuses it is a business error.</summary>
        private void Write(EntityMap map, string sql, List<object> values)
        {
            try
            {
                Execute(sql, values.ToArray());
            }
            catch (SqliteException e) when (e.ErrorCode == SQLiteErrorCode.Constraint)
            {
                throw new LogisticException(map.Table, "DataConstraint", e.Message);
            }
        }

        /// <summary>The rows of a query, each by column name; NULL reads as "".</summary>
        public List<Dictionary<string, object>> Select(string sql, params object[] values)
        {
            return Run(sql, values, cmd =>
            {
                var rows = new List<Dictionary<string, object>>();
                using (var r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                        for (int i = 0; i < r.FieldCount; i++)
                            row[r.GetName(i)] = r.IsDBNull(i) ? "" : r.GetValue(i);
                        rows.Add(row);
                    }
                return rows;
            });
        }

        public List<string> PrimaryKeys(string table)
        {
            return Select("PRAGMA table_info(" + table + ")").Where(r => Convert.ToInt32(r["pk"]) > 0)
                .OrderBy(r => Convert.ToInt32(r["pk"])).Select(r => r["name"].ToString()).ToList();
        }

        private static void Fill(EntityObject entity, EntityMap map, Dictionary<string, object> row)
        {
            foreach (var c in map.Columns)
            {
                object v = row[c.Key];
                Type t = c.Value.PropertyType;
                if (t == typeof(DateTime))
                    v = v is DateTime ? v : v.ToString() == "" ? DateTime.MinValue : DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture);
                else if (t == typeof(int))
                    v = v.ToString() == "" ? 0 : Convert.ToInt32(v, CultureInfo.InvariantCulture);
                else
                    v = Convert.ToString(v, CultureInfo.InvariantCulture);
                c.Value.SetValue(entity, v);
            }
            entity.Verified = true;
        }

        private static object Value(EntityObject entity, PropertyInfo p)
        {
            object v = p.GetValue(entity);
            if (v is DateTime)
                return (DateTime)v == DateTime.MinValue ? null : ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return v;
        }

        private string KeyWhere(EntityObject entity, EntityMap map, List<object> values, List<string> keys = null)
        {
            keys = keys ?? PrimaryKeys(map.Table);
            values.AddRange(keys.Select(k => Value(entity, map.Columns[k])));
            return string.Join(" AND ", keys.Select(k => k + " = ?"));
        }

        public void RetrieveEntity(EntityObject entity)
        {
            var map = new EntityMap(entity.GetType());
            var values = new List<object>();
            string where = KeyWhere(entity, map, values);
            var rows = Select("SELECT " + string.Join(", ", map.Columns.Keys) + " FROM " + map.Table + " WHERE " + where, values.ToArray());
            if (rows.Count > 0) Fill(entity, map, rows[0]);
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            var found = RetrieveEntitys(criteria);
            return found.Count > 0 ? found[0] : null;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            var values = new List<object>();
            string where = criteria.Root.Sql(values);
            string sql = "SELECT " + string.Join(", ", criteria.Map.Columns.Keys) + " FROM " + criteria.Map.Table
                + (where == "" ? "" : " WHERE " + where)
                + (criteria.Orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", criteria.Orders))
                + (criteria.Top > 0 ? " LIMIT " + criteria.Top : "");
            var list = new List<EntityObject>();
            foreach (var row in Select(sql, values.ToArray()))
            {
                var e = (EntityObject)Activator.CreateInstance(criteria.Type);
                Fill(e, criteria.Map, row);
                list.Add(e);
            }
            return list;
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        /// <summary>Inserts an entity that is not Verified, updates one that is.</summary>
        public void SaveChanges(EntityObject entity)
        {
            var map = new EntityMap(entity.GetType());
            var values = new List<object>();
            if (entity.Verified)
            {
                var keys = PrimaryKeys(map.Table);
                var cols = map.Columns.Keys.Where(k => !keys.Contains(k)).ToList();
                values.AddRange(cols.Select(k => Value(entity, map.Columns[k])));
                string where = KeyWhere(entity, map, values, keys);
                Write(map, "UPDATE " + map.Table + " SET " + string.Join(", ", cols.Select(k => k + " = ?")) + " WHERE " + where, values);
            }
            else
            {
                values.AddRange(map.Columns.Values.Select(p => Value(entity, p)));
                Write(map, "INSERT INTO " + map.Table + " (" + string.Join(", ", map.Columns.Keys) + ") VALUES ("
                    + string.Join(", ", map.Columns.Keys.Select(k => "?")) + ")", values);
                entity.Verified = true;
            }
        }

        public void DeleteEntity(EntityObject entity)
        {
            var map = new EntityMap(entity.GetType());
            var values = new List<object>();
            string where = KeyWhere(entity, map, values);
            Write(map, "DELETE FROM " + map.Table + " WHERE " + where, values);
        }
    }

    /// <summary>A query run once and read row by row.</summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position;
        public string CommandText { get; set; } = "";
        public int Top { get; set; }

        public QueryRows(StreamContext Trans)
        {
            _Trans = Trans;
        }

        public void Open()
        {
            var values = _Trans.QueryValues;
            _Trans.QueryValues = new List<object>();
            _Rows = _Trans.Select(CommandText, values.ToArray()).Select(r => r.Values.ToArray()).ToList();
            if (Top > 0 && _Rows.Count > Top) _Rows = _Rows.Take(Top).ToList();
            _Position = 0;
        }

        public bool EOF { get { return _Position >= _Rows.Count; } }
        public object this[int column] { get { return _Rows[_Position][column]; } }
        public void MoveNext() { _Position++; }
        public void Close() { _Rows.Clear(); }
    }

    /// <summary>Rows of declared columns, each with the key (PK_DATA) that a list row hands back.</summary>
    public class Wxf
    {
        public class Row
        {
            public string PK_DATA = "";
            public Dictionary<string, object> Values = new Dictionary<string, object>();
        }

        public List<AttributeMapping> Columns = new List<AttributeMapping>();
        public List<Row> Rows = new List<Row>();
        private Row _Current = new Row();

        public void XDeclareStart() { Columns.Clear(); Rows.Clear(); }
        public void XDeclare(AttributeMapping column) { Columns.Add(column); }
        public void XDeclareFinal() { }
        public void AddNew() { _Current = new Row(); }
        public void Update() { Rows.Add(_Current); }

        public object this[string name]
        {
            get { return _Current.Values.ContainsKey(name) ? _Current.Values[name] : ""; }
            set { _Current.Values[name] = value; }
        }

        public string PK_DATA
        {
            get { return _Current.PK_DATA; }
            set { _Current.PK_DATA = value; }
        }
    }
}
