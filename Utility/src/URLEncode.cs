/*
 * Wraps HttpUtility URL coding; Encode treats null as empty and writes spaces as %20 instead of +.
 */
using System;
using System.Web;

namespace Utility
{
    public class URLEncode
    {
        static public string Encode(string s)
        {
            if (String.IsNullOrEmpty(s))
                s = "";

            return HttpUtility.UrlEncode(s).Replace("+", "%20");
        }

        static public string Decode(string s)
        {
            return HttpUtility.UrlDecode(s);
        }
    }
}
