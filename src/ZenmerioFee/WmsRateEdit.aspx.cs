/*
 * Saves rate rows for one business record from a client grid. The business ID and customer name
 * arrive in the query string and are copied to hidden fields, and the grid posts its rows as
 * JSON-like text in the RateContainer hidden field. Page_Load saves only when that text is
 * non-empty and h_post is "1". SaveRateAction then parses the text with ResolveRateJSON into
 * WmsRateEntity objects stamped with the business ID and the session display name, and adds or
 * updates each one by GID. Both hidden fields are cleared after a save, so a later postback does
 * not save the same rows again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Data;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioFee
{
    /// <summary>
    /// WmsRateEdit的摘要说明
    ///     费率设置
    /// </summary>
    public partial class WmsRateEdit : System.Web.UI.Page
    {
        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// The posted grid text, read from RateContainer on every load.
        /// </summary>
        private string ratejson;
        private string strSeaBSNO;     //业务ID
        private string strnewcust;     //客户名称


        /// <summary>
        /// 初始化用户信息
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //基本参数验证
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
            //获取业务ID
            if (Request.QueryString["id"] != null)
            {
                strSeaBSNO = Request.QueryString["id"].ToString().Trim();
                // Mirrored into h_bsno so the rendered page carries the same business ID.
                h_bsno.Value = strSeaBSNO;
            }

            if (Request.QueryString["cust"] != null)
            {
                //处理客户代码乱码问题
                UnicodeEncoding tempUnicodeEncoding = new UnicodeEncoding();
                strnewcust = tempUnicodeEncoding.GetString(tempUnicodeEncoding.GetBytes(Regex.Unescape(Request.QueryString["cust"].ToString().Trim())));
	
                h_cust.Value = strnewcust;
            }

            // HtmlInputHidden.Value returns an empty string rather than null when unset, so the
            // Equals call below does not throw.
            ratejson = RateContainer.Value;

            //控制只点击保存按钮而且json不为空时进行操作
            if (!ratejson.Equals("") && h_post.Value.Equals("1"))
            {

                SaveRateAction();
            }
        }
       

        private void SaveRateAction()
        {
            // Starts empty, so blank text saves nothing.
            IList<WmsRateEntity> tempList = new List<WmsRateEntity>();
            if (!ratejson.Trim().Equals(""))
            {
                tempList = ResolveRateJSON(ratejson.Trim(), tempList);
                // Cleared after parsing, so the rendered page carries no rows to save on a later
                // post.
                RateContainer.Value = "";
            }
            
            WmsRateDA tempDA = new WmsRateDA();
            foreach (WmsRateEntity tempEntity in tempList)
            {
                // The GID has its quotes doubled into the condition; a missing id becomes GID=''.
                string tempcondition=string.Format(" GID='{0}' ",(tempEntity.GID ?? "").Replace("'", "''"));
                int count = tempDA.GetRecordCount(tempcondition);
                // Exactly one existing row means an update and none means an insert; a GID matched
                // by two or more rows is neither, so that entity is skipped.
                if (count == 1)
                {
                    bool tempResult = tempDA.Update(tempEntity);
                }
                else if (count == 0)
                {
                    bool tempResult = tempDA.Add(tempEntity);
                }
            }
            // Reset so a later postback without the save flag does not save again.
            h_post.Value = "";
        }

        /// <summary>
        /// This is a hand-rolled parser, not a full JSON reader. It takes the text between the
        /// first "[" and the first "]", splits rows on "},{", splits fields on the commas outside
        /// quotes and each field at its first ":". A value that contains a brace is cut short; a
        /// blank grade, scale or price is left 0.
        /// </summary>
        private IList<WmsRateEntity> ResolveRateJSON(string tempJSON, IList<WmsRateEntity> tempRateEntities)
        {
            string tempArray = "";

       
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Only the text inside the first [...] is read; for example,
                // [{"id":"a"},{"id":"b"}] splits into the items {"id":"a" and "id":"b"} before the
                // braces are stripped.
                tempArray = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                string[] tempItemArray = tempArray.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (tempItemArray.Length > 0)
                {
                    

                    for (int i = 0; i < tempItemArray.Length; i++)
                    {

                        tempItemArray[i] = tempItemArray[i].ToString().Replace("{", "");
                        tempItemArray[i] = tempItemArray[i].ToString().Replace("}", "");


                        // The lookahead splits only on commas followed by an even number of
                        // quotes, which are the commas outside quoted values.
                        string[] tempEntityArray = System.Text.RegularExpressions.Regex.Split(tempItemArray[i], @",(?=(?:[^""]*""[^""]*"")*[^""]*$)");
                        if (tempEntityArray.Length > 0)
                        {
                            //费率设置
                            WmsRateEntity tempRateEntity = new WmsRateEntity();

                            for (int k = 0; k < tempEntityArray.Length; k++)
                            {
                                // Splits at the first colon only, so a remark containing colons
                                // stays whole; a matched key with no colon has no [1] and throws.
                                string[] tempArray1 = tempEntityArray[k].Split(new char[] { ':' }, 2);
                                // Keys are compared after removing quotes; unknown keys are
                                // ignored.
                                switch (tempArray1[0].Replace("\"", ""))
                                {

                                    case "id":
                                        {
                                            tempRateEntity.GID = tempArray1[1].ToString().Replace("\"", "");
                                            break;
                                        }
                                    //客户名称
                                    case "cus":
                                        {
                                            // The customer name also goes through UnicodeToGB to
                                            // decode escapes; the other text fields only have
                                            // their quotes removed.
                                            tempRateEntity.CUSTOMERNAME = UnicodeToGB(tempArray1[1].ToString().Replace("\"", ""));
                                            break;
                                        }
                                    /*计费等级*/
                                    case "fgrade":
                                        {
                                            int fgradeValue;
                                            if (int.TryParse(tempArray1[1].ToString().Replace("\"", ""), out fgradeValue))
                                                tempRateEntity.FEEGRADE = fgradeValue;
                                            break;
                                        }
                                    case "fscale":
                                        {
                                            int fscaleValue;
                                            if (int.TryParse(tempArray1[1].ToString().Replace("\"", ""), out fscaleValue))
                                                tempRateEntity.FEESCALE = fscaleValue;
                                            
                                            break;
                                        }
                                    case "fprice":
                                        {
                                            decimal fpriceValue;
                                            if (decimal.TryParse(tempArray1[1].ToString().Replace("\"", ""), out fpriceValue))
                                                tempRateEntity.FEEPRICE = fpriceValue;
                                            break;
                                        }
                                    case "funit":
                                        {
                                            // funit always stores the same fixed unit text; the
                                            // posted value is ignored.
                                            tempRateEntity.FEEUNIT = "吨天";
                                            break;
                                        }
                                    case "remark":
                                        {
                                            tempRateEntity.REMARK = tempArray1[1].ToString().Replace("\"", "");
                                            break;
                                        }

                                     
                                }
                            }
                            // The business ID and user name are set on every entity regardless of
                            // which fields were posted.
                            tempRateEntity.BSNO = strSeaBSNO;
                            
                            tempRateEntity.CREATEUSER = strShowName;

                            tempRateEntity.MODIFIEDUSER = strShowName;
                            tempRateEntities.Add(tempRateEntity);
                        }
                    }

                }
            }
            return tempRateEntities;
        }


        public string UnicodeToGB(string text)
        {
            //处理客户代码乱码问题
            UnicodeEncoding tempUnicodeEncoding = new UnicodeEncoding();
            // Trims, decodes escapes with Regex.Unescape, then re-encodes the result through
            // UTF-16.
            text = tempUnicodeEncoding.GetString(tempUnicodeEncoding.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        //解决中文问题
        public string UnicodeToGB_Old(string text)
        {

            MatchCollection tempMatchCollection = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (tempMatchCollection != null && tempMatchCollection.Count > 0)
            {
                StringBuilder tempStringBuilder = new StringBuilder();
                foreach (Match tempMatch in tempMatchCollection)
                {
                    String word = tempMatch.Value;
                    if (word.IndexOf("\\") >= 0)
                    {
                        String tempStr = word.Substring(2);
                        byte[] tempByte = new byte[2];
                        int tempAsyOne = Convert.ToInt32(tempStr.Substring(0, 2), 16);
                        int tempAsyTwo = Convert.ToInt32(tempStr.Substring(2), 16);
                        tempByte[0] = (byte)tempAsyTwo;
                        tempByte[1] = (byte)tempAsyOne;
                        tempStringBuilder.Append(Encoding.Unicode.GetString(tempByte));
                    }
                    else
                    {
                        tempStringBuilder.Append(word);
                    }
                }
                return tempStringBuilder.ToString();
            }
            // Text with no matches comes back unchanged.
            return text;
        }

    }
}
