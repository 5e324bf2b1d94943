// Stand-in for the AspNetPager web control (Wuqi.Webdiyer.AspNetPager): a numeric pager whose page
// links post back to it; the page reads CurrentPageIndex (1-based) and PageSize to page its data
// source, sets RecordCount, and rebinds in its PageChanged handler.
using System;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Wuqi.Webdiyer
{
    [ToolboxData("<{0}:AspNetPager runat=server></{0}:AspNetPager>")]
    public class AspNetPager : WebControl, IPostBackEventHandler
    {
        public event EventHandler PageChanged;

        public AspNetPager() : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>Number of records to page through.</summary>
        public int RecordCount
        {
            get { object o = ViewState["RecordCount"]; return o == null ? 0 : (int)o; }
            set { ViewState["RecordCount"] = value < 0 ? 0 : value; }
        }

        /// <summary>Records on one page (10 unless set).</summary>
        public int PageSize
        {
            get { object o = ViewState["PageSize"]; return o == null ? 10 : (int)o; }
            set { ViewState["PageSize"] = value < 1 ? 1 : value; }
        }

        /// <summary>Current page, from 1 to PageCount.</summary>
        public int CurrentPageIndex
        {
            get
            {
                object o = ViewState["CurrentPageIndex"];
                int index = o == null ? 1 : (int)o;
                if (index > PageCount) index = PageCount;
                return index < 1 ? 1 : index;
            }
            set { ViewState["CurrentPageIndex"] = value; }
        }

        public int PageCount
        {
            get { return RecordCount == 0 ? 1 : (RecordCount + PageSize - 1) / PageSize; }
        }

        /// <summary>
        /// Sets CurrentPageIndex and raises PageChanged straight away; the real control first
        /// raises a cancellable PageChanging event, which this stub does not have.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            int index;
            if (!int.TryParse(eventArgument, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
                return;
            CurrentPageIndex = index;
            OnPageChanged(EventArgs.Empty);
        }

        protected virtual void OnPageChanged(EventArgs e)
        {
            EventHandler handler = PageChanged;
            if (handler != null)
                handler(this, e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            int current = CurrentPageIndex;
            int count = PageCount;
            RenderLink(writer, 1, "|<", current > 1);
            RenderLink(writer, current - 1, "<", current > 1);
            // Renders a link for every page, where the real control shows at most
            // NumericButtonCount numbered links.
            for (int i = 1; i <= count; i++)
                RenderLink(writer, i, i.ToString(CultureInfo.InvariantCulture), i != current);
            RenderLink(writer, current + 1, ">", current < count);
            RenderLink(writer, count, ">|", current < count);
        }

        private void RenderLink(HtmlTextWriter writer, int index, string text, bool enabled)
        {
            if (enabled)
            {
                string script = Page == null ? "" : Page.ClientScript.GetPostBackClientHyperlink(this, index.ToString(CultureInfo.InvariantCulture));
                writer.AddAttribute(HtmlTextWriterAttribute.Href, script);
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(text);
                writer.RenderEndTag();
            }
            else
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Span);
                writer.WriteEncodedText(text);
                writer.RenderEndTag();
            }
            writer.Write(" ");
        }
    }
}
