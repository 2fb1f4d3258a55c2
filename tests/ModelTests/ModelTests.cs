/*
 * Tests the UID02809AM model against a database built from the SQL files, going through the model
 * as the controller does, never through the page. The constructor, which xUnit runs before each
 * test, points DataDirectory at one fixed temp folder and calls TestDb.Create on the same file
 * there, so the tests share that path and the assembly attribute makes them run one at a time.
 * Model joins a logon's live block to a new model. Write runs one job and commits only when the
 * entity comes back without exceptions. Retrieve wraps Write with a browse code, and Scalar reads
 * the database on a separate context.
 */
using System;
using System.IO;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
    /// <summary>UID02809AM on a fresh database built from the SQL files, as the controller joins it.</summary>
    public class ModelTests
    {
        public ModelTests()
        {
            string dir = Path.Combine(Path.GetTempPath(), "uid02809a-model");
            Directory.CreateDirectory(dir);
            // The trailing separator matters: this is the value that |DataDirectory| in a
            // connection string expands to, so such a string resolves into the temp folder.
            AppDomain.CurrentDomain.SetData("DataDirectory", dir + Path.DirectorySeparatorChar);
            TestDb.Create(Path.Combine(dir, "ixlelin-test.db"));
            // The same name is passed to every StreamContext below.
            XLiveManagement.getInstance().DbName = "ixlelin";
        }

        /// <summary>The model as the controller joins it: the user's live block and the user.</summary>
        static UID02809AM Model(string logon = "admin")
        {
            // Writeable lets the job write, but nothing is kept until Write calls Commit.
            var trans = new StreamContext("ixlelin") { Writeable = true };
            // Convert.ToString turns a null scalar into "", so a logon with no ZZLIVEBLOCK row
            // gets an empty live block instead of a null.
            string live = Convert.ToString(Scalar("SELECT LIVE_BLOCK FROM ZZLIVEBLOCK WHERE LOGON_ID = ?", logon));
            var m = new UID02809AM { Trans = trans, ZZLiveBlock = live, ZZLOGON_ID = logon };
            // Called only after Trans, ZZLiveBlock and ZZLOGON_ID are set.
            m.Initialize();
            return m;
        }

        static UID02809AE Retrieve(string code, string ppo = "", string logon = "admin", XEventArgs args = null)
        {
            args = args ?? new XEventArgs();
            // UDEF_CODE selects the move (FIRST, LAST, NEXT, PREV, CANCEL, LOOKUP, ...); ppo is
            // the order the move starts from.
            args.UDEF_CODE = code;
            return Write((m, e) => m.Retrieves(args, e), new UID02809AE { PPO_NO = ppo }, logon);
        }

        /// <summary>Runs a job as the controller does: commit only when the entity has no exceptions, then close.</summary>
        static UID02809AE Write(Func<UID02809AM, UID02809AE, UID02809AE> job, UID02809AE e, string logon = "admin")
        {
            var m = Model(logon);
            var o = job(m, e);
            // A refused job is never committed, which is why the refusal tests find the row count
            // and LAST_NO unchanged.
            if (o.Exceptions.Count == 0) m.Trans.Commit();
            // Closed after both outcomes.
            m.Trans.Close();
            return o;
        }

        static object Scalar(string sql, params object[] values)
        {
            // A fresh context, not the model's, so only committed data is seen; no row gives null,
            // otherwise the first column of the first row.
            var rows = new StreamContext("ixlelin").Select(sql, values);
            return rows.Count == 0 ? null : rows[0].Values.First();
        }

        /// <summary>
        /// Each exception becomes "Name:Logistic", joined by commas; "" means the job succeeded,
        /// and the asserts below compare against that.
        /// </summary>
        static string Error(UID02809AE e) { return string.Join(",", e.Exceptions.Select(x => x.Name + ":" + x.Logistic)); }

        [Fact]
        public void BrowsingMovesThroughTheOrdersAndStopsAtEitherEnd()
        {
            var first = Retrieve("FIRST");
            Assert.Equal("PO0000000001", first.PPO_NO);
            Assert.Equal("Verified", first.DATA_STATUS_CODE);
            Assert.Equal("2026-12-01 09:00:00", first.UZADD_DATE);
            Assert.Equal("admin", first.UZADD_USER);
            Assert.Equal("S1", first.USECURITY_CODE1);
            Assert.Equal("PO0000000020", Retrieve("LAST").PPO_NO);
            // NEXT and PREV step one order from PO0000000005 under the default ascending order.
            Assert.Equal("PO0000000006", Retrieve("NEXT", "PO0000000005").PPO_NO);
            Assert.Equal("PO0000000004", Retrieve("PREV", "PO0000000005").PPO_NO);
            // Stepping past either end gives an exception on PPO_NO and not a wrapped-around
            // order.
            Assert.Equal("PPO_NO:DataEOF", Error(Retrieve("NEXT", "PO0000000020")));
            Assert.Equal("PPO_NO:DataBOF", Error(Retrieve("PREV", "PO0000000001")));
            // CANCEL ignores the given order and returns the first one.
            Assert.Equal("PO0000000001", Retrieve("CANCEL", "PO0000000007").PPO_NO);
            // These codes reread the given order in place.
            foreach (var code in new[] { "", "PICKUP", "ACTIVETAB" })
                Assert.Equal("PO0000000007", Retrieve(code, "PO0000000007").PPO_NO);
        }

        [Fact]
        public void EmptyTableGivesDataBlank()
        {
            // Removes every header outside the model, so FIRST and LAST both find nothing.
            new StreamContext("ixlelin").Execute("DELETE FROM PPOHDTM");
            Assert.Equal("PPO_NO:DataBlank", Error(Retrieve("FIRST")));
            Assert.Equal("PPO_NO:DataBlank", Error(Retrieve("LAST")));
        }

        [Fact]
        public void OrderByAscNoReversesTheOrder()
        {
            // With ZZOrderByAsc set to NO the order flips: FIRST gives 20, and NEXT from 5 gives
            // 4.
            new StreamContext("ixlelin").Execute("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
            Assert.Equal("PO0000000020", Retrieve("FIRST").PPO_NO);
            Assert.Equal("PO0000000001", Retrieve("LAST").PPO_NO);
            Assert.Equal("PO0000000004", Retrieve("NEXT", "PO0000000005").PPO_NO);
            Assert.Equal("PO0000000006", Retrieve("PREV", "PO0000000005").PPO_NO);
        }

        /// <summary>
        /// The search text and the column choice travel in args.Data, as LOOKUP_DATA and
        /// LOOKUP_COLUMN_NAME.
        /// </summary>
        static UID02809AE Lookup(string columns, string text)
        {
            var a = new XEventArgs();
            a.Data["LOOKUP_DATA"] = text;
            a.Data["LOOKUP_COLUMN_NAME"] = columns;
            return Retrieve("LOOKUP", "", "admin", a);
        }

        [Fact]
        public void LookupMatchesOneColumnOrAnyOfAList()
        {
            // A list starting with ';' and naming table-qualified columns matches on any of them:
            // "C02" is found through COMP_CODE, and "Order 13" through the remarks.
            const string any = ";PPOHDTM.PPO_NO;PPOHDTM.ODTP_STATUS;PPOHDTM.ODTP_CODE;PPOHDTM.COMP_CODE;PPOHDTM.PPO_ODTP_RMKS";
            Assert.Equal("PO0000000012", Lookup("PPO_NO", "12").PPO_NO);
            Assert.Equal("PO0000000004", Lookup(any, "C02").PPO_NO);
            Assert.Equal("PO0000000013", Lookup(any, "Order 13").PPO_NO);
            // A search with no match leaves PPO_NO empty and adds no exception.
            var none = Lookup("PPOHDTM.COMP_CODE", "Order 13");
            Assert.Equal("", none.PPO_NO);
            Assert.Empty(none.Exceptions);
        }

        [Fact]
        public void AddNewNumbersTheOrderAsDraftWithTheUsersSecurity()
        {
            // Numbering runs per ODTP_CODE: after the 20 seeded PO orders the next is 21, padded
            // to ten digits as PO0000000021, while the first PX order is PX0000000001.
            var e = Write((m, x) => m.AddNew(x), new UID02809AE { ODTP_CODE = "PO", COMP_CODE = "C01", PPO_ODTP_RMKS = "new" }, "limited");
            Assert.Equal("", Error(e));
            Assert.Equal("PO0000000021", e.PPO_NO);
            Assert.Equal("Draft", e.ODTP_STATUS);
            Assert.Equal("Verified", e.DATA_STATUS_CODE);
            Assert.Equal("limited", e.UZADD_USER);
            Assert.NotEqual("", e.UZADD_DATE);
            // The new row takes its security code and right from the adding user, here limited.
            Assert.Equal("S1", Scalar("SELECT ZSECURITY_CODE1 FROM PPOHDTM WHERE PPO_NO = ?", e.PPO_NO));
            Assert.Equal(20L, Scalar("SELECT ZSECURITY_RIGHT FROM PPOHDTM WHERE PPO_NO = ?", e.PPO_NO));
            Assert.Equal("PO0000000022", Write((m, x) => m.AddNew(x), new UID02809AE { ODTP_CODE = "PO", COMP_CODE = "C02" }).PPO_NO);
            Assert.Equal("C02", Scalar("SELECT COMP_CODE FROM PPOHDTM WHERE PPO_NO = 'PO0000000022'"));
            Assert.Equal("PX0000000001", Write((m, x) => m.AddNew(x), new UID02809AE { ODTP_CODE = "PX", COMP_CODE = "C02" }).PPO_NO);
        }

        /// <summary>
        /// Each case is refused with the named field and reason, and because Write does not commit,
        /// the header count and the PO counter both stay at 20.
        /// </summary>
        [Theory]
        [InlineData("", "C01", "ODTP_CODE:DataMiss")]
        [InlineData("PO", "", "COMP_CODE:DataMiss")]
        [InlineData("ZZ", "C01", "ODTP_CODE:DataNotFd")]
        [InlineData("PO", "C99", "COMP_CODE:DataNotFd")]
        public void AddNewRefusesAMissingOrUnknownTypeOrCompany(string type, string company, string error)
        {
            var e = Write((m, x) => m.AddNew(x), new UID02809AE { ODTP_CODE = type, COMP_CODE = company });
            Assert.Equal(error, Error(e));
            Assert.Equal(20L, Scalar("SELECT COUNT(*) FROM PPOHDTM"));
            Assert.Equal(20L, Scalar("SELECT LAST_NO FROM ZZHDKEY WHERE ODTP_CODE = 'PO'"));
        }

        [Fact]
        public void UpdateStoresTheRemarksAndTheChange()
        {
            // Read first, so the Update carries the stored fields with only the remarks changed.
            var e = Retrieve("", "PO0000000003");
            e.PPO_ODTP_RMKS = "changed";
            e = Write((m, x) => m.Update(x), e);
            Assert.Equal("", Error(e));
            Assert.Equal("admin", e.UZCHG_USER);
            Assert.NotEqual("", e.UZCHG_DATE);
            Assert.Equal("changed", Retrieve("", "PO0000000003").PPO_ODTP_RMKS);
            // With no PPO_NO the result is DataMiss, and with an unknown PPO_NO it is DataNotFd.
            Assert.Equal("PPO_NO:DataMiss", Error(Write((m, x) => m.Update(x), new UID02809AE { ODTP_CODE = "PO", COMP_CODE = "C01" })));
            Assert.Equal("PPO_NO:DataNotFd", Error(Write((m, x) => m.Update(x), new UID02809AE { PPO_NO = "PO9", ODTP_CODE = "PO", COMP_CODE = "C01" })));
        }

        [Fact]
        public void DeleteRemovesTheHeaderAndItsLines()
        {
            // Deleting a header also removes its rows in PPODTLM; one line row still remains in
            // PPODTLM after the delete.
            Assert.Equal("", Error(Write((m, x) => m.Delete(x), new UID02809AE { PPO_NO = "PO0000000001" })));
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM PPOHDTM WHERE PPO_NO = 'PO0000000001'"));
            Assert.Equal(0L, Scalar("SELECT COUNT(*) FROM PPODTLM WHERE PPO_NO = 'PO0000000001'"));
            Assert.Equal(1L, Scalar("SELECT COUNT(*) FROM PPODTLM"));
            Assert.Equal("PPO_NO:DataMiss", Error(Write((m, x) => m.Delete(x), new UID02809AE())));
        }

        [Fact]
        public void DefaultFillsOnlyTheEmptyFields()
        {
            // Only empty fields are filled: ODTP_CODE becomes PO, the given COMP_CODE stays, and
            // no order number is drawn.
            var e = Write((m, x) => m.Default(x), new UID02809AE { COMP_CODE = "C02" });
            Assert.Equal("PO", e.ODTP_CODE);
            Assert.Equal("C02", e.COMP_CODE);
            Assert.Equal("", e.PPO_NO);
        }

        [Fact]
        public void SearchFiltersAndGivesRowKeysThatDecodeToTheOrder()
        {
            // The filters come as pairs T1/V1 and T2/V2 of a column and a value, and Top caps the
            // rows. Company C02 together with remarks matching "Order 1" leaves orders 12 and 16.
            var a = new XEventArgs { Top = 10 };
            a.Data["T1"] = "COMP_CODE";
            a.Data["V1"] = "C02";
            a.Data["T2"] = "PPOHDTM.PPO_ODTP_RMKS";
            a.Data["V2"] = "Order 1";
            var wxf = Write((m, x) => m.Search(a, x), new UID02809AE()).Wxf;
            Assert.Equal(new[] { "PO0000000012", "PO0000000016" }, wxf.Rows.Select(r => r.Values["lbl_PPO_NO"]));
            // PK_DATA consists of Base64 parts separated by '|', each decoding to COLUMN=value, so
            // PPO_NO reads back as the order.
            var s = new Spliter(wxf.Rows[1].PK_DATA) { Separator = '|', Separatorb = '=', DecodeBase64 = true };
            s.Split();
            Assert.Equal("PO0000000016", s["PPO_NO"]);
            // With no filter and Top 20, all 20 seeded orders come back.
            Assert.Equal(20, Write((m, x) => m.Search(new XEventArgs { Top = 20 }, x), new UID02809AE()).Wxf.Rows.Count);
        }

        [Fact]
        public void UsersWithoutTheRightAreRefusedAndNothingChanges()
        {
            // The refusal is named for the screen, UID02809A, not for a field, and it blocks both
            // browsing and search.
            Assert.Equal("UID02809A:NotAccessRight", Error(Retrieve("FIRST", "", "nobody")));
            Assert.Equal("UID02809A:NotAccessRight", Error(Write((m, x) => m.Search(new XEventArgs(), x), new UID02809AE(), "nobody")));
            var e = new UID02809AE { PPO_NO = "PO0000000002", ODTP_CODE = "PO", COMP_CODE = "C01", PPO_ODTP_RMKS = "x" };
            // viewer may read but not add, update or delete, and each action reports its own
            // right.
            Assert.Equal("UID02809A:NotAddnewRight", Error(Write((m, x) => m.AddNew(x), e, "viewer")));
            Assert.Equal("UID02809A:NotUpdateRight", Error(Write((m, x) => m.Update(x), new UID02809AE { PPO_NO = "PO0000000002", PPO_ODTP_RMKS = "x" }, "viewer")));
            Assert.Equal("UID02809A:NotDeleteRight", Error(Write((m, x) => m.Delete(x), new UID02809AE { PPO_NO = "PO0000000002" }, "viewer")));
            // Nothing was committed, so the count and the remarks of order 2 are unchanged.
            Assert.Equal(20L, Scalar("SELECT COUNT(*) FROM PPOHDTM"));
            Assert.Equal("Order 2", Scalar("SELECT PPO_ODTP_RMKS FROM PPOHDTM WHERE PPO_NO = 'PO0000000002'"));
        }

        [Fact]
        public void ADataPermissionRowLimitsWhichOrdersTheUserReaches()
        {
            // Even-numbered orders lie outside limited's data permission, so NEXT from 1 skips to
            // 3, and LAST stops at 19 rather than 20.
            Assert.Equal("PO0000000003", Retrieve("NEXT", "PO0000000001", "limited").PPO_NO);
            Assert.Equal("PO0000000019", Retrieve("LAST", "", "limited").PPO_NO);
            // Read directly, an out-of-reach order comes back marked Unproven.
            Assert.Equal("Unproven", Retrieve("", "PO0000000002", "limited").DATA_STATUS_CODE);
            var other = new UID02809AE { PPO_NO = "PO0000000002", ODTP_CODE = "PO", COMP_CODE = "C01", PPO_ODTP_RMKS = "x" };
            // To Update and Delete an order out of reach looks like a missing order.
            Assert.Equal("PPO_NO:DataNotFd", Error(Write((m, x) => m.Update(x), other, "limited")));
            Assert.Equal("PPO_NO:DataNotFd", Error(Write((m, x) => m.Delete(x), new UID02809AE { PPO_NO = "PO0000000002" }, "limited")));
            Assert.Equal("Order 2", Scalar("SELECT PPO_ODTP_RMKS FROM PPOHDTM WHERE PPO_NO = 'PO0000000002'"));
            var rows = Write((m, x) => m.Search(new XEventArgs { Top = 10 }, x), new UID02809AE(), "limited").Wxf.Rows;
            // The expected keys are the odd orders: i = 0 gives PO0000000001, and i = 9 gives
            // PO0000000019.
            Assert.Equal(Enumerable.Range(0, 10).Select(i => "PO" + (2 * i + 1).ToString("D10")), rows.Select(r => (string)r.Values["lbl_PPO_NO"]));
            // An order within reach can still be deleted.
            Assert.Equal("", Error(Write((m, x) => m.Delete(x), new UID02809AE { PPO_NO = "PO0000000003" }, "limited")));
        }
    }
}
