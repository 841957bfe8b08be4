// Ixlelin.Framework: the request, trace, exception and value types that every screen shares.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
namespace Ixlelin.Framework
{
    public static class ZZGeneral
    {
        /// <summary>
        /// a null field means the setting has not been read yet.
        /// </summary>
        private static string _DbName;
        // appSettings DbName, read once
        public static string DbName()
        {
            // a missing key is stored as "", so the configuration lookup is not repeated on later
            // calls.
            if (_DbName == null) _DbName = ConfigurationManager.AppSettings["DbName"] ?? "";
            return _DbName;
        }
        public static string XRequest(string cName)
        {
            HttpContext oContext = HttpContext.Current;
            // with no current request the result is "", and a name that is absent from the request
            // also gives "".
            return oContext == null ? "" : (oContext.Request[cName] ?? "");
        }
        public static string Base64Encoder(string cText)
        {
            // the text is encoded as UTF-8 bytes and then Base64, which is the form Spliter
            // decodes when DecodeBase64 is true.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
        }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG = false;
        public static void Debug(string cFile, object oMessage)
        {
            // Debug writes only while IXLELIN_DEBUG_LOG is true, and it goes through Error so both
            // share one line format.
            if (IXLELIN_DEBUG_LOG) Error(cFile, oMessage);
        }
        public static void Error(string cFile, object oMessage)
        {
            Console.Error.WriteLine(DateTime.Now.ToString("s") + " " + cFile + " " + oMessage);
        }
    }

    public class LogisticException : Exception
    {
        public string Name;
        public string Logistic;
        public string Refx;
        /// <summary>
        /// the base message joins the three parts with spaces, while Window.Render shows them as
        /// "Name: Logistic Refx".
        /// </summary>
        public LogisticException(string Name, string Logistic, string Refx) : base(Name + " " + Logistic + " " + Refx)
        {
            this.Name = Name;
            this.Logistic = Logistic;
            this.Refx = Refx;
        }
    }

    public class XEventArgs
    {
        public string UDEF_CODE = "";
        public string Events = "";
        public string STATUS_CODE = "";
        public string Sender = "";
        public int Top = 0;
        public VContexts Data = new VContexts();
    }

    // string values by key; an absent key reads as ""
    public class VContexts : Dictionary<string, string>
    {
        /// <summary>
        /// keys compare ordinally and ignore case, so "Item_No" and "ITEM_NO" are one entry.
        /// </summary>
        public VContexts() : base(StringComparer.OrdinalIgnoreCase) { }
        /// <summary>
        /// this indexer hides the dictionary's own, so the "" for an absent key holds only through
        /// a VContexts reference, and a null that is set is stored as "".
        /// </summary>
        public new string this[string cKey]
        {
            get { string cValue; return TryGetValue(cKey, out cValue) ? cValue : ""; }
            set { base[cKey] = value ?? ""; }
        }
        public string getValue(string cKey)
        {
            return this[cKey];
        }
        public int getInteger(string cKey)
        {
            int iValue;
            // when the value is absent or not a number, TryParse leaves iValue at 0, so 0 is
            // returned.
            int.TryParse(this[cKey], out iValue);
            return iValue;
        }
        public bool getBoolean(string cKey)
        {
            string cValue = this[cKey].ToUpperInvariant();
            // "yes", "Y", "true" and "1" give true in any case, while anything else, "" included,
            // gives false.
            return cValue == "YES" || cValue == "Y" || cValue == "TRUE" || cValue == "1";
        }
    }
}
