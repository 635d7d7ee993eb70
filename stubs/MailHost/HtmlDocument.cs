// Stand-in for the message window's HTML engine: a plain document that holds the window's body as
// HTML. It has only what 001 reads (HTMLDocumentInterop.cs): the document's body element and that
// element's outer HTML; the other members throw NotImplementedException.
using System;
using System.Runtime.InteropServices;
using ObroVik.OE.HTMLDocumentInterop;

namespace MailHost
{
    // Public, as Mono hands out an IDispatch only for public classes.
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class HtmlDocument : IHTMLDocument2
    {
        readonly string content;

        /// <summary>A document whose body element holds content (HTML).</summary>
        internal HtmlDocument(string content) { this.content = content; }

        public object GetScript() => throw new NotImplementedException();
        public object GetAll() => throw new NotImplementedException();
        IHTMLElement IHTMLDocument2.GetBody() => new HtmlBody(content);
    }

    /// <summary>The document's body element.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    internal class HtmlBody : IHTMLElement
    {
        readonly string content;

        internal HtmlBody(string content) { this.content = content; }

        public void SetAttribute(string strAttributeName, object AttributeValue, int lFlags) => throw new NotImplementedException();
        public object GetAttribute(string strAttributeName, int lFlags) => throw new NotImplementedException();
        public bool RemoveAttribute(string strAttributeName, int lFlags) => throw new NotImplementedException();
        public void SetClassName(string p) => throw new NotImplementedException();
        public string GetClassName() => throw new NotImplementedException();
        public void SetId(string p) => throw new NotImplementedException();
        public string GetId() => throw new NotImplementedException();
        public string GetTagName() => throw new NotImplementedException();
        public IHTMLElement GetParentElement() => throw new NotImplementedException();
        public object GetStyle() => throw new NotImplementedException();
        public void SetOnhelp(object p) => throw new NotImplementedException();
        public object GetOnhelp() => throw new NotImplementedException();
        public void SetOnclick(object p) => throw new NotImplementedException();
        public object GetOnclick() => throw new NotImplementedException();
        public void SetOndblclick(object p) => throw new NotImplementedException();
        public object GetOndblclick() => throw new NotImplementedException();
        public void SetOnkeydown(object p) => throw new NotImplementedException();
        public object GetOnkeydown() => throw new NotImplementedException();
        public void SetOnkeyup(object p) => throw new NotImplementedException();
        public object GetOnkeyup() => throw new NotImplementedException();
        public void SetOnkeypress(object p) => throw new NotImplementedException();
        public object GetOnkeypress() => throw new NotImplementedException();
        public void SetOnmouseout(object p) => throw new NotImplementedException();
        public object GetOnmouseout() => throw new NotImplementedException();
        public void SetOnmouseover(object p) => throw new NotImplementedException();
        public object GetOnmouseover() => throw new NotImplementedException();
        public void SetOnmousemove(object p) => throw new NotImplementedException();
        public object GetOnmousemove() => throw new NotImplementedException();
        public void SetOnmousedown(object p) => throw new NotImplementedException();
        public object GetOnmousedown() => throw new NotImplementedException();
        public void SetOnmouseup(object p) => throw new NotImplementedException();
        public object GetOnmouseup() => throw new NotImplementedException();
        public object GetDocument() => throw new NotImplementedException();
        public void SetTitle(string p) => throw new NotImplementedException();
        public string GetTitle() => throw new NotImplementedException();
        public void SetLanguage(string p) => throw new NotImplementedException();
        public string GetLanguage() => throw new NotImplementedException();
        public void SetOnselectstart(object p) => throw new NotImplementedException();
        public object GetOnselectstart() => throw new NotImplementedException();
        public void ScrollIntoView(object varargStart) => throw new NotImplementedException();
        public bool Contains(IHTMLElement pChild) => throw new NotImplementedException();
        public int GetSourceIndex() => throw new NotImplementedException();
        public object GetRecordNumber() => throw new NotImplementedException();
        public void SetLang(string p) => throw new NotImplementedException();
        public string GetLang() => throw new NotImplementedException();
        public int GetOffsetLeft() => throw new NotImplementedException();
        public int GetOffsetTop() => throw new NotImplementedException();
        public int GetOffsetWidth() => throw new NotImplementedException();
        public int GetOffsetHeight() => throw new NotImplementedException();
        public IHTMLElement GetOffsetParent() => throw new NotImplementedException();
        public void SetInnerHTML(string p) => throw new NotImplementedException();
        public string GetInnerHTML() => throw new NotImplementedException();
        public void SetInnerText(string p) => throw new NotImplementedException();
        public string GetInnerText() => throw new NotImplementedException();
        public void SetOuterHTML(string p) => throw new NotImplementedException();
        public string GetOuterHTML() => "<body>" + content + "</body>";
    }
}
