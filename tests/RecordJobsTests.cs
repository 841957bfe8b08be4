// The record jobs of UID02126AM, each through UID02126AUI as the web host calls it, read back from the page and the database.
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

public class RecordJobsTests : ScreenTest
{
    /// <summary>
    /// Every browse and save in these tests reads or posts the item number under this field name.
    /// </summary>
    const string ITEM = "Txt_UOMENTM_ITEM_NO";

    [Fact]
    public void Browse_walks_the_records_by_item_and_stops_at_either_end()
    {
        // Browsing runs in item order, from A001 first to S003 last, and PREV and NEXT step from
        // the posted item.
        Assert.Equal("A001", Field(Page("ZZEventArgs=RETRIEVE;FIRST"), ITEM));
        Assert.Equal("A002", Field(Page("ZZEventArgs=RETRIEVE;NEXT", ITEM + "=A001"), ITEM));
        Assert.Equal("A001", Field(Page("ZZEventArgs=RETRIEVE;PREV", ITEM + "=A002"), ITEM));
        Assert.Equal("S003", Field(Page("ZZEventArgs=RETRIEVE;LAST"), ITEM));
        // Stepping past either end reports DataEOF or DataBOF against ITEM_NO instead of wrapping
        // around.
        Assert.Contains("ITEM_NO: DataEOF DataEOF", Messages(Page("ZZEventArgs=RETRIEVE;NEXT", ITEM + "=S003")));
        Assert.Contains("ITEM_NO: DataBOF DataBOF", Messages(Page("ZZEventArgs=RETRIEVE;PREV", ITEM + "=A001")));
    }

    [Fact]
    public void Browse_follows_ZZOrderByAsc_and_an_empty_table_is_blank()
    {
        // With ZZOrderByAsc set to NO, browsing runs in reverse item order, so FIRST gives S003
        // and LAST gives A001.
        Exec("UPDATE ZZSETTING SET SETTING_VALUE = 'NO' WHERE SETTING_CODE = 'ZZOrderByAsc'");
        Assert.Equal("S003", Field(Page("ZZEventArgs=RETRIEVE;FIRST"), ITEM));
        Assert.Equal("S002", Field(Page("ZZEventArgs=RETRIEVE;NEXT", ITEM + "=S003"), ITEM));
        Assert.Equal("A001", Field(Page("ZZEventArgs=RETRIEVE;LAST"), ITEM));
        // An empty table is expected to leave the fields blank and to report DataBlank.
        Exec("DELETE FROM UOMENTM");
        Assert.Contains("ITEM_NO: DataBlank DataBlank", Messages(Page("ZZEventArgs=RETRIEVE;FIRST")));
    }

    [Fact]
    public void A_record_opens_by_pickup_panels_fields_link_and_cancel()
    {
        // PICKUP finds the record by the PK_DATA in ZZEventOpts and fills the item name from the
        // item.
        string page = Page("ZZEventArgs=RETRIEVE;PICKUP", "ZZEventOpts=" + PkData("B001", "L", "PAL"));
        Assert.Equal("B001 L PAL 800", Field(page, ITEM) + " " + Field(page, "Txt_UOMENTM_UOM_CODE") + " " + Field(page, "Txt_UOMENTM_UOM_ENG") + " " + Field(page, "Txt_UOMENTM_UOM_XCHG"));
        Assert.Equal("Machine oil", Field(page, "Txt_VARIABLE_ITEM_NAME01"));

        // ACTIVETAB reopens the record named by the panel's X key fields.
        page = Page("ZZEventArgs=RETRIEVE;ACTIVETAB", "ZZPanel.UID02126A.XITEM_NO=C002", "ZZPanel.UID02126A.XUOM_CODE=KG", "ZZPanel.UID02126A.XUOM_ENG=G");
        Assert.Equal("C002 G", Field(page, ITEM) + " " + Field(page, "Txt_UOMENTM_UOM_ENG"));

        // A RETRIEVE posted with UPDATE status loads the record and keeps UPDATE, so the row is
        // ready for editing.
        page = Page(With(Keys("A002", "PCS", "CTN"), "ZZEventArgs=RETRIEVE;", "ZZEventStatus=UPDATE"));
        Assert.Equal("2000 UPDATE", Field(page, "Txt_UOMENTM_UOM_XCHG") + " " + Status(page));

        // The lnk_ key fields open a record just as the Txt_ key fields do.
        page = Page("ZZEventArgs=RETRIEVE;", "lnk_UOMENTM_ITEM_NO=A003", "lnk_UOMENTM_UOM_CODE=PCS", "lnk_UOMENTM_UOM_ENG=BOX");
        Assert.Equal("A003 500", Field(page, ITEM) + " " + Field(page, "Txt_UOMENTM_UOM_XCHG"));

        // Cancelling an unsaved ADDNEW drops the typed keys and shows A001, the first record, in
        // VIEW.
        page = Page(With(Keys("A003", "PCS", "CTN"), "ZZEventArgs=RETRIEVE;CANCEL", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=ADDNEW"));
        Assert.Equal("A001 VIEW", Field(page, ITEM) + " " + Status(page));
    }

    [Fact]
    public void Lookup_finds_by_any_column_or_by_one_with_wildcards()
    {
        // An any-column lookup of PAL finds B001 through its alternate unit; a one-column lookup
        // takes * as a wildcard and matches c* to C001 regardless of case.
        string page = Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=PAL");
        Assert.Equal("B001 PAL", Field(page, ITEM) + " " + Field(page, "Txt_UOMENTM_UOM_ENG"));
        Assert.Equal("C001", Field(Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=UOMENTM.ITEM_NO", "Txt_Quick_Lookup=c*"), ITEM));
        Assert.Equal("B002", Field(Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=UOMENTM.UOM_ENG", "Txt_Quick_Lookup=G"), ITEM));
        // A value found only under another column leaves the screen blank.
        Assert.Equal("", Field(Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=UOMENTM.ITEM_NO", "Txt_Quick_Lookup=PAL"), ITEM));
        page = Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Lookup=C001");
        // The column the lookup chose is carried in the panel field, and replaying it with
        // ACTIVETAB is expected to show a full first page of 15 rows.
        page = Page("ZZEventArgs=RETRIEVE;ACTIVETAB", "ZZPanel.UID02126A.lookup=C001", "ZZPanel.UID02126A.column=" + Field(page, "ZZPanel.UID02126A.column"));
        Assert.Equal(15, GridRows(page).Length);
    }

    [Fact]
    public void Lookup_ignores_what_is_not_a_column_and_takes_a_quote_as_text()
    {
        // A quick field that names no lookup column is ignored, so the screen falls back to the
        // first record and a full grid; a quote in the value is matched as literal text, so the
        // any-column search below finds nothing.
        string page = Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=ITEM_NO) OR (1=1", "Txt_Quick_Lookup=x' OR '1'='1");
        Assert.Equal("A001", Field(page, ITEM));
        Assert.Equal(15, GridRows(page).Length);
        page = Page("ZZEventArgs=RETRIEVE;LOOKUP", "Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN", "Txt_Quick_Lookup=x' OR '1'='1");
        Assert.Equal("", Field(page, ITEM));
        Assert.Empty(GridRows(page));
    }

    [Fact]
    public void AddNew_refuses_missing_unknown_and_duplicate_input_and_writes_nothing()
    {
        // Each missing key or rate is reported separately as DataMiss, in column order.
        Assert.Equal(new[] { "ITEM_NO: DataMiss", "UOM_ENG: DataMiss", "UOM_XCHG: DataMiss" }, Messages(Page("ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW")));
        // An unknown item or alternate unit is reported as DataNotFd with the value that failed.
        string page = Page(With(Keys("Z999", "", "XX"), "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_UOMENTM_UOM_XCHG=5"));
        Assert.Contains("ITEM_NO: DataNotFd Z999", Messages(page));
        Assert.Contains("UOM_ENG: DataNotFd XX", Messages(page));
        // A row whose key already exists is reported as DataExist, and that is the only message.
        Assert.Equal(new[] { "ITEM_NO: DataExist A001" }, Messages(Page(With(Keys("A001", "", "BOX"), "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_UOMENTM_UOM_XCHG=5"))));
        // CREATE TABLE AS SELECT copies the columns and rows but none of the keys, constraints or
        // defaults, so the rebuilt table no longer matches the schema and the save is expected to
        // fail with SystemError.
        Exec("CREATE TABLE T AS SELECT * FROM UOMENTM; DROP TABLE UOMENTM; ALTER TABLE T RENAME TO UOMENTM");
        Assert.StartsWith("UID02126A: SystemError", Messages(Page(With(Keys("B002", "", "BOX"), "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_UOMENTM_UOM_XCHG=5")))[0]);
        // 18 rows remain; SUM over the boolean test counts rows with rate 5, so 0 + 100 gives 100,
        // which shows that none of the refused saves wrote anything.
        Assert.Equal("18|100", Exec("SELECT COUNT(*), SUM(UOM_XCHG = 5) + 100 FROM UOMENTM"));
    }

    [Fact]
    public void AddNew_takes_the_base_unit_from_the_item_and_stamps_the_new_row()
    {
        // The posted base unit XX is replaced by the item's own unit KG, and after the save the
        // screen returns to VIEW.
        string page = Page(With(Keys("B002", "XX", "BOX"), "ZZEventArgs=SAVE", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_UOMENTM_UOM_XCHG=25.5"));
        Assert.Equal("VIEW KG Grease", Status(page) + " " + Field(page, "Txt_UOMENTM_UOM_CODE") + " " + Field(page, "Txt_VARIABLE_ITEM_NAME01"));
        // A NULL security code prints as an empty field; the comparison of the add date with the
        // literal yields 1 when the stamp sorts after it.
        Assert.Equal("KG|25.5|ADMIN||1", Exec("SELECT UOM_CODE, UOM_XCHG, ZADD_USER, ZSECURITY_CODE1, ZADD_DATE > '2026' FROM UOMENTM WHERE ITEM_NO = 'B002' AND UOM_ENG = 'BOX'"));
        Assert.Equal("ADMIN", Field(page, "Txt_UOMENTM_UZADD_USER"));
    }

    [Fact]
    public void Update_changes_the_rate_and_Delete_removes_the_row_and_shows_the_next()
    {
        // Saving in UPDATE changes only the rate and stamps the change user and the change date.
        string page = Page(With(Keys("A002", "PCS", "BOX"), "ZZEventArgs=SAVE", "ZZEventStatus=VIEW", "ZZVIEW_STATUS_CODE=UPDATE", "Txt_UOMENTM_UOM_XCHG=240"));
        Assert.Equal("VIEW ADMIN", Status(page) + " " + Field(page, "Txt_UOMENTM_UZCHG_USER"));
        Assert.Equal("240|ADMIN|1", Exec("SELECT UOM_XCHG, ZCHG_USER, ZCHG_DATE > '2026' FROM UOMENTM WHERE ITEM_NO = 'A002' AND UOM_ENG = 'BOX'"));

        // After a delete the screen moves on to the next record, A003.
        page = Page(With(Keys("A002", "PCS", "BOX"), "ZZEventArgs=DELETE", "ZZEventStatus=VIEW"));
        Assert.Equal("0", Exec("SELECT COUNT(*) FROM UOMENTM WHERE ITEM_NO = 'A002' AND UOM_ENG = 'BOX'"));
        Assert.Equal("A003", Field(page, ITEM));

        // SQLite matches column names regardless of case, so the update still finds its key column
        // and changes only the BOX row to 50, while CTN keeps 1000.
        Exec("ALTER TABLE UOMENTM RENAME COLUMN UOM_ENG TO uom_eng");
        Page(With(Keys("A001", "PCS", "BOX"), "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=UPDATE", "Txt_UOMENTM_UOM_XCHG=50"));
        Assert.Equal("50;1000", Exec("SELECT UOM_XCHG FROM UOMENTM WHERE ITEM_NO = 'A001' AND UOM_ENG IN ('BOX', 'CTN') ORDER BY UOM_ENG"));
    }

    [Fact]
    public void Default_fills_the_screen_defaults_and_the_item()
    {
        // DEFAULT fills both item names and the base unit from the item, sets the alternate unit
        // to the base unit, and replaces the posted rate 7 with 1.
        string page = Page(ITEM + "=C002", "Txt_UOMENTM_UOM_XCHG=7", "ZZEventArgs=DEFAULT", "ZZEventStatus=ADDNEW");
        Assert.Equal("ADDNEW", Status(page));
        Assert.Equal("Copper wire 2.5mm|Red PVC|KG|KG|1", string.Join("|", new[] { "Txt_VARIABLE_ITEM_NAME01", "Txt_VARIABLE_ITEM_NAME02", "Txt_UOMENTM_UOM_CODE", "Txt_UOMENTM_UOM_ENG", "Txt_UOMENTM_UOM_XCHG" }.Select(f => Field(page, f))));
    }

    [Fact]
    public void Rights_refuse_what_the_user_may_not_do_and_change_nothing()
    {
        string before = Exec("SELECT * FROM UOMENTM");
        // The VIEW block can read records; every save or delete it tries is refused with the right
        // it lacks, and the table stays as it was.
        string[] row = With(Keys("A001", "PCS", "BOX"), "ZZLiveBlock=VIEW", "Txt_UOMENTM_UOM_XCHG=9", "ZZEventStatus=VIEW");
        Assert.Equal(new[] { "UID02126A: NotAddnewRight" }, Messages(Page(With(row, "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW"))));
        Assert.Equal(new[] { "UID02126A: NotUpdateRight" }, Messages(Page(With(row, "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=UPDATE"))));
        Assert.Equal(new[] { "UID02126A: NotDeleteRight" }, Messages(Page(With(row, "ZZEventArgs=DELETE"))));
        Assert.Equal("A001", Field(Page("ZZLiveBlock=VIEW", "ZZEventArgs=RETRIEVE;FIRST"), ITEM));
        // An unknown block and an empty block (which still counts as given, so DEMO is not added)
        // both get NotAccessRight and an empty grid.
        foreach (string block in new[] { "ZZLiveBlock=NOBODY", "ZZLiveBlock=" })
        {
            string page = Page(block, "ZZEventArgs=RETRIEVE;FIRST");
            Assert.Equal(new[] { "UID02126A: NotAccessRight" }, Messages(page));
            Assert.Empty(GridRows(page));
        }
        Assert.Equal(before, Exec("SELECT * FROM UOMENTM"));
    }

    [Fact]
    public void Data_permission_keeps_a_user_to_the_rows_of_his_security_codes()
    {
        // The SALES block sees only rows under its security code: its first record is S001, and
        // the grid holds its 6 S rows.
        Assert.Equal("S001", Field(Page("ZZLiveBlock=SALES", "ZZEventArgs=RETRIEVE;FIRST"), ITEM));
        Assert.All(GridRows(Page("ZZLiveBlock=SALES")), r => Assert.StartsWith("S", r));
        Assert.Equal(6, GridRows(Page("ZZLiveBlock=SALES")).Length);
        // A row outside the user's codes counts as not found for update and delete, so its rate
        // stays at 100.
        Assert.Contains("ITEM_NO: DataNotFd A001", Messages(Page(With(Keys("A001", "PCS", "BOX"), "ZZLiveBlock=SALES", "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=UPDATE", "Txt_UOMENTM_UOM_XCHG=9"))));
        Assert.Contains("ITEM_NO: DataNotFd", Messages(Page(With(Keys("A001", "PCS", "BOX"), "ZZLiveBlock=SALES", "ZZEventArgs=DELETE"))));
        Assert.Equal("100", Exec("SELECT UOM_XCHG FROM UOMENTM WHERE ITEM_NO = 'A001' AND UOM_ENG = 'BOX'"));
        // A row added by SALES is stamped with that user and with security code S.
        Page(With(Keys("S002", "", "CTN"), "ZZLiveBlock=SALES", "ZZEventArgs=SAVE", "ZZVIEW_STATUS_CODE=ADDNEW", "Txt_UOMENTM_UOM_XCHG=240"));
        Assert.Equal("S|SALES", Exec("SELECT ZSECURITY_CODE1, ZADD_USER FROM UOMENTM WHERE ITEM_NO = 'S002' AND UOM_ENG = 'CTN'"));
    }

    [Fact]
    public void Search_Verify_and_Default_serve_a_caller()
    {
        // Works the model directly, without the page: Initialize has to come before Search, Verify
        // and Default, and the transaction has to be closed at the end.
        var logic = new UID02126AM { Trans = new StreamContext(ZZGeneral.DbName()), ZZLOGON_ID = "ADMIN", ZZLiveBlock = "DEMO" };
        logic.Initialize();
        var args = new XEventArgs { Top = 20 };
        // Search takes pairs of column Tn and value Vn; here A00* with BOX returns three rows,
        // each with its PK_DATA equal to the entity's.
        args.Data["T1"] = "ITEM_NO"; args.Data["V1"] = "A00*"; args.Data["T2"] = "UOM_ENG"; args.Data["V2"] = "BOX";
        List<VContexts> rows = logic.Search(args, new UID02126AE()).Wxf.Rows;
        Assert.Equal(new[] { "A001", "A002", "A003" }, rows.Select(r => r["ITEM_NO"]));
        Assert.Equal(PkData("A002", "PCS", "BOX"), rows[1]["PK_DATA"]);

        // Verify returns each entity with its own exception list: none for A001 and two for the
        // unknown item Z999.
        List<UID02126AE> checkedRows = logic.Verify(new List<UID02126AE> { new UID02126AE { ITEM_NO = "A001", UOM_ENG = "BOX", UOM_XCHG = 1 }, new UID02126AE { ITEM_NO = "Z999", UOM_ENG = "BOX", UOM_XCHG = 1 } });
        Assert.Equal(new[] { 0, 2 }, checkedRows.Select(e => e.Exceptions.Count));
        Assert.Equal("Hex nut M8", logic.Default(new List<UID02126AE> { new UID02126AE { ITEM_NO = "A002" } })[0].ITEM_NAME01);

        // With an empty logon id Search reports NotAccessRight instead of returning rows.
        logic.ZZLOGON_ID = "";
        Assert.Equal("NotAccessRight", logic.Search(args, new UID02126AE()).Exceptions[0].Logistic);
        logic.Trans.Close();
    }
}
