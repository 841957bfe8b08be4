/*
 * Handles the page events for one record keyed by item number, unit code and unit name. OnInit
 * fills the view (_UID02126AV) from the HTTP request and copies its database name, event arguments
 * and status into the base class, so it has to run before Process. Process opens a writeable
 * StreamContext on that database, hands it to the model (_UID02126AM) and calls base.Process. Each
 * On handler passes the view's entity to the model and gets a result entity back. It copies that
 * result into the view only on success, but it always copies the result's exception list. Render
 * reads the values back and draws the view, and UID02126AE is the entity that carries the record
 * between view and model.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;
using Ixlelin.Entity;
namespace Ixlelin.UserPanel
{
    public class UID02126AUI : BaseAction
    {
        /// <summary>
        /// Source name passed to every ZZTrace call, so each log line from this class carries the
        /// same label.
        /// </summary>
        private const string ZFILE_NAME = "UID02126AC";
        private const string IXLELIN_EDITION = "MIN";

        /// <summary>
        /// A single argument object shared by OnRetrieve and OnUserDef, so any Data entries set by
        /// an earlier call on this instance are still there later.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID02126AM _UID02126AM = new UID02126AM();
        /// <summary>
        /// Only its VIEW_STATUS is set, by the ACTIVETAB branch of OnRetrieve.
        /// </summary>
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
        /// <summary>
        /// The view holds the current entity, request options (ZZLookup, ZZWebOption, ZZEventOpts),
        /// panel state saved under the "UID02126A" key, status codes and the exception list that is
        /// shown to the user.
        /// </summary>
        private UID02126AV _UID02126AV = new UID02126AV();

        public UID02126AUI()
        {
        }

        /// <summary>
        /// cDefined_Code picks how the request entity and lookup arguments are filled. The model
        /// then retrieves, and the view takes the result only when its DATA_STATUS_CODE is
        /// "Verified". Other codes, such as "NEXT" from OnDelete, fill nothing here and reach the
        /// model only through UDEF_CODE.
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            UID02126AE oEntity = _UID02126AV.Entity;
            string oLOOKUP_COLUMN_NAME = "";
            if (cDefined_Code == "LOOKUP")
            {
                if (_UID02126AV.ZZWebOption != "")
                {
                    // Lookup on one named column: the typed text and that column go to the model.
                    // Both are also saved in panel state so a later ACTIVETAB call can restore
                    // them.
                    if (_UID02126AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02126AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02126AV.ZZWebOption;
                        _UID02126AV.ZZPanels["UID02126A", "lookup"] = _UID02126AV.ZZLookup;
                        _UID02126AV.ZZPanels["UID02126A", "column"] = _UID02126AV.ZZWebOption;
                    }
                    else
                    {
                        // Lookup on any column builds a semicolon list that starts with a
                        // separator: ";UOMENTM.ITEM_NO;UOMENTM.UOM_CODE;UOMENTM.UOM_ENG". Panel
                        // state keeps the marker "ZZLOOKUP_ANY_COLUMN" and not the list, so
                        // restoring it re-enters this branch.
                        oLOOKUP_COLUMN_NAME = oLOOKUP_COLUMN_NAME + ";UOMENTM.ITEM_NO";
                        oLOOKUP_COLUMN_NAME = oLOOKUP_COLUMN_NAME + ";UOMENTM.UOM_CODE";
                        oLOOKUP_COLUMN_NAME = oLOOKUP_COLUMN_NAME + ";UOMENTM.UOM_ENG";
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02126AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = oLOOKUP_COLUMN_NAME;
                        _UID02126AV.ZZPanels["UID02126A", "lookup"] = _UID02126AV.ZZLookup;
                        _UID02126AV.ZZPanels["UID02126A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    // With no column option the search defaults to ITEM_NO, while panel state
                    // stores the empty option. A restored lookup therefore lands here again.
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02126AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "ITEM_NO";
                    _UID02126AV.ZZPanels["UID02126A", "lookup"] = _UID02126AV.ZZLookup;
                    _UID02126AV.ZZPanels["UID02126A", "column"] = _UID02126AV.ZZWebOption;
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts uses the same layout that PK_DATA produces: segments split on '|',
                // each Base64-decoded and split on '=' into name and value. The three key fields
                // of the picked row are copied into the request entity.
                Spliter oSpliter = new Spliter(_UID02126AV.ZZEventOpts);
                oSpliter.Separator = '|';
                oSpliter.Separatorb = '=';
                oSpliter.DecodeBase64 = true;
                oSpliter.Split();
                oEntity.ITEM_NO = oSpliter["ITEM_NO"];
                oEntity.UOM_CODE = oSpliter["UOM_CODE"];
                oEntity.UOM_ENG = oSpliter["UOM_ENG"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // Restores the lookup, column, stage, view status and key fields that earlier
                // requests saved in panel state under "UID02126A", so the tab reopens on the same
                // record.
                _UID02126AV.ZZLookup = _UID02126AV.ZZPanels["UID02126A", "lookup"];
                _UID02126AV.ZZWebOption = _UID02126AV.ZZPanels["UID02126A", "column"];
                _UID02126AV.ZZEventStage = _UID02126AV.ZZPanels["UID02126A", "stage"];
                oWebWxfPanel.VIEW_STATUS = _UID02126AV.ZZPanels.getVContexts("UID02126A", "view_status");
                oEntity.ITEM_NO = _UID02126AV.ZZPanels["UID02126A", "XITEM_NO"];
                oEntity.UOM_CODE = _UID02126AV.ZZPanels["UID02126A", "XUOM_CODE"];
                oEntity.UOM_ENG = _UID02126AV.ZZPanels["UID02126A", "XUOM_ENG"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");
            // Retrieves receives both the argument object (code, lookup text, column) and the
            // keyed entity, and it returns a separate result entity.
            UID02126AE _tEntity = _UID02126AM.Retrieves(_XEventArgs, oEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _tEntity.DATA_STATUS_CODE);
            // Logs every exception the model returned, whether or not the retrieve was verified.
            foreach (LogisticException objException in _tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _tEntity.Exceptions.Count);
            ZZTrace.Debug(ZFILE_NAME, _tEntity.ITEM_NO);
            ZZTrace.Debug(ZFILE_NAME, _tEntity.UOM_CODE);
            ZZTrace.Debug(ZFILE_NAME, _tEntity.UOM_ENG);
            // Both branches apply the same test: a result that isn't "Verified" leaves the view's
            // entity and status codes as they were.
            if (cDefined_Code == "LOOKUP")
            {
                if (_tEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02126AV.Entity = _tEntity;
                    _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                    _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;
                }
            }
            else
            {
                if (_tEntity.DATA_STATUS_CODE == "Verified")
                {
                    _UID02126AV.Entity = _tEntity;
                    _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                    _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;
                }
            }
            // Assigned unconditionally, so an unverified retrieve still shows its exceptions and a
            // clean one replaces the earlier messages.
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        /// <summary>
        /// Commits only when the model reports no exceptions. It uses the Trans that Process
        /// opened, and the view adopts the defaulted entity and moves its status and stage forward
        /// from the event values.
        /// </summary>
        public override void OnDefault()
        {
            UID02126AE _tEntity = _UID02126AM.Default(_UID02126AV.Entity);
            if (_tEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02126AV.Entity = _tEntity;
                _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;

            }
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        /// <summary>
        /// Same commit-then-adopt pattern as OnDefault. The result's status and exceptions are
        /// traced before the count check decides whether to commit.
        /// </summary>
        public override void OnUpdate()
        {
            UID02126AE _tEntity = _UID02126AM.Update(_UID02126AV.Entity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _tEntity.DATA_STATUS_CODE);
            foreach (LogisticException objException in _tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _tEntity.Exceptions.Count);
            if (_tEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02126AV.Entity = _tEntity;
                _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;

            }
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        /// <summary>
        /// A new record is committed and shown only when the model returns no exceptions. Otherwise
        /// the view keeps the entered entity and displays the errors.
        /// </summary>
        public override void OnAddNew()
        {
            UID02126AE _tEntity = _UID02126AM.AddNew(_UID02126AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + _tEntity.DATA_STATUS_CODE);
            foreach (LogisticException objException in _tEntity.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + objException.Name + " - " + objException.Logistic + " - " + objException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + _tEntity.Exceptions.Count);
            if (_tEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                _UID02126AV.Entity = _tEntity;
                _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;

            }
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        /// <summary>
        /// After a clean delete and commit, OnRetrieve("NEXT") loads whichever record the model
        /// returns for that code. The status codes are then set whether or not that retrieve was
        /// verified.
        /// </summary>
        public override void OnDelete()
        {
            UID02126AE _tEntity = _UID02126AM.Delete(_UID02126AV.Entity);
            if (_tEntity.Exceptions.Count == 0)
            {
                Trans.Commit();
                OnRetrieve("NEXT");
                _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;

            }
            // Replaces any exceptions the follow-up retrieve reported with the delete's own list.
            // After a successful delete that list is empty.
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        /// <summary>
        /// Forwards a custom action with its sub-code, the current view status and the sender name
        /// "UID02126A" to the model. The view takes the result only when the model returns no
        /// exceptions.
        /// </summary>
        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02126AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02126A";
            UID02126AE _tEntity = _UID02126AM.UserDefine(_XEventArgs, _UID02126AV.Entity);
            if (_tEntity.Exceptions.Count == 0)
            {
                _UID02126AV.Entity = _tEntity;
                _UID02126AV.ZZVIEW_STATUS_CODE = _UID02126AV.ZZEventStatus;
                _UID02126AV.ZZVIEW_STAGEU_CODE = _UID02126AV.ZZEventStage;
                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);

            }
            _UID02126AV.Exceptions = _tEntity.Exceptions;
        }

        public override void Process()
        {
            try
            {
                // DbName comes from OnInit. Writeable is set before the model receives the
                // context, so every handler run by base.Process shares this one transaction.
                Trans = new StreamContext(DbName);
                Trans.Writeable = true;
                _UID02126AM.Trans = Trans;
                // The model gets its transaction and live block before Initialize runs.
                _UID02126AM.ZZLiveBlock = _UID02126AV.ZZLiveBlock;
                _UID02126AM.Initialize();


                base.Process();
                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException exo)
            {
                _UID02126AV.Exceptions.Add(exo);
                ZZTrace.Error(ZFILE_NAME, exo);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception exd)
                {
                    ZZTrace.Error(ZFILE_NAME, exd);
                }
            }
            catch (Exception exz)
            {
                _UID02126AV.Exceptions.Add(new LogisticException("UID02126A", "SystemError", exz.Message));
                ZZTrace.Error(ZFILE_NAME, exz);
                try
                {
                    Trans.RollBack();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs on success and on every caught error, so the context is closed once per
                // request.
                Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }

        /// <summary>
        /// The view is initialised from the request first, because the database name, event
        /// arguments, status code and logon id copied below are read from it. setValue comes last.
        /// </summary>
        public override void OnInit(HttpContext objHttpContext)
        {
            _UID02126AV.OnInit(objHttpContext);
            DbName = _UID02126AV.DbName;
            ZZEventArgs = _UID02126AV.ZZEventArgs;
            ZZVIEW_STATUS_CODE = _UID02126AV.ZZVIEW_STATUS_CODE;
            _UID02126AM.ZZLOGON_ID = _UID02126AV.ZZLOGON_ID;
            _UID02126AV.setValue();

        }

        /// <summary>
        /// getValue runs before Render, so the output reflects the entity and exceptions that the
        /// handlers left in the view.
        /// </summary>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            _UID02126AV.getValue();
            _UID02126AV.Render(objTextWriter);
        }
    }

    /// <summary>
    /// Each mapped property names its table and column through AttributeMapping: the item and unit
    /// fields map to UOMENTM, and the two name fields to "VARIABLE". String fields start as "" and
    /// UOM_XCHG starts at 0.
    /// </summary>
    public class UID02126AE : EntityObject
    {
        private string _ITEM_NO = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "ITEM_NO")]
        public string ITEM_NO
        {
            get
            {
                return _ITEM_NO;
            }
            set
            {
                _ITEM_NO = value;
            }
        }
        private string _ITEM_NAME01 = "";
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "ITEM_NAME01")]
        public string ITEM_NAME01
        {
            get
            {
                return _ITEM_NAME01;
            }
            set
            {
                _ITEM_NAME01 = value;
            }
        }
        private string _UOM_CODE = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_CODE")]
        public string UOM_CODE
        {
            get
            {
                return _UOM_CODE;
            }
            set
            {
                _UOM_CODE = value;
            }
        }
        private string _ITEM_NAME02 = "";
        [AttributeMapping(TableName = "VARIABLE", ColumnName = "ITEM_NAME02")]
        public string ITEM_NAME02
        {
            get
            {
                return _ITEM_NAME02;
            }
            set
            {
                _ITEM_NAME02 = value;
            }
        }
        private string _UOM_ENG = "";
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_ENG")]
        public string UOM_ENG
        {
            get
            {
                return _UOM_ENG;
            }
            set
            {
                _UOM_ENG = value;
            }
        }
        private decimal _UOM_XCHG = 0;
        [AttributeMapping(TableName = "UOMENTM", ColumnName = "UOM_XCHG")]
        public decimal UOM_XCHG
        {
            get
            {
                return _UOM_XCHG;
            }
            set
            {
                _UOM_XCHG = value;
            }
        }

        /// <summary>
        /// Starts empty, so handlers can check Count on a fresh entity. The view receives this same
        /// list object.
        /// </summary>
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// Starts as "Unproven". OnRetrieve accepts a result only after the model has set this to
        /// "Verified".
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";
        private string _P_DATA = "";
        private Wxf _Wxf = new Wxf();

        public string DATA_STATUS_CODE
        {
            get
            {
                return _DATA_STATUS_CODE;
            }
            set
            {
                _DATA_STATUS_CODE = value;
            }
        }

        public string DATA_ATVT_CODE
        {
            get
            {
                return _DATA_ATVT_CODE;
            }
            set
            {
                _DATA_ATVT_CODE = value;
            }
        }

        public string ATVT_CODE
        {
            get
            {
                return _ATVT_CODE;
            }
            set
            {
                _ATVT_CODE = value;
            }
        }

        public string P_DATA
        {
            get
            {
                return _P_DATA;
            }
            set
            {
                _P_DATA = value;
            }
        }
        public Wxf Wxf
        {
            get
            {
                return _Wxf;
            }
            set
            {
                _Wxf = value;
            }
        }

        /// <summary>
        /// Builds the three-part key read by the PICKUP branch. With ITEM_NO "A1", UOM_CODE "KG"
        /// and UOM_ENG "KGM", it is Base64("ITEM_NO=A1") + "|" + Base64("UOM_CODE=KG") + "|" +
        /// Base64("UOM_ENG=KGM"). Each pair is encoded before joining, so the value text itself
        /// doesn't sit next to the '|' separators.
        /// </summary>
        public string PK_DATA
        {
            get
            {
                return ZZGeneral.Base64Encoder("ITEM_NO=" + _ITEM_NO) + "|" + ZZGeneral.Base64Encoder("UOM_CODE=" + _UOM_CODE) + "|" + ZZGeneral.Base64Encoder("UOM_ENG=" + _UOM_ENG);
            }
        }

        /// <summary>
        /// Six security codes plus a right value that starts at 50. Nothing in this class reads
        /// them.
        /// </summary>
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        private Int32 _USECURITY_RIGHT = 50;
        /// <summary>
        /// Add and change date and user, kept as plain strings. They stay "" unless something else
        /// sets them.
        /// </summary>
        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";

        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1; }
            set { _USECURITY_CODE1 = value; }
        }

        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }

        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }

        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }

        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }

        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }

        public Int32 USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }

        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }

        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }

        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }

        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }

    }
}
