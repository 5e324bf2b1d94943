/*
 * Saves fee entries for a warehouse record when the page is posted back. Page_Load reads session
 * user details and the record number from the query string. When the hidden cache holds data and
 * the post flag is "1", it calls SaveWmsFeeCodeAction. That method turns the cached text into
 * entities through ResolveWmsFeeCodeJSON, which also fills in fixed fee settings. Each entity is
 * then updated when one record has its GID, or added when no record does.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using Newtonsoft.Json;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioFee
{
    public class WmsFeeCodeEdit : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl mygrid_container_fee;
        protected HtmlInputHidden h_templateid;
        /// <summary>
        /// h_feecache carries the row data as JSON-like text and h_post carries the save flag. Both
        /// are read in Page_Load and emptied after a save, so a later postback saves only if the
        /// flag is set to "1" again.
        /// </summary>
        protected HtmlInputHidden h_feecache;
        protected HtmlInputHidden h_post;
        protected HtmlInputHidden h_feenamecache;
        protected HtmlInputHidden h_custcache;
        protected HtmlInputHidden h_cusname;
        protected HtmlInputHidden h_custid;
        protected HtmlInputHidden h_bsno;

        /// <summary>
        /// Of these session values, only strShowName goes into the saved entities, as both creator
        /// and modifier.
        /// </summary>
        String strUserID;
        String strCompanyID;
        String strShowName;
        String strDeptName;
        string strfeeJson;
        string strSeaBSNO;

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
            // The query id becomes strSeaBSNO and is echoed into h_bsno. Parsed rows take their
            // BSNO from their own "bsno" key, not from this value.
            if (Request.QueryString["id"] != null)
            {
                strSeaBSNO = Request.QueryString["id"].ToString();
                h_bsno.Value = strSeaBSNO;

            }
            strfeeJson = h_feecache.Value;
            // Saving needs both a non-empty cache and the flag "1"; any other load or postback
            // only reads the values above.
            if (!strfeeJson.Equals("") && h_post.Value.Equals("1"))
            {
                SaveWmsFeeCodeAction();
            }
        }
        /// <summary>
        /// 保存明细
        /// </summary>
        private void SaveWmsFeeCodeAction()
        {
            IList<WmsFeeCodeEntity> tempWmsFeeCodeEntities = new List<WmsFeeCodeEntity>();
            if (!strfeeJson.Trim().Equals(""))
            {
                tempWmsFeeCodeEntities = ResolveWmsFeeCodeJSON(strfeeJson.Trim(), tempWmsFeeCodeEntities);
                h_feecache.Value = "";
            }
            WmsFeeCodeDA myWmsFeeCodeDA = new WmsFeeCodeDA();
            string strwhere;
            int intCount;
            bool reb;
            foreach (WmsFeeCodeEntity myWmsFeeCodeEntity in tempWmsFeeCodeEntities)
            {
                // Single quotes are doubled before the GID goes into the filter, so a'b becomes
                // GID='a''b'. A null GID filters on an empty string.
                strwhere = string.Format(" GID='{0}' ", (myWmsFeeCodeEntity.GID ?? "").Replace("'", "''"));
                intCount = myWmsFeeCodeDA.GetRecordCount(strwhere);
                // One match is updated and no match is added; two or more matches leave that row
                // unwritten.
                if (intCount == 1)
                {
                    reb = myWmsFeeCodeDA.Update(myWmsFeeCodeEntity);
                } 
                else if (intCount == 0)
                {
                    reb = myWmsFeeCodeDA.Add(myWmsFeeCodeEntity);
                }
            }
            this.h_post.Value = "";
        }
        private IList<WmsFeeCodeEntity> ResolveWmsFeeCodeJSON(string tempJSON, IList<WmsFeeCodeEntity> tempWmsFeeCodeEntities)
        {
            string tempStr = "";
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                // Only the text between the first "[" and the first "]" is used. For
                // [{"id":"1"},{"id":"2"}], splitting on "},{" gives {"id":"1" and "id":"2"}, and
                // the leftover braces are then stripped. Text with no "[" or "]" leaves the list
                // unchanged.
                tempStr = tempJSON.Substring(tempJSON.IndexOf("[") + 1, tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                string[] rows = tempStr.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);

                if (rows.Length > 0)
                {
                    for (int i = 0; i < rows.Length; i++)
                    {
                        rows[i] = rows[i].ToString().Replace("{", "");
                        rows[i] = rows[i].ToString().Replace("}", "");

                        // Fields are split on commas and each field on colons, so keys and values
                        // are expected to contain neither. Quotes are removed from both sides, and
                        // unknown keys are ignored.
                        string[] fields = rows[i].Split(',');
                        if (fields.Length > 0)
                        {
                            WmsFeeCodeEntity tempWmsFeeCodeEntity = new WmsFeeCodeEntity();
                            for (int j = 0; j < fields.Length; j++)
                            {
                                string[] field = fields[j].Split(':');
                                switch (field[0].Replace("\"", ""))
                                {
                                    case "id":                                      
                                        tempWmsFeeCodeEntity.GID = field[1].ToString().Replace("\"", "");
                                        break;
                                    case "bsno":                                        
                                        tempWmsFeeCodeEntity.BSNO = field[1].ToString().Replace("\"", "");
                                        break;
                                    case "price":                                        
                                        // A price that decimal.Parse cannot read throws here,
                                        // which happens before the save loop starts, so no row is
                                        // written.
                                        tempWmsFeeCodeEntity.UNITPRICE = decimal.Parse(field[1].ToString().Replace("\"", ""));
                                        break;
                                    case "remark":                                        
                                        tempWmsFeeCodeEntity.REMARK = field[1].ToString().Replace("\"", "");
                                        break;                                    
                                    default: break;
                                }
                            }
                            // Every row gets the same fee type 1, name, unit, currency RMB and
                            // exchange rate 1, whatever the client sent.
                            tempWmsFeeCodeEntity.FEETYPE = 1;//出库费
                            tempWmsFeeCodeEntity.FEENAME = "出库费";
                            tempWmsFeeCodeEntity.UNIT = "重量";
                            tempWmsFeeCodeEntity.CURRENCY = "RMB";
                            tempWmsFeeCodeEntity.EXCHANGERATE = 1.00M;
                            tempWmsFeeCodeEntity.CREATEUSER = strShowName;
                            tempWmsFeeCodeEntity.MODIFIEDUSER = strShowName;
                            tempWmsFeeCodeEntities.Add(tempWmsFeeCodeEntity);
                        }
                    }
                }
            }

            return tempWmsFeeCodeEntities;
        }
    }
}
