// Stand-in for the framework library's core classes (Ixlelin.Framework, .Basis), which is not to be
// had; only the members that the screen and the stand-in itself call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;

namespace Ixlelin.Framework
{
    /// <summary>One row of named values.</summary>
    public class VContexts
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public VContexts()
        {
        }

        public VContexts(Dictionary<string, object> row)
        {
            foreach (var v in row) _Values[v.Key] = Convert.ToString(v.Value);
        }

        public string getValue(string name)
        {
            string v;
            return _Values.TryGetValue(name, out v) ? v : "";
        }

        public void setValue(string name, string value)
        {
            _Values[name] = value ?? "";
        }

        public int getInteger(string name)
        {
            int v;
            return int.TryParse(getValue(name), out v) ? v : 0;
        }

        public bool getBoolean(string name)
        {
            return IsTrue(getValue(name));
        }

        /// <summary>YES, Y, 1 or TRUE, in any case.</summary>
        public static bool IsTrue(string value)
        {
            return new[] { "YES", "Y", "1", "TRUE" }.Contains((value ?? "").Trim().ToUpperInvariant());
        }

        /// <summary>The values as one query string, the form a panel's hidden field carries.</summary>
        public override string ToString()
        {
            return string.Join("&", _Values.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)));
        }

        public static VContexts Parse(string text)
        {
            var o = new VContexts();
            var q = HttpUtility.ParseQueryString(text ?? "");
            foreach (string k in q.AllKeys.Where(k => k != null)) o.setValue(k, q[k]);
            return o;
        }
    }

    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string ZZLOGON_ID { get; set; } = "";
    }

    /// <summary>Named arguments of an event; a missing name reads as "".</summary>
    public class XData
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string name]
        {
            get { return _Values.ContainsKey(name) ? _Values[name] : ""; }
            set { _Values[name] = value; }
        }

        public int Count { get { return _Values.Count; } }
    }

    public class XEventArgs
    {
        public string UDEF_CODE { get; set; } = "";
        public string Events { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string Sender { get; set; } = "";
        public int Top { get; set; }
        public XData Data { get; } = new XData();
    }

    /// <summary>The request's status fields; a missing one reads as "".</summary>
    public class XStatus
    {
        /// <summary>Sent afresh by each click, so the page sends them back empty.</summary>
        public static readonly string[] PerClick = { "ZZEventArgs", "ZZEventStatus", "ZZEventStage", "ZZEventOpts" };
        /// <summary>Carried from one request to the next in hidden fields.</summary>
        public static readonly string[] Carried = { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "ZZXUID_CODE", "ZZUSQL_CODE" };
        private Dictionary<string, string> Values = new Dictionary<string, string>();

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string name in PerClick.Concat(Carried).Concat(new[] { "IsPostBack" }))
                Values[name] = objHttpContext.Request[name] ?? "";
        }

        public string this[string name]
        {
            get { return Values.ContainsKey(name) ? Values[name] : ""; }
            set { Values[name] = value ?? ""; }
        }
    }

    /// <summary>Stand-in for the sign-in service: the live blocks of signed-on users, read from ZZLIVEBLOCK.</summary>
    public class XLiveManagement
    {
        private static readonly XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance()
        {
            return _Instance;
        }

        public string DbName { get; set; } = "";

        public VContexts this[string liveBlock]
        {
            get
            {
                var rows = new StreamContext(DbName).Select("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = ?", liveBlock);
                return rows.Count > 0 ? new VContexts(rows[0]) : new VContexts();
            }
        }
    }
}

namespace Ixlelin.Framework.Basis
{
    /// <summary>The page's handler: reads the request, runs the event, writes the page.</summary>
    public class BaseAction : IHttpHandler
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string ZZVIEW_STATUS_CODE { get; set; } = "";

        public bool IsReusable { get { return false; } }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/html";
            OnInit(context);
            Process();
            Render(new HtmlTextWriter(context.Response.Output));
        }

        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }

        /// <summary>Dispatches ZZEventArgs, "ACTION" or "ACTION:CODE", to its handler.</summary>
        public virtual void Process()
        {
            string args = ZZEventArgs ?? "";
            int colon = args.IndexOf(':');
            string action = colon < 0 ? args : args.Substring(0, colon);
            string code = colon < 0 ? "" : args.Substring(colon + 1);
            switch (action)
            {
                case "":
                case "RETRIEVE": OnRetrieve(code); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "DEFAULT": OnDefault(); break;
                default: OnUserDef(action, code); break;
            }
        }

        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnDefault() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
    }
}
