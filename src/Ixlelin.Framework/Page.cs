// Ixlelin.Framework.UI: the handler that the web host starts, the request's status and panels, and the page.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// ProcessRequest runs OnInit, Process and Render in that order. IsReusable is false, so the
    /// host takes a new handler for each request and the fields hold only that request's state.
    /// </summary>
    public class BaseAction : IHttpHandler
    {
        public StreamContext Trans;
        public string DbName = "";
        public string ZZEventArgs = "";
        public string ZZVIEW_STATUS_CODE = "";
        public bool IsReusable
        {
            get { return false; }
        }
        public void ProcessRequest(HttpContext objHttpContext)
        {
            objHttpContext.Response.ContentType = "text/html";
            // OnInit runs first so a subclass can fill ZZEventArgs and ZZVIEW_STATUS_CODE before
            // Process reads them.
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            // Flush pushes the text buffered in the HtmlTextWriter out to the response.
            objTextWriter.Flush();
        }
        // ZZEventArgs is "ACTION;CODE"
        public virtual void Process()
        {
            // the added ";" makes sure cArgs[1] exists. For example, "RETRIEVE" splits to
            // ["RETRIEVE","",""] and gives code "", while "X;a;b" gives action X and code "a" and
            // drops "b".
            string[] cArgs = (ZZEventArgs + ";").Split(';');
            switch (cArgs[0])
            {
                // an empty action, as on a first load with no event, runs no hook but still
                // renders.
                case "":
                    break;
                case "RETRIEVE":
                    OnRetrieve(cArgs[1]);
                    break;
                case "SAVE":
                    // SAVE picks the hook by the case-sensitive view status, and any status other
                    // than ADDNEW or UPDATE does nothing.
                    if (ZZVIEW_STATUS_CODE == "ADDNEW") OnAddNew();
                    else if (ZZVIEW_STATUS_CODE == "UPDATE") OnUpdate();
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                case "DEFAULT":
                    OnDefault();
                    break;
                default:
                    // any other action name goes to OnUserDef with the code that follows the first
                    // ';'.
                    OnUserDef(cArgs[0], cArgs[1]);
                    break;
            }
        }
        /// <summary>
        /// every hook is empty by default, so a subclass overrides only the ones it needs.
        /// </summary>
        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnDefault() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }
    }

    // the request's fields; a value that it is given is kept over the request's
    public class XStatus
    {
        private HttpRequest _Request;
        private VContexts _Values = new VContexts();
        public void OnInit(HttpContext objHttpContext)
        {
            _Request = objHttpContext.Request;
        }
        public string this[string cName]
        {
            // a value set here is found ignoring case and wins over the request. Before OnInit, a
            // name that was not set reads as "".
            get { return _Values.ContainsKey(cName) ? _Values[cName] : (_Request == null ? "" : _Request[cName] ?? ""); }
            set { _Values[cName] = value; }
        }
    }

    // values by screen and key, posted back with the page as ZZPanel.<uid>.<key>
    public class WebPanels
    {
        /// <summary>
        /// the keys are "&lt;uid&gt;.&lt;key&gt;", so ["A","PK"] is stored under "A.PK".
        /// </summary>
        internal VContexts Values = new VContexts();
        public string this[string cUID, string cKey]
        {
            get { return Values[cUID + "." + cKey]; }
            set { Values[cUID + "." + cKey] = value; }
        }
        /// <summary>
        /// the pairs are stored as a URL-encoded query string, so {ITEM_NO:"a b"} becomes
        /// "ITEM_NO=a+b", and getVContexts reverses this with ParseQueryString.
        /// </summary>
        public void setValue(string cUID, string cKey, VContexts objValues)
        {
            List<string> oPairs = new List<string>();
            foreach (KeyValuePair<string, string> oPair in objValues)
                oPairs.Add(HttpUtility.UrlEncode(oPair.Key) + "=" + HttpUtility.UrlEncode(oPair.Value));
            this[cUID, cKey] = string.Join("&", oPairs);
        }
        public VContexts getVContexts(string cUID, string cKey)
        {
            VContexts oValues = new VContexts();
            NameValueCollection oPairs = HttpUtility.ParseQueryString(this[cUID, cKey]);
            // ParseQueryString gives a null name for a part without '=', and such parts are
            // skipped.
            foreach (string cName in oPairs.AllKeys)
                if (cName != null) oValues[cName] = oPairs[cName];
            return oValues;
        }
        internal void Load(HttpRequest objRequest)
        {
            // QueryString is read before Form, so a field that appears in both keeps the form's
            // value. Substring(8) drops the eight characters of "ZZPanel.".
            foreach (NameValueCollection oFields in new NameValueCollection[] { objRequest.QueryString, objRequest.Form })
                foreach (string cName in oFields.AllKeys)
                    if (cName != null && cName.StartsWith("ZZPanel."))
                        Values[cName.Substring(8)] = oFields[cName];
        }
    }

    public class dbTab
    {
        public string UID_CODE = "";
        public StreamContext Trans;
        public WebPanels Panels = new WebPanels();
        public void Create()
        {
            // the old panels are discarded first, so values set before Create are lost. Outside a
            // request, Panels stays empty.
            Panels = new WebPanels();
            if (HttpContext.Current != null)
                Panels.Load(HttpContext.Current.Request);
        }
    }

    internal static class XHtml
    {
        internal static string H(string cText)
        {
            return HttpUtility.HtmlEncode(cText ?? "");
        }
        // a text for a '...' string of a script inside an attribute
        internal static string Js(string cText)
        {
            // backslashes are doubled before quotes are escaped, so the backslash added to a quote
            // is not doubled again. For example, a\b'c becomes a\\b\'c, which is then HTML-encoded
            // because it sits in an attribute.
            return H((cText ?? "").Replace("\\", "\\\\").Replace("'", "\\'"));
        }
        // a comma separated status list holds the view status ("" is VIEW)
        internal static bool Holds(string cList, string cStatus)
        {
            // the commas make only whole items match, so "VIEW,UPDATE" holds "UPDATE" but not
            // "UPD", and an empty status is checked as VIEW.
            return ("," + cList + ",").Contains("," + (cStatus == "" ? "VIEW" : cStatus) + ",");
        }
    }

    public class Window
    {
        /// <summary>
        /// ZZEvent fills three hidden fields that Render writes and then submits the first form.
        /// RefreshData posts DEFAULT for an editable field in VIEW mode, and in XREF mode it marks
        /// a field 'invalid' when its value is not among its list options, with an empty value
        /// counting as found.
        /// </summary>
        private const string SCRIPT = @"<script>
function ZZEvent(args, status, opts) {
  var f = document.forms[0];
  f.ZZEventArgs.value = args; f.ZZEventStatus.value = status; f.ZZEventOpts.value = opts || '';
  f.submit();
}
function RefreshData(uget, mode, field) {
  var e = document.forms[0].elements[field];
  if (mode == 'VIEW' && !e.readOnly) ZZEvent('DEFAULT', document.forms[0].ZZVIEW_STATUS_CODE.value, '');
  if (mode == 'XREF' && e.list) {
    var found = e.value == '';
    for (var i = 0; i < e.list.options.length; i++) if (e.list.options[i].value == e.value) found = true;
    e.className = found ? '' : 'invalid';
  }
}
</script>";
        /// <summary>
        /// ZZEvent* fields are always written empty, so a later submit that does not go through
        /// ZZEvent carries no earlier action.
        /// </summary>
        private static readonly string[] STATUS_FIELDS = { "ZZLiveBlock", "LOGON_LANG", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage" };
        public StreamContext Trans;
        public string ZZLiveBlock = "";
        public string LOGON_LANG = "";
        public string DbName = "";
        public string UID_CODE = "";
        public string Template = "";
        public string VIEW_STATUS_CODE = "";
        public string VIEW_STAGEU_CODE = "";
        public XStatus WindowsStatus = new XStatus();
        public List<LogisticException> Exceptions = new List<LogisticException>();
        private string _Path = "";
        private WebPanels _Panels = new WebPanels();
        private List<WebLookup> _Lookups = new List<WebLookup>();
        private List<XForm> _Forms = new List<XForm>();
        private List<WebCellsPanel> _WxfPanels = new List<WebCellsPanel>();
        private List<WebBTNS> _ToolBars = new List<WebBTNS>();

        public void AddPanels(WebPanels objPanels) { _Panels = objPanels; }
        public void AddLookUp(WebLookup objLookup) { _Lookups.Add(objLookup); }
        public void AddWebForm(XForm objForm) { _Forms.Add(objForm); }
        public void AddToolBar(WebBTNS objBTNS) { _ToolBars.Add(objBTNS); }
        public void AddWxfPanel(WebCellsPanel objPanel)
        {
            // the panel copies ZZLiveBlock when it is added, so ZZLiveBlock has to be set before
            // AddWxfPanel.
            objPanel.ZZLiveBlock = ZZLiveBlock;
            _WxfPanels.Add(objPanel);
        }
        // the posted values into the controls, the lookup and its option
        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest oRequest = objHttpContext.Request;
            _Path = oRequest.FilePath;
            // only forms and lookups added before this call get the posted values.
            foreach (XForm oForm in _Forms)
                oForm.Load(oRequest);
            foreach (WebLookup oLookup in _Lookups)
            {
                // every lookup reads the same WebLookup.FIELD request value, so several lookups
                // receive the same text.
                oLookup.Text = oRequest[WebLookup.FIELD] ?? "";
                if (oLookup.XWebOption != null)
                    oLookup.XWebOption.Text = oRequest[oLookup.XWebOption.Name] ?? "";
            }
        }
        public void Render(HtmlTextWriter objTextWriter)
        {
            // an empty status becomes VIEW, and that one string goes to toolbars, lookups, forms
            // and panels alike.
            string cStatus = VIEW_STATUS_CODE == "" ? "VIEW" : VIEW_STATUS_CODE;
            objTextWriter.Write("<!DOCTYPE html><html lang=\"" + XHtml.H(LOGON_LANG) + "\"><head><meta charset=\"utf-8\"><title>" + XHtml.H(UID_CODE) + "</title>"
                + "<style>th{text-align:left}.invalid{background:#fcc}.marked{background:#ffd}.grid tr[onclick]{cursor:pointer}.msg{color:#b00}</style>"
                + SCRIPT + "</head><body><form method=\"post\" action=\"" + XHtml.H(_Path) + "\"><h3>" + XHtml.H(UID_CODE) + " " + XHtml.H(cStatus) + "</h3>");
            foreach (string cName in STATUS_FIELDS)
                Hidden(objTextWriter, cName, cName.StartsWith("ZZEvent") ? "" : WindowsStatus[cName]);
            // IsPostBack is always written as "Y", so every submit of this page carries it.
            Hidden(objTextWriter, "IsPostBack", "Y");
            foreach (KeyValuePair<string, string> oPanel in _Panels.Values)
                Hidden(objTextWriter, "ZZPanel." + oPanel.Key, oPanel.Value);
            // the body is written in this order: toolbars, messages, lookups, forms, then cell
            // panels.
            foreach (WebBTNS oBTNS in _ToolBars)
                oBTNS.Render(objTextWriter, cStatus);
            foreach (LogisticException oException in Exceptions)
                objTextWriter.Write("<div class=\"msg\">" + XHtml.H(oException.Name + ": " + oException.Logistic + " " + oException.Refx) + "</div>");
            foreach (WebLookup oLookup in _Lookups)
                oLookup.Render(objTextWriter, cStatus);
            foreach (XForm oForm in _Forms)
                oForm.Render(objTextWriter, cStatus, Trans);
            foreach (WebCellsPanel oPanel in _WxfPanels)
                oPanel.Render(objTextWriter, cStatus);
            objTextWriter.Write("</form></body></html>");
            // the page is the last use of the view's connection
            Trans.Close();
        }
        private static void Hidden(HtmlTextWriter objTextWriter, string cName, string cValue)
        {
            // both the name and the value are HTML-encoded so quotes in them cannot end the
            // attribute.
            objTextWriter.Write("<input type=\"hidden\" name=\"" + XHtml.H(cName) + "\" value=\"" + XHtml.H(cValue) + "\">");
        }
    }
}
namespace Ixlelin.Framework.Commigration
{
    // the signed-in blocks (ZZLIVEBLOCK): a block's row, empty when the block is unknown
    public class XLiveManagement
    {
        /// <summary>
        /// one instance is shared by every caller in the process, so its DbName has to be set
        /// before the indexer is used.
        /// </summary>
        private static XLiveManagement _Instance = new XLiveManagement();
        public string DbName = "";
        public static XLiveManagement getInstance()
        {
            return _Instance;
        }
        public VContexts this[string LIVE_BLOCK]
        {
            get
            {
                // LIVE_BLOCK is passed as the @p0 parameter, not joined into the SQL text, and
                // when several rows match only the first is returned.
                List<VContexts> oRows = StreamContext.Read(DbName, "SELECT * FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", LIVE_BLOCK);
                return oRows.Count > 0 ? oRows[0] : new VContexts();
            }
        }
    }
}
