/*
 * Answers lookup requests for lane codes by writing straight into the HTTP body, and only on a
 * first, non-postback load. With an isbeing parameter it writes the trimmed result of GetBeingLane
 * for that value as plain text. Otherwise GetDoc parses the string that BuildXML assembles from
 * the mask and pos values Page_Load stored in fields, and writes it as text/xml. The complete root
 * holds one option per usable lane row, then a final empty option.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using CalbeRo.EntityDA;

namespace CalbeRo.FeeCodes
{
    public partial class TCodeLanesAdapter : System.Web.UI.Page
    {
        private string strMark;
        private string strPos;
        /// <summary>
        /// Stays 0 when pos is absent; any other value, negative included, makes BuildXML add
        /// add="true" to the root element.
        /// </summary>
        private int iPos = 0;
        public string strBeing = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                String str = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos, so such a request fails before any
                    // output is written.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["isbeing"]!=null)
                {
                   
                    strBeing = getBeing(Request.QueryString["isbeing"].ToString());
                    Response.Write(strBeing.Trim());
                }
                else
                {
                    XmlDocument xmlDoc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(xmlDoc.OuterXml.ToString());
                }
            }
        }

        public string getBeing(string strLaneID)
        {
            string strbeing = "";
            T_ALL_DA da = new T_ALL_DA();
            strbeing = da.GetBeingLane(strLaneID);
            return strbeing;
        }
        public string BuildXML()
        {
            StringBuilder sb1 = new StringBuilder();
            sb1.Append("<?xml version=\"1.0\" ?>");
            sb1.AppendFormat("<complete{0}>", (iPos == 0 ? string.Empty : " add=\"true\""));

            // Only whether mask is present matters, since its text never filters rows; with no
            // mask the document holds just the empty option.
            if (!String.IsNullOrEmpty(strMark))
            {
                T_ALL_DA da = new T_ALL_DA();

                DataSet ds = da.GetTCodeLanes();
                if (ds != null)
                {
                    foreach (DataRow row1 in ds.Tables[0].Rows)
                    {
                        // A row is kept when either field is non-blank. For LANEID "L1" and LANE
                        // "North" the option has value "L1" and text "L1 | North".
                        if (row1["LANEID"].ToString().Trim() != ""|| row1["LANE"].ToString().Trim() !="")
                        {
                            String strValue = String.Empty;

                            strValue = row1["LANEID"].ToString().Trim() + " | " + row1["LANE"].ToString().Trim();

                            sb1.AppendFormat("<option value=\"{0}\">{1}</option>",
                            row1["LANEID"].ToString().Trim(),
                            strValue);
                        }
                    }
                }
            }
            sb1.AppendFormat("<option value=\"{0}\">{1}</option>",
                 "",
                 "");
            sb1.Append("</complete>");

            // Every ampersand in the assembled text, including those from row data, becomes &amp;
            // before LoadXml sees it.
            return sb1.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string str = BuildXML();

            // A parse failure is discarded and the still empty document is returned, so the
            // response then carries no XML.
            try
            {
                doc.LoadXml(str);
            }
            catch (Exception ex)
            {
            }

            return doc;
        }
    }
}
