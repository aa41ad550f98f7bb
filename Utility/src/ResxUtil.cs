/*
 * Reads and rewrites the text of single named entries in a .resx file, matching
 * /root/data[@name]/value. Get and Set each load the whole file from the constructor's path on
 * every call, with external resolution turned off. Set saves the file back only when the entry
 * exists.
 */
using System;
using System.Resources;
using System.Xml;
using System.Xml.XPath;

namespace Utility
{
	public class ResxUtil
	{

		private string path_;
		public ResxUtil(string path)
		{
			path_ = path;
		}

		public bool Get(string key, out string value)
		{
			value = "";
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(path_);

			XPathNavigator navigator = document.CreateNavigator();
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", "http://www.w3.org/2001/XMLSchema");

			XPathNavigator select = navigator.SelectSingleNode("/root/data[@name=" + XPathLiteral(key) + "]/value");
			if (select == null) return false;

			value = select.Value;
			return true;
		}

		public bool Set(string key, string value)
		{
			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			document.Load(path_);

			XPathNavigator navigator = document.CreateNavigator();
			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", "http://www.w3.org/2001/XMLSchema");

			XPathNavigator select = navigator.SelectSingleNode("/root/data[@name=" + XPathLiteral(key) + "]/value");
			if (select == null) return false;

			select.SetValue(value);

			document.Save(path_);

			return true;
		}

		private static string XPathLiteral(string text)
		{
			if (text == null) return "''";
			if (text.IndexOf('\'') < 0) return "'" + text + "'";
			if (text.IndexOf('"') < 0) return "\"" + text + "\"";
			// Builds an XPath literal for any key. With no single quote it gives 'key'; otherwise,
			// with no double quote, it gives "key"; otherwise concat splits on the single quotes,
			// so a'b"c becomes concat('a',"'",'b"c').
			return "concat('" + text.Replace("'", "',\"'\",'") + "')";
		}
	}
}
