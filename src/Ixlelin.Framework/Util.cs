// Ixlelin.Framework.Util: conversions, empty tests and the PK_DATA splitter.
using System;
using System.Globalization;
using System.Text;
using Dot.StreamObject;
namespace Ixlelin.Framework.Util
{
    public static class Util
    {
        public static bool IsNullOrEmpty(string cValue)
        {
            return string.IsNullOrEmpty(cValue);
        }
        public static bool IsNullOrEmpty(decimal nValue)
        {
            // 0 counts as empty, so a real zero cannot be told apart from an unset value.
            return nValue == 0;
        }
    }

    public class XConvert
    {
        public string ZZLiveBlock = "";
        public StreamContext Trans;
        public string ToString(object oValue)
        {
            // the invariant culture keeps a decimal point as '.' whatever the server culture.
            return Convert.ToString(oValue, CultureInfo.InvariantCulture);
        }
        public decimal ToDecimal(string cValue)
        {
            decimal nValue;
            // NumberStyles.Number accepts sign, '.' and thousands commas, so "1,234.5" gives
            // 1234.5, while text that fails to parse gives 0.
            decimal.TryParse(cValue, NumberStyles.Number, CultureInfo.InvariantCulture, out nValue);
            return nValue;
        }
        public string ToDateTimeString(DateTime dValue)
        {
            // DateTime.MinValue, the entities' default, is written as "".
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }

    // reads "key=value" pairs, e.g. PK_DATA: base64("ITEM_NO=x")|base64("UOM_CODE=y")|...
    public class Spliter
    {
        private string _Text;
        private VContexts _Values = new VContexts();
        public char Separator = '|';
        public char Separatorb = '=';
        public bool DecodeBase64 = false;
        public Spliter(string cText)
        {
            // Split has to run before any read, or every key reads as "".
            _Text = cText ?? "";
        }
        public void Split()
        {
            foreach (string cPart in _Text.Split(Separator))
            {
                string cPair = cPart;
                if (DecodeBase64)
                {
                    try { cPair = Encoding.UTF8.GetString(Convert.FromBase64String(cPart)); }
                    catch (FormatException) { continue; }
                }
                int iAt = cPair.IndexOf(Separatorb);
                // iAt > 0 requires a non-empty key, so "=x" is skipped, "a=b=c" gives a → "b=c",
                // and a key that repeats keeps its last value.
                if (iAt > 0)
                    _Values[cPair.Substring(0, iAt)] = cPair.Substring(iAt + 1);
            }
        }
        public string this[string cKey]
        {
            // an absent key reads as "" because _Values is a VContexts and keys ignore case.
            get { return _Values[cKey]; }
        }
    }
}
