/*
 * Serves an XML option list for a dropdown on the first GET: the country codes when the type query
 * value is "guo", or the distinct CHAU values when it is "chau". Page_Load stores mask and pos in
 * fields that getGUO and getCHAU then read. The pos value decides whether the root carries
 * add="true", and an empty mask yields only a single blank option. Each builder returns an XML
 * string, which Page_Load parses and writes back with a text/xml content type.
 */
using System;
using System.Linq;
using System.Web;
using CalbeRo.EntityDA;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.FeeCodes
{
    public partial class CodeCountrySetAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Set from the mask query value. getGUO and getCHAU query the database only when it is
        /// non-empty, and its content is never read.
        /// </summary>
        private string strMark;
        private string strPos;
        /// <summary>
        /// Parsed from pos. A value of 0, which is also the default when pos is absent, gives a
        /// plain complete root, and any other number adds add="true". A non-numeric pos makes
        /// int.Parse throw.
        /// </summary>
        private int iPos = 0;
        public string strTYPE = "";
        private System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Only the first request builds a response; a postback writes nothing here.
            if (!IsPostBack)
            {
                string url = Request.Url.ToString();
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["type"] != null)
                {
                    strTYPE = unicode.GetString(unicode.GetBytes(Request.QueryString["type"].ToString()));
                    if (strTYPE.Trim().Equals("chau"))
                    {
                        XmlDocument xml = new XmlDocument();
                        Response.ContentType = "text/xml";
                        string xmlStr = getCHAU();
                        // A parse failure is swallowed, and whatever the document then holds is
                        // written out.
                        try
                        {
                            xml.LoadXml(xmlStr);
                        }
                        catch (Exception) { }
                        Response.Write(xml.OuterXml.ToString());
                    }
                    else if (strTYPE.Trim().Equals("guo"))
                    {
                        XmlDocument xml = new XmlDocument();
                        Response.ContentType = "text/xml";
                        string xmlStr = getGUO();
                        try
                        {
                            xml.LoadXml(xmlStr);
                        }
                        catch (Exception) { }
                        Response.Write(xml.OuterXml.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// 返回国家列表
        /// </summary>
        /// <returns></returns>
        public string getGUO()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" ?>");
            // Example: iPos 0 gives <complete>, while iPos 2 gives <complete add="true">.
            sb.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA da = new T_ALL_DA();
                DataSet ds = da.GetAllSQL("SELECT * FROM code_country order by COUNTRYID");
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // A row is kept when either column has text, and only rows with both
                        // columns blank are skipped. Example: CN and China become <option
                        // value="CN">CN | China</option>.
                        if (dr["COUNTRYID"].ToString().Trim() != "" || dr["COUNTRY"].ToString().Trim() != "")
                        {
                            string strname = dr["COUNTRYID"].ToString().Trim() + " | " + dr["COUNTRY"].ToString().Trim();
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["COUNTRYID"].ToString().Trim(), strname);
                        }
                    }
                }
            }
            // A blank option always ends the list, even when the database was not queried.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            // Every & is turned into &amp; so that names containing it still load in LoadXml.
            // Other markup characters pass through unchanged.
            return sb.ToString().Replace("&", "&amp;");
        }

        /// <summary>
        /// 返回洲列表
        /// </summary>
        /// <returns></returns>
        public string getCHAU()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" ?>");
            sb.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : " add=\"true\"");
            if (!string.IsNullOrEmpty(strMark))
            {
                T_ALL_DA da = new T_ALL_DA();
                // Grouping returns each CHAU value once. isnull maps the null group to an empty
                // string, so it appears as an empty option in addition to the trailing blank one.
                DataSet ds = da.GetAllSQL("SELECT CHAU=isnull(CHAU,'') FROM code_country group by CHAU order by CHAU");
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        sb.AppendFormat("<option value=\"{0}\">{1}</option>", dr["CHAU"].ToString().Trim(), dr["CHAU"].ToString().Trim());
                    }
                }
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString().Replace("&", "&amp;");
        }

    }
}
