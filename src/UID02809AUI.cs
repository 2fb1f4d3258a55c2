/*
 * Drives the UID02809A panel by moving an entity between a view object (_UID02809AV) and a model
 * object (_UID02809AM). OnInit must run first: it loads the view from the request and sets DbName,
 * which Process needs. Process opens a writable StreamContext, shares it with the model, and runs
 * base.Process; any exception is logged, added to the view and rolled back, and the context is
 * closed at the end. Each event handler calls the model, and shows the returned entity only when
 * it has no exceptions or, for retrieves, is "Verified". Render then pulls the values out of the
 * view and writes the page.
 */
namespace Ixlelin.UserPanel
{
	using Dot.StreamObject;
	using Ixlelin.Framework;
	using Ixlelin.Framework.Basis;
	using Ixlelin.Framework.Business;
	using Ixlelin.Framework.UI;
	using System;
	using System.Web;
	using System.Web.UI;
	using Ixlelin.Framework.Util;


	/// <summary>
	/// Summary description for UI Controller Class
	/// </summary>
	public class UID02809AUI : BaseAction
	{
		/// <summary>
		/// Tag used for every trace entry from this controller.
		/// </summary>
		const string ZFILE_NAME = "UID02809AC";
		const string IXLELIN_EDITION = "MIN";
		/// <summary>
		/// A single instance for the life of the controller, so UDEF_CODE and Data entries set by
		/// one handler are still present when another handler uses it.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02809AM _UID02809AM = new UID02809AM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();
		private WebCellsPanel oWebWxfPanel =  new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02809AV _UID02809AV = new UID02809AV();

		public UID02809AUI()
		{
		}

		/// <summary>
		/// cDefined_Code picks how the search key is prepared. "LOOKUP" sets the search text and
		/// column, "PICKUP" reads PPO_NO from event options, and "ACTIVETAB" restores saved panel
		/// state. Any other code, such as "NEXT" from OnDelete, sends the view's entity with only
		/// UDEF_CODE set.
		/// </summary>
		public override void OnRetrieve(String cDefined_Code)
		{
			_XEventArgs.UDEF_CODE = cDefined_Code;
			UID02809AE objEntity = _UID02809AV.Entity;
			if (cDefined_Code == "LOOKUP")
			{
				if (_UID02809AV.ZZWebOption != "")
				{
					// A single chosen column is searched, and both the text and the column are
					// saved in ZZPanels so ACTIVETAB can restore them.
					if (_UID02809AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
					{
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02809AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02809AV.ZZWebOption;
						_UID02809AV.ZZPanels["UID02809A" , "lookup"] = _UID02809AV.ZZLookup;
						_UID02809AV.ZZPanels["UID02809A" , "column"] = _UID02809AV.ZZWebOption;
					}
					else
					{
						 // Any-column search builds the list of all five mapped columns, each
						 // preceded by ';', giving ";PPOHDTM.PPO_NO;PPOHDTM.ODTP_STATUS;..." with
						 // a leading separator. The saved column stays the marker so a restore
						 // keeps this mode.
						 String _infield = "";
						_infield+= ";PPOHDTM.PPO_NO";
						_infield+= ";PPOHDTM.ODTP_STATUS";
						_infield+= ";PPOHDTM.ODTP_CODE";
						_infield+= ";PPOHDTM.COMP_CODE";
						_infield+= ";PPOHDTM.PPO_ODTP_RMKS";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02809AV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _infield;
						_UID02809AV.ZZPanels["UID02809A", "lookup"] = _UID02809AV.ZZLookup;
						_UID02809AV.ZZPanels["UID02809A", "column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}
				else
				{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02809AV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PPO_NO";
					_UID02809AV.ZZPanels["UID02809A", "lookup"] = _UID02809AV.ZZLookup;
					// The saved column is "PPO_NO", the column searched, so a later ACTIVETAB
					// puts that column back into ZZWebOption.
					_UID02809AV.ZZPanels["UID02809A", "column"] = "PPO_NO";
				}
			}
			else if (cDefined_Code == "PICKUP")
			{
				// ZZEventOpts is split into '|'-separated key=value pairs with Base64 decoding,
				// and only the PPO_NO value is used.
				Spliter spl = new Spliter(_UID02809AV.ZZEventOpts);
				spl.Separator = '|';
				spl.Separatorb = '=';
				spl.DecodeBase64 = true;
				spl.Split();
				objEntity.PPO_NO = spl["PPO_NO"];
			}
			else if (cDefined_Code == "ACTIVETAB")
			{
 				// Restores lookup text, column, stage, view status and PPO_NO from the state
 				// stored under "UID02809A".
 				_UID02809AV.ZZLookup = _UID02809AV.ZZPanels["UID02809A" , "lookup"];
				_UID02809AV.ZZWebOption = _UID02809AV.ZZPanels["UID02809A" , "column"];
				_UID02809AV.ZZEventStage = _UID02809AV.ZZPanels["UID02809A" , "stage"];
				oWebWxfPanel.VIEW_STATUS = _UID02809AV.ZZPanels.getVContexts("UID02809A" , "view_status");
				objEntity.PPO_NO = _UID02809AV.ZZPanels["UID02809A" , "XPPO_NO"];
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
			UID02809AE oEntity = _UID02809AM.Retrieves(_XEventArgs, objEntity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE);
			foreach (LogisticException objException in oEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count);
			ZZTrace.Debug(ZFILE_NAME, oEntity.PPO_NO);
			// Both branches do the same thing. The view's entity changes only when the model
			// returns "Verified"; otherwise the view keeps its previous entity.
			if (cDefined_Code == "LOOKUP")
			{
				if (oEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02809AV.Entity = oEntity;
					_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
					_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
				}
			}
			else
			{
				if (oEntity.DATA_STATUS_CODE == "Verified")
				{
					_UID02809AV.Entity = oEntity;
					_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
					_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
				}
			}
			// Runs on every path, so the view's exception list is replaced even when the entity
			// was not.
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void OnDefault()
		{
			// Commits before handing the entity to the view. When exceptions exist, nothing is
			// committed here and Process closes the context.
			UID02809AE oEntity = _UID02809AM.Default(_UID02809AV.Entity);
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02809AV.Entity = oEntity;
				_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
				_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
			}
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void OnUpdate()
		{
			// Same pattern as OnDefault, with trace output of the status and each exception before
			// the check.
			UID02809AE oEntity = _UID02809AM.Update(_UID02809AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE);
			foreach (LogisticException objException in oEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count);
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02809AV.Entity = oEntity;
				_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
				_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
			}
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void OnAddNew()
		{
			// Same commit-then-show pattern as OnUpdate, using the model's AddNew.
			UID02809AE oEntity = _UID02809AM.AddNew(_UID02809AV.Entity);
			ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntity.DATA_STATUS_CODE);
			foreach (LogisticException objException in oEntity.Exceptions)
			{
				ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
			}
			ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + oEntity.Exceptions.Count);
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				_UID02809AV.Entity = oEntity;
				_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
				_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
			}
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void OnDelete()
		{
			UID02809AE oEntity = _UID02809AM.Delete(_UID02809AV.Entity);
			if (oEntity.Exceptions.Count == 0)
			{
				Trans.Commit();
				// After the delete is committed, a retrieve runs with code "NEXT". That code skips
				// the three preparation branches and updates the view only if the result is
				// "Verified".
				OnRetrieve("NEXT");
				_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
				_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
			}
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void OnUserDef(String cAction_Code,string cDefined_Code)
		{
			// Sends action, code, the current view status and sender "UID02809A" to the model.
			// Unlike the other write handlers, this one makes no commit.
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			_XEventArgs.STATUS_CODE = _UID02809AV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02809A";
			UID02809AE oEntity = _UID02809AM.UserDefine(_XEventArgs, _UID02809AV.Entity);
			if (oEntity.Exceptions.Count == 0)
			{
				_UID02809AV.Entity = oEntity;
				_UID02809AV.ZZVIEW_STATUS_CODE = _UID02809AV.ZZEventStatus;
				_UID02809AV.ZZVIEW_STAGEU_CODE = _UID02809AV.ZZEventStage;
				ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
			}
			_UID02809AV.Exceptions = oEntity.Exceptions;
		}

		public override void Process()
		{
			try
			{
				// DbName comes from OnInit, so OnInit must run before Process. The model gets the
				// same context and ZZLiveBlock before Initialize, so its work joins the handlers'
				// commits.
				Trans = new StreamContext(DbName);
				Trans.Writeable = true;
				_UID02809AM.Trans = Trans;
				_UID02809AM.ZZLiveBlock = _UID02809AV.ZZLiveBlock;
				_UID02809AM.Initialize();
				base.Process();
				ZZTrace.Debug(ZFILE_NAME, "Process");
			}
			catch(LogisticException objException)
			{
				// A LogisticException is shown to the user as a business error; any other
				// exception is shown with its message below, and both are logged and rolled back.
				_UID02809AV.Exceptions.Add(objException);
				ZZTrace.Error(ZFILE_NAME, objException);
				try
				{
					Trans.RollBack();
				}
				catch (Exception objExp)
				{
					ZZTrace.Error(ZFILE_NAME, objExp);
				}
			}
			catch (Exception objExp)
			{
				_UID02809AV.Exceptions.Add(new LogisticException("UID02809A", "Error", objExp.Message));
				ZZTrace.Error(ZFILE_NAME, objExp);
				// A failed rollback is logged after the original error, and Close still runs.
				try
				{
					Trans.RollBack();
				}
				catch (Exception objRollBackExp)
				{
					ZZTrace.Error(ZFILE_NAME, objRollBackExp);
				}
			}
			finally
			{
				// Runs on every path, including after a commit or a rollback; Trans is unset only
				// when the StreamContext could not be made.
				if (Trans != null)
					Trans.Close();
				ZZTrace.Debug(ZFILE_NAME, "Finally");
			}
		}

		public override void OnInit(HttpContext objHttpContext)
		{
			// The view reads the request first, because the values copied next come from it;
			// setValue runs last.
			_UID02809AV.OnInit(objHttpContext);
			DbName = _UID02809AV.DbName;
			ZZEventArgs = _UID02809AV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02809AV.ZZVIEW_STATUS_CODE;
			_UID02809AM.ZZLOGON_ID = _UID02809AV.ZZLOGON_ID;
			_UID02809AV.setValue();
		}

		public override void Render(HtmlTextWriter objTextWriter)
		{
			// getValue runs before Render so the view writes its current values.
			_UID02809AV.getValue();
			_UID02809AV.Render(objTextWriter);
		}
	}
}
