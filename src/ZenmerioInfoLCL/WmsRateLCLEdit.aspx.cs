/*
 * Edits the storage rates of one sea shipment. Every load takes identity from session and the
 * shipment id and customer from the query string, writing both into hidden inputs. When the
 * postback carries rate JSON in RateContainer and h_post is 1, SaveRateAction parses it with
 * ResolveRateJSON into WmsRateEntity objects and inserts or updates each one by GID. Both hidden
 * inputs are cleared after saving, so a later postback without new data does not save again.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Services.Protocols;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfoLCL
{
    public class WmsRateLCLEdit : System.Web.UI.Page
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_rate;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_post;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden RateContainer;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_bsno;
        protected global::System.Web.UI.HtmlControls.HtmlInputHidden h_cust;

        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// Raw JSON read from RateContainer on this request; an empty value means there is nothing
        /// to save.
        /// </summary>
        private string ratejson;

        /// <summary>
        /// Shipment number from the id parameter. It is stamped as BSNO on every parsed rate.
        /// </summary>
        private string strSeaBSNO;
        private string strnewcust;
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

            if (Request.QueryString["id"] != null)
            {
                strSeaBSNO = Request.QueryString["id"].ToString().Trim();
                h_bsno.Value = strSeaBSNO;
            }

            if (Request.QueryString["cust"] != null)
            {
                System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
                strnewcust = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cust"].ToString().Trim())));
                h_cust.Value =  strnewcust;
            }
            ratejson = RateContainer.Value;
            // h_post must also equal 1, so JSON left in RateContainer on its own does not trigger
            // a save.
            if (!ratejson.Equals("") && h_post.Value.Equals("1"))
            {
                SaveRateAction();
            }
        }

        /// <summary>
        /// Inserts or updates each parsed rate. GetRecordCount on the GID chooses Update when
        /// exactly one row exists and Add when none does; any other count leaves that rate
        /// untouched.
        /// </summary>
        private void SaveRateAction()
        {
            IList<WmsRateEntity> newWmsRateEntities = new List<WmsRateEntity>();
            if (!ratejson.Trim().Equals(""))
            {
                newWmsRateEntities = ResolveRateJSON(ratejson.Trim(), newWmsRateEntities);
                // RateContainer is emptied once its JSON is read, so the same data is not posted
                // back again with the page.
                RateContainer.Value = "";
            }

            WmsRateDA wmsrateda = new WmsRateDA();
            string strWhere = "";
            int count = 0;
            bool bOK = true;
            foreach (WmsRateEntity w in newWmsRateEntities)
            {
                // Quotes in the GID are doubled before it goes into the quoted condition; a null
                // GID gives GID=''.
                strWhere = string.Format(@" GID='{0}' ", w.GID == null ? null : w.GID.Replace("'", "''"));
                count = wmsrateda.GetRecordCount(strWhere);
                if (count == 1)
                {
                    bOK = wmsrateda.Update(w);
                }
                else if (count == 0)
                {
                    bOK = wmsrateda.Add(w);
                }
            }

            // Clearing h_post means the next postback saves only if the page sets it to 1 again.
            h_post.Value = "";
        }

        /// <summary>
        /// Hand-parses a JSON array of flat objects and appends one WmsRateEntity per object to
        /// tempRateEntities, which it also returns. Only the text between the first [ and the first
        /// ] is read; objects are split on },{ and their braces dropped. Example:
        /// [{"id":"a1","fgrade":"2","remark":"x,y"}] yields one entity with GID a1, FEEGRADE 2 and
        /// REMARK x,y.
        /// </summary>
        private IList<WmsRateEntity> ResolveRateJSON(string tempJSON, IList<WmsRateEntity> tempRateEntities)
        {
            string jsonSet = "";
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                jsonSet = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                string[] jsonSetChild = jsonSet.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (jsonSetChild.Length > 0)
                {
                    for (int i = 0; i < jsonSetChild.Length; i++)
                    {
                        jsonSetChild[i] = jsonSetChild[i].ToString().Replace("{", "");
                        jsonSetChild[i] = jsonSetChild[i].ToString().Replace("}", "");
                        // Splits on commas followed by an even number of double quotes, which are
                        // the commas outside quoted values, so x,y in a remark stays whole.
                        string[] jsonSetArray = System.Text.RegularExpressions.Regex.Split(jsonSetChild[i], @",(?=(?:[^""]*""[^""]*"")*[^""]*$)");
                        if (jsonSetArray.Length > 0)
                        {
                            WmsRateEntity newWmsRateEntity = new WmsRateEntity();
                            for (int j = 0; j < jsonSetArray.Length; j++)
                            {
                                // A limit of 2 splits at the first colon only, so a value
                                // containing colons stays intact.
                                string[] jsonSetJ = jsonSetArray[j].Split(new char[] { ':' }, 2);
                                // Quotes are stripped from the key before matching, and keys not
                                // listed here are ignored.
                                switch (jsonSetJ[0].Replace("\"", ""))
                                {
                                    case "id":
                                        newWmsRateEntity.GID = jsonSetJ[1].ToString().Replace("\"", "");
                                        break;
                                    case "cus":
                                        newWmsRateEntity.CUSTOMERNAME = UnicodeToGB(jsonSetJ[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade":
                                        // A number that fails to parse leaves the property at its
                                        // default instead of throwing.
                                        int fgradeValue;
                                        if (int.TryParse(jsonSetJ[1].ToString().Replace("\"", ""), out fgradeValue))
                                            newWmsRateEntity.FEEGRADE = fgradeValue;
                                        break;
                                    case "fscale":
                                        int fscaleValue;
                                        if (int.TryParse(jsonSetJ[1].ToString().Replace("\"", ""), out fscaleValue))
                                            newWmsRateEntity.FEESCALE = fscaleValue;
                                        break;
                                    case "fprice":
                                        decimal fpriceValue;
                                        if (decimal.TryParse(jsonSetJ[1].ToString().Replace("\"", ""), out fpriceValue))
                                            newWmsRateEntity.FEEPRICE = fpriceValue;
                                        break;
                                    case "funit":
                                        // FEEUNIT is always set to this fixed unit, whatever value
                                        // funit carries.
                                        newWmsRateEntity.FEEUNIT = "吨天";
                                        break;
                                    case "remark":
                                        newWmsRateEntity.REMARK = jsonSetJ[1].ToString().Replace("\"", "");
                                        break;
                                }
                            }
                            // BSNO and the user fields come from the page rather than the JSON, so
                            // every rate is tied to this shipment and the current show name.
                            newWmsRateEntity.BSNO = strSeaBSNO;
                            newWmsRateEntity.CREATEUSER = strShowName;
                            newWmsRateEntity.MODIFIEDUSER = strShowName;

                            tempRateEntities.Add(newWmsRateEntity);
                        }
                    }
                }
            }
            return tempRateEntities;
        }

        public string UnicodeToGB(string text)
        {
            System.Text.UnicodeEncoding converter = new System.Text.UnicodeEncoding();
            text = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(text.Trim())));
            return text;
        }

        public string UnicodeToGB_Old(string text)
        {
            //匹配Unicode字符
            System.Text.RegularExpressions.MatchCollection mc = System.Text.RegularExpressions.Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            // With no matches, the input is returned unchanged.
            if (mc != null && mc.Count > 0)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (System.Text.RegularExpressions.Match ma in mc)
                {
                    string v = ma.Value;
                    if (v.IndexOf(@"\") < 0)
                    {
                        //不是Unicode字符
                        sb.Append(v);
                    }
                    else
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        int code = System.Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = System.Convert.ToInt32(word.Substring(2), 16);
                        // The low byte goes first because Encoding.Unicode is little-endian.
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        sb.Append(System.Text.Encoding.Unicode.GetString(codes));
                    }
                }
                return sb.ToString();
            }
            else
            {
                return text;
            }
        }

    }
}
