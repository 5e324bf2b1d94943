/*
 * Edits rows of the crm_key_code table. On first load it fills ddlKEYTYPE with the distinct
 * KEYTYPE values. When the hidden h_post field is "1" and recvContainer holds grid JSON,
 * SaveFeeAction parses that JSON by hand through ResolveFeeJSON into CrmKeyCodeSetEntity objects
 * and hands the whole list to CrmKeyCodeSetDA.UpdateAll. It then registers a startup script that
 * calls the client's refreshRecv, with an alert first on failure. Missing session values leave the
 * matching fields null, and the page does not redirect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.Models;
using System.Data;
using CalbeRo.EntityDA;
using System.Text.RegularExpressions;


namespace CalbeRo.ParameterSet
{
    /// <summary>
    /// 关键字设置
    /// </summary>
    public partial class CrmKeyCodeSet : PageBase
    {
        /// <summary>
        /// Posted grid JSON. Page_Load fills it on every request before SaveFeeAction reads it.
        /// </summary>
        string recvJSON;
        string strUserID;
        string strCompanyID;
        string strShowName;
        string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (!IsPostBack)
            {
                getddlKEYTYPE();
            }

            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();

            // Saving happens only when h_post is exactly "1" after trimming and recvContainer is
            // not blank. Any other request just reloads.
            if (h_post.Value.Trim() != "")
            {
                if (h_post.Value.Trim() == "1")
                {
                    if (!recvJSON.Trim().Equals(""))
                    {
                        SaveFeeAction();
                    }
                }
            }
        }

        protected void getddlKEYTYPE()
        {
            T_ALL_DA taDa = new T_ALL_DA();
            // Grouping gives one row per distinct KEYTYPE. Each becomes a list item whose text and
            // value are both the trimmed KEYTYPE.
            DataSet ds = taDa.GetAllSQL("select KEYTYPE from crm_key_code group by KEYTYPE");
            ddlKEYTYPE.Items.Clear();
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                ddlKEYTYPE.Items.Add(
                                    new ListItem(
                                   ds.Tables[0].Rows[i]["KEYTYPE"].ToString().Trim(),
                                    ds.Tables[0].Rows[i]["KEYTYPE"].ToString().Trim()));
            }
        }

        /// <summary>
        /// Returns "Key" followed by a new GUID with its dashes removed, 35 characters in total (3
        /// + 32 hex digits).
        /// </summary>
        protected string getBSNO()
        {
            string gid = System.Guid.NewGuid().ToString();
            gid = gid.Replace("-", "");
            gid = "Key" + gid;
            return gid;
        }

        /// <summary>
        /// 收件人费用信息
        /// </summary>
        private void SaveFeeAction()
        {

            CrmKeyCodeSetDA feeDa = new CrmKeyCodeSetDA();

            IList<CrmKeyCodeSetEntity> entList = new List<CrmKeyCodeSetEntity>();
            if (!recvJSON.Trim().Equals(""))
            {
                entList = ResolveFeeJSON(recvJSON.Trim(), entList);
                // The hidden field is cleared so the same JSON is not posted again on the next
                // round trip.
                recvContainer.Value = "";
                // A count above zero counts as success and refreshes the client grid. Zero or less
                // shows the error alert first.
                int intResult = feeDa.UpdateAll(entList);
                if (intResult > 0)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>refreshRecv();</script>");
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('出错，请重新填写！');refreshRecv();</script>");
                }
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('出错，请重新填写！');refreshRecv();</script>");
            }

        }

        private IList<CrmKeyCodeSetEntity> ResolveFeeJSON(string tempJSON, IList<CrmKeyCodeSetEntity> tempKeyEntities)
        {
            string strRowValues = "";
            // Only the text between the first '[' and the first ']' is used. Rows split on "},{",
            // fields split on ',', and key and value split on ':'. For example,
            // [{"keyid":"1","keytype":"A","keycalue":"B"}] gives one entity with ID "1", KEYTYPE
            // "A" and KEYVALUE "B". Values must not contain a comma, colon, brace or bracket,
            // since each is a separator here.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                strRowValues = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                string[] tempSplitStringArray = strRowValues.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (tempSplitStringArray.Length > 0)
                {
                    for (int i = 0; i < tempSplitStringArray.Length; i++)
                    {
                        tempSplitStringArray[i] = tempSplitStringArray[i].ToString().Replace("{", "");
                        tempSplitStringArray[i] = tempSplitStringArray[i].ToString().Replace("}", "");
                        string[] tempSplitFieldStringArray = tempSplitStringArray[i].Split(',');
                        if (tempSplitFieldStringArray.Length > 0)
                        {
                            CrmKeyCodeSetEntity keyEntity = new CrmKeyCodeSetEntity();
                            for (int j = 0; j < tempSplitFieldStringArray.Length; j++)
                            {
                                string[] tempSplitLSPairStringArray = tempSplitFieldStringArray[j].Split(':');
                                // Keys are compared after quotes are removed. Unknown keys are
                                // ignored, and the value key must be spelled exactly "keycalue" to
                                // reach KEYVALUE.
                                switch (tempSplitLSPairStringArray[0].Replace("\"", ""))
                                {
                                    case "keyid":
                                        // A field with no colon has no element [1] and throws
                                        // here.
                                        keyEntity.ID = tempSplitLSPairStringArray[1].ToString().Replace("\"", "").Trim();
                                        break;
                                    case "keytype":
                                        keyEntity.KEYTYPE = UnicodeToGB(tempSplitLSPairStringArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                    case "keycalue":
                                        keyEntity.KEYVALUE = UnicodeToGB(tempSplitLSPairStringArray[1].ToString().Replace("\"", "").Trim());
                                        break;
                                }
                            }
                            tempKeyEntities.Add(keyEntity);
                        }
                    }
                }
            }
            return tempKeyEntities;
        }
        /// <summary>
        /// 把Unicode编码(\u4e2d\u56fd )转换为GB2312
        /// </summary>
        public string UnicodeToGB(string text)
        {
            var regex = new System.Text.UnicodeEncoding();
            text = regex.GetString(regex.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        /// <summary>
        /// 把Unicode编码(\u4e2d\u56fd )转换为GB2312，有问题
        /// </summary>
        public string UnicodeToGB_Old(string text)
        {
            MatchCollection result = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (result != null && result.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach (Match item in result)
                {
                    string val = item.Value;
                    if (val.IndexOf("\\") >= 0)
                    {
                        string matVal = val.Substring(2);
                        byte[] bts = new byte[2];
                        int val1 = Convert.ToInt32(matVal.Substring(0, 2), 16);
                        int val2 = Convert.ToInt32(matVal.Substring(2), 16);
                        bts[0] = (byte)val2;
                        bts[1] = (byte)val1;
                        sb.Append(Encoding.Unicode.GetString(bts));
                    }
                    else
                    {
                        sb.Append(val);
                    }
                }
                return sb.ToString();
            }
            return text;
        }
    }
}
