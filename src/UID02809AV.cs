/*
 * Builds and renders one web screen for a record held in a UID02809AE entity: a form of fixed and
 * configured fields, a filterable record grid, a lookup box and toolbars. OnInit must run first,
 * because it reads the request status, opens the shared StreamContext, loads captions and builds
 * every control before they are added to one Window. setValue and getValue copy values between the
 * form controls and the entity. Render builds the toolbar, turns the lookup option and text into a
 * grid filter, writes the view codes back to the status data and renders the Window.
 */
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using System;
using System.Collections.Generic;
namespace Ixlelin.UserPanel {
    public class UID02809AV {
        /// <summary>
        /// Tag passed to ZZTrace so that trace lines from this screen can be told apart.
        /// </summary>
        private const String ZFILE_NAME = "UID02809AV";
        /// <summary>
        /// Handed to the grid panel as its ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const String IXLELIN_EDITION = "MIN";
        protected XForm oXForm;
        /// <summary>
        /// Created in OnInit from DbName and then shared by every helper that has a Trans property,
        /// so none of them may be used before OnInit.
        /// </summary>
        protected StreamContext Trans;
        /// <summary>
        /// Replaced in OnInit by the panels that dbTab.Create builds, so anything written to the
        /// initial instance before OnInit is lost.
        /// </summary>
        protected WebPanels objWebPanels = new WebPanels();
        protected XEventArgs objXEventArgs = new XEventArgs();
        protected ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Request status values: OnInit reads the view codes, event values and logon language from
        /// it, and Render writes the view codes back under the same keys.
        /// </summary>
        protected XStatus _STATUS_DATA = new XStatus();
        protected WebLookup _WebLookup = new WebLookup();
        protected WebOption _WebOption = new WebOption();
        protected Window oWindow = new Window();
        protected WebBTNS objWebBTNS = new WebBTNS();
        protected WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        protected WebCaption objPPOHDTM_USECURITY_CODE1 = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_CODE2 = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_CODE3 = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_CODE4 = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_CODE5 = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_CODE6 = new WebCaption();
        protected WebCaption objPPOHDTM_UZADD_DATE = new WebCaption();
        protected WebCaption objPPOHDTM_UZADD_USER = new WebCaption();
        protected WebCaption objPPOHDTM_UZCHG_DATE = new WebCaption();
        protected WebCaption objPPOHDTM_UZCHG_USER = new WebCaption();
        protected WebCaption objPPOHDTM_USECURITY_RIGHT = new WebCaption();
        protected WebCaption objPPOHDTM_USTAGE_CODE = new WebCaption();
        protected WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        protected WebCaption objPPOHDTM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Collects each custom-field control that OnInit builds, in the order the configured
        /// definitions are returned.
        /// </summary>
        protected List<AComponent> _ZZCDFElect = new List<AComponent>();
        /// <summary>
        /// Handed to the Window in Render, so any exceptions added here before that call are passed
        /// on to it.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private String _ATVT_CODE = "";
        /// <summary>
        /// OnInit assigns the same code again before any other use.
        /// </summary>
        private String UID_CODE = "UID02809A";
        private String _DbName = "";
        /// <summary>
        /// Render reads the entity's DATA_STATUS_CODE, not this field, when it builds the buttons.
        /// </summary>
        private String _DATA_STATUS_CODE = "NONE";
        private String _LOGON_LANG = "";
        private String _ZZLiveBlock = "";
        private String _ZZEventOpts = "";
        private String _ZZVIEW_STATUS_CODE = "";
        private String _ZZVIEW_STAGEU_CODE = "";
        private String _ZZEventStatus = "";
        private String _ZZEventStage = "";
        private String _ZZEventArgs = "";
        private String _ZZLOGON_ID = "";
        /// <summary>
        /// OnInit gives this converter the live block and Trans before the form values are
        /// converted.
        /// </summary>
        protected XConvert _Convert = new XConvert();
        protected ZZCaptions _Captions = new ZZCaptions();
        UID02809AE _UID02809AEntity = new UID02809AE();
        WebTextBox objPPOHDTM_PPO_NO = new WebTextBox();
        WebTextBox objPPOHDTM_ODTP_STATUS = new WebTextBox();
        WebTextBox objPPOHDTM_ODTP_CODE = new WebTextBox();
        WebBrowser objPPOHDTM_ODTP_CODEBrw = new WebBrowser();
        WebTextBox objPPOHDTM_COMP_CODE = new WebTextBox();
        WebBrowser objPPOHDTM_COMP_CODEBrw = new WebBrowser();
        WebMemoBox objPPOHDTM_PPO_ODTP_RMKS = new WebMemoBox();
        /// <summary>
        /// Copies the text of the editable controls into the entity; it reads the status data, so
        /// it relies on OnInit having run.
        /// </summary>
        public void setValue() {
            _UID02809AEntity.PPO_NO = _Convert.ToString(objPPOHDTM_PPO_NO.Text);
            // The request value lnk_PPOHDTM_PPO_NO replaces the typed number only when IsPostBack
            // is empty and that request value is non-empty; for example, with IsPostBack empty and
            // the request carrying P001, PPO_NO becomes P001 whatever the text box holds.
            if (_STATUS_DATA["IsPostBack"] == "") {
                if (ZZGeneral.XRequest("lnk_PPOHDTM_PPO_NO") != "") {
                    _UID02809AEntity.PPO_NO = ZZGeneral.XRequest("lnk_PPOHDTM_PPO_NO");
                }
            }
            _UID02809AEntity.ODTP_STATUS = _Convert.ToString(objPPOHDTM_ODTP_STATUS.Text);
            _UID02809AEntity.ODTP_CODE = _Convert.ToString(objPPOHDTM_ODTP_CODE.Text);
            _UID02809AEntity.COMP_CODE = _Convert.ToString(objPPOHDTM_COMP_CODE.Text);
            _UID02809AEntity.PPO_ODTP_RMKS = _Convert.ToString(objPPOHDTM_PPO_ODTP_RMKS.Text);
        }
        /// <summary>
        /// The reverse of setValue: it fills the controls from the entity and also stores the
        /// number in the panel value XPPO_NO, which lands in the panels that OnInit set up.
        /// </summary>
        public void getValue() {
            objWebPanels["UID02809A", "XPPO_NO"] = _Convert.ToString(_UID02809AEntity.PPO_NO);
            objPPOHDTM_PPO_NO.Text = _Convert.ToString(_UID02809AEntity.PPO_NO);
            objPPOHDTM_ODTP_STATUS.Text = _Convert.ToString(_UID02809AEntity.ODTP_STATUS);
            objPPOHDTM_ODTP_CODE.Text = _Convert.ToString(_UID02809AEntity.ODTP_CODE);
            objPPOHDTM_COMP_CODE.Text = _Convert.ToString(_UID02809AEntity.COMP_CODE);
            objPPOHDTM_PPO_ODTP_RMKS.Text = _Convert.ToString(_UID02809AEntity.PPO_ODTP_RMKS);
            // The security and audit captions are filled even when OnInit did not attach them to
            // the form because the user lacked access.
            objPPOHDTM_USECURITY_CODE1.Text = _UID02809AEntity.USECURITY_CODE1;
            objPPOHDTM_USECURITY_CODE2.Text = _UID02809AEntity.USECURITY_CODE2;
            objPPOHDTM_USECURITY_CODE3.Text = _UID02809AEntity.USECURITY_CODE3;
            objPPOHDTM_USECURITY_CODE4.Text = _UID02809AEntity.USECURITY_CODE4;
            objPPOHDTM_USECURITY_CODE5.Text = _UID02809AEntity.USECURITY_CODE5;
            objPPOHDTM_USECURITY_CODE6.Text = _UID02809AEntity.USECURITY_CODE6;
            objPPOHDTM_USECURITY_RIGHT.Text = _UID02809AEntity.USECURITY_RIGHT.ToString();
            objPPOHDTM_UZADD_DATE.Text = _UID02809AEntity.UZADD_DATE;
            objPPOHDTM_UZADD_USER.Text = _UID02809AEntity.UZADD_USER;
            objPPOHDTM_UZCHG_DATE.Text = _UID02809AEntity.UZCHG_DATE;
            objPPOHDTM_UZCHG_USER.Text = _UID02809AEntity.UZCHG_USER;
        }
        /// <summary>
        /// The order of steps matters: status data first, then Trans built from DbName, then the
        /// logon values, captions loaded, and only then the controls, which take their captions
        /// from the loaded set.
        /// </summary>
        public void OnInit(System.Web.HttpContext objHttpContext) {
            UID_CODE = "UID02809A";
            DbName = ZZGeneral.DbName();
            // The status data must be initialised from the request before any key is read from it
            // below.
            _STATUS_DATA.OnInit(objHttpContext);
            _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
            _STATUS_DATA["ZZUSQL_CODE"] = "QID02809A";
            this.ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
            this.ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
            this.LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
            this.ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
            this.ZZEventStage = _STATUS_DATA["ZZEventStage"];
            this.ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
            this.ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
            this.ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Built from the DbName just set, and shared by the converter, permissions, panels,
            // window, lookup and grid.
            Trans = new StreamContext(DbName);
            ZZTrace.Debug(ZFILE_NAME, "...123456...---" + ZZLiveBlock);
            XLiveManagement sXLiveManagement = XLiveManagement.getInstance();
            // The DbName is set on the instance from getInstance before the live block is read for
            // the logon id.
            sXLiveManagement.DbName = DbName;
            ZZLOGON_ID = sXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
            // The language stored in the status data takes precedence, and the live block supplies
            // it only when that entry is empty.
            if (LOGON_LANG == "")
                LOGON_LANG = sXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            // A fresh caption set tied to this DbName; LoadCaption must run before the first
            // Caption call below.
            _Captions = new ZZCaptions();
            _Captions.DbName = DbName;
            _DocsPermission.Trans = Trans;
            dbTab objXTAB = new dbTab();
            objXTAB.UID_CODE = UID_CODE;
            objXTAB.Trans = Trans;
            objXTAB.Create();
            // From here on, objWebPanels is the instance that dbTab built, and the Window receives
            // that one.
            this.objWebPanels = objXTAB.Panels;
            oWindow.AddPanels(objWebPanels);
            oWindow.Trans = Trans;
            oWindow.ZZLiveBlock = ZZLiveBlock;
            oWindow.LOGON_LANG = LOGON_LANG;
            ZZSetting objZZSetting = new ZZSetting();
            objZZSetting.Trans = Trans;
            _Captions.LoadCaption();
            _WebOption.Name = "Txt_Quick_Field";
            _WebOption.STATUS_CODE = "VIEW";
            _WebOption.VIEW_STATUS_CODE = "VIEW";
            // The any-column lookup is on by default: the second argument YES is passed when the
            // setting ZZLOOKUP_ANY_COLUMN is read.
            Boolean IsUseLookupAnyColumn = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            // When it is on, the any-column entry is added before the field entries and the option
            // control's status and stage are both set to HIDDEN.
            if (IsUseLookupAnyColumn) {
                _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                _WebOption.STATUS_CODE = "HIDDEN";
                _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // Each option key is a table-qualified column; Render passes the chosen key through as
            // the column to filter on.
            _WebOption.Add("PPOHDTM.PPO_NO", _Captions.Caption(UID_CODE, "lbl_PPO_NO"));
            _WebOption.Add("PPOHDTM.ODTP_STATUS", _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS"));
            _WebOption.Add("PPOHDTM.ODTP_CODE", _Captions.Caption(UID_CODE, "lbl_ODTP_CODE"));
            _WebOption.Add("PPOHDTM.COMP_CODE", _Captions.Caption(UID_CODE, "lbl_COMP_CODE"));
            _WebOption.Add("PPOHDTM.PPO_ODTP_RMKS", _Captions.Caption(UID_CODE, "lbl_PPO_ODTP_RMKS"));
            // The lookup has the option list attached, and Render reads the text of both to build
            // the grid filter.
            _WebLookup.UGET_CODE = "QDD02809A";
            _WebLookup.Trans = Trans;
            _WebLookup.DbName = DbName;
            _WebLookup.XWebOption = _WebOption;
            oWindow.AddLookUp(_WebLookup);
            XOption objXOption = new XOption();
            objXOption.UID_CODE = UID_CODE;
            objXOption.Trans = Trans;
            XDepend objXDepend = new XDepend();
            objXDepend.UID_CODE = UID_CODE;
            objXDepend.Trans = Trans;
            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;
            oXForm = new XForm();
            oXForm.UID_CODE = UID_CODE;
            oXForm.DbName = DbName;
            // The order number is not compulsory and its STATUS_CODE is empty; Index 102000 is the
            // lowest of the fixed fields, and each field after it steps up by 1000, with the
            // remarks field at 108000.
            objPPOHDTM_PPO_NO.Name = "Txt_PPOHDTM_PPO_NO";
            objPPOHDTM_PPO_NO.OnBlurEvents = "";
            objPPOHDTM_PPO_NO.Length = 12;
            objPPOHDTM_PPO_NO.Height = 0;
            objPPOHDTM_PPO_NO.Decimal_Point = 0;
            objPPOHDTM_PPO_NO.STATUS_CODE = "";
            objPPOHDTM_PPO_NO.Compulsory = false;
            objPPOHDTM_PPO_NO.Caption = _Captions.Caption(UID_CODE, "lbl_PPO_NO");
            objPPOHDTM_PPO_NO.COLSPAN = 1;
            objPPOHDTM_PPO_NO.ROWSPAN = 1;
            objPPOHDTM_PPO_NO.Index = 102000;
            objPPOHDTM_PPO_NO.NEW_LINE = true;
            objPPOHDTM_PPO_NO.NEW_CELL = true;
            objPPOHDTM_PPO_NO.LINE_REVEAL = false;
            oXForm.AddObject(objPPOHDTM_PPO_NO);
            objPPOHDTM_ODTP_STATUS.Name = "Txt_PPOHDTM_ODTP_STATUS";
            objPPOHDTM_ODTP_STATUS.OnBlurEvents = "";
            objPPOHDTM_ODTP_STATUS.Length = 8;
            objPPOHDTM_ODTP_STATUS.Height = 0;
            objPPOHDTM_ODTP_STATUS.Decimal_Point = 0;
            objPPOHDTM_ODTP_STATUS.STATUS_CODE = "";
            objPPOHDTM_ODTP_STATUS.Compulsory = false;
            objPPOHDTM_ODTP_STATUS.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_STATUS");
            objPPOHDTM_ODTP_STATUS.COLSPAN = 1;
            objPPOHDTM_ODTP_STATUS.ROWSPAN = 1;
            objPPOHDTM_ODTP_STATUS.Index = 103000;
            // NEW_LINE false puts the status field on the same line as the order number, just as
            // COMP_CODE follows ODTP_CODE.
            objPPOHDTM_ODTP_STATUS.NEW_LINE = false;
            objPPOHDTM_ODTP_STATUS.NEW_CELL = true;
            objPPOHDTM_ODTP_STATUS.LINE_REVEAL = false;
            oXForm.AddObject(objPPOHDTM_ODTP_STATUS);
            objPPOHDTM_ODTP_CODE.Name = "Txt_PPOHDTM_ODTP_CODE";
            objPPOHDTM_ODTP_CODE.OnBlurEvents = "";
            objPPOHDTM_ODTP_CODE.Length = 8;
            objPPOHDTM_ODTP_CODE.Height = 0;
            objPPOHDTM_ODTP_CODE.Decimal_Point = 0;
            // The two code fields carry only ADDNEW and are compulsory, while the remarks field
            // below carries both ADDNEW and UPDATE.
            objPPOHDTM_ODTP_CODE.STATUS_CODE = "ADDNEW";
            objPPOHDTM_ODTP_CODE.Compulsory = true;
            objPPOHDTM_ODTP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_ODTP_CODE");
            objPPOHDTM_ODTP_CODE.COLSPAN = 1;
            objPPOHDTM_ODTP_CODE.ROWSPAN = 1;
            objPPOHDTM_ODTP_CODE.Index = 104000;
            objPPOHDTM_ODTP_CODE.NEW_LINE = true;
            objPPOHDTM_ODTP_CODE.NEW_CELL = true;
            objPPOHDTM_ODTP_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objPPOHDTM_ODTP_CODE);
            // The browser is attached after the control is added to the form, and the browser, the
            // control and the RefreshData script all use the same code BXD20158A.
            objPPOHDTM_ODTP_CODE.Browser = objPPOHDTM_ODTP_CODEBrw;
            objPPOHDTM_ODTP_CODEBrw.UGET_CODE = "BXD20158A";
            objPPOHDTM_ODTP_CODEBrw.Data_Viewer = "";
            objPPOHDTM_ODTP_CODEBrw.ACTIVE_FIELD = "ZUODTPTM.ODTP_CODE";
            // This overwrites the empty OnBlurEvents set above; the script names the lookup code,
            // XREF and this control's own name.
            objPPOHDTM_ODTP_CODE.OnBlurEvents = "RefreshData('BXD20158A','XREF','Txt_PPOHDTM_ODTP_CODE');";
            objPPOHDTM_ODTP_CODE.UGET_CODE = "BXD20158A";
            objPPOHDTM_COMP_CODE.Name = "Txt_PPOHDTM_COMP_CODE";
            objPPOHDTM_COMP_CODE.OnBlurEvents = "";
            objPPOHDTM_COMP_CODE.Length = 8;
            objPPOHDTM_COMP_CODE.Height = 0;
            objPPOHDTM_COMP_CODE.Decimal_Point = 0;
            objPPOHDTM_COMP_CODE.STATUS_CODE = "ADDNEW";
            objPPOHDTM_COMP_CODE.Compulsory = true;
            objPPOHDTM_COMP_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_COMP_CODE");
            objPPOHDTM_COMP_CODE.COLSPAN = 1;
            objPPOHDTM_COMP_CODE.ROWSPAN = 1;
            objPPOHDTM_COMP_CODE.Index = 105000;
            objPPOHDTM_COMP_CODE.NEW_LINE = false;
            objPPOHDTM_COMP_CODE.NEW_CELL = true;
            objPPOHDTM_COMP_CODE.LINE_REVEAL = false;
            oXForm.AddObject(objPPOHDTM_COMP_CODE);
            objPPOHDTM_COMP_CODE.Browser = objPPOHDTM_COMP_CODEBrw;
            objPPOHDTM_COMP_CODEBrw.UGET_CODE = "COMP_CODE";
            objPPOHDTM_COMP_CODEBrw.Data_Viewer = "";
            objPPOHDTM_COMP_CODEBrw.ACTIVE_FIELD = "ZNCOMPTM.COMP_CODE";
            // The same pattern as ODTP_CODE, keyed on COMP_CODE, with active field
            // ZNCOMPTM.COMP_CODE.
            objPPOHDTM_COMP_CODE.OnBlurEvents = "RefreshData('COMP_CODE','XREF','Txt_PPOHDTM_COMP_CODE');";
            objPPOHDTM_COMP_CODE.UGET_CODE = "COMP_CODE";
            objPPOHDTM_PPO_ODTP_RMKS.Name = "Txt_PPOHDTM_PPO_ODTP_RMKS";
            objPPOHDTM_PPO_ODTP_RMKS.OnBlurEvents = "";
            objPPOHDTM_PPO_ODTP_RMKS.Length = 60;
            objPPOHDTM_PPO_ODTP_RMKS.Height = 0;
            objPPOHDTM_PPO_ODTP_RMKS.Decimal_Point = 0;
            objPPOHDTM_PPO_ODTP_RMKS.STATUS_CODE = "ADDNEW,UPDATE";
            objPPOHDTM_PPO_ODTP_RMKS.Compulsory = false;
            objPPOHDTM_PPO_ODTP_RMKS.Caption = _Captions.Caption(UID_CODE, "lbl_PPO_ODTP_RMKS");
            // COLSPAN 4 with NEW_LINE true gives the remarks memo its own line, four cells wide.
            objPPOHDTM_PPO_ODTP_RMKS.COLSPAN = 4;
            objPPOHDTM_PPO_ODTP_RMKS.ROWSPAN = 1;
            objPPOHDTM_PPO_ODTP_RMKS.Index = 108000;
            objPPOHDTM_PPO_ODTP_RMKS.NEW_LINE = true;
            objPPOHDTM_PPO_ODTP_RMKS.NEW_CELL = true;
            objPPOHDTM_PPO_ODTP_RMKS.LINE_REVEAL = false;
            oXForm.AddObject(objPPOHDTM_PPO_ODTP_RMKS);
            // Process must run before ZZCDFS is iterated, since the loop reads the definitions it
            // yields.
            objZZCDF.Process();
            AComponent objCDFDetail;
            // Each custom field definition becomes one control: D gives a date box, L a check box,
            // N a float box, and any other type code, including an empty one, gives a text box.
            foreach (VContexts objVElect in objZZCDF.ZZCDFS) {
                if (objVElect.getValue("CDF_TP_CODE") == "D") {
                    objCDFDetail = new WebDateBox();
                } else if (objVElect.getValue("CDF_TP_CODE") == "L") {
                    objCDFDetail = new WebCheckBox();
                } else if (objVElect.getValue("CDF_TP_CODE") == "N") {
                    objCDFDetail = new WebFloatBox();
                } else {
                    objCDFDetail = new WebTextBox();
                }
                // The control name is Txt_CDF_ followed by CDF_CODE, so definitions that share a
                // code would produce controls with the same name.
                objCDFDetail.Name = "Txt_CDF_" + objVElect.getValue("CDF_CODE");
                objCDFDetail.Length = objVElect.getInteger("CDF_LENGTH");
                objCDFDetail.Height = 1;
                objCDFDetail.Decimal_Point = objVElect.getInteger("DECIMAL_POINT");
                objCDFDetail.STATUS_CODE = objVElect.getValue("STATUS_CODE");
                // Compulsory is the opposite of COLUMN_NULLABLE: a nullable column makes the field
                // optional.
                objCDFDetail.Compulsory = !objVElect.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is looked up as a caption key, and otherwise the raw
                // CDF_NAME01 text is used as it stands.
                if (objVElect.getValue("LABEL_ID") != "") {
                    objCDFDetail.Caption = _Captions.Caption(UID_CODE, objVElect.getValue("LABEL_ID"));
                } else {
                    objCDFDetail.Caption = objVElect.getValue("CDF_NAME01");
                }
                objCDFDetail.COLSPAN = 1;
                objCDFDetail.ROWSPAN = 1;
                // Custom fields take their Index straight from ORDINAL, not from the 1000-step
                // series of the fixed fields.
                objCDFDetail.Index = objVElect.getInteger("ORDINAL");
                objCDFDetail.NEW_LINE = true;
                objCDFDetail.NEW_CELL = true;
                objCDFDetail.LINE_REVEAL = false;
                _ZZCDFElect.Add(objCDFDetail);
                oXForm.AddObject(objCDFDetail);
            }
            // The security and audit captions are named, captioned and attached only when
            // AccessRight returns true for SECURITY_CODE; otherwise they stay off the form.
            if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE")) {
                // NEW_LINE is set true on the first caption of each pair (CODE1, CODE3, CODE5,
                // RIGHT, ADD_DATE, CHG_DATE), so each pair begins a new line.
                objPPOHDTM_USECURITY_CODE1.NEW_LINE = true;
                objPPOHDTM_USECURITY_CODE1.Name = "Txt_PPOHDTM_USECURITY_CODE1";
                objPPOHDTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE1);
                objPPOHDTM_USECURITY_CODE2.Name = "Txt_PPOHDTM_USECURITY_CODE2";
                objPPOHDTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE2);
                objPPOHDTM_USECURITY_CODE3.NEW_LINE = true;
                objPPOHDTM_USECURITY_CODE3.Name = "Txt_PPOHDTM_USECURITY_CODE3";
                objPPOHDTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE3);
                objPPOHDTM_USECURITY_CODE4.Name = "Txt_PPOHDTM_USECURITY_CODE4";
                objPPOHDTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE4);
                objPPOHDTM_USECURITY_CODE5.NEW_LINE = true;
                objPPOHDTM_USECURITY_CODE5.Name = "Txt_PPOHDTM_USECURITY_CODE5";
                objPPOHDTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE5);
                objPPOHDTM_USECURITY_CODE6.Name = "Txt_PPOHDTM_USECURITY_CODE6";
                objPPOHDTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
                oXForm.AuthObject(objPPOHDTM_USECURITY_CODE6);
                objPPOHDTM_USECURITY_RIGHT.NEW_LINE = true;
                objPPOHDTM_USECURITY_RIGHT.Name = "Txt_PPOHDTM_USECURITY_RIGHT";
                objPPOHDTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
                oXForm.AuthObject(objPPOHDTM_USECURITY_RIGHT);
                objPPOHDTM_USTAGE_CODE.NEW_LINE = false;
                objPPOHDTM_USTAGE_CODE.Name = "Txt_PPOHDTM_USTAGE_CODE";
                objPPOHDTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
                oXForm.AuthObject(objPPOHDTM_USTAGE_CODE);
                objPPOHDTM_UZADD_DATE.NEW_LINE = true;
                objPPOHDTM_UZADD_DATE.Name = "Txt_PPOHDTM_UZADD_DATE";
                objPPOHDTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
                oXForm.AuthObject(objPPOHDTM_UZADD_DATE);
                objPPOHDTM_UZADD_USER.Name = "Txt_PPOHDTM_UZADD_USER";
                objPPOHDTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
                oXForm.AuthObject(objPPOHDTM_UZADD_USER);
                objPPOHDTM_UZCHG_DATE.NEW_LINE = true;
                objPPOHDTM_UZCHG_DATE.Name = "Txt_PPOHDTM_UZCHG_DATE";
                objPPOHDTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
                oXForm.AuthObject(objPPOHDTM_UZCHG_DATE);
                objPPOHDTM_UZCHG_USER.Name = "Txt_PPOHDTM_UZCHG_USER";
                objPPOHDTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
                oXForm.AuthObject(objPPOHDTM_UZCHG_USER);
            }
            // A hidden field with Index 102002, which falls between the order number (102000) and
            // the status field (103000).
            objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
            objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            objDATA_VFS_UXDIR_CODE.Index = 102002;
            objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
            // Added through AuthObject outside the access check, so the screen code caption is
            // attached whether or not the user has the security right.
            objPPOHDTM_XUID_CODE.NEW_LINE = true;
            objPPOHDTM_XUID_CODE.Name = "Txt_PPOHDTM_XUID_CODE";
            objPPOHDTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            objPPOHDTM_XUID_CODE.Text = "UID02809A";
            oXForm.AuthObject(objPPOHDTM_XUID_CODE);
            _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
            // Depends are processed and added after every control is on the form, and the form is
            // then added to the Window.
            objXDepend.Process();
            oXForm.AddXDepend(objXDepend.Depends);
            oWindow.AddWebForm(oXForm);
            _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            _WebCellsPanel.Name = "Wxf";
            _WebCellsPanel.UID_CODE = UID_CODE;
            // This is the same query code that OnInit stored as ZZUSQL_CODE in the status data.
            _WebCellsPanel.USQL_CODE = "QID02809A";
            _WebCellsPanel.STATUS_CODE = "VIEW";
            _WebCellsPanel.IsRender = true;
            _WebCellsPanel.DbName = DbName;
            // The grid shows 15 rows a page; its own OnInit runs here, and WxfLook_Up is set only
            // afterwards.
            _WebCellsPanel.PageSize = 15;
            _WebCellsPanel.OnInit(objHttpContext);
            _WebCellsPanel.WxfLook_Up = true;
            // USQL_CODE was set to a non-empty code above, so the grid is added to the Window
            // here.
            if (_WebCellsPanel.USQL_CODE != "") {
                oWindow.AddWxfPanel(_WebCellsPanel);
            }
            oWindow.DbName = DbName;
            // The Window is initialised last, after its panels, lookup, form and grid have all
            // been added.
            oWindow.OnInit(objHttpContext);
        }
        /// <summary>
        /// Builds the toolbars and the grid filter from the current state, then renders the Window;
        /// it needs OnInit to have run, and it should follow setValue or getValue so that the
        /// entity's status and key are current.
        /// </summary>
        public void Render(System.Web.UI.HtmlTextWriter objTextWriter) {
            // The view status comes from the grid panel, while the stage comes from the stage code
            // read in OnInit.
            objWebPanels.setValue("UID02809A", "view_status", _WebCellsPanel.VIEW_STATUS);
            objWebPanels["UID02809A", "stage"] = ZZVIEW_STAGEU_CODE;
            dbToolbar objZTOP = new dbToolbar();
            objZTOP.BTNS_CODE = "BASIC;";
            objZTOP.UID_CODE = UID_CODE;
            objZTOP.Trans = Trans;
            // All three button sets take the entity's DATA_STATUS_CODE, so a change to the
            // entity's status alters which buttons are built.
            objZTOP.DATA_STATUS_CODE = _UID02809AEntity.DATA_STATUS_CODE;
            objZTOP.Process();
            objWebBTNS = objZTOP.XWebBTNS;
            ZZBTNS objBTNSFunction = new ZZBTNS();
            objBTNSFunction.BTNS_CODE = "UID02809A_FUNS;Basic_VFS";
            objBTNSFunction.UID_CODE = UID_CODE;
            objBTNSFunction.BTN_CLASS_CODE = "FUNS";
            objBTNSFunction.Trans = Trans;
            objBTNSFunction.DATA_STATUS_CODE = _UID02809AEntity.DATA_STATUS_CODE;
            objBTNSFunction.Process();
            if (objBTNSFunction.BTNS != null) {
            }
            ZZBTNS objBTNSPrint = new ZZBTNS();
            objBTNSPrint.BTNS_CODE = "ADVANCE;UID02809A";
            objBTNSPrint.UID_CODE = UID_CODE;
            objBTNSPrint.BTN_CLASS_CODE = "PRINT";
            objBTNSPrint.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            objBTNSPrint.Trans = Trans;
            objBTNSPrint.DATA_STATUS_CODE = _UID02809AEntity.DATA_STATUS_CODE;
            objBTNSPrint.Process();
            if (objBTNSPrint.BTNS != null) {
            }
            // Only the basic toolbar built by dbToolbar is added to the Window here.
            oWindow.AddToolBar(objWebBTNS);
            objPPOHDTM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;
            // The view codes are written back under the keys that OnInit reads them from.
            _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
            _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
            oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.Trans = Trans;
            _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
            _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
            _WebCellsPanel.ZZEventArgs = ZZEventArgs;
            // The grid is given the entity's PK_DATA as its pointer value.
            _WebCellsPanel.Pointer_Value = _UID02809AEntity.PK_DATA;
            if (_WebCellsPanel.USQL_CODE != "") {
                // A filter is added only when both the option and the lookup text are non-empty;
                // either one empty leaves the grid unfiltered.
                if (_WebOption.Text != "" && _WebLookup.Text != "") {
                    // The semicolon-joined list of every searchable column, which starts with a
                    // semicolon: ;PPOHDTM.PPO_NO;PPOHDTM.ODTP_STATUS and so on.
                    String ZZLOOKUP_ANY_COLUMN = "";
                    ZZLOOKUP_ANY_COLUMN += ";PPOHDTM.PPO_NO";
                    ZZLOOKUP_ANY_COLUMN += ";PPOHDTM.ODTP_STATUS";
                    ZZLOOKUP_ANY_COLUMN += ";PPOHDTM.ODTP_CODE";
                    ZZLOOKUP_ANY_COLUMN += ";PPOHDTM.COMP_CODE";
                    ZZLOOKUP_ANY_COLUMN += ";PPOHDTM.PPO_ODTP_RMKS";
                    ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
                    // The semicolon test comes first, so an option text that already holds a
                    // column list goes through as given; for example, with option
                    // PPOHDTM.ODTP_CODE and lookup A1, the last branch adds an unkeyed clause on
                    // that one column with A1.
                    if (_WebOption.Text.IndexOf(";") >= 0) {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
                    } else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN") {
                        _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", ZZLOOKUP_ANY_COLUMN, _WebLookup.Text);
                    } else {
                        _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
                    }
                }
            }
            // Process runs after the filter, the view codes and the pointer value are set, so the
            // grid is built with them.
            _WebCellsPanel.Process();
            // The status data handed to the Window here already holds the view codes written back
            // above.
            oWindow.WindowsStatus = _STATUS_DATA;
            oWindow.UID_CODE = "UID02809A";
            oWindow.Template = "";
            oWindow.Trans = Trans;
            oWindow.Exceptions = Exceptions;
            oWindow.Render(objTextWriter);
        }
        /// <summary>
        /// Replacing the entity changes the object that setValue, getValue and Render read and
        /// write.
        /// </summary>
        public UID02809AE Entity {
            get {
                return _UID02809AEntity;
            }
            set {
                this._UID02809AEntity = value;
            }
        }
        /// <summary>
        /// Reads and writes the lookup text, which Render uses as the search value of the grid
        /// filter.
        /// </summary>
        public String ZZLookup {
            get {
                return _WebLookup.Text;
            }
            set {
                this._WebLookup.Text = value;
            }
        }
        /// <summary>
        /// Reads and writes the selected lookup option, which Render uses to choose the filter
        /// column or column list.
        /// </summary>
        public String ZZWebOption {
            get {
                return _WebOption.Text;
            }
            set {
                this._WebOption.Text = value;
            }
        }
        /// <summary>
        /// Setting this after OnInit replaces the panels that getValue and Render write to, but the
        /// Window keeps those added to it in OnInit.
        /// </summary>
        public WebPanels ZZPanels {
            get {
                return objWebPanels;
            }
            set {
                this.objWebPanels = value;
            }
        }
        /// <summary>
        /// OnInit sets this from ZZGeneral.DbName before Trans is built, so a value set earlier is
        /// overwritten.
        /// </summary>
        public String DbName {
            get {
                return _DbName;
            }
            set {
                this._DbName = value;
            }
        }
        /// <summary>
        /// Filled by OnInit from the status data, and then used to read the logon id and language.
        /// </summary>
        public String ZZLiveBlock {
            get {
                return this._ZZLiveBlock;
            }
            set {
                this._ZZLiveBlock = value;
            }
        }
        /// <summary>
        /// Filled by OnInit from the live block, and used in the security access check.
        /// </summary>
        public String ZZLOGON_ID {
            get {
                return this._ZZLOGON_ID;
            }
            set {
                this._ZZLOGON_ID = value;
            }
        }
        public String ZZEventOpts {
            get {
                return this._ZZEventOpts;
            }
            set {
                this._ZZEventOpts = value;
            }
        }
        /// <summary>
        /// Read from the status data in OnInit and written back in Render, and the grid, the Window
        /// and the status data all receive the same value.
        /// </summary>
        public String ZZVIEW_STATUS_CODE {
            get {
                return this._ZZVIEW_STATUS_CODE;
            }
            set {
                this._ZZVIEW_STATUS_CODE = value;
            }
        }
        /// <summary>
        /// Also shown in the stage caption and passed to the print buttons during Render.
        /// </summary>
        public String ZZVIEW_STAGEU_CODE {
            get {
                return this._ZZVIEW_STAGEU_CODE;
            }
            set {
                this._ZZVIEW_STAGEU_CODE = value;
            }
        }
        public String ZZEventStatus {
            get {
                return this._ZZEventStatus;
            }
            set {
                this._ZZEventStatus = value;
            }
        }
        public String ZZEventStage {
            get {
                return this._ZZEventStage;
            }
            set {
                this._ZZEventStage = value;
            }
        }
        /// <summary>
        /// Passed on to the grid panel during Render.
        /// </summary>
        public String ZZEventArgs {
            get {
                return this._ZZEventArgs;
            }
            set {
                this._ZZEventArgs = value;
            }
        }
        /// <summary>
        /// Passed to the Window in OnInit after the fallback to the live block's language.
        /// </summary>
        public String LOGON_LANG {
            get {
                return this._LOGON_LANG;
            }
            set {
                this._LOGON_LANG = value;
            }
        }
        public String ATVT_CODE {
            get {
                return _ATVT_CODE;
            }
            set {
                _ATVT_CODE = value;
            }
        }
        /// <summary>
        /// Starts as NONE, and is kept apart from the entity's own DATA_STATUS_CODE, which Render
        /// uses.
        /// </summary>
        public String DATA_STATUS_CODE {
            get {
                return _DATA_STATUS_CODE;
            }
            set {
                _DATA_STATUS_CODE = value;
            }
        }
    }
}
