/*
 * Approves one pending self-registration and turns it into a client record. On first load it reads
 * the unaudited eb_custreg row named by the uid query value into the tb* string fields and the
 * hidden salesperson value. On the button click it reads the same row again, creates the client
 * through GetInfoClientInsert and marks the registration audited with the new client's Gid. It
 * then emails the registrant using settings that getXML loads from SendMail.xml for the session
 * company. A session USERID is required on every request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;

namespace CalbeRo.Accounts
{
    public partial class ClientSignInAuditing : System.Web.UI.Page
    {
        public string strHandle;
        public string strUserID;
        public string strCompanyID;

  
        /// <summary>
        /// Copied from the eb_custreg row as trimmed strings; as ordinary fields they start empty
        /// on each request, so btLogin_Click reloads them before building the client.
        /// </summary>
        public string tbLOGINNAME = "";
        public string tbLOGINPASSWORD = "";
        public string tbDESCRIPTION = "";

        public string tbEMAIL = "";
        public string tbTEL = "";
        public string tbADDR = "";
        public string tbMSN = "";
        public string tbQQ = "";
        public string tbREGISTRATIONNO = "";
        public string tbORDERNO = "";
        public string tbUNITPRICE = "";
        /// <summary>
        /// Filled only by getXML from the PASSWORD element; it stays empty when the file or the
        /// company entry is missing, and is then passed to SendMail as is.
        /// </summary>
        private string strMailPassword = "";

      

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                this.hdUserID.Value = strUserID.Trim();
            }
            else
            {
                // Server.Transfer hands the request to the error page on the server side; the
                // return keeps the rest of Page_Load from running if control ever comes back here.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // COMPANYID is optional here, but btLogin_Click trims strCompanyID inside its mail try
            // block, so a missing value ends in the mail-failure alert after the database work is
            // done.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
             

            // Copied on every request, including postbacks, so the click handler works on the same
            // registration id that the page was opened with.
            if (Request.QueryString["uid"] != null) {
                this.hdGid.Value = Request.QueryString["uid"].ToString();
            }


            if (!this.IsPostBack)
            {
                if (Request.QueryString["uid"] != null)
                {
                    CalbeRo.EntityDA.T_ALL_DA tallDA = new CalbeRo.EntityDA.T_ALL_DA();
                    System.Data.DataSet dsClientSET;
                    // Only rows with ISAUDIT=0 match, so an already approved registration loads
                    // nothing and leaves the salesperson blank.
                    dsClientSET = tallDA.GetAllSQL("select * from eb_custreg where GID='" + EscapeSql(this.hdGid.Value.Trim()) + "' and ISAUDIT=0");
                    if (dsClientSET == null)
                    {
                        this.hd_comboSALE.Value = "";
                    }
                    else
                    {
                        if (dsClientSET.Tables[0].Rows.Count > 0)
                        {
                            // The salesperson goes into a hidden field so that the client script
                            // initComboSALE, registered below on every request, can preselect it.
                            this.hd_comboSALE.Value = dsClientSET.Tables[0].Rows[0]["SALE"].ToString().Trim();
                            tbLOGINNAME = dsClientSET.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                            tbLOGINPASSWORD = dsClientSET.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                            tbDESCRIPTION = dsClientSET.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                            tbEMAIL = dsClientSET.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                            tbTEL = dsClientSET.Tables[0].Rows[0]["TEL"].ToString().Trim();
                            tbADDR = dsClientSET.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                            tbMSN = dsClientSET.Tables[0].Rows[0]["MSN"].ToString().Trim();
                            tbQQ = dsClientSET.Tables[0].Rows[0]["QQ"].ToString().Trim();
                            tbREGISTRATIONNO = dsClientSET.Tables[0].Rows[0]["REGISTRATIONNO"].ToString().Trim();
                            tbORDERNO = dsClientSET.Tables[0].Rows[0]["ORDERNO"].ToString().Trim();
                            tbUNITPRICE = dsClientSET.Tables[0].Rows[0]["UNITPRICE"].ToString().Trim();
                        }
                        else
                        {
                            this.hd_comboSALE.Value = "";
                        }
                    }
                }
            }
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboSALE();</script>");
            
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns "Clie" followed by the 32 hex digits of a new Guid with its dashes removed, 36
        /// characters in total.
        /// </summary>
        protected string getBSNO()
        {
            string uuid = Guid.NewGuid().ToString();
            uuid = uuid.Replace("-", "");
            uuid = "Clie" + uuid;
            return uuid;
        }

        protected void btLogin_Click(object sender, EventArgs e)
        {
            CalbeRo.EntityDA.T_ALL_DA tallDA = new CalbeRo.EntityDA.T_ALL_DA();
            // Code name, short name and salesperson are all required; if one is blank an alert is
            // shown, the browser goes back, and nothing is written.
            if (this.tbCODENAME.Text.Trim().Equals("") || this.tbSHORTNAME.Text.Trim().Equals("") || this.hd_comboSALE.Value.Trim().Equals(""))
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('客户代码、客户简称、揽货人不能为空，请重新填写！');history.back();</script>");
            }
            else
            {

                System.Data.DataSet dsClientSET;
                // The salesperson is not reloaded here, so the value posted back in hd_comboSALE
                // is the one used; if the row is gone, the tb* fields stay empty.
                if (!this.hdGid.Value.Trim().Equals(""))
                {
                    dsClientSET = tallDA.GetAllSQL("select * from eb_custreg where GID='" + EscapeSql(this.hdGid.Value.Trim()) + "' and ISAUDIT=0");
                    if (dsClientSET == null)
                    {
                        this.hd_comboSALE.Value = "";
                    }
                    else
                    {
                        if (dsClientSET.Tables[0].Rows.Count > 0)
                        {
                            tbLOGINNAME = dsClientSET.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                            tbLOGINPASSWORD = dsClientSET.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                            tbDESCRIPTION = dsClientSET.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                            tbEMAIL = dsClientSET.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                            tbTEL = dsClientSET.Tables[0].Rows[0]["TEL"].ToString().Trim();
                            tbADDR = dsClientSET.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                            tbMSN = dsClientSET.Tables[0].Rows[0]["MSN"].ToString().Trim();
                            tbQQ = dsClientSET.Tables[0].Rows[0]["QQ"].ToString().Trim();
                            tbREGISTRATIONNO = dsClientSET.Tables[0].Rows[0]["REGISTRATIONNO"].ToString().Trim();
                            tbORDERNO = dsClientSET.Tables[0].Rows[0]["ORDERNO"].ToString().Trim();
                            tbUNITPRICE = dsClientSET.Tables[0].Rows[0]["UNITPRICE"].ToString().Trim();
                        }
                    }
                }

                string result = "";
                // The arguments are positional and their meaning is set by GetInfoClientInsert; an
                // empty result string counts as success, and any other string leads to the error
                // alert.
                result = tallDA.GetInfoClientInsert(false, this.hd_comboSALE.Value,
                                      "", "", this.tbCODENAME.Text,
                                      this.tbSHORTNAME.Text,
                                      this.tbDESCRIPTION,
                                      "", "", this.tbTEL,
                                      "", this.tbADDR, this.tbEMAIL,
                                      "", "", "",
                                      false, true, false,
                                      false, false, false,
                                      false, false, false,
                                      false, false, false,
                                      false, false, false, false, false, "", this.hdUserID.Value.Trim(), "1", tbLOGINNAME, tbLOGINPASSWORD, tbQQ, tbMSN, tbREGISTRATIONNO, tbORDERNO, tbUNITPRICE, false, false, false, "","",""
                                 );
                

                if (result == "")
                {
                    // Finds the Gid of the client just inserted by its CODENAME, so that the
                    // registration can point at it through CLIENTGID.
                    string gid = tallDA.GetStrSQL("Gid", "select Gid from info_client where CODENAME='" + EscapeSql(this.tbCODENAME.Text) + "'");
                    // Setting ISAUDIT to 1 takes the registration out of every ISAUDIT=0 query, so
                    // the page cannot approve it a second time.
                    bool b = tallDA.GetExecuteSqlCommand("update eb_custreg set ISAUDIT='1',AUDITOPERATOR='" + EscapeSql(strUserID) + "',AUDITDATE=getdate(),CLIENTGID='" + EscapeSql(gid.Trim()) + "' where Gid='" + EscapeSql(hdGid.Value.Trim()) + "'");
                    // Mail errors, including missing mail settings or a missing company id, land
                    // in the catch; the client insert and the audit update made above stay in
                    // place.
                    try
                    {
                        getXML(strCompanyID.Trim());
                        string a = this.hdREMARKAUDIT.Value;
                        CalbeRo.EntityDA.SendMail sendmail = new CalbeRo.EntityDA.SendMail(
                        tbEMAIL.Trim(), this.hdSender.Value.Trim(),
                        a,
                        this.hdTITLEAUDIT.Value,
                        strMailPassword.Trim(),
                        this.hdMailServe.Value.Trim());
                        sendmail.Send();
                    }
                    catch (Exception)
                    {
                        // Both outcomes register under the key key1; the return ends the handler
                        // so that only the partial-success message is registered.
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('操作成功，但给客户发送注册成功的邮件失败！');window.opener.location.reload();window.close();history.back();</script>");
                        return;
                    }
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('操作成功，并成功给客户发送邮件！');window.opener.location.reload();window.close();history.back();</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('操作出错！');history.back();</script>");
                }
            }
        }


        /// <summary>
        /// Reads xml/SendMail.xml under the application path; when the file is missing it returns
        /// without setting anything, and the mail values keep whatever they held.
        /// </summary>
        protected void getXML(string strCompanyID)
        {
            string appPath = "xml";
            string xmlpath = Server.MapPath(appPath);
            string mailserve = "SendMail.xml";
            if (File.Exists(xmlpath + "//" + mailserve))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(xmlpath + "//" + mailserve);
                XmlNode xNode = xmlDoc.SelectSingleNode("Data");
                XmlElement xEle;

                foreach (XmlNode xNode1 in xNode)
                {
                    #region 获取邮件信息 多行
                    // Every child of the Data root must be an element, because each one is cast to
                    // XmlElement before its companyid attribute is compared.
                    xEle = (XmlElement)xNode1;
                    if (xEle.GetAttribute("companyid").ToString().Trim() ==
                            strCompanyID.Trim())
                    {
                        // Inside the matching company, each child is copied by its element name;
                        // unknown names are ignored, and a repeated name leaves the last value.
                        XmlNodeList xNodeParent = xEle.ChildNodes;

                        foreach (XmlNode xn in xNodeParent)
                        {
                            XmlElement xmle = (XmlElement)xn;
                            if (xmle.Name == "MAILSERVE")
                            {
                                hdMailServe.Value = xmle.InnerText.Trim();
                            }
                            else if (xmle.Name == "SENDER")
                            {
                                hdSender.Value = xmle.InnerText.Trim();
                            }
                            else if (xmle.Name == "PASSWORD")
                            {
                                strMailPassword = xmle.InnerText.Trim();
                            }
                            else if (xmle.Name == "TITLEAUDIT")
                            {
                                hdTITLEAUDIT.Value = xmle.InnerText.Trim();
                            }
                            else if (xmle.Name == "REMARKAUDIT")
                            {
                                hdREMARKAUDIT.Value = xmle.InnerText.Trim();
                            }
                        }
                        // Stops at the first company entry that matches, so any later entries with
                        // the same companyid are never read.
                        break;
                    }
                    #endregion
                }
            }
        }
    }
}
