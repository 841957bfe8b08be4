// Ixlelin.Framework.Business: the business logic's base, its permissions, settings, defaults and queries.
using System;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;
namespace Ixlelin.Framework.Business
{
    /// <summary>
    /// Carries the shared StreamContext together with a live block and a logon id; it has no
    /// behaviour of its own.
    /// </summary>
    public class BLogic
    {
        public StreamContext Trans;
        public string ZZLiveBlock = "";
        public string ZZLOGON_ID = "";
    }

    public class ZZDocsPermission
    {
        public StreamContext Trans;
        public string ZZLiveBlock = "";
        public bool AccessRight(string UID_CODE, string LOGON_ID, string RIGHT_CODE)
        {
            // True when at least one ZZDOCS_RIGHT row matches all three values, which are bound as
            // @p0, @p1 and @p2 in that order; with no such row the result is false.
            return Trans.Select("SELECT 1 FROM ZZDOCS_RIGHT WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", UID_CODE, LOGON_ID, RIGHT_CODE).Count > 0;
        }
    }

    public class ZZDataPermission
    {
        public StreamContext Trans;
        public string ZZLiveBlock = "";
        public string ZZLOGON_ID = "";
        public string TABLE_NAME = "";
        public VContexts ACCESS_AUTH = new VContexts();
        public void DataAccessRight()
        {
            // Must run before SecurityCodes or AccessCondition. It replaces ACCESS_AUTH with the
            // first matching ZZDATA_RIGHT row, or with a new empty VContexts when none matches, so
            // nothing from an earlier table or logon lingers.
            List<VContexts> oRows = Trans.Select("SELECT * FROM ZZDATA_RIGHT WHERE LOGON_ID = @p0 AND TABLE_NAME = @p1", ZZLOGON_ID, TABLE_NAME);
            ACCESS_AUTH = oRows.Count > 0 ? oRows[0] : new VContexts();
        }
        // the column and the code of each non-empty security code of ACCESS_AUTH
        internal List<string[]> SecurityCodes()
        {
            List<string[]> oCodes = new List<string[]>();
            // Checks SECURITY_CODE1 through SECURITY_CODE6 in order and maps each onto column
            // ZSECURITY_CODEn. For example, SECURITY_CODE3 = "A" yields {"ZSECURITY_CODE3", "A"}.
            for (int i = 1; i <= 6; i++)
                if (ACCESS_AUTH["SECURITY_CODE" + i] != "")
                    oCodes.Add(new string[] { "ZSECURITY_CODE" + i, ACCESS_AUTH["SECURITY_CODE" + i] });
            return oCodes;
        }
        public void AccessCondition(Condition objCondition)
        {
            // Each code becomes an equality test on the caller's Condition. Condition ANDs its own
            // tests, so a row must match every non-empty code.
            foreach (string[] oCode in SecurityCodes())
                objCondition.Equals(oCode[0], oCode[1]);
        }
        /// <summary>
        /// Updates are restricted by exactly the same tests as reading.
        /// </summary>
        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
        /// <summary>
        /// Deletes are restricted by exactly the same tests as reading.
        /// </summary>
        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }

    public class ZZSetting
    {
        public StreamContext Trans;
        public string ZZLOGON_ID = "";
        public bool getBoolean(string SETTING_CODE, string DEFAULT_VALUE)
        {
            List<VContexts> oRows = Trans.Select("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE = @p0", SETTING_CODE);
            // Only the exact string "YES" counts as true, so "yes" or "Y" give false.
            // DEFAULT_VALUE applies only when no ZZSETTING row exists, not when the stored value
            // is empty. ZZLOGON_ID takes no part in the lookup.
            return (oRows.Count > 0 ? oRows[0]["SETTING_VALUE"] : DEFAULT_VALUE) == "YES";
        }
    }

    public class ZZDefault
    {
        public StreamContext Trans;
        public string UID_CODE = "";
        public string ZZLiveBlock = "";
        public string ZZLOGON_ID = "";
        public string getDefault(string COLUMN_NAME, string cValue)
        {
            List<VContexts> oRows = Trans.Select("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", UID_CODE, COLUMN_NAME);
            // A stored empty string is returned as it is; cValue is used only when no row matches
            // this UID_CODE and column.
            return oRows.Count > 0 ? oRows[0]["DEFAULT_VALUE"] : cValue;
        }
        public decimal getDefault(string COLUMN_NAME, decimal nValue)
        {
            // Passes "" as the fallback, so a missing row and an empty stored value both give
            // nValue. Any other text goes through XConvert.ToDecimal.
            string cValue = getDefault(COLUMN_NAME, "");
            return cValue == "" ? nValue : new XConvert().ToDecimal(cValue);
        }
    }

    // builds the query of a ZZUSQL code: no rows without the live block's ACCESS right, else those its data permission allows
    public class ZZSQLStatement
    {
        public StreamContext Trans;
        public string UID_CODE = "";
        public string ZZLiveBlock = "";
        public int Restrict = 0;
        public ZZQLite oZZQLite;
        public void Process(string USQL_CODE)
        {
            // Each call builds a fresh ZZQLite, so callers must read oZZQLite after Process rather
            // than keep an earlier instance.
            oZZQLite = new ZZQLite();
            oZZQLite.Restrict = Restrict;
            // Columns are added in ZZUSQL ORDINAL order, and each mapping's Name is its column
            // name.
            foreach (VContexts oRow in Trans.Select("SELECT TABLE_NAME, COLUMN_NAME FROM ZZUSQL WHERE USQL_CODE = @p0 ORDER BY ORDINAL", USQL_CODE))
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = oRow["TABLE_NAME"], ColumnName = oRow["COLUMN_NAME"], Name = oRow["COLUMN_NAME"] });
            List<VContexts> oLive = Trans.Select("SELECT LOGON_ID FROM ZZLIVEBLOCK WHERE LIVE_BLOCK = @p0", ZZLiveBlock);
            // When the live block has no row, the logon id stays empty and the checks below run
            // for that empty logon.
            string cLOGON_ID = oLive.Count > 0 ? oLive[0]["LOGON_ID"] : "";
            if (!new ZZDocsPermission { Trans = Trans }.AccessRight(UID_CODE, cLOGON_ID, "ACCESS"))
                oZZQLite.Wheres.Add("0 = 1");
            // Each distinct table gets its own data permission. Its codes become literal tests
            // such as ORDERS.ZSECURITY_CODE1 = 'A', quoted with Quote because ZZQLite builds plain
            // SQL text without parameters.
            foreach (string cTable in oZZQLite.Tables())
            {
                ZZDataPermission oPermission = new ZZDataPermission { Trans = Trans, ZZLOGON_ID = cLOGON_ID, TABLE_NAME = cTable };
                oPermission.DataAccessRight();
                foreach (string[] oCode in oPermission.SecurityCodes())
                    oZZQLite.Wheres.Add(cTable + "." + oCode[0] + " = " + ZZQLite.Quote(oCode[1]));
            }
        }
    }

    public class ZZQLite
    {
        public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
        public string SQLStatement = "";
        internal int Restrict = 0;
        internal List<string> Wheres = new List<string>();
        internal static string Quote(string cValue)
        {
            // Wraps the value in single quotes and doubles any inner quote, so it's becomes
            // 'it''s'.
            return "'" + cValue.Replace("'", "''") + "'";
        }
        internal List<string> Tables()
        {
            // Distinct table names in first-seen order; List.Contains compares case-sensitively,
            // so "A" and "a" count as two tables.
            List<string> oTables = new List<string>();
            foreach (AttributeMapping oMapping in AttributeMappings)
                if (!oTables.Contains(oMapping.TableName))
                    oTables.Add(oMapping.TableName);
            return oTables;
        }
        // kind "": one column; "ZZLOOKUP_ANY_COLUMN": any of the ;-separated columns. * stands for any run of characters.
        public void AddXWhereClause(string cKind, string cColumns, string cValue)
        {
            // A null or empty column list or value adds nothing, so an unfilled search field
            // leaves the query unfiltered.
            if (string.IsNullOrEmpty(cColumns) || string.IsNullOrEmpty(cValue))
                return;
            List<string> oTests = new List<string>();
            // Columns that fail IsName are dropped. For example, kind ZZLOOKUP_ANY_COLUMN with
            // "NAME;CITY" and "A*" adds (NAME LIKE 'A%' OR CITY LIKE 'A%').
            foreach (string cColumn in cKind == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(';') : new string[] { cColumns })
                if (StreamContext.IsName(cColumn))
                    oTests.Add(cColumn + " LIKE " + Quote(cValue.Replace('*', '%')));
            // When every column was dropped, no clause is added at all rather than empty brackets.
            if (oTests.Count > 0)
                Wheres.Add("(" + string.Join(" OR ", oTests) + ")");
        }
        public void Make()
        {
            // Columns are qualified as TABLE.COLUMN and the tables are listed comma-separated, so
            // several tables are joined only through the ANDed Wheres.
            List<string> oColumns = AttributeMappings.ConvertAll(m => m.TableName + "." + m.ColumnName);
            SQLStatement = "SELECT " + string.Join(", ", oColumns) + " FROM " + string.Join(", ", Tables());
            if (Wheres.Count > 0) SQLStatement += " WHERE " + string.Join(" AND ", Wheres);
            // A Restrict of zero or below writes no LIMIT.
            if (Restrict > 0) SQLStatement += " LIMIT " + Restrict;
        }
    }

    public class ZZCOLUMN
    {
        public StreamContext Trans;
        public bool PK_COLUMN_BIT = false;
        public void getDefault(string TABLE_NAME, string COLUMN_NAME)
        {
            // KeyColumns compares names ignoring case, so "id" matches a key column declared as
            // ID.
            PK_COLUMN_BIT = Trans.KeyColumns(TABLE_NAME).Contains(COLUMN_NAME);
        }
    }

    // the rows of a query: its declared columns, then a VContexts a row with its PK_DATA
    public class Wxf
    {
        public List<AttributeMapping> Columns = new List<AttributeMapping>();
        public List<VContexts> Rows = new List<VContexts>();
        /// <summary>
        /// _Row is the row being filled. AddNew starts it, the indexer and PK_DATA write into it,
        /// and Update appends it to Rows; without Update the filled values are dropped.
        /// </summary>
        private VContexts _Row = new VContexts();
        public void XDeclareStart()
        {
            // Declaring runs XDeclareStart, then XDeclare once per column, then XDeclareFinal.
            Columns.Clear();
        }
        public void XDeclare(AttributeMapping objMapping)
        {
            Columns.Add(objMapping);
        }
        public void XDeclareFinal()
        {
            // Drops the rows of any earlier fill so a new query starts empty.
            Rows.Clear();
        }
        public void AddNew()
        {
            _Row = new VContexts();
        }
        public string this[string cName]
        {
            get { return _Row[cName]; }
            set { _Row[cName] = value; }
        }
        public string PK_DATA
        {
            get { return _Row["PK_DATA"]; }
            set { _Row["PK_DATA"] = value; }
        }
        public void Update()
        {
            Rows.Add(_Row);
        }
    }
}
