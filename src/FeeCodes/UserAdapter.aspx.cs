/*
 * Answers several user lookups from one page, choosing the branch by which query-string key is
 * present. strSubcompany is read first because both the login branch and the XML list depend on
 * it. SHOWNAME takes priority and ends the request with contact details. login returns the
 * HTML-encoded display name for a company and user name, and isbeing returns the text GetBeingUser
 * gives for an account. Otherwise GetDoc and BuildXML emit an XML option list of the company's
 * users. Only that last branch sets the text/xml content type.
 */
using System;
using System.Linq;
using System.Xml;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    public class UserAdapter : Page
    {
        private int iPos = 0;

        public string strSubcompany  = "";
        public string strPortName = "";
        public string strUSERNAME = "";
        string strMark;
        string strPos;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                string str = Request.Url.ToString();


                #region 获取页面显示内容
                if (Request.QueryString["mask"] != null)
                {
                    strMark = Request.QueryString["mask"].ToString();
                }
                if (Request.QueryString["pos"] != null)
                {
                    strPos = Request.QueryString["pos"].ToString();
                    // A pos that is not an integer makes int.Parse throw before any branch runs.
                    iPos = int.Parse(strPos);
                }
                if (Request.QueryString["strSubcompany"] != null)
                {
                    System.Text.UnicodeEncoding converter=new System.Text.UnicodeEncoding();
                    strSubcompany = converter.GetString(converter.GetBytes(Request.QueryString["strSubcompany"].ToString().Trim()));
                }
                #endregion

                if (Request.QueryString["SHOWNAME"]!=null)
                {
                    System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding(); 
                    string showName = converter.GetString(converter.GetBytes(Request.QueryString["SHOWNAME"].ToString()));
                    getSHOWNAME(showName);
                    // Returning here skips the username, login, isbeing and list handling.
                    return;
                }
                if (Request.QueryString["username"]!=null)
                {
                    // Read before the login branch, which passes it together with strSubcompany to
                    // GetCAndU.
                    strUSERNAME = Request.QueryString["username"].ToString();
                }

                if (Request.QueryString["login"]!=null)
                {
                    UserDA userDA = new UserDA();
                    UserEntity userEntity = new UserEntity();
                    userEntity = userDA.GetCAndU(strSubcompany, strUSERNAME);
                    // A missing user and a user without a display name both give an empty body.
                    if (userEntity == null)
                    {
                        Response.Write("");
                    }
                    else
                    {
                        if (userEntity.ShowName == null)
                        {
                            Response.Write("");
                        }
                        else
                        {
                            // HtmlEncode turns characters such as < and & into entities before the
                            // name is written.
                            Response.Write(System.Web.HttpUtility.HtmlEncode(userEntity.ShowName.ToString().Trim()));
                        }
                    }
                }
                else if (Request.QueryString["isbeing"] != null)
                {//获取一个工作账号是否占用
                    string Being = Request.QueryString["isbeing"].ToString();
                    T_ALL_DA dsAll = new T_ALL_DA();
                    Being = dsAll.GetBeingUser(Being);
                    Response.Write(Being.Trim());
                }
                else
                {
                    XmlDocument doc = GetDoc();
                    Response.ContentType = "text/xml";
                    Response.Write(doc.OuterXml.ToString());
                }

            }
        }

         public void getSHOWNAME(string strSHOWNAME)
        {
            UserDA userDA = new UserDA();
            UserEntity userEntity = new UserEntity();

            userEntity = userDA.GetUserAllBySHOWNAME(strSHOWNAME);
            strPortName = "";
            // When Gid is null the response is an empty string. Otherwise the three contact fields
            // are joined with &&; for example, 123, 456 and a@b give 123&&456&&a@b.
            if (userEntity.Gid != null)
            {
                strPortName = userEntity.BaseInfo.OfficePhone.ToString().Trim() + "&&" +
                            userEntity.BaseInfo.FaxNum.ToString().Trim() + "&&" +
                              userEntity.BaseInfo.EmailAddressPrimary.ToString().Trim();
            }

            Response.Write(strPortName);
            return;
        }
        /// <summary>
        /// 创建xml文档内容
        /// </summary>
        /// <returns></returns>
        public string BuildXML()
        {
            StringBuilder strXML = new StringBuilder();

            strXML.Append(@"<?xml version=""1.0"" ?>");
            strXML.AppendFormat("<complete{0}>", iPos == 0 ? string.Empty : @" add=""true""");
            if (!string.IsNullOrEmpty(strMark))
            {
                string strOption = "";
                UserDA dbUser = new UserDA();
                // Users must be linked through user_company to the non-deleted company whose NAME
                // equals strSubcompany, and must be neither disabled nor deleted.
                System.Data.DataSet dsUser = dbUser.GetUserSQL(" and GID in (select USERID from user_company where [COMPANYID]=(SELECT GID from [company] where [NAME]='" + strSubcompany.Replace("'", "''") + "' and ISDELETED=0)) and ISDISABLE=0 and ISDELETED=0");
                if (dsUser != null)
                {
                    foreach (System.Data.DataRow dr in dsUser.Tables[0].Rows)
                    {
                        // Rows with both CODENAME and SHOWNAME blank are skipped. For example,
                        // CODENAME U01 and SHOWNAME Admin give value U01 and label "U01 | Admin".
                        if (dr["CODENAME"].ToString().Trim() != "" || dr["SHOWNAME"].ToString().Trim() != "")
                        {
                            strOption = dr["CODENAME"].ToString().Trim() + " | " + dr["SHOWNAME"].ToString().Trim();
                            strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", dr["CODENAME"].ToString().Trim(), strOption);
                        }
                    }
                }
            }

            // A blank option always closes the list, even when mask was empty.
            strXML.AppendFormat(@"<option value=""{0}"">{1}</option>", "", "");
            strXML.Append("</complete>");
            // Ampersands are escaped so that LoadXml accepts names containing them.
            return strXML.ToString().Replace("&", "&amp;");
        }
        /// <summary>
        /// 输出XML内容
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetDoc()
        {
            XmlDocument doc = new XmlDocument();
            string str = BuildXML();
            try
            {
                // Parse errors are swallowed, leaving an empty document and an empty response.
                doc.LoadXml(str);
            }
            catch (Exception)
            {
            }
            return doc;
        }

    }
}
