// Stand-in for Microsoft.mshtml (Internet Explorer's DOM through COM interop): only the members
// CMLib.Controller reads (form inputs and selects, a document's style sheets, an image's attributes).
// Nothing creates these objects here, so a cast of a DOM object to them gives null.
namespace mshtml
{
    public interface HTMLInputElement
    {
        string type { get; set; }
        string value { get; set; }
        string name { get; set; }
        bool @checked { get; set; }
    }

    public interface HTMLSelectElement
    {
        string name { get; set; }
        string value { get; set; }
    }

    public interface IHTMLStyleSheet
    {
        string cssText { get; set; }
    }

    public interface IHTMLStyleSheetsCollection
    {
        int length { get; }
    }

    public interface IHTMLDocument2
    {
        IHTMLStyleSheetsCollection styleSheets { get; }
        IHTMLStyleSheet createStyleSheet(string bstrHref, int lIndex);
    }

    public class HTMLImgClass
    {
        public string href { get; set; }
        public string fileSize { get; set; }
        public object getAttribute(string strAttributeName, int lFlags) { return null; }
    }
}
