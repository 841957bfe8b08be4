// Ixlelin.Framework.UI: the screen's controls, form, lookup, grid, toolbar and the tables that describe them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Reports;
using Ixlelin.Framework.Business;
namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// Base of the form inputs. Each component writes one input element, and Length sets both size
    /// and maxlength. Subclasses change only InputType or the list hooks, except WebCaption, which
    /// replaces Render.
    /// </summary>
    public class AComponent
    {
        public string Name = "";
        public string Text = "";
        public string Caption = "";
        public string STATUS_CODE = "";
        public string OnBlurEvents = "";
        public int Length = 0;
        public int Height = 0;
        public int Decimal_Point = 0;
        public int COLSPAN = 1;
        public int ROWSPAN = 1;
        public int Index = 0;
        public bool Compulsory = false;
        public bool NEW_LINE = false;
        public bool NEW_CELL = false;
        public bool LINE_REVEAL = false;
        protected string InputType = "text";
        // editable when STATUS_CODE holds the view status, hidden when HIDDEN, read-only otherwise
        internal virtual void Render(HtmlTextWriter objTextWriter, string cStatus, StreamContext objTrans, string cOnChange)
        {
            bool bEdit = XHtml.Holds(STATUS_CODE, cStatus);
            // A HIDDEN status turns any component into a hidden input, whatever its InputType.
            string cType = STATUS_CODE == "HIDDEN" ? "hidden" : InputType;
            // Checkboxes always post "Y" and are pre-checked only when Text is exactly "Y". A
            // browser posts nothing for an unchecked box, so XForm.Load leaves Text as it was.
            string cChecked = InputType == "checkbox" && Text == "Y" ? " checked" : "";
            // Only editable fields can get required; every other field gets readonly instead.
            objTextWriter.Write("<input type=\"" + cType + "\" name=\"" + XHtml.H(Name) + "\" value=\"" + XHtml.H(InputType == "checkbox" ? "Y" : Text) + "\"" + cChecked
                + (Length > 0 ? " size=\"" + Length + "\" maxlength=\"" + Length + "\"" : "")
                + (bEdit ? (Compulsory ? " required" : "") : " readonly")
                + (OnBlurEvents != "" ? " onblur=\"" + XHtml.H(OnBlurEvents) + "\"" : "")
                + (cOnChange != "" ? " onchange=\"" + XHtml.H(cOnChange) + "\"" : "")
                + ListAttribute(bEdit) + ">");
            // The datalist is written only for editable fields, directly after the input it
            // serves.
            if (bEdit) RenderList(objTextWriter, objTrans);
        }
        /// <summary>
        /// Hooks for WebTextBox; the base adds no attribute and writes no list.
        /// </summary>
        protected virtual string ListAttribute(bool bEdit) { return ""; }
        protected virtual void RenderList(HtmlTextWriter objTextWriter, StreamContext objTrans) { }
    }
    public class WebTextBox : AComponent
    {
        /// <summary>
        /// When Browser is null the box renders as a plain input.
        /// </summary>
        public WebBrowser Browser;
        public string UGET_CODE = "";
        protected override string ListAttribute(bool bEdit)
        {
            // The list id <Name>_list must match the id that RenderList passes to
            // WebBrowser.Render, or the input and its datalist no longer connect.
            return bEdit && Browser != null ? " list=\"" + XHtml.H(Name) + "_list\"" : "";
        }
        protected override void RenderList(HtmlTextWriter objTextWriter, StreamContext objTrans)
        {
            if (Browser != null) Browser.Render(objTextWriter, Name + "_list", objTrans);
        }
    }
    public class WebFloatBox : AComponent { }
    public class WebDateBox : AComponent { public WebDateBox() { InputType = "date"; } }
    public class WebCheckBox : AComponent { public WebCheckBox() { InputType = "checkbox"; } }
    public class WebHideBox : AComponent { public WebHideBox() { InputType = "hidden"; } }
    public class WebCaption : AComponent
    {
        internal override void Render(HtmlTextWriter objTextWriter, string cStatus, StreamContext objTrans, string cOnChange)
        {
            // Writes only a span holding Text and ignores status, Length and change handlers;
            // being no input, it posts nothing back.
            objTextWriter.Write("<span id=\"" + XHtml.H(Name) + "\">" + XHtml.H(Text) + "</span>");
        }
    }

    // the browse list of a text box: the values of ACTIVE_FIELD "TABLE.COLUMN"
    public class WebBrowser
    {
        public string UGET_CODE = "";
        public string Data_Viewer = "";
        public string ACTIVE_FIELD = "";
        internal void Render(HtmlTextWriter objTextWriter, string cId, StreamContext objTrans)
        {
            // ACTIVE_FIELD must be a TABLE.COLUMN pair that passes IsName before its parts go into
            // the SQL text. A bare name, or anything else, writes no datalist.
            if (!StreamContext.IsName(ACTIVE_FIELD) || ACTIVE_FIELD.IndexOf('.') < 0)
                return;
            string[] cField = ACTIVE_FIELD.Split('.');
            objTextWriter.Write("<datalist id=\"" + XHtml.H(cId) + "\">");
            // For example, "CUSTOMER.CITY" runs SELECT DISTINCT CITY AS VALUE FROM CUSTOMER ORDER
            // BY 1.
            foreach (VContexts oRow in objTrans.Select("SELECT DISTINCT " + cField[1] + " AS VALUE FROM " + cField[0] + " ORDER BY 1"))
                objTextWriter.Write("<option value=\"" + XHtml.H(oRow["VALUE"]) + "\">");
            objTextWriter.Write("</datalist>");
        }
    }

    public class XForm
    {
        public string UID_CODE = "";
        public string DbName = "";
        /// <summary>
        /// _Objects render ordered by Index in the first table and take posted values in Load.
        /// _AuthObjects render in insertion order in a second table.
        /// </summary>
        private List<AComponent> _Objects = new List<AComponent>();
        private List<AComponent> _AuthObjects = new List<AComponent>();
        private List<VContexts> _Depends = new List<VContexts>();
        public void AddObject(AComponent objComponent) { _Objects.Add(objComponent); }
        public void AuthObject(AComponent objComponent) { _AuthObjects.Add(objComponent); }
        // a change of OBJECT_NAME clears DEPEND_NAME
        public void AddXDepend(List<VContexts> objDepends) { _Depends.AddRange(objDepends); }
        internal void Load(HttpRequest objRequest)
        {
            // Copies posted values by Name. A field absent from the request keeps its current
            // Text.
            foreach (AComponent oComponent in _Objects)
                if (objRequest[oComponent.Name] != null)
                    oComponent.Text = objRequest[oComponent.Name];
        }
        internal void Render(HtmlTextWriter objTextWriter, string cStatus, StreamContext objTrans)
        {
            // OrderBy is a stable sort, so components with equal Index keep the order in which
            // they were added.
            RenderRows(objTextWriter, _Objects.OrderBy(o => o.Index), cStatus, objTrans);
            RenderRows(objTextWriter, _AuthObjects, cStatus, objTrans);
        }
        private void RenderRows(HtmlTextWriter objTextWriter, IEnumerable<AComponent> objComponents, string cStatus, StreamContext objTrans)
        {
            objTextWriter.Write("<table><tr>");
            bool bFirst = true;
            foreach (AComponent oComponent in objComponents)
            {
                string cOnChange = "";
                // Every matching dependency adds one clearing statement. For example, rows (CITY,
                // STREET) and (CITY, ZIP) make a change of CITY blank both STREET and ZIP.
                foreach (VContexts oDepend in _Depends)
                    if (oDepend["OBJECT_NAME"] == oComponent.Name)
                        cOnChange += "this.form.elements['" + oDepend["DEPEND_NAME"] + "'].value='';";
                // Hidden components write no caption cell and leave bFirst untouched, so a
                // NEW_LINE on the first visible component still opens no empty row.
                if (oComponent.STATUS_CODE == "HIDDEN")
                {
                    oComponent.Render(objTextWriter, cStatus, objTrans, cOnChange);
                    continue;
                }
                if (oComponent.NEW_LINE && !bFirst)
                    objTextWriter.Write("</tr><tr>");
                bFirst = false;
                // A compulsory field's caption gets a trailing asterisk. COLSPAN applies to the
                // value cell only.
                objTextWriter.Write("<th>" + XHtml.H(oComponent.Caption) + (oComponent.Compulsory ? " *" : "") + "</th><td colspan=\"" + oComponent.COLSPAN + "\">");
                oComponent.Render(objTextWriter, cStatus, objTrans, cOnChange);
                objTextWriter.Write("</td>");
            }
            objTextWriter.Write("</tr></table>");
        }
    }

    // the lookup columns; when HIDDEN, a hidden field holding the first
    public class WebOption
    {
        public string Name = "";
        public string Text = "";
        public string STATUS_CODE = "";
        public string VIEW_STATUS_CODE = "";
        public string VIEW_STAGEU_CODE = "";
        /// <summary>
        /// Value and caption pairs, kept in the order they were added.
        /// </summary>
        private List<string[]> _Options = new List<string[]>();
        public void Add(string cValue, string cCaption)
        {
            _Options.Add(new string[] { cValue, cCaption });
        }
        internal void Render(HtmlTextWriter objTextWriter)
        {
            if (STATUS_CODE == "HIDDEN")
            {
                // With no options, the hidden value is empty.
                objTextWriter.Write("<input type=\"hidden\" name=\"" + XHtml.H(Name) + "\" value=\"" + XHtml.H(_Options.Count > 0 ? _Options[0][0] : "") + "\">");
                return;
            }
            objTextWriter.Write("<select name=\"" + XHtml.H(Name) + "\">");
            // Only the option whose value equals Text exactly is marked selected.
            foreach (string[] oOption in _Options)
                objTextWriter.Write("<option value=\"" + XHtml.H(oOption[0]) + "\"" + (oOption[0] == Text ? " selected" : "") + ">" + XHtml.H(oOption[1]) + "</option>");
            objTextWriter.Write("</select>");
        }
    }

    public class WebLookup
    {
        /// <summary>
        /// The one posted name of the quick lookup text, shared by every lookup rendered on a page.
        /// </summary>
        internal const string FIELD = "Txt_Quick_Lookup";
        public string Text = "";
        public string UGET_CODE = "";
        public string DbName = "";
        public StreamContext Trans;
        public WebOption XWebOption;
        internal void Render(HtmlTextWriter objTextWriter, string cStatus)
        {
            objTextWriter.Write("<div>");
            if (XWebOption != null) XWebOption.Render(objTextWriter);
            objTextWriter.Write("<input name=\"" + FIELD + "\" value=\"" + XHtml.H(Text) + "\">");
            // The Lookup button raises RETRIEVE;LOOKUP with status VIEW.
            if (XWebOption == null || XHtml.Holds(XWebOption.VIEW_STATUS_CODE, cStatus))
                objTextWriter.Write("<button type=\"button\" onclick=\"ZZEvent('RETRIEVE;LOOKUP','VIEW','')\">Lookup</button>");
            objTextWriter.Write("</div>");
        }
    }

    // the grid: the rows of USQL_CODE's query, PageSize a page; VIEW_STATUS["PAGE"] is its page
    public class WebCellsPanel
    {
        public string ZZMUKI_EDITION = "";
        public string Name = "";
        public string UID_CODE = "";
        public string USQL_CODE = "";
        public string STATUS_CODE = "";
        public string DbName = "";
        public string VIEW_STATUS_CODE = "";
        public string VIEW_STAGEU_CODE = "";
        public string ZZEventArgs = "";
        /// <summary>
        /// The PK_DATA of the row to mark, compared with the whole joined string.
        /// </summary>
        public string Pointer_Value = "";
        public bool IsRender = true;
        public bool WxfLook_Up = false;
        public int PageSize = 15;
        public StreamContext Trans;
        public VContexts VIEW_STATUS = new VContexts();
        internal string ZZLiveBlock = "";
        /// <summary>
        /// Search clauses kept as kind, columns and value until Process hands them to the query it
        /// builds.
        /// </summary>
        private List<string[]> _Wheres = new List<string[]>();
        private Wxf _Wxf = new Wxf();
        // the page from a page link ("<Name>;<page>"), else the one posted back in the panels
        public void OnInit(HttpContext objHttpContext)
        {
            WebPanels oPanels = new WebPanels();
            oPanels.Load(objHttpContext.Request);
            VIEW_STATUS = oPanels.getVContexts(UID_CODE, "view_status");
            // Appending ';' guarantees at least two parts. For example, "GRID1;3" gives {"GRID1",
            // "3", ""}, and a missing ZZEventArgs gives {"", ""}.
            string[] cArgs = ((objHttpContext.Request["ZZEventArgs"] ?? "") + ";").Split(';');
            // Event args of any other target leave the posted PAGE as it is.
            if (cArgs[0] == Name)
                VIEW_STATUS["PAGE"] = cArgs[1];
        }
        public void AddXWhereClause(string cKind, string cColumns, string cValue)
        {
            _Wheres.Add(new string[] { cKind, cColumns, cValue });
        }
        public void Process()
        {
            // The order matters. ZZSQLStatement first builds the columns and permission tests,
            // then the panel's search clauses are added, and only then does Make write
            // SQLStatement. Restrict stays 0, so every permitted row is fetched and paging happens
            // in Render.
            ZZSQLStatement oStatement = new ZZSQLStatement { Trans = Trans, UID_CODE = UID_CODE, ZZLiveBlock = ZZLiveBlock };
            oStatement.Process(USQL_CODE);
            ZZQLite oQLite = oStatement.oZZQLite;
            foreach (string[] oWhere in _Wheres)
                oQLite.AddXWhereClause(oWhere[0], oWhere[1], oWhere[2]);
            oQLite.Make();
            ZZCOLUMN oColumn = new ZZCOLUMN { Trans = Trans };
            List<bool> oKeys = new List<bool>();
            _Wxf.XDeclareStart();
            foreach (AttributeMapping oMapping in oQLite.AttributeMappings)
            {
                _Wxf.XDeclare(oMapping);
                oColumn.getDefault(oMapping.TableName, oMapping.ColumnName);
                oKeys.Add(oColumn.PK_COLUMN_BIT);
            }
            _Wxf.XDeclareFinal();
            QueryRows oRows = new QueryRows(Trans);
            oRows.CommandText = oQLite.SQLStatement;
            for (oRows.Open(); !oRows.EOF; oRows.MoveNext())
            {
                List<string> oPK_DATA = new List<string>();
                _Wxf.AddNew();
                // Values are read by position, which relies on Make listing the columns in
                // AttributeMappings order. Each key column adds ZZGeneral.Base64Encoder of
                // "COLUMN=value".
                for (int i = 0; i < _Wxf.Columns.Count; i++)
                {
                    _Wxf[_Wxf.Columns[i].Name] = oRows[i];
                    if (oKeys[i])
                        oPK_DATA.Add(ZZGeneral.Base64Encoder(_Wxf.Columns[i].ColumnName + "=" + oRows[i]));
                }
                // Key parts are joined with '|' in column order. A query without key columns gives
                // an empty PK_DATA.
                _Wxf.PK_DATA = string.Join("|", oPK_DATA);
                _Wxf.Update();
            }
            oRows.Close();
        }
        internal void Render(HtmlTextWriter objTextWriter, string cStatus)
        {
            if (!IsRender) return;
            // Ceiling division with at least one page. For example, 31 rows at PageSize 15 give
            // (31+14)/15 = 3 pages, and 0 rows give 1.
            int iPages = Math.Max(1, (_Wxf.Rows.Count + PageSize - 1) / PageSize);
            // PAGE is clamped into 1..iPages, so a zero, negative or too large page shows the
            // first or last page.
            int iPage = Math.Min(Math.Max(1, VIEW_STATUS.getInteger("PAGE")), iPages);
            // Rows are clickable only in lookup mode when STATUS_CODE holds the current status. A
            // click raises RETRIEVE;PICKUP with the row's PK_DATA.
            bool bPick = WxfLook_Up && XHtml.Holds(STATUS_CODE, cStatus);
            ZZCaptions oCaptions = new ZZCaptions();
            oCaptions.DbName = DbName;
            // Captions are read through a separate connection on every render. A heading with no
            // caption falls back to lbl_<column>.
            oCaptions.LoadCaption();
            objTextWriter.Write("<table class=\"grid\" id=\"" + XHtml.H(Name) + "\"><tr>");
            foreach (AttributeMapping oMapping in _Wxf.Columns)
                objTextWriter.Write("<th>" + XHtml.H(oCaptions.Caption(UID_CODE, "lbl_" + oMapping.ColumnName)) + "</th>");
            objTextWriter.Write("</tr>");
            foreach (VContexts oRow in _Wxf.Rows.Skip((iPage - 1) * PageSize).Take(PageSize))
            {
                objTextWriter.Write("<tr" + (oRow["PK_DATA"] == Pointer_Value ? " class=\"marked\"" : "")
                    + (bPick ? " onclick=\"ZZEvent('RETRIEVE;PICKUP','VIEW','" + XHtml.Js(oRow["PK_DATA"]) + "')\"" : "") + ">");
                foreach (AttributeMapping oMapping in _Wxf.Columns)
                    objTextWriter.Write("<td>" + XHtml.H(oRow[oMapping.Name]) + "</td>");
                objTextWriter.Write("</tr>");
            }
            objTextWriter.Write("</table><div>");
            // Each page link raises "<Name>;<page>", which OnInit reads back; the current page is
            // written as bold text instead.
            for (int i = 1; i <= iPages; i++)
                objTextWriter.Write(i == iPage ? "<b>" + i + "</b> " : "<a href=\"#\" onclick=\"ZZEvent('" + XHtml.Js(Name + ";" + i) + "','" + XHtml.Js(VIEW_STATUS_CODE) + "','');return false\">" + i + "</a> ");
            objTextWriter.Write("</div>");
        }
    }

    // the buttons of a toolbar, each shown in the view statuses of its STATUS_CODE
    public class WebBTNS
    {
        public List<VContexts> Buttons = new List<VContexts>();
        internal void Render(HtmlTextWriter objTextWriter, string cStatus)
        {
            objTextWriter.Write("<div>");
            foreach (VContexts oButton in Buttons)
            {
                if (!XHtml.Holds(oButton["STATUS_CODE"], cStatus)) continue;
                string cEvent = "ZZEvent('" + XHtml.Js(oButton["EVENT_ARGS"]) + "','" + XHtml.Js(oButton["EVENT_STATUS"]) + "','')";
                // Buttons whose EVENT_ARGS start with DELETE ask first, using the caption as the
                // question, so "Delete" asks "Delete?".
                if (oButton["EVENT_ARGS"].StartsWith("DELETE"))
                    cEvent = "if (confirm('" + XHtml.Js(oButton["CAPTION"]) + "?')) " + cEvent;
                objTextWriter.Write("<button type=\"button\" onclick=\"" + cEvent + "\">" + XHtml.H(oButton["CAPTION"]) + "</button> ");
            }
            objTextWriter.Write("</div>");
        }
    }

    // the ZZBTNS rows of the ;-separated BTNS_CODE (and BTN_CLASS_CODE, when given), less those of another DATA_STATUS_CODE
    public class ZZBTNS
    {
        public string BTNS_CODE = "";
        public string UID_CODE = "";
        public string BTN_CLASS_CODE = "";
        public string VIEW_STAGEU_CODE = "";
        public string DATA_STATUS_CODE = "";
        public StreamContext Trans;
        /// <summary>
        /// Rebuilt by each Process call, and null before the first.
        /// </summary>
        public WebBTNS BTNS;
        public void Process()
        {
            BTNS = new WebBTNS();
            // Each code is queried on its own and its rows appended, so buttons follow code order,
            // then ORDINAL. A code given twice repeats its buttons, and an empty BTNS_CODE queries
            // once for code "". @p1 is bound once and used twice. Rows with an empty
            // DATA_STATUS_CODE show in every data status.
            foreach (string cCode in BTNS_CODE.Split(';'))
                foreach (VContexts oRow in Trans.Select("SELECT * FROM ZZBTNS WHERE BTNS_CODE = @p0 AND (@p1 = '' OR BTN_CLASS_CODE = @p1) ORDER BY ORDINAL", cCode, BTN_CLASS_CODE))
                    if (oRow["DATA_STATUS_CODE"] == "" || oRow["DATA_STATUS_CODE"] == DATA_STATUS_CODE)
                        BTNS.Buttons.Add(oRow);
        }
    }
    public class dbToolbar : ZZBTNS
    {
        /// <summary>
        /// Another name for BTNS, so it stays null until Process runs.
        /// </summary>
        public WebBTNS XWebBTNS
        {
            get { return BTNS; }
        }
    }

    public class ZZCaptions
    {
        public string DbName = "";
        private List<VContexts> _Captions = new List<VContexts>();
        public void LoadCaption()
        {
            // Loads every caption at once through Read, which opens and closes its own connection,
            // so the read takes no part in an open transaction.
            _Captions = StreamContext.Read(DbName, "SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION");
        }
        public string Caption(string UID_CODE, string LABEL_ID)
        {
            // The first matching row wins; without a match, the label id itself is returned.
            foreach (VContexts oCaption in _Captions)
                if (oCaption["UID_CODE"] == UID_CODE && oCaption["LABEL_ID"] == LABEL_ID)
                    return oCaption["CAPTION"];
            return LABEL_ID;
        }
    }

    public class ZZCDF
    {
        public string UID_CODE = "";
        public StreamContext Trans;
        public List<VContexts> ZZCDFS = new List<VContexts>();
        public void Process()
        {
            // Replaces ZZCDFS with this UID_CODE's rows in ORDINAL order.
            ZZCDFS = Trans.Select("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", UID_CODE);
        }
    }

    public class XDepend
    {
        public string UID_CODE = "";
        public StreamContext Trans;
        public List<VContexts> Depends = new List<VContexts>();
        public void Process()
        {
            // Each row pairs an OBJECT_NAME with a DEPEND_NAME, the shape XForm.AddXDepend reads.
            Depends = Trans.Select("SELECT OBJECT_NAME, DEPEND_NAME FROM ZZDEPEND WHERE UID_CODE = @p0", UID_CODE);
        }
    }
}
