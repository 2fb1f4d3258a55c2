/*
 * Drives the UID02809A.aspx screen end to end through the real ASP.NET pipeline in a separate
 * AppDomain, and reads each response as a browser would by matching its HTML with regular
 * expressions. Site copies web.config and the built DLLs into a temporary folder and creates one
 * application host, which xUnit shares across the class through IClassFixture. Page gathers the
 * form fields from a response, and Click and Post send them back, so each step starts from the
 * HTML the previous step returned. xUnit builds a new ScreenTests instance for each test, and its
 * constructor rebuilds the SQLite file the site reads. Sql queries that file directly to check
 * what was stored. Parallel runs are turned off because every test shares the one host and the one
 * database file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
    /// <summary>Runs requests through the real ASP.NET pipeline in the hosted AppDomain.</summary>
    public class Host : MarshalByRefObject
    {
        /// <summary>
        /// Host derives from MarshalByRefObject, so this call runs inside the hosted AppDomain and
        /// only the returned string crosses back.
        /// </summary>
        public string Get(string query)
        {
            var w = new StringWriter();
            // SimpleWorkerRequest carries only a query string. Every post in these tests therefore
            // reaches the page with its fields encoded in the query. Everything the page writes
            // lands in the StringWriter.
            HttpRuntime.ProcessRequest(new SimpleWorkerRequest("UID02809A.aspx", query, w));
            return w.ToString();
        }
    }

    /// <summary>A temporary copy of web/ with the built assemblies, hosted once for all the screen tests.</summary>
    public class Site
    {
        /// <summary>
        /// A new GUID in the folder name gives each run its own site directory.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "uid02809a-web-" + Guid.NewGuid().ToString("N"));
        public readonly Host Host;

        public Site()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(Root, "bin"));
            Directory.CreateDirectory(Path.Combine(Root, "App_Data"));
            File.Copy(Path.Combine(bin, "web.config"), Path.Combine(Root, "web.config"));
            // The DLLs go into bin, where ASP.NET loads application assemblies from.
            foreach (var f in Directory.GetFiles(bin, "*.dll")) File.Copy(f, Path.Combine(Root, "bin", Path.GetFileName(f)));
            // The new AppDomain has to load the Host type from Root/bin, so the copies above must
            // be in place before this call.
            Host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", Root);
        }
    }

    /// <summary>A page as a browser holds it: its fields, and a click that posts them back.</summary>
    public class Page
    {
        public readonly string Html;
        private readonly Host _Host;

        public Page(Host host, string html)
        {
            _Host = host;
            Html = html;
        }

        static string Attr(string tag, string name)
        {
            // The leading \s keeps "name" from matching inside attributes such as "data-name".
            // Only double-quoted values are found. The value is HTML-decoded, and null is returned
            // when the attribute is absent.
            var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>What the form posts: inputs (checked boxes only), text areas and selects.</summary>
        public Dictionary<string, string> Fields()
        {
            var f = new Dictionary<string, string>();
            // Inputs without a name are skipped. A checkbox counts only when its tag contains "
            // checked". A missing value becomes "". A later input with the same name overwrites an
            // earlier one.
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
                if (Attr(m.Value, "name") != null && (Attr(m.Value, "type") != "checkbox" || m.Value.Contains(" checked")))
                    f[Attr(m.Value, "name")] = Attr(m.Value, "value") ?? "";
            // The name must sit in the opening tag, and the content must contain no '<'.
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>([^<]*)</textarea>"))
                f[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value);
            // Only selects written exactly as <select name="..."> are picked up. Without
            // RegexOptions.Singleline the whole select must be on one line.
            foreach (Match m in Regex.Matches(Html, "<select name=\"([^\"]*)\">(.*?)</select>"))
            {
                var options = Regex.Matches(m.Groups[2].Value, "<option[^>]*>").Cast<Match>().ToList();
                // As a browser does, the first option is posted when none is marked selected.
                f[m.Groups[1].Value] = Attr((options.FirstOrDefault(o => o.Value.Contains(" selected")) ?? options[0]).Value, "value");
            }
            return f;
        }

        /// <summary>
        /// The indexer re-parses the HTML on every read and gives null for a field the form does
        /// not post.
        /// </summary>
        public string this[string name] { get { string v; return Fields().TryGetValue(name, out v) ? v : null; } }

        /// <summary>
        /// A field counts as read-only only when "readonly" follows its name attribute inside the
        /// same tag.
        /// </summary>
        public bool Editable(string name) { return !Regex.IsMatch(Html, "name=\"" + name + "\"[^>]*readonly"); }

        /// <summary>
        /// This collects the text of every &lt;li&gt; that holds no nested markup.
        /// </summary>
        public string[] Messages { get { return Regex.Matches(Html, "<li>([^<]*)</li>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray(); } }

        /// <summary>
        /// For each row whose class starts with "row", this takes the text of its first cell.
        /// </summary>
        public string[] ListRows { get { return Regex.Matches(Html, "<tr class=\"row[^>]*>(.*?)</tr>").Cast<Match>().Select(m => Regex.Match(m.Groups[1].Value, "<td>([^<]*)").Groups[1].Value).ToArray(); } }

        /// <summary>
        /// Groups[1].Value is "" when no row has the class "row pointer", so an empty string means
        /// no row is marked.
        /// </summary>
        public string Pointer { get { return Regex.Match(Html, "<tr class=\"row pointer\"[^>]*><td>([^<]*)").Groups[1].Value; } }

        /// <summary>Posts the form back with the changes a click makes (a toolbar button sets ZZEventArgs and ZZEventStatus).</summary>
        public Page Post(params string[] changes)
        {
            var f = Fields();
            // Changes are read as name/value pairs and applied in order, so a later pair overrides
            // an earlier one and any field already on the page.
            for (int i = 0; i < changes.Length; i += 2) f[changes[i]] = changes[i + 1];
            // The fields go out URL-encoded as a query string, in dictionary order.
            return new Page(_Host, _Host.Get(string.Join("&", f.Select(v => HttpUtility.UrlEncode(v.Key) + "=" + HttpUtility.UrlEncode(v.Value)))));
        }

        /// <summary>Clicks the toolbar button with this caption, as its script does.</summary>
        public Page Click(string caption, params string[] changes)
        {
            // Single requires exactly one toolbar button with this caption. The caption is used as
            // regex text.
            var b = Regex.Matches(Html, "<button type=\"button\"[^>]*>" + caption + "</button>").Cast<Match>().Single().Value;
            var f = Fields();
            // The event pair comes first, then the blanking pairs, then the caller's changes.
            // Because Post lets later pairs win, the caller's changes override the rest.
            var all = new List<string> { "ZZEventArgs", Attr(b, "data-args"), "ZZEventStatus", Attr(b, "data-status") };
            // A button marked data-blank="Y" sends every Txt_PPOHDTM_ and Txt_CDF_ field empty.
            if (Attr(b, "data-blank") == "Y") all.AddRange(f.Keys.Where(k => k.StartsWith("Txt_PPOHDTM_") || k.StartsWith("Txt_CDF_")).SelectMany(k => new[] { k, "" }));
            all.AddRange(changes);
            return Post(all.ToArray());
        }
    }

    public class ScreenTests : IClassFixture<Site>
    {
        private readonly Site _Site;

        public ScreenTests(Site site)
        {
            _Site = site;
            // The file is rebuilt under the hosted site's App_Data before every test, so writes
            // made by one test never reach another.
            TestDb.Create(Path.Combine(site.Root, "App_Data", "ixlelin.db"));
        }

        /// <summary>
        /// The ZZLiveBlock value chooses which rights the screen applies. The tests use DEMO,
        /// LIMITED, VIEWER and NOBODY.
        /// </summary>
        Page Open(string query = "ZZLiveBlock=DEMO") { return new Page(_Site.Host, _Site.Host.Get(query)); }

        object Sql(string sql)
        {
            // Each call opens its own connection. ExecuteScalar returns the first column of the
            // first row, and SQLite counts come back as long (hence 1L).
            using (var c = new Mono.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(_Site.Root, "App_Data", "ixlelin.db")))
            {
                c.Open();
                var cmd = c.CreateCommand();
                cmd.CommandText = sql;
                return cmd.ExecuteScalar();
            }
        }

        [Fact]
        public void OpenShowsTheFirstOrderWithCaptionsPickListsAndExtraFields()
        {
            var p = Open();
            Assert.Equal("PO0000000001", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("Order 1", p["Txt_PPOHDTM_PPO_ODTP_RMKS"]);
            Assert.Contains("<th>Order no.</th>", p.Html);
            Assert.Contains("<th>Remarks</th>", p.Html);
            Assert.Matches("<datalist id=\"Txt_PPOHDTM_ODTP_CODE_list\"><option value=\"PO\"><option value=\"PX\">", p.Html);
            Assert.Matches("<datalist id=\"Txt_PPOHDTM_COMP_CODE_list\"><option value=\"C01\"><option value=\"C02\">", p.Html);
            Assert.Matches("type=\"date\" name=\"Txt_CDF_DUE_DATE\"", p.Html);
            Assert.Matches("type=\"checkbox\" name=\"Txt_CDF_URGENT\"", p.Html);
            Assert.Matches("type=\"number\" name=\"Txt_CDF_FREIGHT\"", p.Html);
            Assert.Matches("type=\"text\" name=\"Txt_CDF_CONTACT\"", p.Html);
            Assert.Contains("<span id=\"Txt_PPOHDTM_XUID_CODE\">UID02809A</span>", p.Html);
            Assert.Contains("<th>Security code 1</th><td colspan=\"1\"><span id=\"Txt_PPOHDTM_USECURITY_CODE1\">S1</span>", p.Html);
            Assert.Contains("<span id=\"Txt_PPOHDTM_UZADD_DATE\">2026-12-01 09:00:00</span>", p.Html);
            Assert.False(p.Editable("Txt_PPOHDTM_PPO_ODTP_RMKS"));
            var limited = Open("ZZLiveBlock=LIMITED");
            Assert.Equal("PO0000000001", limited["Txt_PPOHDTM_PPO_NO"]);
            Assert.DoesNotContain("Security code 1", limited.Html);
            Assert.DoesNotContain("Txt_PPOHDTM_UZADD_DATE", limited.Html);
            // lnk_PPOHDTM_PPO_NO in the query opens that order directly instead of the first one.
            Assert.Equal("PO0000000007", Open("ZZLiveBlock=DEMO&lnk_PPOHDTM_PPO_NO=PO0000000007")["Txt_PPOHDTM_PPO_NO"]);
            var unknown = Open("ZZLiveBlock=NOBODY");
            // The message ends with a space after the screen code.
            Assert.Equal(new[] { "NotAccessRight: UID02809A " }, unknown.Messages);
            Assert.Equal("", unknown["Txt_PPOHDTM_PPO_NO"]);
        }

        [Fact]
        public void BrowsingMovesThroughTheOrdersAndStopsAtEitherEnd()
        {
            var p = Open().Click("Next");
            Assert.Equal("PO0000000002", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("VIEW", p["ZZVIEW_STATUS_CODE"]);
            p = p.Click("Last");
            Assert.Equal("PO0000000020", p["Txt_PPOHDTM_PPO_NO"]);
            p = p.Click("Next");
            // Moving past the last order keeps PO0000000020 on screen and reports DataEOF.
            Assert.Equal(new[] { "DataEOF: PPO_NO DataEOF" }, p.Messages);
            Assert.Equal("PO0000000020", p["Txt_PPOHDTM_PPO_NO"]);
            p = p.Click("Previous");
            Assert.Equal("PO0000000019", p["Txt_PPOHDTM_PPO_NO"]);
            p = p.Click("First").Click("Previous");
            Assert.Equal(new[] { "DataBOF: PPO_NO DataBOF" }, p.Messages);
            Assert.Equal("PO0000000001", p["Txt_PPOHDTM_PPO_NO"]);
        }

        [Fact]
        public void NewOpensABlankEntryWithDefaultsAndSaveCreatesTheOrder()
        {
            var p = Open().Click("New");
            Assert.Equal("ADDNEW", p["ZZVIEW_STATUS_CODE"]);
            Assert.Equal("", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("PO", p["Txt_PPOHDTM_ODTP_CODE"]);
            Assert.Equal("C01", p["Txt_PPOHDTM_COMP_CODE"]);
            Assert.Equal("", p["Txt_PPOHDTM_PPO_ODTP_RMKS"]);
            Assert.True(p.Editable("Txt_PPOHDTM_ODTP_CODE") && p.Editable("Txt_PPOHDTM_COMP_CODE") && p.Editable("Txt_PPOHDTM_PPO_ODTP_RMKS"));
            Assert.False(p.Editable("Txt_PPOHDTM_PPO_NO"));
            // The refused save keeps the ADDNEW state and the typed remarks, so the next Save
            // starts from that page.
            var refused = p.Click("Save", "Txt_PPOHDTM_COMP_CODE", "C99", "Txt_PPOHDTM_PPO_ODTP_RMKS", "typed");
            Assert.Equal(new[] { "DataNotFd: COMP_CODE C99" }, refused.Messages);
            Assert.Equal("ADDNEW", refused["ZZVIEW_STATUS_CODE"]);
            Assert.Equal("typed", refused["Txt_PPOHDTM_PPO_ODTP_RMKS"]);
            Assert.Equal(new[] { "DataMiss: COMP_CODE " }, refused.Click("Save", "Txt_PPOHDTM_COMP_CODE", "").Messages);
            var saved = refused.Click("Save", "Txt_PPOHDTM_COMP_CODE", "C02");
            Assert.Empty(saved.Messages);
            // The seeded data holds 20 orders, so the new one gets number 21.
            Assert.Equal("PO0000000021", saved["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("Draft", saved["Txt_PPOHDTM_ODTP_STATUS"]);
            Assert.Equal("VIEW", saved["ZZVIEW_STATUS_CODE"]);
            Assert.Equal(1L, Sql("SELECT COUNT(*) FROM PPOHDTM WHERE PPO_NO = 'PO0000000021' AND COMP_CODE = 'C02' AND PPO_ODTP_RMKS = 'typed'"));
        }

        [Fact]
        public void EditStoresTheRemarksAndCancelGoesBackToBrowsing()
        {
            var p = Open().Click("Next").Click("Edit");
            Assert.Equal("UPDATE", p["ZZVIEW_STATUS_CODE"]);
            Assert.True(p.Editable("Txt_PPOHDTM_PPO_ODTP_RMKS"));
            Assert.False(p.Editable("Txt_PPOHDTM_COMP_CODE"));
            p = p.Click("Save", "Txt_PPOHDTM_PPO_ODTP_RMKS", "urgent");
            Assert.Empty(p.Messages);
            Assert.Equal("urgent", p["Txt_PPOHDTM_PPO_ODTP_RMKS"]);
            Assert.Matches("<span id=\"Txt_PPOHDTM_UZCHG_DATE\">20\\d\\d-", p.Html);
            Assert.Contains("<span id=\"Txt_PPOHDTM_UZCHG_USER\">admin</span>", p.Html);
            Assert.Equal("urgent", Sql("SELECT PPO_ODTP_RMKS FROM PPOHDTM WHERE PPO_NO = 'PO0000000002'"));
            p = p.Click("Edit").Click("Cancel");
            Assert.Equal("VIEW", p["ZZVIEW_STATUS_CODE"]);
            Assert.False(p.Editable("Txt_PPOHDTM_PPO_ODTP_RMKS"));
        }

        [Fact]
        public void DeleteRemovesTheOrderAndItsLinesAndShowsTheNext()
        {
            var p = Open().Click("Delete");
            Assert.Empty(p.Messages);
            Assert.Equal("PO0000000002", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM PPOHDTM WHERE PPO_NO = 'PO0000000001'"));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM PPODTLM WHERE PPO_NO = 'PO0000000001'"));
        }

        [Fact]
        public void ErrorsWhileAnEventRunsAreRolledBack()
        {
            // This trigger aborts every insert into PPOHDTM, so Save fails inside the event.
            Sql("CREATE TRIGGER closed BEFORE INSERT ON PPOHDTM BEGIN SELECT RAISE(ABORT, 'period closed'); END");
            var p = Open().Click("New").Click("Save");
            // "DataConstraint: PPOHDTM" is 23 characters long, so this compares only the message
            // prefix.
            Assert.Equal("DataConstraint: PPOHDTM", p.Messages.Single().Substring(0, 23));
            Assert.Contains("period closed", p.Messages.Single());
            // LAST_NO staying at 20 shows the key counter was rolled back together with the failed
            // insert.
            Assert.Equal(20L, Sql("SELECT LAST_NO FROM ZZHDKEY"));
            // The second trigger fails with a different kind of error (a missing table), which
            // must also roll back.
            Sql("DROP TRIGGER closed; CREATE TRIGGER broken BEFORE INSERT ON PPOHDTM BEGIN INSERT INTO MISSING VALUES (1); END");
            p = p.Click("Save");
            Assert.Contains("no such table", p.Messages.Single());
            Assert.Equal("ADDNEW", p["ZZVIEW_STATUS_CODE"]);
            Assert.Equal(20L, Sql("SELECT LAST_NO FROM ZZHDKEY"));
            Assert.Equal(20L, Sql("SELECT COUNT(*) FROM PPOHDTM"));
        }

        [Fact]
        public void AUserDefinedEventTakesItsStatus()
        {
            // This posts an event pair that no toolbar button carries.
            var p = Open().Post("ZZEventArgs", "PRINT:COPY", "ZZEventStatus", "PRINTED");
            Assert.Equal("PRINTED", p["ZZVIEW_STATUS_CODE"]);
            Assert.Empty(p.Messages);
        }

        [Fact]
        public void AUserWithoutTheRightIsRefusedAndNothingChanges()
        {
            var p = Open("ZZLiveBlock=VIEWER");
            // Each post starts from the same first page p, not from the previous result.
            Assert.Equal(new[] { "NotDeleteRight: UID02809A " }, p.Post("ZZEventArgs", "DELETE", "ZZEventStatus", "VIEW").Messages);
            Assert.Equal(new[] { "NotUpdateRight: UID02809A " }, p.Post("ZZEventArgs", "UPDATE", "ZZEventStatus", "VIEW", "Txt_PPOHDTM_PPO_ODTP_RMKS", "x").Messages);
            Assert.Equal(new[] { "NotAddnewRight: UID02809A " }, p.Post("ZZEventArgs", "ADDNEW", "ZZEventStatus", "VIEW").Messages);
            Assert.Equal(20L, Sql("SELECT COUNT(*) FROM PPOHDTM"));
            Assert.Equal("Order 1", Sql("SELECT PPO_ODTP_RMKS FROM PPOHDTM WHERE PPO_NO = 'PO0000000001'"));
            Assert.Empty(Open("ZZLiveBlock=NOBODY").ListRows);
            // LIMITED sees only odd-numbered orders. For example, i = 9 gives 2*9+1 = 19, which is
            // PO0000000019.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "PO" + (2 * i + 1).ToString("D10")), Open("ZZLiveBlock=LIMITED").ListRows);
        }

        [Fact]
        public void TheListPagesFifteenRowsMarksTheOrderAndPicksARow()
        {
            var p = Open();
            Assert.Contains("<table class=\"list\"><tr><th>Order no.</th><th>Status</th><th>Order type</th><th>Company</th><th>Remarks</th></tr>", p.Html);
            // The first page holds orders 1 to 15. The second holds the remaining 16 to 20.
            Assert.Equal(Enumerable.Range(1, 15).Select(i => "PO" + i.ToString("D10")), p.ListRows);
            Assert.Equal("PO0000000001", p.Pointer);
            p = p.Click("Next").Post("Wxf_PAGE", "2");
            Assert.Equal(Enumerable.Range(16, 5).Select(i => "PO" + i.ToString("D10")), p.ListRows);
            Assert.Equal("PO0000000002", p["Txt_PPOHDTM_PPO_NO"]);
            // The data-opts value from the row for PO0000000018 is sent as ZZEventOpts, as that
            // row's onclick script would send it.
            string row = Regex.Match(p.Html, "data-opts=\"([^\"]*)\" onclick=\"zzPost\\(this\\)\"><td>PO0000000018<").Groups[1].Value;
            p = p.Post("ZZEventArgs", "RETRIEVE:PICKUP", "ZZEventStatus", "VIEW", "ZZEventOpts", row);
            Assert.Equal("PO0000000018", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("PO0000000018", p.Pointer);
        }

        static Page Search(Page p, string text, string column = null)
        {
            // Without a column, only the lookup text is posted. With one, Txt_Quick_Field is set
            // as well.
            return column == null ? p.Post("Txt_Quick_Lookup", text, "ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW")
                : p.Post("Txt_Quick_Lookup", text, "Txt_Quick_Field", column, "ZZEventArgs", "RETRIEVE:LOOKUP", "ZZEventStatus", "VIEW");
        }

        [Fact]
        public void QuickSearchMatchesAnyColumnAndFiltersTheList()
        {
            var p = Open();
            // While ZZLOOKUP_ANY_COLUMN is on, the column choice is a hidden field carrying that
            // setting code.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", p.Html);
            p = Search(p, "C02");
            Assert.Equal("PO0000000004", p["Txt_PPOHDTM_PPO_NO"]);
            // C02 belongs to every fourth order starting at 4.
            Assert.Equal(new[] { "PO0000000004", "PO0000000008", "PO0000000012", "PO0000000016", "PO0000000020" }, p.ListRows);
            // Posting with the lookup box emptied brings back a full page of 15 rows.
            Assert.Equal(15, p.Post("Txt_Quick_Lookup", "").ListRows.Length);
        }

        [Fact]
        public void QuickSearchOnTheChosenColumnWhenAnyColumnIsOff()
        {
            // With the setting off, the screen offers a select of columns instead of the hidden
            // field.
            Sql("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
            var p = Open();
            Assert.Equal(new[] { "PPOHDTM.PPO_NO", "PPOHDTM.ODTP_STATUS", "PPOHDTM.ODTP_CODE", "PPOHDTM.COMP_CODE", "PPOHDTM.PPO_ODTP_RMKS" },
                Regex.Matches(p.Html, "<option value=\"(PPOHDTM[^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
            p = Search(p, "Order 2", "PPOHDTM.PPO_ODTP_RMKS");
            Assert.Equal("PO0000000002", p["Txt_PPOHDTM_PPO_NO"]);
            // Searching the remarks for "Order 2" matches orders 2 and 20.
            Assert.Equal(new[] { "PO0000000002", "PO0000000020" }, p.ListRows);
            p = Search(p, "Order", "PPOHDTM.COMP_CODE");
            Assert.Equal("PO0000000002", p["Txt_PPOHDTM_PPO_NO"]);
            // When the search finds nothing, the list is empty and the current order stays
            // PO0000000002.
            Assert.Empty(p.ListRows);
        }

        [Fact]
        public void RefreshRestoresTheLastSearchAndTheOrder()
        {
            // Refresh brings back the last search text C02 and its filtered list even after the
            // box was emptied, and it keeps the order reached by Next.
            var p = Search(Open(), "C02").Click("Next").Post("Txt_Quick_Lookup", "").Click("Refresh");
            Assert.Equal("PO0000000005", p["Txt_PPOHDTM_PPO_NO"]);
            Assert.Equal("C02", p["Txt_Quick_Lookup"]);
            Assert.Equal(new[] { "PO0000000004", "PO0000000008", "PO0000000012", "PO0000000016", "PO0000000020" }, p.ListRows);
        }

        [Fact]
        public void RefreshAfterASearchWithNoColumnSearchesTheOrderNumber()
        {
            // An empty column value is sent. By the test's name, the search then runs on the order
            // number.
            var p = Search(Open(), "13", "");
            Assert.Equal("PO0000000013", p["Txt_PPOHDTM_PPO_NO"]);
            p = p.Post("Txt_Quick_Lookup", "").Click("Refresh");
            Assert.Equal(new[] { "PO0000000013" }, p.ListRows);
        }
    }
}
