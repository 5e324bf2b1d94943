/*
 * Answers every first GET with one XML option list of the fee-group names from code_fee_group,
 * ordered by FEEGROUPCODE. Page_Load reads "mask" and "pos", BuildXML assembles the text, and
 * GetDoc parses it before Page_Load writes it as text/xml.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Text;
using System.Xml;
namespace CalbeRo.FeeCodes
{
    public class FEEGROUPAdapter : System.Web.UI.Page
    {
        private int iPos = 0;
        private string strMark;
        private string strPos;

        #region methods
        protected void Page_Load(object sender, System.EventArgs e)
        {

            if (!IsPostBack)
            {
                string thisURL = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A non-numeric "pos" makes int.Parse throw before any XML is built.
                    iPos = int.Parse(strPos);
                }
                XmlDocument xDoc = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(xDoc.OuterXml.ToString());
            }
        }

        public String BuildXML()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            // An empty or missing "mask" skips the query, so the output holds only the trailing
            // blank option.
            if (!string.IsNullOrEmpty(strMark))
            {
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                string strsql = "SELECT * FROM code_fee_group order by FEEGROUPCODE";
                DataSet dd = ooDA.GetAllSQL(strsql);
                if (dd != null)
                {
                    DataTable dt = dd.Tables[0];
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Names that are blank after trimming are skipped; the rest are
                            // written trimmed, as both the value and the label.
                            if (dt.Rows[i]["FEEGROUPNAME"].ToString().Trim() != "")
                            {
                                sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                                  dt.Rows[i]["FEEGROUPNAME"].ToString().Trim(), dt.Rows[i]["FEEGROUPNAME"].ToString().Trim());
                            }
                        }
                    }
                }
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            // Only ampersands are escaped, and the replacement runs over the whole text at once.
            // This works because the fixed header and tags contain no "&".
            return sb.ToString().Replace("&", "&amp;");
        }
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string strXML = BuildXML();
            try
            {
                // If parsing fails the error is discarded and the empty document is returned. Its
                // OuterXml is "", so the response body is empty.
                doc.LoadXml(strXML);
            }
            catch (Exception ex)
            {

            }
            return doc;
        }
        #endregion
    }
}
