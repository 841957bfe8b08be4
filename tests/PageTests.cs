// The page of UID02126A: fields, toolbar, lookup and grid as UID02126AV renders them through UID02126AUI.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PageTests : ScreenTest
{
    [Fact]
    public void Opening_the_screen_shows_captioned_fields_toolbar_lookup_and_the_first_grid_page()
    {
        string page = Page();
        // Opening with no event and no status is expected to show the item field as read-only and
        // to caption it with a star.
        Assert.Contains("<th>Item No *</th>", page);
        Assert.Contains(" readonly", Input(page, "Txt_UOMENTM_ITEM_NO"));
        Assert.Contains("<input type=\"hidden\" name=\"IsPostBack\" value=\"Y\">", page);
        // With no status posted, the toolbar has only browsing, New and Lookup; Edit and Delete
        // appear only once a record is viewed.
        Assert.Equal(new[] { "First", "Prev", "Next", "Last", "New", "Lookup" }, Buttons(page));
        // The quick-lookup field comes preselected as the any-column choice while that setting is
        // on; the lookup test that turns it off gets a column select instead.
        Assert.Equal("ZZLOOKUP_ANY_COLUMN", Field(page, "Txt_Quick_Field"));
        // The grid shows 15 rows per page, so the 18 seeded rows fill one full page plus a second
        // page of 3, and the pager links to page 2 through the Wxf;2 event.
        Assert.Equal(15, GridRows(page).Length);
        Assert.Equal("A001 PCS BOX 100", GridRows(page)[0]);
        Assert.Contains("<th>Item No</th><th>Base Unit</th><th>Alternate Unit</th><th>Exchange Rate</th>", page);
        Assert.Contains("ZZEvent('Wxf;2','','');return false\">2</a>", page);
        Assert.Contains("<th>Security Code 1</th>", page);
    }

    [Fact]
    public void Security_captions_need_the_SECURITY_CODE_right_and_each_ZZCDF_row_adds_a_control()
    {
        // A ZZCDF row for this screen is expected to add one control: type D renders as a date
        // input, and COLUMN_NULLABLE N adds the star to its caption.
        Exec("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, CDF_LENGTH, STATUS_CODE, COLUMN_NULLABLE, ORDINAL) VALUES ('UID02126A', 'DUE', 'D', 'Due date', 10, 'ADDNEW', 'N', 108000)");
        string page = Page("ZZLiveBlock=SALES");
        // The SALES block gets no security-code control, while the DEMO page above shows its
        // caption.
        Assert.DoesNotContain("Txt_UOMENTM_USECURITY_CODE1", page);
        Assert.Equal("UID02126A", Field(page, "Txt_UOMENTM_XUID_CODE"));
        Assert.Contains("<th>Due date *</th><td colspan=\"1\"><input type=\"date\" name=\"Txt_CDF_DUE\"", page);
    }

    [Fact]
    public void Toolbar_shows_each_button_in_its_view_status_and_Delete_asks_first()
    {
        // In VIEW status Edit and Delete join the toolbar; Edit posts RETRIEVE with UPDATE as the
        // next status, and Delete sends its event only after the browser's confirm returns true.
        string page = Page("ZZEventArgs=RETRIEVE;FIRST", "ZZEventStatus=VIEW");
        Assert.Equal(new[] { "First", "Prev", "Next", "Last", "New", "Edit", "Delete", "Lookup" }, Buttons(page));
        Assert.Contains("onclick=\"ZZEvent('RETRIEVE;','UPDATE','')\">Edit", page);
        Assert.Contains("onclick=\"if (confirm('Delete?')) ZZEvent('DELETE','VIEW','')\">Delete", page);
        // ADDNEW and UPDATE both reduce the toolbar to Save and Cancel, and Save posts VIEW as the
        // status to return to.
        Assert.Equal(new[] { "Save", "Cancel" }, Buttons(Page("ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW")));
        page = Page(With(Keys("A001", "PCS", "BOX"), "ZZEventArgs=RETRIEVE;", "ZZEventStatus=UPDATE"));
        Assert.Equal(new[] { "Save", "Cancel" }, Buttons(page));
        Assert.Contains("onclick=\"ZZEvent('SAVE','VIEW','')\">Save", page);
    }

    [Fact]
    public void Grid_rows_open_their_record_the_current_one_is_marked_and_pages_stay()
    {
        string page = Page("ZZEventArgs=RETRIEVE;FIRST", "ZZEventStatus=VIEW");
        // The viewed record's row carries the marked class, and every row reopens its record
        // through RETRIEVE;PICKUP with the entity's own PK_DATA.
        Assert.Contains("<tr class=\"marked\" onclick=\"ZZEvent('RETRIEVE;PICKUP','VIEW','" + PkData("A001", "PCS", "BOX") + "')\"><td>A001</td>", page);
        page = Page("ZZEventArgs=Wxf;2", "ZZEventStatus=VIEW");
        // Page 2 holds rows 16 to 18 of the 18; view_status keeps PAGE=2, so a later request that
        // posts only that field still shows those 3 rows.
        Assert.Equal(new[] { "S002 PCS DOZ 12", "S003 PCS BOX 200", "S003 PCS CTN 2000" }, GridRows(page));
        Assert.Equal("PAGE=2", Field(page, "ZZPanel.UID02126A.view_status"));
        Assert.Equal(3, GridRows(Page("ZZPanel.UID02126A.view_status=PAGE=2")).Length);
        // A lookup also filters the grid, here to the two rows whose alternate unit is DOZ.
        page = Page("ZZEventArgs=RETRIEVE;LOOKUP", "ZZEventStatus=VIEW", "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=DOZ");
        Assert.Equal(new[] { "A001 PCS DOZ 12", "S002 PCS DOZ 12" }, GridRows(page));
    }

    [Fact]
    public void Lookup_offers_its_columns_when_any_column_is_off()
    {
        // With any-column lookup off, the quick field becomes a select of the three lookup columns
        // that keeps the posted column selected, and CTN under the alternate unit leaves 5 grid
        // rows.
        Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZLOOKUP_ANY_COLUMN'");
        string page = Page("Txt_Quick_Field=UOMENTM.UOM_ENG", "Txt_Quick_Lookup=CTN");
        Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"UOMENTM.ITEM_NO\">Item No</option><option value=\"UOMENTM.UOM_CODE\">Base Unit</option><option value=\"UOMENTM.UOM_ENG\" selected>Alternate Unit</option></select>", page);
        Assert.Equal(5, GridRows(page).Length);
        Assert.Contains("onclick=\"ZZEvent('RETRIEVE;LOOKUP','VIEW','')\">Lookup", page);
    }

    [Fact]
    public void Adding_offers_browse_lists_refreshes_and_dependent_fields()
    {
        // In ADDNEW the item field is editable, leaves the field through RefreshData, and offers a
        // datalist.
        string page = Page("ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW");
        string item = Input(page, "Txt_UOMENTM_ITEM_NO");
        Assert.DoesNotContain("readonly", item);
        Assert.Contains("onblur=\"RefreshData(&#39;UGET0171A&#39;,&#39;VIEW&#39;,&#39;Txt_UOMENTM_ITEM_NO&#39;);\"", item);
        Assert.Contains("list=\"Txt_UOMENTM_ITEM_NO_list\"", item);
        // Counts the '>' characters inside the item datalist body; N of them split it into N+1
        // pieces, so the subtraction yields 10.
        Assert.Equal(10, Regex.Match(page, "<datalist id=\"Txt_UOMENTM_ITEM_NO_list\">(.*?)</datalist>").Groups[1].Value.Split('>').Length - 1);
        Assert.Contains("<option value=\"PAL\">", Regex.Match(page, "<datalist id=\"Txt_UOMENTM_UOM_ENG_list\">(.*?)</datalist>").Value);
        // The alternate unit refreshes through XREF, and changing it clears the exchange rate,
        // which then has to be entered again.
        string unit = Input(page, "Txt_UOMENTM_UOM_ENG");
        Assert.Contains("RefreshData(&#39;UOM_CODE&#39;,&#39;XREF&#39;", unit);
        Assert.Contains("onchange=\"this.form.elements[&#39;Txt_UOMENTM_UOM_XCHG&#39;].value=&#39;&#39;;\"", unit);
        // The item name is shown read-only because it comes from the item, not from the user;
        // attribute quotes arrive HTML-encoded as &#39;.
        Assert.Contains(" readonly", Input(page, "Txt_VARIABLE_ITEM_NAME01"));
        Assert.Contains("function RefreshData(uget, mode, field)", page);
    }

    [Fact]
    public void A_refused_event_shows_its_messages_and_keeps_the_status_and_the_input()
    {
        // A save refused only for the missing rate keeps ADDNEW in both the heading and
        // ZZVIEW_STATUS_CODE and returns the typed item, unit and name unchanged.
        string page = Page(With(Keys("A001", "PCS", "PAL"), "ZZEventArgs=SAVE", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_VARIABLE_ITEM_NAME01=Hex bolt M8"));
        Assert.Equal(new[] { "UOM_XCHG: DataMiss" }, Messages(page));
        Assert.Equal("ADDNEW A001 PAL Hex bolt M8", Status(page) + " " + Field(page, "Txt_UOMENTM_ITEM_NO") + " " + Field(page, "Txt_UOMENTM_UOM_ENG") + " " + Field(page, "Txt_VARIABLE_ITEM_NAME01"));
        Assert.Equal("ADDNEW", Field(page, "ZZVIEW_STATUS_CODE"));
    }
}
