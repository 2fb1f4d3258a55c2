/*
 * Holds the business logic for PPOHDTM records. It checks and fills in entity fields, runs a grid
 * search, loads one record for navigation, and adds, updates and deletes records; a delete also
 * removes the PPODTLM rows that share the PPO_NO. Initialize must run first, because it copies the
 * transaction, live block and logon id into the helper objects that every other method calls.
 * Problems are never thrown: each method appends LogisticException entries to the entity and
 * returns it. AddNew and Update run Verify first and stop as soon as any exception is present.
 */
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Public methods take a UID02809AE, change it in place and return the same object. Callers
    /// check its Exceptions list and DATA_STATUS_CODE to see whether the call succeeded.
    /// </summary>
    public class UID02809AM : BLogic
    {
        /// <summary>
        /// Used as the tag on every ZZTrace.Debug call in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02809AM";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// Scratch criteria, result list and condition. Verify, Update, Delete and Retrieves each
        /// overwrite them, so a value left by one call means nothing to the next.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        private Condition objCondition;

        /// <summary>
        /// Helpers are built here, but Initialize gives them their transaction, live block and
        /// logon id. Calls made before Initialize reach helpers that lack these.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// TABLE_NAME on this shared helper is changed by almost every method. It must be set to
        /// the right table just before each AccessCondition, UpdateCondition or DataAccessRight
        /// call that depends on it.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        private ZZSetting _Setting = new ZZSetting();

        private XConvert _Convert = new XConvert();

        /// <summary>
        /// Sets only the screen code for defaults. Everything that needs the transaction waits for
        /// Initialize.
        /// </summary>
        public UID02809AM()
        {
            objDefault.UID_CODE = "UID02809A";
        }

        /// <summary>
        /// Copies the context from BLogic into each helper, then loads data access rights for
        /// PPOHDTM once. AddNew reloads those rights later because Verify changes TABLE_NAME in
        /// between.
        /// </summary>
        public void Initialize()
        {
            objDefault.ZZLiveBlock = this.ZZLiveBlock;
            objDefault.Trans = this.Trans;
            objDefault.ZZLOGON_ID = this.ZZLOGON_ID;

            _Convert.ZZLiveBlock = this.ZZLiveBlock;
            _Convert.Trans = this.Trans;

            _DataPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DataPermission.Trans = this.Trans;
            _DataPermission.TABLE_NAME = "PPOHDTM";
            _DataPermission.ZZLOGON_ID = this.ZZLOGON_ID;
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = this.ZZLiveBlock;
            _DocsPermission.Trans = this.Trans;

            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }

        /// <summary>
        /// Collects every problem it finds instead of stopping at the first one. With both codes
        /// missing, two DataMiss entries are added and neither lookup runs. PPO_NO must not be
        /// null, since Trim is called on it before any check.
        /// </summary>
        public UID02809AE Verify(UID02809AE _Entity)
        {
            _Entity.PPO_NO = _Entity.PPO_NO.Trim();

            // Missing-code checks come first, so a blank code reports DataMiss and skips the
            // database lookup below.
            if (Util.IsNullOrEmpty(_Entity.ODTP_CODE)) _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataMiss", ""));
            if (Util.IsNullOrEmpty(_Entity.COMP_CODE)) _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataMiss", ""));

            // Looks up one ZUODTPTM row by code, filtered by data permission for that table. No
            // row, or a row that is not Verified, gives DataNotFd carrying the value that was
            // entered.
            if (!Util.IsNullOrEmpty(_Entity.ODTP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZUODTPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("ODTP_CODE", _Entity.ODTP_CODE);
                // TABLE_NAME is switched so the access condition applies to the lookup table. It
                // stays switched after Verify returns, which is why later callers set it again.
                _DataPermission.TABLE_NAME = "ZUODTPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                }
                else
                {
                    var o = (ZUODTPTMEntity)objEntityContainer[0];
                    if (o.Verified)
                    {
                        // On success the code is replaced with the stored value, so the entity
                        // carries the database form of the code.
                        _Entity.ODTP_CODE = o.ODTP_CODE; //.ODTP_CODE
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("ODTP_CODE", "DataNotFd", _Entity.ODTP_CODE));
                    }
                }
            }

            // Same lookup pattern as the type code, this time against ZNCOMPTM for the company
            // code.
            if (!Util.IsNullOrEmpty(_Entity.COMP_CODE))
            {
                objRetrieveEntity = new CriteriaRetrieve(typeof(ZNCOMPTMEntity));
                objRetrieveEntity.Top = 1;
                objCondition = objRetrieveEntity.NewCondition();
                objCondition.Equals("COMP_CODE", _Entity.COMP_CODE);
                _DataPermission.TABLE_NAME = "ZNCOMPTM";
                _DataPermission.AccessCondition(objCondition);
                objEntityContainer = Trans.RetrieveEntitys(objRetrieveEntity);

                if (objEntityContainer.Count == 0)
                {
                    _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                }
                else
                {
                    var o = (ZNCOMPTMEntity)objEntityContainer[0];
                    if (o.Verified)
                    {
                        _Entity.COMP_CODE = o.COMP_CODE; //.COMP_CODE
                    }
                    else
                    {
                        _Entity.Exceptions.Add(new LogisticException("COMP_CODE", "DataNotFd", _Entity.COMP_CODE));
                    }
                }
            }

            return _Entity;
        }

        /// <summary>
        /// Verifies each entity in order and returns a new list holding the same objects, now
        /// changed. An empty input gives an empty list.
        /// </summary>
        public List<UID02809AE> Verify(List<UID02809AE> _Entitys)
        {
            var o = new List<UID02809AE>();
            foreach (UID02809AE r in _Entitys)
            {
                o.Add(Verify(r));
            }
            return o;
        }

        /// <summary>
        /// Passes each editable field and its current value to objDefault.getDefault and stores
        /// whatever comes back. The lookup is keyed by the UID_CODE set in the constructor.
        /// </summary>
        public UID02809AE Default(UID02809AE _Entity)
        {
            _Entity.PPO_NO = objDefault.getDefault("PPO_NO", _Entity.PPO_NO);

            _Entity.ODTP_STATUS = objDefault.getDefault("ODTP_STATUS", _Entity.ODTP_STATUS);
            _Entity.ODTP_CODE = objDefault.getDefault("ODTP_CODE", _Entity.ODTP_CODE);

            _Entity.COMP_CODE = objDefault.getDefault("COMP_CODE", _Entity.COMP_CODE);

            _Entity.PPO_ODTP_RMKS = objDefault.getDefault("PPO_ODTP_RMKS", _Entity.PPO_ODTP_RMKS);

            return _Entity;
        }

        /// <summary>
        /// Applies Default to each entity in turn. The returned list is new, but its elements are
        /// the input objects.
        /// </summary>
        public List<UID02809AE> Default(List<UID02809AE> _Entitys)
        {
            var o = new List<UID02809AE>();
            foreach (UID02809AE r in _Entitys)
            {
                o.Add(Default(r));
            }
            return o;
        }

        /// <summary>
        /// Requires ACCESS right on the screen. It then builds the SQL for query QID02809A, adds up
        /// to three type/value filter pairs from the event data, and streams every result row into
        /// a Wxf grid set on _Entity.
        /// </summary>
        public UID02809AE Search(XEventArgs objEventArgs, UID02809AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02809A", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02809A", "NotAccessRight", ""));
                return _Entity;
            }

            var Args = new ZZSQLStatement();
            Args.Trans = this.Trans;
            Args.UID_CODE = "UID02809A";
            Args.ZZLiveBlock = this.ZZLiveBlock;
            // The row limit is one more than the requested page size; for example, Top 50 allows
            // up to 51 rows. The same value is passed to QueryRows below.
            Args.Restrict = objEventArgs.Top + 1;
            Args.Process("QID02809A");

            ZZQLite QLite = Args.oZZQLite;
            // Each filter uses the T and V entries with the same number (T1/V1, T2/V2, T3/V3). All
            // three pairs are read from Data, so the event data must supply them.
            QLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            QLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            QLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            // Make must run after all where clauses are added, because SQLStatement is read from
            // its result on the next lines.
            QLite.Make();

            QueryRows QRows = new QueryRows(Trans);
            QRows.CommandText = QLite.SQLStatement;
            QRows.Top = Args.Restrict;
            QRows.Open();

            var Wxf = new Dot.StreamObject.Wxf();
            Wxf.XDeclareStart();
            // The grid columns are declared in AttributeMappings order. Row values are later read
            // by position in that same order, so the mappings must match the query's column order.
            foreach (var Attribute in QLite.AttributeMappings)
            {
                Wxf.XDeclare(Attribute);
            }
            Wxf.XDeclareFinal();

            var _COLUMN = new ZZCOLUMN();
            _COLUMN.Trans = this.Trans;

            // Builds one grid row per result row. PK_DATA joins one Base64 segment per primary-key
            // column, each encoding "COLUMN=value", with "|" between segments. A row with two key
            // columns gives "seg1|seg2", and a row with none gives an empty string.
            while (!(QRows.EOF))
            {
                var PK_DATA = "";
                Wxf.AddNew();
                int j = 0;
                foreach (var Attribute in QLite.AttributeMappings)
                {
                    object xdata = QRows[j];
                    Wxf[Attribute.Name] = xdata;

                    // Loads column metadata for this attribute so PK_COLUMN_BIT shows whether the
                    // column belongs to the primary key.
                    _COLUMN.getDefault(Attribute.TableName, Attribute.ColumnName);
                    if (_COLUMN.PK_COLUMN_BIT)
                    {
                        if (PK_DATA != "")
                            PK_DATA += "|";
                        PK_DATA += Ixlelin.Framework.Util.ZZGeneral.Base64Encoder(Attribute.ColumnName + "=" + xdata);
                    }
                    ++j;
                }
                Wxf.PK_DATA = PK_DATA;
                Wxf.Update();
                QRows.MoveNext();
            }
            // The reader is closed after the last row and before the grid is handed back on the
            // entity.
            QRows.Close();
            _Entity.Wxf = Wxf;
            return _Entity;
        }

        /// <summary>
        /// Loads at most objEventArgs.Top PPOHDTM records. Ordering and conditions depend on
        /// UDEF_CODE, and only the first record found is copied onto _Entity. When nothing is
        /// found, the navigation mode picks the result: EOF for NEXT, BOF for PREV, Blank for
        /// FIRST/LAST, a silent return for LOOKUP and ACTIVETAB, Verified for CANCEL.
        /// </summary>
        public UID02809AE Retrieves(XEventArgs objEventArgs, UID02809AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02809A", this.ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02809A", "NotAccessRight", ""));
                return _Entity;
            }

            var o = new List<UID02809AE>();

            var R = new CriteriaRetrieve(typeof(PPOHDTMEntity));
            R.Top = objEventArgs.Top;
            objCondition = R.NewCondition();

            // Sets the direction of every ORDER BY and comparison below; true means PPO_NO
            // ascending.
            bool ZZOrderByAsc = this._Setting.getBoolean("ZZOrderByAsc", "YES");

            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
                // LAST reverses the usual order, so the first row returned is the last one in the
                // normal sequence.
                case "LAST":
                    R.OrderBy("PPO_NO", !ZZOrderByAsc);
                    break;
                case "NEXT":
                    // NEXT starts from P_DATA when it is set and from the current PPO_NO
                    // otherwise. It asks for keys past that value in the current direction, so the
                    // first row is the next neighbour.
                    if (_Entity.P_DATA == "")
                    {
                        if (ZZOrderByAsc)
                            objCondition.GreaterThan("PPO_NO", _Entity.PPO_NO);
                        else
                            objCondition.LessThan("PPO_NO", _Entity.PPO_NO);
                    }
                    else
                    {
                        if (ZZOrderByAsc)
                            objCondition.GreaterThan("PPO_NO", _Entity.P_DATA);
                        else
                            objCondition.LessThan("PPO_NO", _Entity.P_DATA);
                    }
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
                // PREV both flips the comparison and reverses the order, so the first row returned
                // is the nearest earlier key rather than the very first one.
                case "PREV":
                    if (ZZOrderByAsc)
                        objCondition.LessThan("PPO_NO", _Entity.PPO_NO);
                    else
                        objCondition.GreaterThan("PPO_NO", _Entity.PPO_NO);
                    R.OrderBy("PPO_NO", !ZZOrderByAsc);
                    break;
                case "CANCEL":
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);

                    var ZZConditionList = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    var ZZValueList = objEventArgs.Data["LOOKUP_DATA"];

                    // Appending ";" means the split always yields at least one element. For
                    // example, "A;B" becomes "A;B;" and splits into "A", "B" and an empty string.
                    // Each element is passed to Expression along with the whole LOOKUP_DATA value.
                    ZZConditionList = ZZConditionList + ";";
                    var ZZConditions = ZZConditionList.Split(';');

                    var i = 0;
                    while (i < ZZConditions.Length)
                    {
                        var ZZCondition = ZZConditions[i];
                        // With more than one Data entry, each expression goes into a new
                        // sub-condition of objCondition. Otherwise it is added straight to
                        // objCondition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            var objCondition2 = objCondition.NewCondition();
                            objCondition2.Expression(ZZCondition, ZZValueList);
                        }
                        else
                        {
                            objCondition.Expression(ZZCondition, ZZValueList);
                        }
                        ++i;
                    }
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
                // ACTIVETAB and the default case behave the same: an exact PPO_NO match when one
                // is given, otherwise all records in the current order.
                case "ACTIVETAB":
                    if (_Entity.PPO_NO != "")
                    {
                        objCondition.Equals("PPO_NO", _Entity.PPO_NO);
                    }
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
                default:
                    if (_Entity.PPO_NO != "")
                    {
                        objCondition.Equals("PPO_NO", _Entity.PPO_NO);
                    }
                    R.OrderBy("PPO_NO", ZZOrderByAsc);
                    break;
            }

            // Data permission is applied last, after every navigation condition, so it restricts
            // whichever mode was chosen. TABLE_NAME here is whatever value it last held;
            // Initialize sets it to PPOHDTM.
            _DataPermission.AccessCondition(objCondition);

            var xEntitys = Trans.RetrieveEntitys<PPOHDTMEntity>(R);
            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + xEntitys.Count);

            // Empty-result checks run in this order. A mode not listed here, other than CANCEL,
            // falls through to return the entity without setting DATA_STATUS_CODE.
            if (xEntitys.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataEOF", "DataEOF"));
                return _Entity;
            }
            if (xEntitys.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataBOF", "DataBOF"));
                return _Entity;
            }
            if (xEntitys.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataBlank", "DataBlank"));
                return _Entity;
            }
            if (xEntitys.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
                return _Entity;
            }
            if (xEntitys.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                return _Entity;
            }

            if (xEntitys.Count == 0)
            {
                // CANCEL with no rows still marks the entity Verified and leaves its fields as
                // they were.
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // Only the first row is used, which is why the ORDER BY direction above decides
                // which neighbour is loaded.
                var xEntity = xEntitys[0];

                //Key 제외한 나머지 정보들...
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.PPO_NO = xEntity.PPO_NO;
                _Entity.ODTP_STATUS = xEntity.ODTP_STATUS;
                _Entity.ODTP_CODE = xEntity.ODTP_CODE;
                _Entity.COMP_CODE = xEntity.COMP_CODE;
                _Entity.PPO_ODTP_RMKS = xEntity.PPO_ODTP_RMKS;

                // Audit dates are turned into strings for the U-prefixed display fields. Security
                // codes are copied without change.
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(xEntity.ZADD_DATE);
                _Entity.UZADD_USER = xEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(xEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = xEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = xEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = xEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = xEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = xEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = xEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = xEntity.ZSECURITY_CODE6;
                _Entity.DATA_STATUS_CODE = "Verified";
            }
            return _Entity;
        }

        /// <summary>
        /// Requires ADDNEW right and a clean Verify. It then has ZZHDKeyLib produce a new PPO_NO,
        /// refuses to save if a record with that key already exists, and saves the record with
        /// audit stamps, security codes from data permission, and status forced to Draft.
        /// </summary>
        public UID02809AE AddNew(UID02809AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02809A", this.ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02809A", "NotAddnewRight", ""));
                return _Entity;
            }

            // ATVT_CODE is set before Verify, so Verify runs with the activity marked as ADDNEW.
            _Entity.ATVT_CODE = "ADDNEW";

            _Entity = Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            var oPPOHDTMEntity = new PPOHDTMEntity(); //Entity/Table명...
            // The new key comes from the company code, the type code and the fixed class "PPO".
            // The codes are taken after Verify has replaced them with their stored values.
            var xZZHDKeyLib = new ZZHDKeyLib();

            xZZHDKeyLib.Trans = this.Trans;
            xZZHDKeyLib.COMP_CODE = _Entity.COMP_CODE;
            xZZHDKeyLib.ODTP_CODE = _Entity.ODTP_CODE;
            xZZHDKeyLib.ODTP_CLASS_CODE = "PPO";
            xZZHDKeyLib.Process();

            _Entity.PPO_NO = xZZHDKeyLib.ORD_NO;
            oPPOHDTMEntity.PPO_NO = _Entity.PPO_NO; //Key 정보

            // Fills oPPOHDTMEntity from the database by key. Verified then shows whether a row
            // with the generated PPO_NO already exists.
            this.Trans.RetrieveEntity(oPPOHDTMEntity);

            if (oPPOHDTMEntity.Verified)
            {
                //Data already exist. Check data!
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataExist", _Entity.PPO_NO));
                return _Entity;
            }

            //Entity에 Argument를 넘깁니다.
            oPPOHDTMEntity.ZADD_DATE = DateTime.Now;
            oPPOHDTMEntity.ZADD_USER = this.ZZLOGON_ID;
            // Verify left TABLE_NAME pointing at a lookup table. Setting it back to PPOHDTM and
            // reloading rights makes ACCESS_AUTH describe this table's security codes.
            _DataPermission.TABLE_NAME = "PPOHDTM";
            _DataPermission.DataAccessRight();
            oPPOHDTMEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            oPPOHDTMEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            oPPOHDTMEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            oPPOHDTMEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            oPPOHDTMEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            oPPOHDTMEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            oPPOHDTMEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(oPPOHDTMEntity.ZADD_DATE);
            _Entity.UZADD_USER = oPPOHDTMEntity.ZADD_USER;
            // The change date and user are never assigned in AddNew, so these display fields show
            // whatever the new entity holds for them.
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(oPPOHDTMEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = oPPOHDTMEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = oPPOHDTMEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = oPPOHDTMEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = oPPOHDTMEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = oPPOHDTMEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = oPPOHDTMEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = oPPOHDTMEntity.ZSECURITY_CODE6;

            oPPOHDTMEntity.PPO_NO = _Entity.PPO_NO;
            oPPOHDTMEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
            oPPOHDTMEntity.ODTP_CODE = _Entity.ODTP_CODE;
            oPPOHDTMEntity.COMP_CODE = _Entity.COMP_CODE;
            oPPOHDTMEntity.PPO_ODTP_RMKS = _Entity.PPO_ODTP_RMKS;

            // Replaces the ODTP_STATUS copied just above. Every new record is saved as Draft,
            // whatever status the caller sent.
            _Entity.ODTP_STATUS = "Draft";
            oPPOHDTMEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
            Trans.SaveChanges(oPPOHDTMEntity);

            _Entity.DATA_STATUS_CODE = "Verified";
            return _Entity;
        }

        /// <summary>
        /// Requires UPDATE right. It reports a blank PPO_NO but still runs Verify so that all
        /// errors come back together, and then stops if any exception exists. It saves the editable
        /// fields onto the record found under the update permission condition.
        /// </summary>
        public UID02809AE Update(UID02809AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02809A", this.ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02809A", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            if (_Entity.PPO_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataMiss", ""));
            }

            _Entity = Verify(_Entity);

            if (_Entity.Exceptions.Count > 0)
            {
                return _Entity;
            }

            // No Top is set, and the record is loaded with the UpdateCondition for PPOHDTM. A
            // record outside the user's update rights is not returned and ends as DataNotFd.
            objRetrieveEntity = new CriteriaRetrieve(typeof(PPOHDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PPO_NO", _Entity.PPO_NO);
            _DataPermission.TABLE_NAME = "PPOHDTM";
            _DataPermission.UpdateCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            if (objEntity != null)
            {
                var oPPOHDTMEntity = (PPOHDTMEntity)objEntity;
                if (oPPOHDTMEntity.Verified)
                {
                    //Entity에 Argument를 넘깁니다.
                    oPPOHDTMEntity.ZCHG_DATE = DateTime.Now;
                    oPPOHDTMEntity.ZCHG_USER = this.ZZLOGON_ID;
                    oPPOHDTMEntity.PPO_NO = _Entity.PPO_NO;
                    oPPOHDTMEntity.ODTP_STATUS = _Entity.ODTP_STATUS;
                    oPPOHDTMEntity.ODTP_CODE = _Entity.ODTP_CODE;
                    oPPOHDTMEntity.COMP_CODE = _Entity.COMP_CODE;
                    oPPOHDTMEntity.PPO_ODTP_RMKS = _Entity.PPO_ODTP_RMKS;

                    Trans.SaveChanges(oPPOHDTMEntity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(oPPOHDTMEntity.ZADD_DATE);
                    _Entity.UZADD_USER = oPPOHDTMEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(oPPOHDTMEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = oPPOHDTMEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = oPPOHDTMEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = oPPOHDTMEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = oPPOHDTMEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = oPPOHDTMEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = oPPOHDTMEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = oPPOHDTMEntity.ZSECURITY_CODE6;

                    _Entity.DATA_STATUS_CODE = "Verified";
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataNotFd", ""));
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataNotFd", ""));
            }

            return _Entity;
        }

        /// <summary>
        /// Requires DELETE right and a non-blank PPO_NO. It deletes the PPOHDTM record found under
        /// the delete permission condition, then every PPODTLM row with the same PPO_NO. A missing
        /// or unverified record gives DataNotFd, and nothing is deleted.
        /// </summary>
        public UID02809AE Delete(UID02809AE _Entity)
        {
            if (!_DocsPermission.AccessRight("UID02809A", this.ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02809A", "NotDeleteRight", ""));
                return _Entity;
            }
            _Entity.ATVT_CODE = "DELETE";

            if (_Entity.PPO_NO == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(PPOHDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PPO_NO", _Entity.PPO_NO);
            _DataPermission.DeleteCondition(objCondition);

            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);

            if (objEntity != null)
            {
                if (objEntity.Verified)
                {
                    Trans.DeleteEntity(objEntity);

                    // objCondition is reused for the PPODTLM criteria. Only the PPO_NO match is
                    // placed on it before all matching rows are retrieved and deleted one by one.
                    var oCriteria = new CriteriaRetrieve(typeof(PPODTLMEntity));
                    objCondition = oCriteria.NewCondition();
                    objCondition.Equals("PPO_NO", _Entity.PPO_NO);
                    var containers = Trans.RetrieveEntitys(oCriteria);
                    for (var j = 0; j < containers.Count; j++)
                    {
                        Trans.DeleteEntity(containers[j]);
                    }
                }
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PPO_NO", "DataNotFd", ""));
            }
            return _Entity;
        }

        /// <summary>
        /// Hook for custom actions. It does nothing and returns the entity unchanged.
        /// </summary>
        public UID02809AE UserDefine(XEventArgs cMethod, UID02809AE _Entity)
        {
            return _Entity;
        }
    }
}
