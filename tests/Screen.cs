// Test helper: a fresh database from the shipped schema for each test, and requests through UID02126AUI as the web host makes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using Mono.Data.Sqlite;
using Ixlelin.Framework;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class ScreenTest
{
    /// <summary>
    /// The database file and the schema script UID02126A.sql are both looked up in the test output
    /// folder.
    /// </summary>
    static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
    // read before any HttpContext, which swaps in a configuration system that needs a web host
    static readonly string DbFile = Path.Combine(Folder, ZZGeneral.DbName());

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from the schema script on a
    /// fresh file; File.Delete does not throw when the file is missing.
    /// </summary>
    protected ScreenTest()
    {
        File.Delete(DbFile);
        Exec(File.ReadAllText(Path.Combine(Folder, "UID02126A.sql")));
    }

    /// <summary>
    /// Runs one SQL text, possibly several statements, on a new connection and returns the rows
    /// joined by ';' with columns joined by '|'; a NULL prints as empty, as in KG|25.5|ADMIN||1.
    /// </summary>
    protected static string Exec(string sql)
    {
        using (var connection = new SqliteConnection("Data Source=" + DbFile))
        {
            connection.Open();
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // ReadAll is lazy, so the join has to consume it here, while the connection is still
            // open.
            return string.Join(";", ReadAll(command.ExecuteReader()));
        }
    }

    static IEnumerable<string> ReadAll(SqliteDataReader reader)
    {
        // Convert.ToString turns DBNull into an empty string and SQLite booleans into 1 or 0.
        while (reader.Read())
            yield return string.Join("|", Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))));
    }

    // fields are "name=value"; the live block is DEMO unless one is given
    protected static string Page(params string[] fields)
    {
        // Any ZZLiveBlock entry, even one with an empty value, stops DEMO from being added.
        if (!fields.Any(f => f.StartsWith("ZZLiveBlock=")))
            fields = fields.Concat(new[] { "ZZLiveBlock=DEMO" }).ToArray();
        // Each field is split at its first '=', so values such as PAGE=2 keep their inner '='; a
        // field with no '=' makes Substring throw.
        string query = string.Join("&", fields.Select(f => HttpUtility.UrlEncode(f.Substring(0, f.IndexOf('='))) + "=" + HttpUtility.UrlEncode(f.Substring(f.IndexOf('=') + 1))));
        var writer = new StringWriter();
        var context = new HttpContext(new HttpRequest("", "http://localhost/UID02126A.aspx", query), new HttpResponse(writer));
        // Setting HttpContext.Current lets code that reads the current context see this request;
        // the parallelization switch above is needed because this static and the single database
        // file are shared.
        HttpContext.Current = context;
        new UID02126AUI().ProcessRequest(context);
        return writer.ToString();
    }

    protected static string[] Keys(string item, string unit, string alternate)
    {
        return new[] { "Txt_UOMENTM_ITEM_NO=" + item, "Txt_UOMENTM_UOM_CODE=" + unit, "Txt_UOMENTM_UOM_ENG=" + alternate };
    }

    protected static string[] With(string[] fields, params string[] more)
    {
        return fields.Concat(more).ToArray();
    }

    protected static string PkData(string item, string unit, string alternate)
    {
        // Builds PK_DATA through the entity itself, so the tests follow whatever encoding the
        // entity produces.
        return new UID02126AE { ITEM_NO = item, UOM_CODE = unit, UOM_ENG = alternate }.PK_DATA;
    }

    protected static string Field(string page, string name)
    {
        // Takes an input's value attribute when name is followed directly by value, and otherwise
        // a span's text; when neither matches, the result is empty, and entities such as &#39; are
        // decoded.
        Match input = Regex.Match(page, "name=\"" + Regex.Escape(name) + "\" value=\"(.*?)\"");
        Match span = Regex.Match(page, "<span id=\"" + Regex.Escape(name) + "\">(.*?)</span>");
        return HttpUtility.HtmlDecode(input.Success ? input.Groups[1].Value : span.Groups[1].Value);
    }

    protected static string Input(string page, string name)
    {
        // Returns the whole input tag, so tests can look for attributes such as readonly or
        // onblur.
        return Regex.Match(page, "<input [^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>").Value;
    }

    protected static string Status(string page)
    {
        return Regex.Match(page, "<h3>UID02126A (.*?)</h3>").Groups[1].Value;
    }

    protected static string[] Messages(string page)
    {
        return Regex.Matches(page, "<div class=\"msg\">(.*?)</div>").Cast<Match>().Select(m => m.Groups[1].Value.Trim()).ToArray();
    }

    protected static string[] Buttons(string page)
    {
        // Only labels made of word characters count as buttons.
        return Regex.Matches(page, ">(\\w+)</button>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    // the grid's rows, "ITEM_NO UOM_CODE UOM_ENG UOM_XCHG" each
    protected static string[] GridRows(string page)
    {
        // Matches only rows of exactly four adjacent cells, and Skip(1) drops group 0, the whole
        // match, so a row reads A001 PCS BOX 100.
        return Regex.Matches(page, "<tr[^>]*><td>(.*?)</td><td>(.*?)</td><td>(.*?)</td><td>(.*?)</td></tr>").Cast<Match>()
            .Select(m => string.Join(" ", m.Groups.Cast<Group>().Skip(1).Select(g => g.Value))).ToArray();
    }
}
