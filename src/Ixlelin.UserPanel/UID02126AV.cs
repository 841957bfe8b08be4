/*
 * Builds and renders a web entry screen for records with an item number, two unit codes, two item
 * names and a decimal exchange factor. OnInit must run first: it loads page status, creates the
 * StreamContext that captions, permissions, panels, lookup, form, grid and window all share, lays
 * out the form controls, adds one control per custom-field row, adds audit and security captions
 * when the logon may see them, and registers a paged grid. setValue copies control text into the
 * entity, and getValue copies the entity back into the controls and panel values. Render then
 * builds the toolbar, writes the view codes back into the status object, narrows the grid by the
 * lookup text and renders the window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Dot.StreamObject;
using Ixlelin.Framework.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Commigration;
namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Fields hold state that OnInit fills and that setValue, getValue and Render then read, so
	/// most of them are only meaningful after OnInit has run.
	/// </summary>
	public class UID02126AV
	{
	/// <summary>
	/// Passed as the source tag to every ZZTrace call in this class.
	/// </summary>
	private const string ZFILE_NAME = "UID02126AV";
	/// <summary>
	/// Handed to the grid panel as its ZZMUKI_EDITION in OnInit.
	/// </summary>
	private const string IXLELIN_EDITION = "MIN";
		//Variable Declaration 
    private string _ATVT_CODE = "";
		/// <summary>
		/// Null until OnInit creates the form and registers every input control on it.
		/// </summary>
		private XForm oXForm;
        /// <summary>
        /// Null until OnInit builds it from DbName; every helper that takes Trans must be given it
        /// after that point.
        /// </summary>
        private StreamContext Trans;
		/// <summary>
		/// OnInit replaces this instance with the panels built by dbTab, so values written by
		/// getValue land in the set the window holds.
		/// </summary>
		private WebPanels objWebPanels =  new WebPanels();
		/// <summary>
		/// Handed to the window in Render; it is public so outside code can add entries before
		/// rendering.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();	
		private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
		/// <summary>
		/// Page status read and written by string key; setValue treats an empty "IsPostBack" value
		/// as the first load of the page.
		/// </summary>
		private XStatus _STATUS_DATA = new XStatus();
		/// <summary>
		/// Used as the key for captions, permissions, panels, toolbars and custom fields; OnInit
		/// sets it again to the same value.
		/// </summary>
		private string UID_CODE = "UID02126A";
		private string _DbName = "";
		/// <summary>
		/// Backs the DATA_STATUS_CODE property; Render gives the toolbars the entity's
		/// DATA_STATUS_CODE rather than this field.
		/// </summary>
		private string _DATA_STATUS_CODE = "NONE";
		private string _LOGON_LANG = "";
		private string _ZZLiveBlock = "";
		private string _ZZEventOpts = "";
		private string _ZZVIEW_STATUS_CODE = "";
		private string _ZZVIEW_STAGEU_CODE = "";
		private string _ZZEventStatus = "";
		private string _ZZEventStage = "";
		private string _ZZEventArgs = "";
		private string _ZZLOGON_ID = "";
		private WebLookup _WebLookup =  new WebLookup();
		private WebOption _WebOption =  new WebOption();
		private XConvert _Convert =  new XConvert();
		private Ixlelin.Framework.UI.Window oWindow =  new Ixlelin.Framework.UI.Window ();
		private WebBTNS objWebBTNS =  new WebBTNS();
		private ZZCaptions _Captions = new ZZCaptions();
		private WebCellsPanel _WebCellsPanel =  new WebCellsPanel();
		/// <summary>
		/// The record being edited; setValue fills it from the controls, getValue reads it back,
		/// and the Entity property can swap it out.
		/// </summary>
		private UID02126AE _UID02126AEntity = new UID02126AE();
		/// <summary>
		/// These caption controls reach the form only when the SECURITY_CODE permission check in
		/// OnInit passes, though getValue sets their text either way.
		/// </summary>
		private WebCaption objUOMENTM_USECURITY_CODE1 =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_CODE2 =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_CODE3 =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_CODE4 =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_CODE5 =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_CODE6 =  new WebCaption(); 
		private WebCaption objUOMENTM_UZADD_DATE =  new WebCaption(); 
		private WebCaption objUOMENTM_UZADD_USER =  new WebCaption(); 
		private WebCaption objUOMENTM_UZCHG_DATE =  new WebCaption(); 
		private WebCaption objUOMENTM_UZCHG_USER =  new WebCaption(); 
		private WebCaption objUOMENTM_USECURITY_RIGHT =  new WebCaption(); 
		private WebCaption objUOMENTM_USTAGE_CODE =  new WebCaption(); 
		/// <summary>
		/// Hidden box added to the form in OnInit whether or not any permission is granted.
		/// </summary>
		private WebHideBox objDATA_VFS_UXDIR_CODE =  new WebHideBox(); 
	/// <summary>
	/// One control per custom-field row, appended in OnInit in the order ZZCDF returns the rows.
	/// </summary>
	private List<AComponent> _ZZCDFElect = new List<AComponent>();
		/// <summary>
		/// Each box paired with a WebBrowser is linked to it in OnInit through its Browser
		/// property.
		/// </summary>
		private WebTextBox objUOMENTM_ITEM_NO =  new WebTextBox();
		private WebBrowser  objUOMENTM_ITEM_NOBrw = new WebBrowser();
		private WebCaption objUOMENTM_XUID_CODE =  new WebCaption();
		private WebTextBox objVARIABLE_ITEM_NAME01 =  new WebTextBox();
		private WebTextBox objUOMENTM_UOM_CODE =  new WebTextBox();
		private WebTextBox objVARIABLE_ITEM_NAME02 =  new WebTextBox();
		private WebTextBox objUOMENTM_UOM_ENG =  new WebTextBox();
		private WebBrowser  objUOMENTM_UOM_ENGBrw = new WebBrowser();
		/// <summary>
		/// The only control with decimals; OnInit gives it five decimal places and setValue reads
		/// it as a decimal.
		/// </summary>
		private WebFloatBox objUOMENTM_UOM_XCHG =  new WebFloatBox();
		/// <summary>
		/// Copies control text into the entity. On first load, a non-empty request value
		/// lnk_UOMENTM_ITEM_NO, lnk_UOMENTM_UOM_CODE or lnk_UOMENTM_UOM_ENG replaces the typed
		/// value for its key field; for example, if lnk_UOMENTM_UOM_CODE carries "A1" and
		/// IsPostBack is empty, UOM_CODE becomes "A1" whatever the box holds. The two name fields
		/// and the factor never take a request value.
		/// </summary>
		public void setValue()
		{
			// The box text is assigned first, so the request value wins only when it is present
			// and non-empty, and only before the first postback.
			_UID02126AEntity.ITEM_NO = _Convert.ToString(objUOMENTM_ITEM_NO.Text);if(_STATUS_DATA["IsPostBack"] == "")
			{
				if(ZZGeneral.XRequest("lnk_UOMENTM_ITEM_NO")!= "")
				{
					_UID02126AEntity.ITEM_NO = ZZGeneral.XRequest("lnk_UOMENTM_ITEM_NO");
				}
			}
			_UID02126AEntity.ITEM_NAME01 = _Convert.ToString(objVARIABLE_ITEM_NAME01.Text);
			_UID02126AEntity.UOM_CODE = _Convert.ToString(objUOMENTM_UOM_CODE.Text);if(_STATUS_DATA["IsPostBack"] == "")
			{
				if(ZZGeneral.XRequest("lnk_UOMENTM_UOM_CODE")!= "")
				{
					_UID02126AEntity.UOM_CODE = ZZGeneral.XRequest("lnk_UOMENTM_UOM_CODE");
				}
			}
			_UID02126AEntity.ITEM_NAME02 = _Convert.ToString(objVARIABLE_ITEM_NAME02.Text);
			_UID02126AEntity.UOM_ENG = _Convert.ToString(objUOMENTM_UOM_ENG.Text);if(_STATUS_DATA["IsPostBack"] == "")
			{
				if(ZZGeneral.XRequest("lnk_UOMENTM_UOM_ENG")!= "")
				{
					_UID02126AEntity.UOM_ENG = ZZGeneral.XRequest("lnk_UOMENTM_UOM_ENG");
				}
			}
			_UID02126AEntity.UOM_XCHG = _Convert.ToDecimal(objUOMENTM_UOM_XCHG.Text);
		}
		/// <summary>
		/// Reverse of setValue: writes entity values into the form controls, the audit and security
		/// captions and three panel values. The captions take the entity strings directly, and
		/// USECURITY_RIGHT goes through ToString.
		/// </summary>
		public void getValue()
		{
			// The three key fields are also stored in the UID02126A panel set under X-prefixed
			// names, the same three that setValue may take from request links.
			objWebPanels["UID02126A", "XITEM_NO"] = _Convert.ToString(_UID02126AEntity.ITEM_NO);
			objWebPanels["UID02126A", "XUOM_CODE"] = _Convert.ToString(_UID02126AEntity.UOM_CODE);
			objWebPanels["UID02126A", "XUOM_ENG"] = _Convert.ToString(_UID02126AEntity.UOM_ENG);
			objUOMENTM_ITEM_NO.Text = _Convert.ToString(_UID02126AEntity.ITEM_NO);
			objVARIABLE_ITEM_NAME01.Text = _Convert.ToString(_UID02126AEntity.ITEM_NAME01);
			objUOMENTM_UOM_CODE.Text = _Convert.ToString(_UID02126AEntity.UOM_CODE);
			objVARIABLE_ITEM_NAME02.Text = _Convert.ToString(_UID02126AEntity.ITEM_NAME02);
			objUOMENTM_UOM_ENG.Text = _Convert.ToString(_UID02126AEntity.UOM_ENG);
			objUOMENTM_UOM_XCHG.Text = _Convert.ToString(_UID02126AEntity.UOM_XCHG);
			objUOMENTM_USECURITY_CODE1.Text = _UID02126AEntity.USECURITY_CODE1;
			objUOMENTM_USECURITY_CODE2.Text = _UID02126AEntity.USECURITY_CODE2;
			objUOMENTM_USECURITY_CODE3.Text = _UID02126AEntity.USECURITY_CODE3;
			objUOMENTM_USECURITY_CODE4.Text = _UID02126AEntity.USECURITY_CODE4;
			objUOMENTM_USECURITY_CODE5.Text = _UID02126AEntity.USECURITY_CODE5;
			objUOMENTM_USECURITY_CODE6.Text = _UID02126AEntity.USECURITY_CODE6;
			objUOMENTM_USECURITY_RIGHT.Text = _UID02126AEntity.USECURITY_RIGHT.ToString();
			objUOMENTM_UZADD_DATE.Text = _UID02126AEntity.UZADD_DATE;
			objUOMENTM_UZADD_USER.Text = _UID02126AEntity.UZADD_USER;
			objUOMENTM_UZCHG_DATE.Text = _UID02126AEntity.UZCHG_DATE;
			objUOMENTM_UZCHG_USER.Text = _UID02126AEntity.UZCHG_USER;
		}
		/// <summary>
		/// Order matters: status is loaded before its values are read, Trans is created before any
		/// helper receives it, controls are added to the form before dependencies are processed,
		/// and oWindow.OnInit runs last, after panels, lookup, form and grid are attached.
		/// </summary>
		public void OnInit(System.Web.HttpContext objHttpContext)
		{
			UID_CODE			    = "UID02126A";
            DbName                  = ZZGeneral.DbName();
			//============================
			// UI Initial
			//============================
			//#### COMMON STATUS & OPTION
			//=============================
			_STATUS_DATA.OnInit(objHttpContext);
			// Writes the screen and query codes into the status object that Render later hands to
			// the window as WindowsStatus.
			_STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
			_STATUS_DATA["ZZUSQL_CODE"] = "QID02126A";
			// Event and view values are copied from status into properties; Render writes the two
			// view codes back into status.
			ZZEventOpts			        = _STATUS_DATA["ZZEventOpts"];
			ZZLiveBlock			        = _STATUS_DATA["ZZLiveBlock"];
			LOGON_LANG			        = _STATUS_DATA["LOGON_LANG"];
			ZZEventStatus			    = _STATUS_DATA["ZZEventStatus"];
			ZZEventStage			    = _STATUS_DATA["ZZEventStage"];
			ZZEventArgs			        = _STATUS_DATA["ZZEventArgs"];
			ZZVIEW_STATUS_CODE			= _STATUS_DATA["ZZVIEW_STATUS_CODE"];
			ZZVIEW_STAGEU_CODE			= _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
			// Trans can only be built here, once DbName is known.
			Trans				        = new StreamContext(DbName);
			ZZTrace.Debug(ZFILE_NAME,"...123456...---" + ZZLiveBlock);
			//Set Data Connection
			XLiveManagement  oXLiveManagement =	XLiveManagement.getInstance();
			oXLiveManagement.DbName  = DbName;
			// The logon id comes from the live-session store keyed by ZZLiveBlock; the language
			// falls back to that store only when status supplied none.
			ZZLOGON_ID = oXLiveManagement[ZZLiveBlock].getValue("LOGON_ID");
			if(LOGON_LANG == ""){
												LOGON_LANG = oXLiveManagement[ZZLiveBlock].getValue("LOGON_LANG");
											}
			//========================
			_Convert.ZZLiveBlock = ZZLiveBlock;
			_Convert.Trans = Trans;
			_Captions       =  new ZZCaptions();
			_Captions.DbName = DbName;
			_DocsPermission.Trans = Trans;
			//=========================
			dbTab objdbTab  =  new dbTab();
			objdbTab.UID_CODE   = UID_CODE;
			objdbTab.Trans      = Trans;
			// dbTab.Create builds the panels for this screen, and the result replaces objWebPanels
			// before the window receives it.
			objdbTab.Create();
			objWebPanels   = objdbTab.Panels;
			oWindow.AddPanels(objWebPanels);
			oWindow.Trans  = Trans;
			oWindow.ZZLiveBlock = ZZLiveBlock;
			oWindow.LOGON_LANG = LOGON_LANG;
			//=================================
			ZZSetting objZZSetting  =  new ZZSetting();
			objZZSetting.Trans = Trans;
			// Create Detail For Lookup
			//=========================================
			_Captions.LoadCaption();
			// Option list from which the user picks the column the lookup text is matched against;
			// Render reads the chosen key from its Text.
			_WebOption.Name = "Txt_Quick_Field";
			_WebOption.STATUS_CODE = "VIEW";
			_WebOption.VIEW_STATUS_CODE = "VIEW";
			// The ZZLOOKUP_ANY_COLUMN setting defaults to "YES"; when it is true an any-column
			// entry is added ahead of the three column entries and the option's STATUS_CODE
			// becomes HIDDEN instead of VIEW.
			bool xdisplay = objZZSetting.getBoolean("ZZLOOKUP_ANY_COLUMN","YES");
			if(xdisplay)
			{
				_WebOption.Add("ZZLOOKUP_ANY_COLUMN",_Captions.Caption(UID_CODE,"lbl_ZZLOOKUP_ANY_COLUMN"));
				_WebOption.STATUS_CODE = "HIDDEN";
				_WebOption.VIEW_STAGEU_CODE = "HIDDEN";
			}
			// Option keys are table-qualified column names, and Render passes the chosen key to
			// the grid filter as the column.
			_WebOption.Add("UOMENTM.ITEM_NO",_Captions.Caption(UID_CODE,"lbl_ITEM_NO"));
			_WebOption.Add("UOMENTM.UOM_CODE",_Captions.Caption(UID_CODE,"lbl_UOM_CODE"));
			_WebOption.Add("UOMENTM.UOM_ENG",_Captions.Caption(UID_CODE,"lbl_UOM_ENG"));
			//========== 
			_WebLookup.UGET_CODE = "QDD02126A";
			// The lookup carries the option list, so the search text and the chosen column reach
			// Render together.
			_WebLookup.Trans = Trans;
			_WebLookup.DbName = DbName;
			_WebLookup.XWebOption = _WebOption;
			oWindow.AddLookUp(_WebLookup);
			// XDepend and ZZCDF are set up here but processed only after the fixed form controls
			// are added.
			XDepend objXDepend  = new XDepend();
			objXDepend.UID_CODE = UID_CODE;
			objXDepend.Trans = Trans;      
            ZZCDF objZZCDF = new ZZCDF();
            objZZCDF.UID_CODE = UID_CODE;
            objZZCDF.Trans = Trans;

			//-------------------------------------------------------------------------------------------------
			oXForm = new XForm();
			oXForm.UID_CODE = UID_CODE;
			oXForm.DbName   = DbName;
			// Fixed controls take Index values rising by 1000 from 102000 to 107000; the hidden
			// box uses 102002 and custom fields take theirs from ORDINAL.
			objUOMENTM_ITEM_NO.Name = "Txt_UOMENTM_ITEM_NO";//UOMENTM.ITEM_NO
			objUOMENTM_ITEM_NO.OnBlurEvents = ""; 	
			objUOMENTM_ITEM_NO.Length = 18;
			objUOMENTM_ITEM_NO.Height = 0;
			objUOMENTM_ITEM_NO.Decimal_Point = 0;
			// ITEM_NO and UOM_ENG have STATUS_CODE "ADDNEW" and are compulsory, UOM_XCHG has
			// "ADDNEW,UPDATE", and the name boxes and UOM_CODE have an empty code and are
			// optional.
			objUOMENTM_ITEM_NO.STATUS_CODE = "ADDNEW";
			objUOMENTM_ITEM_NO.Compulsory = true;
			objUOMENTM_ITEM_NO.Caption = _Captions.Caption(UID_CODE,"lbl_ITEM_NO");
			objUOMENTM_ITEM_NO.COLSPAN = 1;
			objUOMENTM_ITEM_NO.ROWSPAN = 1;
			objUOMENTM_ITEM_NO.Index = 102000;
			objUOMENTM_ITEM_NO.NEW_LINE = true;
			objUOMENTM_ITEM_NO.NEW_CELL = true;
			objUOMENTM_ITEM_NO.LINE_REVEAL = false;
			oXForm.AddObject(objUOMENTM_ITEM_NO);
			// The browser links this box to the PARTBLM.ITEM_NO field through BXD20001A, the same
			// code the control's own UGET_CODE is given.
			objUOMENTM_ITEM_NO.Browser = objUOMENTM_ITEM_NOBrw;
			objUOMENTM_ITEM_NOBrw.UGET_CODE = "BXD20001A";
			objUOMENTM_ITEM_NOBrw.Data_Viewer = "";
			objUOMENTM_ITEM_NOBrw.ACTIVE_FIELD = "PARTBLM.ITEM_NO";
			objUOMENTM_ITEM_NO.OnBlurEvents = "RefreshData('BXD20001A','XREF','Txt_UOMENTM_ITEM_NO');";
			objUOMENTM_ITEM_NO.OnBlurEvents = "RefreshData('UGET0171A','VIEW','Txt_UOMENTM_ITEM_NO');";
			objUOMENTM_ITEM_NO.UGET_CODE = "BXD20001A";
			// Unlike the key fields, the name boxes set NEW_LINE false and COLSPAN 4.
			objVARIABLE_ITEM_NAME01.Name = "Txt_VARIABLE_ITEM_NAME01";//UOMENTM.ITEM_NAME01
			objVARIABLE_ITEM_NAME01.OnBlurEvents = ""; 	
			objVARIABLE_ITEM_NAME01.Length = 40;
			objVARIABLE_ITEM_NAME01.Height = 0;
			objVARIABLE_ITEM_NAME01.Decimal_Point = 0;
			objVARIABLE_ITEM_NAME01.STATUS_CODE = "";
			objVARIABLE_ITEM_NAME01.Compulsory = false;
			objVARIABLE_ITEM_NAME01.Caption = _Captions.Caption(UID_CODE,"lbl_ITEM_NAME01");
			objVARIABLE_ITEM_NAME01.COLSPAN = 4;
			objVARIABLE_ITEM_NAME01.ROWSPAN = 1;
			objVARIABLE_ITEM_NAME01.Index = 103000;
			objVARIABLE_ITEM_NAME01.NEW_LINE = false;
			objVARIABLE_ITEM_NAME01.NEW_CELL = true;
			objVARIABLE_ITEM_NAME01.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_ITEM_NAME01);
			objUOMENTM_UOM_CODE.Name = "Txt_UOMENTM_UOM_CODE";//UOMENTM.UOM_CODE
			objUOMENTM_UOM_CODE.OnBlurEvents = ""; 	
			objUOMENTM_UOM_CODE.Length = 8;
			objUOMENTM_UOM_CODE.Height = 0;
			objUOMENTM_UOM_CODE.Decimal_Point = 0;
			objUOMENTM_UOM_CODE.STATUS_CODE = "";
			objUOMENTM_UOM_CODE.Compulsory = false;
			objUOMENTM_UOM_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_UOM_CODE");
			objUOMENTM_UOM_CODE.COLSPAN = 1;
			objUOMENTM_UOM_CODE.ROWSPAN = 1;
			objUOMENTM_UOM_CODE.Index = 104000;
			objUOMENTM_UOM_CODE.NEW_LINE = true;
			objUOMENTM_UOM_CODE.NEW_CELL = true;
			objUOMENTM_UOM_CODE.LINE_REVEAL = false;
			oXForm.AddObject(objUOMENTM_UOM_CODE);
			objVARIABLE_ITEM_NAME02.Name = "Txt_VARIABLE_ITEM_NAME02";//UOMENTM.ITEM_NAME02
			objVARIABLE_ITEM_NAME02.OnBlurEvents = ""; 	
			objVARIABLE_ITEM_NAME02.Length = 40;
			objVARIABLE_ITEM_NAME02.Height = 0;
			objVARIABLE_ITEM_NAME02.Decimal_Point = 0;
			objVARIABLE_ITEM_NAME02.STATUS_CODE = "";
			objVARIABLE_ITEM_NAME02.Compulsory = false;
			objVARIABLE_ITEM_NAME02.Caption = _Captions.Caption(UID_CODE,"lbl_ITEM_NAME02");
			objVARIABLE_ITEM_NAME02.COLSPAN = 4;
			objVARIABLE_ITEM_NAME02.ROWSPAN = 1;
			objVARIABLE_ITEM_NAME02.Index = 105000;
			objVARIABLE_ITEM_NAME02.NEW_LINE = false;
			objVARIABLE_ITEM_NAME02.NEW_CELL = true;
			objVARIABLE_ITEM_NAME02.LINE_REVEAL = false;
			oXForm.AddObject(objVARIABLE_ITEM_NAME02);
			objUOMENTM_UOM_ENG.Name = "Txt_UOMENTM_UOM_ENG";//UOMENTM.UOM_ENG
			objUOMENTM_UOM_ENG.OnBlurEvents = ""; 	
			objUOMENTM_UOM_ENG.Length = 8;
			objUOMENTM_UOM_ENG.Height = 0;
			objUOMENTM_UOM_ENG.Decimal_Point = 0;
			objUOMENTM_UOM_ENG.STATUS_CODE = "ADDNEW";
			objUOMENTM_UOM_ENG.Compulsory = true;
			objUOMENTM_UOM_ENG.Caption = _Captions.Caption(UID_CODE,"lbl_UOM_ENG");
			objUOMENTM_UOM_ENG.COLSPAN = 1;
			objUOMENTM_UOM_ENG.ROWSPAN = 1;
			objUOMENTM_UOM_ENG.Index = 106000;
			objUOMENTM_UOM_ENG.NEW_LINE = true;
			objUOMENTM_UOM_ENG.NEW_CELL = true;
			objUOMENTM_UOM_ENG.LINE_REVEAL = false;
			oXForm.AddObject(objUOMENTM_UOM_ENG);
			// The UOM_ENG browser uses the UOM_CODE code and the UOMTBLM.UOM_CODE field, and its
			// blur handler refreshes with the same code.
			objUOMENTM_UOM_ENG.Browser = objUOMENTM_UOM_ENGBrw;
			objUOMENTM_UOM_ENGBrw.UGET_CODE = "UOM_CODE";
			objUOMENTM_UOM_ENGBrw.Data_Viewer = "";
			objUOMENTM_UOM_ENGBrw.ACTIVE_FIELD = "UOMTBLM.UOM_CODE";
			objUOMENTM_UOM_ENG.OnBlurEvents = "RefreshData('UOM_CODE','XREF','Txt_UOMENTM_UOM_ENG');";
			objUOMENTM_UOM_ENG.UGET_CODE = "UOM_CODE";
			// Length 10 with Decimal_Point 5; it is compulsory in both ADDNEW and UPDATE.
			objUOMENTM_UOM_XCHG.Name = "Txt_UOMENTM_UOM_XCHG";//UOMENTM.UOM_XCHG
			objUOMENTM_UOM_XCHG.OnBlurEvents = ""; 	
			objUOMENTM_UOM_XCHG.Length = 10;
			objUOMENTM_UOM_XCHG.Height = 0;
			objUOMENTM_UOM_XCHG.Decimal_Point = 5;
			objUOMENTM_UOM_XCHG.STATUS_CODE = "ADDNEW,UPDATE";
			objUOMENTM_UOM_XCHG.Compulsory = true;
			objUOMENTM_UOM_XCHG.Caption = _Captions.Caption(UID_CODE,"lbl_UOM_XCHG");
			objUOMENTM_UOM_XCHG.COLSPAN = 1;
			objUOMENTM_UOM_XCHG.ROWSPAN = 1;
			objUOMENTM_UOM_XCHG.Index = 107000;
			objUOMENTM_UOM_XCHG.NEW_LINE = false;
			objUOMENTM_UOM_XCHG.NEW_CELL = true;
			objUOMENTM_UOM_XCHG.LINE_REVEAL = false;
			oXForm.AddObject(objUOMENTM_UOM_XCHG);
			//ZZCDF
            objZZCDF.Process();
            // The control type comes from CDF_TP_CODE: "D" gives a date box, "L" a check box, "N"
            // a float box, and any other value, empty included, a text box. For a row with type
            // "N" and CDF_CODE "A1", a float box named Txt_CDF_A1 is added.
            foreach (VContexts ocol in objZZCDF.ZZCDFS)
            {
                if (ocol.getValue("CDF_TP_CODE") == "D")
				{
				    _ZZCDFElect.Add(new WebDateBox());
				}
				else if (ocol.getValue("CDF_TP_CODE") == "L")
				{
				    _ZZCDFElect.Add(new WebCheckBox());
				}
				else if (ocol.getValue("CDF_TP_CODE") == "N")
				{
				    _ZZCDFElect.Add(new WebFloatBox());
				}
				else
				{
				    _ZZCDFElect.Add(new WebTextBox());
				}
				// Count-1 always addresses the control appended just above in this pass.
				_ZZCDFElect[_ZZCDFElect.Count-1].Name = "Txt_CDF_" + ocol.getValue("CDF_CODE");
				_ZZCDFElect[_ZZCDFElect.Count-1].Length = ocol.getInteger("CDF_LENGTH");
				_ZZCDFElect[_ZZCDFElect.Count-1].Height = 1;
				_ZZCDFElect[_ZZCDFElect.Count-1].Decimal_Point = ocol.getInteger("DECIMAL_POINT");
				_ZZCDFElect[_ZZCDFElect.Count-1].STATUS_CODE = ocol.getValue("STATUS_CODE");
				// A column that allows nulls gives an optional control; a non-nullable one gives a
				// compulsory control.
				_ZZCDFElect[_ZZCDFElect.Count-1].Compulsory = !ocol.getBoolean("COLUMN_NULLABLE");
				// A non-empty LABEL_ID is resolved through the caption table; otherwise the row's
				// CDF_NAME01 is shown as is.
				if (ocol.getValue("LABEL_ID") != "")
		        {
		            _ZZCDFElect[_ZZCDFElect.Count-1].Caption = _Captions.Caption(UID_CODE, ocol.getValue("LABEL_ID"));
		        }
		        else
		        {
                    _ZZCDFElect[_ZZCDFElect.Count-1].Caption = ocol.getValue("CDF_NAME01");
		        }
				_ZZCDFElect[_ZZCDFElect.Count-1].COLSPAN = 1;
				_ZZCDFElect[_ZZCDFElect.Count-1].ROWSPAN = 1;
				_ZZCDFElect[_ZZCDFElect.Count-1].Index = ocol.getInteger("ORDINAL");
				_ZZCDFElect[_ZZCDFElect.Count-1].NEW_LINE = true;
				_ZZCDFElect[_ZZCDFElect.Count-1].NEW_CELL = true;
				_ZZCDFElect[_ZZCDFElect.Count-1].LINE_REVEAL = false;
				oXForm.AddObject(_ZZCDFElect[_ZZCDFElect.Count-1]);
            }
			//###########
            if (_DocsPermission.AccessRight(UID_CODE,ZZLOGON_ID,"SECURITY_CODE"))
            {
				// These audit and security captions go through AuthObject rather than AddObject,
				// and only when the logon holds the SECURITY_CODE right for this screen; NEW_LINE
				// starts a row on the first item of each pair.
				objUOMENTM_USECURITY_CODE1.NEW_LINE = true;
				objUOMENTM_USECURITY_CODE1.Name = "Txt_UOMENTM_USECURITY_CODE1";
				objUOMENTM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE1");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE1);
				objUOMENTM_USECURITY_CODE2.Name = "Txt_UOMENTM_USECURITY_CODE2";
				objUOMENTM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE2");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE2);
				objUOMENTM_USECURITY_CODE3.NEW_LINE = true;
				objUOMENTM_USECURITY_CODE3.Name = "Txt_UOMENTM_USECURITY_CODE3";
				objUOMENTM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE3");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE3);
				objUOMENTM_USECURITY_CODE4.Name = "Txt_UOMENTM_USECURITY_CODE4";
				objUOMENTM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE4");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE4);
				objUOMENTM_USECURITY_CODE5.NEW_LINE = true;
				objUOMENTM_USECURITY_CODE5.Name = "Txt_UOMENTM_USECURITY_CODE5";
				objUOMENTM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE5");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE5);
				objUOMENTM_USECURITY_CODE6.Name = "Txt_UOMENTM_USECURITY_CODE6";
				objUOMENTM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_CODE6");
				oXForm.AuthObject(objUOMENTM_USECURITY_CODE6);
				objUOMENTM_USECURITY_RIGHT.NEW_LINE = true;
				objUOMENTM_USECURITY_RIGHT.Name = "Txt_UOMENTM_USECURITY_RIGHT";
				objUOMENTM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE,"lbl_USECURITY_RIGHT");
				oXForm.AuthObject(objUOMENTM_USECURITY_RIGHT);
				objUOMENTM_USTAGE_CODE.NEW_LINE = false;
				objUOMENTM_USTAGE_CODE.Name = "Txt_UOMENTM_USTAGE_CODE";
				objUOMENTM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_USTAGE_CODE");
				oXForm.AuthObject(objUOMENTM_USTAGE_CODE);
				objUOMENTM_UZADD_DATE.NEW_LINE = true;
				objUOMENTM_UZADD_DATE.Name = "Txt_UOMENTM_UZADD_DATE";
				objUOMENTM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_DATE");
				oXForm.AuthObject(objUOMENTM_UZADD_DATE);
				objUOMENTM_UZADD_USER.Name = "Txt_UOMENTM_UZADD_USER";
				objUOMENTM_UZADD_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZADD_USER");
				oXForm.AuthObject(objUOMENTM_UZADD_USER);
				objUOMENTM_UZCHG_DATE.NEW_LINE = true;
				objUOMENTM_UZCHG_DATE.Name = "Txt_UOMENTM_UZCHG_DATE";
				objUOMENTM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_DATE");
				oXForm.AuthObject(objUOMENTM_UZCHG_DATE);
				objUOMENTM_UZCHG_USER.Name = "Txt_UOMENTM_UZCHG_USER";
				objUOMENTM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE,"lbl_UZCHG_USER");
				oXForm.AuthObject(objUOMENTM_UZCHG_USER);
	        }
			// Added with STATUS_CODE HIDDEN, outside the permission check.
			objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
			objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_UXDIR_CODE");
			objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
			objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
			objDATA_VFS_UXDIR_CODE.Index = 102002;
			objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
			oXForm.AddObject(objDATA_VFS_UXDIR_CODE);
			// Shows the screen code and is registered through AuthObject regardless of permission.
			objUOMENTM_XUID_CODE.NEW_LINE = true;
			objUOMENTM_XUID_CODE.Name = "Txt_UOMENTM_XUID_CODE";
			objUOMENTM_XUID_CODE.Caption = _Captions.Caption(UID_CODE,"lbl_XUID_CODE");
			objUOMENTM_XUID_CODE.Text = "UID02126A";
			oXForm.AuthObject(objUOMENTM_XUID_CODE);
			// Dependencies are processed only after every form object exists, then the finished
			// form is attached to the window.
			objXDepend.Process();
			oXForm.AddXDepend(objXDepend.Depends);
			oWindow.AddWebForm(oXForm);
			// The grid panel runs its own OnInit with the request context before WxfLook_Up is set
			// and before the window receives it.
			_WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
			_WebCellsPanel.Name      = "Wxf";
			_WebCellsPanel.UID_CODE  = UID_CODE;
			_WebCellsPanel.USQL_CODE = "QID02126A";
			_WebCellsPanel.STATUS_CODE = "VIEW";
			_WebCellsPanel.IsRender  = true;
			_WebCellsPanel.DbName    = DbName;
			_WebCellsPanel.PageSize  = 15;
			_WebCellsPanel.OnInit(objHttpContext);
			_WebCellsPanel.WxfLook_Up = true;
			if(_WebCellsPanel.USQL_CODE != ""){
			oWindow.AddWxfPanel(_WebCellsPanel);
			}
			oWindow.DbName = DbName;
			// Window initialisation comes last so it sees every panel, lookup, form and grid
			// attached above.
			oWindow.OnInit(objHttpContext);
		}
		/// <summary>
		/// Relies on OnInit having created Trans, the window and the grid. It builds the toolbar,
		/// writes view codes back, filters and processes the grid, and then renders the window to
		/// the writer.
		/// </summary>
		public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
		{
			// The grid's VIEW_STATUS and the current stage are published into the panel set before
			// the window renders it.
			objWebPanels.setValue ("UID02126A","view_status", _WebCellsPanel.VIEW_STATUS);
			objWebPanels["UID02126A","stage"]   = ZZVIEW_STAGEU_CODE;
			//=======================================================================
			dbToolbar  objdbToolbar  =  new dbToolbar();
			// The toolbar is built from the BASIC button code and the entity's DATA_STATUS_CODE;
			// its XWebBTNS is what the window later receives.
			objdbToolbar.BTNS_CODE = "BASIC;";
			objdbToolbar.UID_CODE = UID_CODE;
			objdbToolbar.Trans = Trans;
			objdbToolbar.DATA_STATUS_CODE = _UID02126AEntity.DATA_STATUS_CODE;
			objdbToolbar.Process ();
			objWebBTNS = objdbToolbar.XWebBTNS;
			ZZBTNS objZZBTNS = new ZZBTNS();
			objZZBTNS.BTNS_CODE = "UID02126A_FUNS;" + "Basic_VFS";
			objZZBTNS.UID_CODE = UID_CODE;
			objZZBTNS.BTN_CLASS_CODE = "FUNS";
			objZZBTNS.Trans = Trans;
			objZZBTNS.DATA_STATUS_CODE = _UID02126AEntity.DATA_STATUS_CODE;
			objZZBTNS.Process();
			if (objZZBTNS.BTNS != null)
			{
			}
			ZZBTNS oZZBTNS= new ZZBTNS();
			oZZBTNS.BTNS_CODE = "ADVANCE;" + "UID02126A";
			oZZBTNS.UID_CODE = UID_CODE;
			oZZBTNS.BTN_CLASS_CODE = "PRINT";
			oZZBTNS.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			oZZBTNS.Trans = Trans;
			oZZBTNS.DATA_STATUS_CODE = _UID02126AEntity.DATA_STATUS_CODE;
			oZZBTNS.Process();
			if (oZZBTNS.BTNS != null)
			{
			}
			//=======================================================================
			oWindow.AddToolBar(objWebBTNS);
			// The stage caption shows the current stage, and both view codes are written back into
			// the status object OnInit reads them from.
			objUOMENTM_USTAGE_CODE.Text            = ZZVIEW_STAGEU_CODE;
			_STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
			_STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
			oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			//============================================================================
			_WebCellsPanel.Trans    = Trans;
			// The grid gets the same view codes, the event arguments and the entity's PK_DATA as
			// its pointer value.
			_WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
			_WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
			_WebCellsPanel.ZZEventArgs      = ZZEventArgs;
			_WebCellsPanel.Pointer_Value    = _UID02126AEntity.PK_DATA;
			if(_WebCellsPanel.USQL_CODE != ""){
				// A filter is added only when both a column choice and search text are present.
				// Option text containing ";" is already a column list; the exact key
				// ZZLOOKUP_ANY_COLUMN is expanded to the three columns; anything else is one
				// column with an empty first argument, so option "UOMENTM.UOM_CODE" with text "KG"
				// gives AddXWhereClause("", "UOMENTM.UOM_CODE", "KG").
				if (_WebOption.Text != "" && _WebLookup.Text != ""){
				  // Each name is prefixed with ";", giving
				  // ";UOMENTM.ITEM_NO;UOMENTM.UOM_CODE;UOMENTM.UOM_ENG", which also satisfies the
				  // ";" form used in the first case.
				  String oLOOKUP_COLUMN_NAME = "";
				  oLOOKUP_COLUMN_NAME+=";UOMENTM.ITEM_NO";
				  oLOOKUP_COLUMN_NAME+=";UOMENTM.UOM_CODE";
				  oLOOKUP_COLUMN_NAME+=";UOMENTM.UOM_ENG";
				  ZZTrace.Error(ZFILE_NAME,"lookup_xxxxxx" + _WebOption.Text);
				  if(_WebOption.Text.IndexOf(";") >= 0){
					  _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",_WebOption.Text,_WebLookup.Text);
				  }else if(_WebOption.Text == "ZZLOOKUP_ANY_COLUMN"){
					  _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN",oLOOKUP_COLUMN_NAME,_WebLookup.Text);
				  } else {
					  _WebCellsPanel.AddXWhereClause("",_WebOption.Text,_WebLookup.Text);
				  }
				}
			}
			//============================================================================
			_WebCellsPanel.Process ();
			// Window initial
			oWindow.WindowsStatus = _STATUS_DATA;
			// The window receives the status object, Trans and the exception list before it writes
			// the page.
			oWindow.UID_CODE = "UID02126A";
			oWindow.Template = "";
			oWindow.Trans = Trans;
			oWindow.Exceptions = Exceptions;
			oWindow.Render(objTextWriter);
		}
		//******************************| Getter:Setter |*************************************//
		public UID02126AE Entity
		{
			// Swapping the entity changes what setValue fills, getValue shows and Render reads for
			// status and pointer.
			get { return _UID02126AEntity; }
			set { _UID02126AEntity = value; }
		}
		public string ZZLookup
		{
			// Passes through to the lookup text that Render uses as the grid search value.
			get { return _WebLookup.Text; }
			set { _WebLookup.Text = value; }
		}
		public string ZZWebOption
		{
			// Passes through to the chosen option key that Render uses to select the filter case.
			get { return _WebOption.Text; }
			set { _WebOption.Text = value; }
		}
		public WebPanels ZZPanels
		{
			// Anything set before OnInit is replaced by the dbTab panels.
			get { return objWebPanels; }
			set { objWebPanels = value; }
		}
		public string DbName
		{
			// OnInit overwrites this with ZZGeneral.DbName(), so set it only after OnInit if a
			// different database is wanted.
			get { return _DbName; }
			set { _DbName = value; }
		}
		public string ZZLiveBlock
		{
			// Set from status in OnInit and used as the key into the live-session store.
			get { return _ZZLiveBlock; }
			set { _ZZLiveBlock = value; }
		}
		public string ZZLOGON_ID
		{
			// Filled in OnInit from the live-session store and used in the SECURITY_CODE
			// permission check.
			get { return _ZZLOGON_ID; }
			set { _ZZLOGON_ID = value; }
		}
		public string ZZEventOpts
		{
			// This and the event properties below are overwritten from status in OnInit.
			get { return _ZZEventOpts; }
			set { _ZZEventOpts = value; }
		}
		public string ZZVIEW_STATUS_CODE
		{
			// Render writes this back into status and passes it to the window and grid.
			get { return _ZZVIEW_STATUS_CODE; }
			set { _ZZVIEW_STATUS_CODE = value; }
		}
		public string ZZVIEW_STAGEU_CODE
		{
			get { return _ZZVIEW_STAGEU_CODE; }
			set { _ZZVIEW_STAGEU_CODE = value; }
		}
		public string ZZEventStatus
		{
			get { return _ZZEventStatus; }
			set { _ZZEventStatus = value; }
		}
		public string ZZEventStage
		{
			get { return _ZZEventStage; }
			set { _ZZEventStage = value; }
		}
		public string ZZEventArgs
		{
			// Passed to the grid in Render.
			get { return _ZZEventArgs; }
			set { _ZZEventArgs = value; }
		}
		public string LOGON_LANG
		{
			// When status supplies no language, OnInit takes it from the live-session store.
			get { return _LOGON_LANG; }
			set { _LOGON_LANG = value; }
		}
		public string ATVT_CODE
		{
		    get { return _ATVT_CODE; }
		    set { _ATVT_CODE = value; }
		}
		public string DATA_STATUS_CODE
	    {
		    // Starts as "NONE"; the toolbars in Render read the entity's DATA_STATUS_CODE instead.
		    get { return _DATA_STATUS_CODE; }
		    set { _DATA_STATUS_CODE = value; }
	    }		
	}
}
