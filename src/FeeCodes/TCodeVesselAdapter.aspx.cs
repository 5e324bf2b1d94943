/*
 * Serves either a vessel option list as XML or one vessel's EDI code as plain text, in answer to a
 * GET request. Page_Load first copies the mask and pos query values into fields. It then either
 * answers an edicode query through getedicode, or builds the option list through BuildXML and
 * GetDoc and writes it as text/xml. The fields must be set before BuildXML runs, because they
 * decide the root attribute and whether vessels are queried at all.
 */
namespace CalbeRo.FeeCodes
{
    using CalbeRo.EntityDA;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI;
    using System.Xml;

    public class TCodeVesselAdapter : Page
    {
        /// <summary>
        /// 0 means the root gets no add attribute; it changes only when a pos value parses as an
        /// integer.
        /// </summary>
        private int iPos = 0;
        private string strMark;
        private string strPos;

        public string BuildXML()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<?xml version=\"1.0\" ?>");
            // Any nonzero pos, e.g. pos=3, gives <complete add="true">; pos=0 or no pos gives a
            // bare <complete>.
            builder.AppendFormat("<complete{0}>", (this.iPos == 0) ? string.Empty : " add=\"true\"");
            // Without a non-empty mask no database call is made, and the output holds only the
            // trailing blank option.
            if (!string.IsNullOrEmpty(this.strMark))
            {
                T_ALL_DA t_all_da = new T_ALL_DA();
                DataSet set = t_all_da.GetTCodeVessel();
                if (set != null)
                {
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        // A row is kept when either VSID or VESSEL is non-blank after trimming.
                        if ((row["VSID"].ToString().Trim() != "") || (row["VESSEL"].ToString().Trim() != ""))
                        {
                            builder.AppendFormat("<option value=\"{0}\">{1}</option>", row["VSID"].ToString().Trim(), row["VESSEL"].ToString().Trim());
                        }
                    }
                }
            }
            // A blank option is always appended last, whether or not any vessel rows were added.
            builder.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            builder.Append("</complete>");
            // Only ampersands are escaped, across the whole built string; other markup characters
            // in VSID or VESSEL are written as they stand.
            return builder.ToString().Replace("&", "&amp;");
        }

        public XmlDocument GetDoc()
        {
            XmlDocument document = new XmlDocument();
            string xml = this.BuildXML();
            try
            {
                // A parse failure is swallowed, so the caller gets an empty document whose
                // OuterXml is an empty string.
                document.LoadXml(xml);
            }
            catch (Exception)
            {
            }
            return document;
        }

        protected void getedicode(string strPORT)
        {
            string str = "";
            // An empty value or the literal text "null" skips the query and writes an empty
            // response; single quotes are doubled before the value goes into the SQL literal.
            if ((!strPORT.Equals("") && !strPORT.Equals(null)) && !strPORT.Equals("null"))
            {
                T_ALL_DA t_all_da = new T_ALL_DA();
                str = t_all_da.GetStrSQL("EDICODE", "SELECT EDICODE FROM code_vessel where VESSEL = '" + strPORT.Replace("'", "''") + "'");
            }
            base.Response.Write(str);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                base.Request.Url.ToString();
                if (base.Request.QueryString["mask"] != null)
                {
                    this.strMark = base.Request.QueryString["mask"].ToString();
                }
                if (base.Request.QueryString["pos"] != null)
                {
                    this.strPos = base.Request.QueryString["pos"].ToString();
                    // int.Parse throws on a non-numeric pos, which ends the request before
                    // anything is written.
                    this.iPos = int.Parse(this.strPos);
                }
                // When edicode is present, its plain-text answer is the whole response and no XML
                // is produced.
                if (base.Request.QueryString["edicode"] != null)
                {
                    string strPORT = base.Request.QueryString["edicode"].ToString();
                    this.getedicode(strPORT);
                }
                else
                {
                    XmlDocument document = this.GetDoc();
                    base.Response.ContentType = "text/xml";
                    base.Response.Write(document.OuterXml.ToString());
                }
            }
        }
    }
}
