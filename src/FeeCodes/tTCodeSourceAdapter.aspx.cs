/*
 * Returns the customer-source drop-down as XML. Page_Load reads mask, pos and userID into fields,
 * then GetDoc parses the string BuildXML assembles, and the page writes it as text/xml. BuildXML
 * depends on those fields, so it gives a filtered list only after Page_Load has set them.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Text;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 功能：客商来源
    /// 日期：2013-09-13
    /// </summary>
    public partial class TCodeSourceAdapter : System.Web.UI.Page
    {

        private string strMark;
        private string strPos;
        /// <summary>
        /// A non-zero value adds add="true" to the root element; a non-numeric pos makes int.Parse
        /// throw before any output is written.
        /// </summary>
        private int iPos = 0;
        public string strUserID = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                //获得当前URL
                string strReferer = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["userID"] != null)
                {
                    strUserID = Request.QueryString["userID"].ToString();
                }

                //设置Document
                XmlDocument xm = GetDoc();
                Response.ContentType = "text/xml";
                Response.Write(xm.OuterXml.ToString());
            }
        }


        /// <summary>
        /// 创建Xml
        /// </summary>
        public string BuildXML()
        {
            //Xml
            StringBuilder strXml = new StringBuilder();
            strXml.Append("<?xml version=\"1.0\" ?>");
            strXml.AppendFormat("<complete{0}>",
                iPos == 0 ? string.Empty : " add=\"true\"");

            // Without a mask only the trailing blank option is returned. The userID is passed to
            // GetTCodeSource as given, and it is empty when absent.
            if (!string.IsNullOrEmpty(strMark))
            {
                CalbeRo.EntityDA.T_ALL_DA da = new CalbeRo.EntityDA.T_ALL_DA();
                System.Data.DataSet ds = da.GetTCodeSource(strUserID);
                if (ds != null)
                {
                    foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                    {

                        // Rows with both SOURCEID and SOURCENAME blank are skipped. Every other
                        // row becomes an option with SOURCEID as its value and SOURCENAME as its
                        // text.
                        if (dr["SOURCEID"].ToString().Trim() != "" || dr["SOURCENAME"].ToString().Trim() != "")
                        {
                            strXml.AppendFormat("<option value=\"{0}\">{1}</option>",
                                dr["SOURCEID"].ToString().Trim(), dr["SOURCENAME"].ToString().Trim());
                        }

                    }
                }
            }

            // This blank option is always appended last, whatever the rows held.
            strXml.AppendFormat("<option value=\"{0}\">{1}</option>",
                     "", "");
            strXml.Append("</complete>");
            // Ampersands from the data are escaped so LoadXml can parse them, for example R&D
            // becomes R&amp;D.
            return strXml.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 返回XmlDocument对象
        /// </summary>
        /// <returns>返回XmlDocument对象</returns>
        public XmlDocument GetDoc()
        {
            XmlDocument xmdoc = new XmlDocument();
            string sXml = BuildXML();
            try
            {
                // A parse failure is discarded, and the document is still returned and written.
                xmdoc.LoadXml(sXml);
            }
            catch (Exception)
            {

            }

            return xmdoc;
        }
    } 
}
