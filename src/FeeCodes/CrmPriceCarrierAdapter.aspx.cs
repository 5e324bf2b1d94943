/*
 * Serves XML option lists for a fee-code page, choosing the list from the "yunjia" query value and
 * filling it with the distinct values of one column of crm_price_carrier. Page_Load first copies
 * the query parameters into the fields, then calls one builder. Each builder reads strMark and
 * iPos to shape its output, escapes every value through getXML, and returns the XML as a string.
 * Page_Load parses that string with XmlDocument before writing it. The "getlanegid" request is the
 * exception: it looks up a single lane for the given discharge port and writes it as plain text.
 */
using System;
using System.Data;
using System.Web.UI;
using System.Text;
using System.Xml;
using CalbeRo.EntityDA;
namespace CalbeRo.FeeCodes
{
    public class CrmPriceCarrierAdapter : System.Web.UI.Page
    {
        /// <summary>
        /// Taken from the "pos" query value; 0 gives a plain &lt;complete&gt; root, and any other
        /// number adds add="true" to it.
        /// </summary>
        private int iPos = 0;
        /// <summary>
        /// Taken from the "mask" query value; when it is null or empty, every list builder skips
        /// its query and returns only the blank option.
        /// </summary>
        private string strMark;
        private string strPos;
        /// <summary>
        /// Reused as the result holder of getlanegid, which resets it on each call.
        /// </summary>
        private string strPortName = "";
        /// <summary>
        /// Taken from the "portdischarge" query value; getlanegid treats both "" and the literal
        /// text "null" as no port given.
        /// </summary>
        private string strPORTDISCHARGE = "";
        private string strType = "";
        private string strCompanyID = "";
        /// <summary>
        /// Shared data-access object, used only by getlanegid; each list builder makes its own
        /// T_ALL_DA instead.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        #region methods
        /// <summary>
        /// Runs on the first GET only. It fills the fields from the query string before any builder
        /// runs, because the builders read those fields instead of taking arguments.
        /// </summary>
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
                    // int.Parse throws a FormatException when "pos" is not a whole number, so a
                    // request such as pos=abc fails before any list is built.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["type"] != null)
                {
                    strType = Request.QueryString["type"].ToString();
                }
                if (Request.QueryString["companyid"] != null)
                {
                    strCompanyID = Request.QueryString["companyid"].ToString();
                }
                if (Request.QueryString["portdischarge"] != null)
                {
                    strPORTDISCHARGE = Request.QueryString["portdischarge"].ToString();
                }
                if (Request.QueryString["yunjia"] != null)
                {
                    // The value is trimmed, so " via " matches "via", but the match is
                    // case-sensitive. A value that matches no branch leaves the response body
                    // empty.
                    if (Request.QueryString["yunjia"].ToString().Trim() == "tcodedisportadapter")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetTCodeDisportAdapter();

                        try
                        {
                            // Parsing the built string checks that it is well-formed XML before
                            // anything is written to the response.
                            xDoc.LoadXml(xmlstr);
                            // The content type is set only after a successful parse, so a failed
                            // parse leaves the default content type in place.
                            Response.ContentType = "text/xml";

                            // OuterXml re-serializes the parsed document, so the client receives
                            // the parser's form of the XML rather than the builder's exact text.
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            // On a parse failure the response body stays empty rather than
                            // carrying partial XML.
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "webcrmclientadapter")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetWebCrmClientAdapter();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "tcodeloadportadapter")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetTCodeLoadportAdapter();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "tcodelanesadapter")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetTCodeLanesAdapter();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "destination")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetDestination();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "via")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetVIA();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "piriceviaport")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetPIRICEVIAPORT();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "svc")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetSVC();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "forwarder")
                    {
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = GetFORWARDER();
                        try
                        {
                            xDoc.LoadXml(xmlstr);
                            Response.ContentType = "text/xml";
                            Response.Write(xDoc.OuterXml.ToString());
                        }
                        catch (Exception ex)
                        {
                            Response.Write("");
                        }
                    }
                    else if (Request.QueryString["yunjia"].ToString().Trim() == "getlanegid")
                    {
                        // This branch writes the lane text as it is: it is not parsed as XML and
                        // no XML content type is set.
                        XmlDocument xDoc = new XmlDocument();
                        string xmlstr = getlanegid();
                        Response.Write(xmlstr.ToString());
                    }                    
                }
            }
        }

        /// <summary>
        /// Escapes the five XML special characters so that a database value can be placed inside
        /// both the value attribute and the text of an option.
        /// </summary>
        protected string getXML(string strXML)
        {
            // The ampersand must be replaced first. If it came later, it would also catch the "&"
            // in "&lt;" and the other entities added here; done in this order, "A&B<C" becomes
            // "A&amp;B&lt;C".
            strXML = strXML.Trim().Replace("&", "&amp;");
            strXML = strXML.Trim().Replace("<", "&lt;");
            strXML = strXML.Trim().Replace(">", "&gt;");
            strXML = strXML.Trim().Replace("'", "&apos;");
            strXML = strXML.Trim().Replace("\"", "&quot;");
            return strXML;
        }

        /// <summary>
        /// Returns the first LANE, in LANE order, of the rows whose PORTDISCHARGE equals the
        /// requested port. With no usable port it returns "".
        /// </summary>
        protected string getlanegid()
        {
            strPortName = "";
            if (strPORTDISCHARGE != "" && strPORTDISCHARGE!="null")
            {
                
                // Single quotes in the port are doubled before the value is put into the SQL
                // string literal, so O'BRIEN is sent as 'O''BRIEN'.
                strPortName = T_ALL_DA.GetStrSQL("LANE", "select top 1 LANE from crm_price_carrier where PORTDISCHARGE='" + strPORTDISCHARGE.Trim().Replace("'", "''") + "' group by PORTDISCHARGE,LANE order by LANE,PORTDISCHARGE");
            }
            return strPortName;
        }
        #region 得到FORWARDER
        /// <summary>
        /// Builds the FORWARDER option list; the other list builders below follow the same steps
        /// with a different column.
        /// </summary>
        public string GetFORWARDER()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            // With pos=0 the root is <complete>; with pos=3 it is <complete add="true">.
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select FORWARDER from crm_price_carrier group by FORWARDER order by FORWARDER";
                // GROUP BY returns each distinct FORWARDER value once, and ORDER BY sorts the
                // options. When the call returns null, no database options are added.
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    // A non-null DataSet is assumed to hold at least one table, because Tables[0]
                    // is read without checking.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // Blank or whitespace-only values are skipped. Because the grouping runs
                        // on the stored values before trimming, "ABC" and "ABC " each produce an
                        // option showing ABC.
                        if (dr["FORWARDER"].ToString().Trim() != "")
                        {
                            // The same escaped text is used for both the value attribute and the
                            // displayed label.
                            CrmPriceCarrierName = getXML(dr["FORWARDER"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            // Every list ends with an empty option, including when strMark is empty or the query
            // returns nothing, so the smallest response is one blank option inside the root.
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到SVC
        /// <summary>
        /// Lists the distinct non-blank SVC values in sorted order, escaped, followed by the
        /// trailing blank option; it is answered by yunjia=svc.
        /// </summary>
        public string GetSVC()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select SVC from crm_price_carrier group by SVC order by SVC";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["SVC"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["SVC"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到PIRICEVIAPORT
        /// <summary>
        /// Lists the distinct non-blank PIRICEVIAPORT values, built the same way as GetFORWARDER;
        /// it is answered by yunjia=piriceviaport.
        /// </summary>
        public string GetPIRICEVIAPORT()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select PIRICEVIAPORT from crm_price_carrier group by PIRICEVIAPORT order by PIRICEVIAPORT";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["PIRICEVIAPORT"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["PIRICEVIAPORT"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到VIA
        /// <summary>
        /// Lists the distinct non-blank VIA values in sorted order, with the same strMark and iPos
        /// handling; it is answered by yunjia=via.
        /// </summary>
        public string GetVIA()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select VIA from crm_price_carrier group by VIA order by VIA";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["VIA"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["VIA"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion

        #region 得到Destination
        /// <summary>
        /// Lists the distinct non-blank destination values; the column name is lower case here and
        /// must match the name the query returns when it is read from each row.
        /// </summary>
        public string GetDestination()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select destination from crm_price_carrier group by destination order by destination";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["destination"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["destination"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion

        #region 得到Lanes
        /// <summary>
        /// Lists the distinct non-blank LANE values; it is answered by yunjia=tcodelanesadapter and
        /// draws on the same column that getlanegid reads for a single port.
        /// </summary>
        public string GetTCodeLanesAdapter()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select LANE from crm_price_carrier group by LANE order by LANE";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["LANE"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["LANE"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到Loadport
        /// <summary>
        /// Lists the distinct non-blank PODLOAD values. Unlike the other builders, it puts in a
        /// fixed default option when the query gives nothing.
        /// </summary>
        public string GetTCodeLoadportAdapter()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select PODLOAD from crm_price_carrier group by PODLOAD order by PODLOAD";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    // The row count is checked here only to choose the default. A result whose
                    // rows are all blank still produces no database options and no default.
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            if (dr["PODLOAD"].ToString().Trim() != "")
                            {
                                CrmPriceCarrierName = getXML(dr["PODLOAD"].ToString().Trim());
                                sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                                  CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                            }
                        }
                    }
                    else
                    {
                        // An empty result gives a single SHANGHAI,CHINA option before the trailing
                        // blank option. The literal has no characters that need escaping, so it
                        // skips getXML.
                        sb.AppendFormat("<option value=\"{0}\">{1}</option>","SHANGHAI,CHINA" , "SHANGHAI,CHINA");
                    }
                }
                else
                {
                    // A null DataSet gets the same SHANGHAI,CHINA default as an empty table, but
                    // only while strMark is set.
                    sb.AppendFormat("<option value=\"{0}\">{1}</option>","SHANGHAI,CHINA" , "SHANGHAI,CHINA");
                }
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到Webclientadapter
        /// <summary>
        /// Lists the distinct non-blank CARRIER values in sorted order; it is answered by
        /// yunjia=webcrmclientadapter.
        /// </summary>
        public string GetWebCrmClientAdapter()
        {
            string CrmPriceCarrierName = "";
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                strsql = "select CARRIER from crm_price_carrier group by CARRIER order by CARRIER";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["CARRIER"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["CARRIER"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #region 得到Disport
        /// <summary>
        /// Lists the distinct non-blank PORTDISCHARGE values. A value chosen from this list is the
        /// kind of value getlanegid expects in its portdischarge parameter.
        /// </summary>
        public string GetTCodeDisportAdapter()
        {
            string CrmPriceCarrierName = "";        
            StringBuilder sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0"" ?>");
            sb.AppendFormat("<complete{0}>",
                (iPos == 0) ? string.Empty : " add=\"true\"");

            if (!string.IsNullOrEmpty(strMark))
            {
                string strsql = "";
                //主方法 
                EntityDA.T_ALL_DA ooDA = new EntityDA.T_ALL_DA();
                
                strsql = "select PORTDISCHARGE from crm_price_carrier group by PORTDISCHARGE order by PORTDISCHARGE";
                DataSet ds = ooDA.GetYunJiaGroupBy(strsql);
                if (ds != null)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (dr["PORTDISCHARGE"].ToString().Trim() != "")
                        {
                            CrmPriceCarrierName = getXML(dr["PORTDISCHARGE"].ToString().Trim());
                            sb.AppendFormat("<option value=\"{0}\">{1}</option>",
                                              CrmPriceCarrierName.Trim(), CrmPriceCarrierName.Trim());
                        }
                    }
                }                
            }
            sb.AppendFormat("<option value=\"{0}\">{1}</option>", "", "");
            sb.Append("</complete>");
            return sb.ToString();
        }
        #endregion
        #endregion
    }
}
