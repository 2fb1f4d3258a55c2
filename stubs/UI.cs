// Stand-in for the framework library's page classes (Ixlelin.Framework.UI), which is not to be had:
// plain HTML with a few lines of page script, and only the members that the screen calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using static Ixlelin.Framework.UI.Html;

namespace Ixlelin.Framework.UI
{
    internal static class Html
    {
        /// <summary>A value made safe inside a double-quoted attribute.</summary>
        public static string Enc(string s) { return HttpUtility.HtmlAttributeEncode(s ?? ""); }
    }

    public class AComponent
    {
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; } = "";
        public bool Compulsory { get; set; }
        public string Caption { get; set; } = "";
        public int COLSPAN { get; set; } = 1;
        public int ROWSPAN { get; set; } = 1;
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }


        /// <summary>An input of the type; read-only unless editable (a read-only field is still posted).</summary>
        protected void Input(TextWriter w, string type, bool editable, string more)
        {
            w.Write("<input type=\"" + type + "\" name=\"" + Enc(Name) + "\" id=\"" + Enc(Name) + "\" class=\"zf\"" + (editable ? "" : " readonly")
                + (Compulsory && editable ? " required" : "") + more + ">");
        }

        public virtual void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            Input(w, "text", editable, " value=\"" + Enc(Text) + "\" size=\"" + Math.Max(Length, 4) + "\" maxlength=\"" + Math.Max(Length, 1) + "\"");
        }
    }

    public class WebBrowser
    {
        public string UGET_CODE { get; set; } = "";
        public string Data_Viewer { get; set; } = "";
        /// <summary>TABLE.COLUMN whose codes are offered.</summary>
        public string ACTIVE_FIELD { get; set; } = "";
    }

    public class WebTextBox : AComponent
    {
        public string OnBlurEvents { get; set; } = "";
        public WebBrowser Browser { get; set; }
        public string UGET_CODE { get; set; } = "";

        /// <summary>A text box; with a Browser, the codes of its ACTIVE_FIELD are offered as a pick list.</summary>
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            if (Browser == null)
            {
                base.RenderInput(w, editable, trans);
                return;
            }
            Input(w, "text", editable, " value=\"" + Enc(Text) + "\" size=\"" + Math.Max(Length, 4) + "\" list=\"" + Enc(Name) + "_list\"");
            string[] field = Browser.ACTIVE_FIELD.Split('.');
            w.Write("<datalist id=\"" + Enc(Name) + "_list\">");
            foreach (var r in trans.Select("SELECT DISTINCT " + field[1] + " FROM " + field[0] + " ORDER BY 1"))
                w.Write("<option value=\"" + Enc(r.Values.First().ToString()) + "\">");
            w.Write("</datalist>");
        }
    }

    public class WebMemoBox : WebTextBox
    {
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            w.Write("<textarea name=\"" + Enc(Name) + "\" id=\"" + Enc(Name) + "\" class=\"zf\"" + (editable ? "" : " readonly") + " rows=\"" + Math.Max(Height, 2) + "\" cols=\"" + Math.Max(Length, 20) + "\">" + HttpUtility.HtmlEncode(Text) + "</textarea>");
        }
    }

    public class WebDateBox : AComponent
    {
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            Input(w, "date", editable, " value=\"" + Enc(Text) + "\"");
        }
    }

    public class WebCheckBox : AComponent
    {
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            Input(w, "checkbox", editable, " value=\"Y\"" + (Text == "Y" ? " checked" : "") + (editable ? "" : " onclick=\"return false\""));
        }
    }

    public class WebFloatBox : AComponent
    {
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            string step = Decimal_Point > 0 ? "0." + new string('0', Decimal_Point - 1) + "1" : "1";
            Input(w, "number", editable, " step=\"" + step + "\" value=\"" + Enc(Text) + "\"");
        }
    }

    public class WebHideBox : AComponent
    {
    }

    /// <summary>Display only.</summary>
    public class WebCaption : AComponent
    {
        public override void RenderInput(TextWriter w, bool editable, StreamContext trans)
        {
            w.Write("<span id=\"" + Enc(Name) + "\">" + HttpUtility.HtmlEncode(Text) + "</span>");
        }
    }

    public class XForm
    {
        public string UID_CODE { get; set; } = "";
        public string DbName { get; set; } = "";
        public List<AComponent> Objects { get; } = new List<AComponent>();
        public List<AComponent> AuthObjects { get; } = new List<AComponent>();
        public List<VContexts> Depends { get; private set; } = new List<VContexts>();

        public void AddObject(AComponent o) { Objects.Add(o); }
        public void AuthObject(AComponent o) { AuthObjects.Add(o); }
        public void AddXDepend(List<VContexts> depends) { Depends = depends; }

        public void Render(TextWriter w, string viewStatus)
        {
            var trans = new StreamContext(DbName);
            foreach (var o in Objects.Where(o => o.STATUS_CODE == "HIDDEN"))
                w.Write("<input type=\"hidden\" name=\"" + Enc(o.Name) + "\" value=\"" + Enc(o.Text) + "\">");
            Table(w, "form", Objects.Where(o => o.STATUS_CODE != "HIDDEN").OrderBy(o => o.Index), viewStatus, trans);
            Table(w, "auth", AuthObjects, viewStatus, trans);
        }

        private static void Table(TextWriter w, string css, IEnumerable<AComponent> objects, string viewStatus, StreamContext trans)
        {
            w.Write("<table class=\"" + css + "\"><tr>");
            bool first = true;
            foreach (var o in objects)
            {
                if (o.NEW_LINE && !first) w.Write("</tr><tr>");
                first = false;
                bool editable = viewStatus != "" && o.STATUS_CODE.Split(',').Contains(viewStatus);
                w.Write("<th" + (o.Compulsory ? " class=\"compulsory\"" : "") + ">" + HttpUtility.HtmlEncode(o.Caption) + (o.Compulsory ? " *" : "")
                    + "</th><td colspan=\"" + (o.COLSPAN * 2 - 1) + "\">");
                o.RenderInput(w, editable, trans);
                w.Write("</td>");
            }
            w.Write("</tr></table>");
        }
    }

    /// <summary>Values per panel and key, posted back in one hidden field each.</summary>
    public class WebPanels
    {
        private const string Prefix = "ZZPANEL:";
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string panel, string key]
        {
            get { string v; return _Values.TryGetValue(panel + ":" + key, out v) ? v : ""; }
            set { _Values[panel + ":" + key] = value ?? ""; }
        }

        public void setValue(string panel, string key, VContexts value) { this[panel, key] = value.ToString(); }
        public VContexts getVContexts(string panel, string key) { return VContexts.Parse(this[panel, key]); }

        public void Load(HttpRequest request)
        {
            foreach (NameValueCollection values in new[] { request.QueryString, request.Form })
                foreach (string k in values.AllKeys.Where(k => k != null && k.StartsWith(Prefix)))
                    _Values[k.Substring(Prefix.Length)] = values[k];
        }

        public void Render(TextWriter w)
        {
            foreach (var v in _Values)
                w.Write("<input type=\"hidden\" name=\"" + Enc(Prefix + v.Key) + "\" value=\"" + Enc(v.Value) + "\">");
        }
    }

    /// <summary>The search-column choice: a select, or hidden with its first key when STATUS_CODE is HIDDEN.</summary>
    public class WebOption
    {
        public List<KeyValuePair<string, string>> Items { get; } = new List<KeyValuePair<string, string>>();
        public string Name { get; set; } = "";
        public string Text { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";

        public void Add(string key, string caption) { Items.Add(new KeyValuePair<string, string>(key, caption)); }

        public void Render(TextWriter w)
        {
            string name = Enc(Name);
            if (STATUS_CODE == "HIDDEN")
            {
                w.Write("<input type=\"hidden\" name=\"" + name + "\" value=\"" + Enc(Items[0].Key) + "\">");
                return;
            }
            w.Write("<select name=\"" + name + "\">");
            foreach (var i in Items)
                w.Write("<option value=\"" + Enc(i.Key) + "\"" + (i.Key == Text ? " selected" : "") + ">" + HttpUtility.HtmlEncode(i.Value) + "</option>");
            w.Write("</select>");
        }
    }

    /// <summary>The search text.</summary>
    public class WebLookup
    {
        public string Text { get; set; } = "";
        public string UGET_CODE { get; set; } = "";
        public StreamContext Trans { get; set; }
        public string DbName { get; set; } = "";
        public WebOption XWebOption { get; set; }
    }

    /// <summary>Toolbar buttons, one row each: CAPTION, EVENT_ARGS, EVENT_STATUS, VIEW_STATUS_CODE, BLANK_FORM.</summary>
    public class WebBTNS : List<VContexts>
    {
    }

    /// <summary>The list under the form: the rows of query USQL_CODE, PageSize a page, the row at Pointer_Value marked.</summary>
    public class WebCellsPanel
    {
        private List<string[]> _Filters = new List<string[]>();
        public string ZZMUKI_EDITION { get; set; } = "";
        public string Name { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string USQL_CODE { get; set; } = "";
        public string STATUS_CODE { get; set; } = "";
        public bool IsRender { get; set; }
        public bool WxfLook_Up { get; set; }
        public string DbName { get; set; } = "";
        public int PageSize { get; set; } = 15;
        public StreamContext Trans { get; set; }
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public string ZZEventArgs { get; set; } = "";
        public string Pointer_Value { get; set; } = "";
        /// <summary>The live block of the request: its user's rights and data permission limit the rows.</summary>
        public string ZZLiveBlock { get; set; } = "";
        /// <summary>Holds the list's page (PAGE).</summary>
        public VContexts VIEW_STATUS { get; set; } = new VContexts();
        public Wxf Wxf { get; private set; } = new Wxf();

        public void OnInit(HttpContext objHttpContext)
        {
            VIEW_STATUS.setValue("PAGE", objHttpContext.Request[Name + "_PAGE"]);
            ZZLiveBlock = objHttpContext.Request["ZZLiveBlock"] ?? "";
        }

        public void AddXWhereClause(string kind, string columns, string value)
        {
            _Filters.Add(new[] { kind, columns, value });
        }

        public void Process()
        {
            var statement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, ZZLiveBlock = ZZLiveBlock };
            statement.Process(USQL_CODE);
            ZZQLite q = statement.oZZQLite;
            Wxf = new Wxf();
            Wxf.XDeclareStart();
            q.AttributeMappings.ForEach(Wxf.XDeclare);
            // A user without the ACCESS right on the screen is shown the columns and no rows.
            if (!new ZZDocsPermission { Trans = Trans }.AccessRight(UID_CODE, statement.ZZLOGON_ID, "ACCESS")) return;
            foreach (var f in _Filters) q.AddXWhereClause(f[0], f[1], f[2]);
            q.Make();
            var rows = new QueryRows(Trans) { CommandText = q.SQLStatement };
            rows.Open();
            var column = new ZZCOLUMN { Trans = Trans };
            for (; !rows.EOF; rows.MoveNext())
            {
                Wxf.AddNew();
                var keys = new List<string>();
                for (int j = 0; j < q.AttributeMappings.Count; j++)
                {
                    AttributeMapping a = q.AttributeMappings[j];
                    Wxf[a.Name] = rows[j];
                    column.getDefault(a.TableName, a.ColumnName);
                    if (column.PK_COLUMN_BIT) keys.Add(Util.ZZGeneral.Base64Encoder(a.ColumnName + "=" + rows[j]));
                }
                Wxf.PK_DATA = string.Join("|", keys);
                Wxf.Update();
            }
            rows.Close();
        }

        public void Render(TextWriter w, ZZCaptions captions)
        {
            int pages = Math.Max(1, (Wxf.Rows.Count + PageSize - 1) / PageSize);
            int page = Math.Min(Math.Max(VIEW_STATUS.getInteger("PAGE"), 1), pages);
            w.Write("<input type=\"hidden\" name=\"" + Name + "_PAGE\" value=\"" + page + "\"><table class=\"list\"><tr>");
            foreach (var c in Wxf.Columns) w.Write("<th>" + HttpUtility.HtmlEncode(captions.Caption(UID_CODE, c.Name)) + "</th>");
            w.Write("</tr>");
            foreach (var r in Wxf.Rows.Skip((page - 1) * PageSize).Take(PageSize))
            {
                w.Write("<tr class=\"row" + (r.PK_DATA == Pointer_Value ? " pointer" : "") + "\" data-args=\"RETRIEVE:PICKUP\" data-status=\"VIEW\" data-opts=\""
                    + Enc(r.PK_DATA) + "\" onclick=\"zzPost(this)\">");
                foreach (var c in Wxf.Columns) w.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(r.Values[c.Name])) + "</td>");
                w.Write("</tr>");
            }
            w.Write("</table><div class=\"pages\">");
            for (int p = 1; p <= pages; p++)
                w.Write("<button type=\"submit\"" + (p == page ? " class=\"current\"" : "") + " onclick=\"this.form." + Name + "_PAGE.value=" + p + "\">" + p + "</button>");
            w.Write("</div>");
        }
    }

    /// <summary>The page: status and panel fields, toolbar, messages, search box, form and list.</summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _Lookup;
        private XForm _Form;
        private WebCellsPanel _List;
        private WebBTNS _Toolbar;
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; } = "";
        public string LOGON_LANG { get; set; } = "";
        public string DbName { get; set; } = "";
        public string UID_CODE { get; set; } = "";
        public string Template { get; set; } = "";
        public string VIEW_STATUS_CODE { get; set; } = "";
        public string VIEW_STAGEU_CODE { get; set; } = "";
        public XStatus WindowsStatus { get; set; } = new XStatus();
        public List<LogisticException> Exceptions { get; set; } = new List<LogisticException>();

        public void AddPanels(WebPanels panels) { _Panels = panels; }
        public void AddLookUp(WebLookup lookup) { _Lookup = lookup; }
        public void AddWebForm(XForm form) { _Form = form; }
        public void AddWxfPanel(WebCellsPanel list) { _List = list; }
        public void AddToolBar(WebBTNS toolbar) { _Toolbar = toolbar; }

        /// <summary>Fills the form's fields, the search option and the search text from the request.</summary>
        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest request = objHttpContext.Request;
            foreach (var o in _Form.Objects) o.Text = request[o.Name] ?? "";
            _Lookup.Text = request["Txt_Quick_Lookup"] ?? "";
            _Lookup.XWebOption.Text = request[_Lookup.XWebOption.Name] ?? "";
        }

        public void Render(HtmlTextWriter w)
        {
            var captions = new ZZCaptions { DbName = DbName };
            captions.LoadCaption();
            string status = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            w.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + UID_CODE + "</title><style>"
                + "body{font-family:sans-serif}th{text-align:left;padding-right:6px}.msg{color:#b00}.list td,.list th{border-bottom:1px solid #ccc;padding:2px 8px}"
                + ".row{cursor:pointer}.pointer{background:#ffd}.compulsory{color:#036}.pages .current{font-weight:bold}.auth{color:#555}</style>"
                + "<script>function zzPost(e){var f=document.forms[0],d=e.dataset;if(d.blank=='Y')f.querySelectorAll('.zf').forEach(function(x){x.value=''});"
                + "f.ZZEventArgs.value=d.args;f.ZZEventStatus.value=d.status;f.ZZEventOpts.value=d.opts||'';f.submit()}</script></head><body>");
            w.Write("<form method=\"post\" action=\"" + Enc(HttpContext.Current.Request.Path) + "\">");
            foreach (string n in XStatus.Carried)
                w.Write("<input type=\"hidden\" name=\"" + n + "\" value=\"" + Enc(WindowsStatus[n]) + "\">");
            foreach (string n in XStatus.PerClick)
                w.Write("<input type=\"hidden\" name=\"" + n + "\" value=\"\">");
            w.Write("<input type=\"hidden\" name=\"IsPostBack\" value=\"Y\">");
            _Panels.Render(w);
            w.Write("<div class=\"toolbar\">");
            foreach (var b in (IEnumerable<VContexts>)_Toolbar ?? new VContexts[0])
                if (b.getValue("VIEW_STATUS_CODE").Split(',').Contains(status))
                    w.Write("<button type=\"button\" data-args=\"" + Enc(b.getValue("EVENT_ARGS")) + "\" data-status=\"" + Enc(b.getValue("EVENT_STATUS"))
                        + "\" data-blank=\"" + Enc(b.getValue("BLANK_FORM")) + "\" onclick=\"zzPost(this)\">" + HttpUtility.HtmlEncode(b.getValue("CAPTION")) + "</button>");
            w.Write("</div><ul class=\"msg\">");
            foreach (var e in Exceptions)
                w.Write("<li>" + HttpUtility.HtmlEncode(e.Logistic + ": " + e.Name + " " + e.Refx) + "</li>");
            w.Write("</ul><div class=\"search\">");
            _Lookup.XWebOption.Render(w);
            w.Write("<input type=\"text\" name=\"Txt_Quick_Lookup\" value=\"" + Enc(_Lookup.Text) + "\">"
                + "<button type=\"button\" data-args=\"RETRIEVE:LOOKUP\" data-status=\"VIEW\" onclick=\"zzPost(this)\">Search</button></div>");
            _Form.Render(w, VIEW_STATUS_CODE);
            if (_List != null) _List.Render(w, captions);
            w.Write("</form></body></html>");
        }
    }
}
