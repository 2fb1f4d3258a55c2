// Stand-in for the framework library's helpers (Ixlelin.Framework.Util), which is not to be had; only
// the members that the screen and the stand-in itself call.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Text;
using System.Web;

namespace Ixlelin.Framework.Util
{
    public static class ZZGeneral
    {
        public static string DbName()
        {
            return ConfigurationManager.AppSettings["DbName"] ?? "";
        }

        /// <summary>A request value from the query string or the form; "" when absent.</summary>
        public static string XRequest(string name)
        {
            return HttpContext.Current == null ? "" : HttpContext.Current.Request[name] ?? "";
        }

        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text ?? ""));
        }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG { get; set; }

        public static void Debug(string file, string message)
        {
            if (IXLELIN_DEBUG_LOG) Console.Error.WriteLine("DEBUG " + file + " " + message);
        }

        public static void Error(string file, string message)
        {
            Console.Error.WriteLine("ERROR " + file + " " + message);
        }

        public static void Error(string file, Exception exception)
        {
            Error(file, exception.ToString());
        }
    }

    public class XConvert : BLogic
    {
        public string ToString(object value)
        {
            return value == null ? "" : value.ToString();
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    /// <summary>Splits "a|b" into parts, Base64-decodes each when asked, and splits each into name and value.</summary>
    public class Spliter
    {
        private string _Text;
        private Dictionary<string, string> _Values = new Dictionary<string, string>();
        public char Separator { get; set; } = '|';
        public char Separatorb { get; set; } = '=';
        public bool DecodeBase64 { get; set; }

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public void Split()
        {
            foreach (string part in _Text.Split(Separator))
            {
                if (part == "") continue;
                string p = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(part)) : part;
                int i = p.IndexOf(Separatorb);
                if (i > 0) _Values[p.Substring(0, i)] = p.Substring(i + 1);
            }
        }

        public string this[string name]
        {
            get { return _Values.ContainsKey(name) ? _Values[name] : ""; }
        }
    }
}
