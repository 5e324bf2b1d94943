/*
 * Backs a monthly fee grid page: it checks the session user, fills the year and month pickers from
 * the database server's date, and saves grid edits the browser posts back as JSON in the
 * recvContainer hidden field. Page_Load deserializes that JSON through GetPostEntity and passes it
 * to SaveRecvPriteVikFeeTable. That method reads the wms_fee rows for the selected year and month
 * and updates unlocked rows whose GID matches a posted entity. Every posted entity left unmatched
 * goes to InsertPriteVikFeeTable, which adds only GIDs not already stored. ddlFEEYEAR and
 * ddlFEEMONTH are the shared state that picks the period for both the query and the inserted rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Log;
using CalbeRo.Models;

namespace CalbeRo.PRITEVIK
{
    public partial class PriteVikFee : System.Web.UI.Page
    {
        private RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// Used here only to fetch the server date, so the pickers follow the database clock rather
        /// than the web server's clock.
        /// </summary>
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Holds the server date as yyyy-mm-dd text, filled on every request before getddlDataSet
        /// parses it.
        /// </summary>
        public string strdate = "";
        public string strUserID = "";
        public string strCompanyID = "";
        public string strShowName = "";
        public string strDeptName = "";

        /// <summary>
        /// Holds the posted grid JSON for the current request only; it is emptied again once the
        /// save has run.
        /// </summary>
        private string recvJSON;

        #region Page load
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A request without USERID in session never reaches the save logic: Server.Transfer
            // ends this page's processing, and the return guards the code below.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCompanyID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            // The isenabled query value is copied into a hidden field, so it still applies on
            // postbacks that lack the query string.
            if (Request.QueryString["isenabled"] != null)
            {
                hdEnabled.Value = Request.QueryString["isenabled"].ToString();
            }

            // Only the exact text "false" makes the page read-only; a missing or other value
            // leaves the controls enabled.
            if (hdEnabled.Value.Trim() == "false")
            {
                getEnabled();
            }

            
            // SQL Server style 20 cut to char(10) gives yyyy-mm-dd, which DateTime.Parse in
            // getddlDataSet can read.
            strdate = T_ALL_DA.GetStrSQL("rq", @"select convert(char(10),getdate(),20) as rq");

            // The pickers are filled only on the first request, so a postback keeps the year and
            // month the user chose and the save uses that period.
            if (!IsPostBack)
            {
                getddlDataSet();
            }

            recvJSON = "";
            // An empty hidden field means the postback carries no grid edits, and nothing is
            // saved.
            recvJSON = recvContainer.Value.Trim();
            if (!recvJSON.Trim().Equals(""))
            {

                #region fee
                JsonPriteVikFeeGroupEntity tempGroupEntity = new JsonPriteVikFeeGroupEntity();
                // GetPostEntity replaces the empty group created above, so the object built on the
                // line before is discarded.
                tempGroupEntity = GetPostEntity(recvJSON);

                List<JsonPriteVikFeeEntity> tempList = new List<JsonPriteVikFeeEntity>();
                tempList = tempGroupEntity.JsonPriteVikFeeEntities;
                // Saving runs in Page_Load, before any control event handlers, and reads
                // ddlFEEYEAR and ddlFEEMONTH as restored from view state.
                SaveRecvPriteVikFeeTable(tempGroupEntity);//recv
                recvJSON = "";
                #endregion
            }
        }
        #endregion

        #region 获取ddlDataSet
        /// <summary>
        /// Fills three year pickers with the current year and the ten years before it, eleven
        /// entries newest first, and selects the current year and month in each picker group.
        /// </summary>
        protected void getddlDataSet()
        {
            // strdate must already hold a parseable date, so this depends on the query in
            // Page_Load having run first.
            int tempyear = int.Parse(DateTime.Parse(strdate).Year.ToString());

            ddlFEEYEAR.Items.Clear();
            // The loop counts down from tempyear and stops before tempyear - 11, giving exactly
            // eleven years.
            for (int i = tempyear; i > tempyear - 11; i--)
            {
                ddlFEEYEAR.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddlFEEYEAR1.Items.Add(new ListItem(i.ToString(), i.ToString()));
                ddlFEEYEAR2.Items.Add(new ListItem(i.ToString(), i.ToString()));
            }

            ddlFEEYEAR.Text = tempyear.ToString();
            ddlFEEYEAR1.Text = tempyear.ToString();
            ddlFEEYEAR2.Text = tempyear.ToString();

            // Months are zero-padded to match the picker values, so March becomes "03"; setting
            // Text to a value that is not in the list raises an error.
            string tempmonth = DateTime.Parse(strdate).Month.ToString();
            if (tempmonth.Length == 1)
            {
                tempmonth = "0" + tempmonth;
            }



            ddlFEEMONTH.Text = tempmonth;
            ddlFEEMONTH1.Text = tempmonth;
            ddlFEEMONTH2.Text = tempmonth;

        }
        #endregion

        #region getEnabled
        /// <summary>
        /// Marks the add, save, delete and refresh areas and the grid container as disabled in the
        /// rendered HTML.
        /// </summary>
        protected void getEnabled()
        {
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrefresh.Disabled = true;
            mygrid_recv.Disabled = true;
        }
        #endregion



        #region recv

        /// <summary>
        /// Splits posted rows into updates and inserts against the selected period. Each unlocked
        /// database row is matched to at most one posted entity by GID. When a matched entity has
        /// at least one field that differs as text, it joins the update list together with a log
        /// line. Matched entities are always removed from the posted list. Any entity left over,
        /// including one whose GID belongs to a locked row, goes to InsertPriteVikFeeTable.
        /// </summary>
        private void SaveRecvPriteVikFeeTable(JsonPriteVikFeeGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                #region 可以修改状态下，才能验证
                List<WmsFeeEntity> tempWmsFeeEntityListUpdate = new List<WmsFeeEntity>();

                List<JsonPriteVikFeeEntity> tempWmsFeeEntities = new List<JsonPriteVikFeeEntity>();
                tempWmsFeeEntities = tempGroupEntity.JsonPriteVikFeeEntities;

                System.Data.DataTable tempDt = new System.Data.DataTable();
                System.Collections.ArrayList tempData = new System.Collections.ArrayList();

                WmsFeeDA tempWmsFeeDA = new WmsFeeDA();
                WmsFeeEntity tempWmsFeeDetailEntity = new WmsFeeEntity();

                string strsql = "";
                // An empty posted list returns at once, before recvContainer is cleared at the end
                // of the method.
                if (tempGroupEntity.JsonPriteVikFeeEntities.Count > 0)
                {
                    string tempFeeYear = ddlFEEYEAR.Text.Trim();
                    string tempFeeMonth = ddlFEEMONTH.Text.Trim();
                    int tempNumber;
                    // Year or month text that is not numeric becomes "0", which selects no rows,
                    // so every posted entity then takes the insert path.
                    if (!int.TryParse(tempFeeYear, out tempNumber))
                    {
                        tempFeeYear = "0";
                    }
                    if (!int.TryParse(tempFeeMonth, out tempNumber))
                    {
                        tempFeeMonth = "0";
                    }
                    strsql = @" SELECT GID,FEEYEAR,FEEMONTH,CLIENTNAME,STORAGENAME,AREANAME,UNITPRICE,ACREAGE,ARFEE,APFEE,UNIT,REMARK,
                                        ISLOCK,LOCKTIME,LOCKUSER,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME
                                FROM wms_fee 
                                WHERE 1=1 and FEEYEAR='" + tempFeeYear + @"' and FEEMONTH='" + tempFeeMonth + @"'
                                ORDER BY MODIFIEDTIME desc";
                }
                else
                { 
                    return;                
                }

                // The SQL layer returns a DataSet, and only its first table is read.
                tempDt = tempWmsFeeDA.GetExcuteSql(strsql).Tables[0];
                ArrayList tempfield = new ArrayList();
                ArrayList tempcontent = new ArrayList();

                #region log

                Logger logger = Logger.Instance;

                #endregion


                for (int i = 0; i < tempDt.Rows.Count; i++)
                {
                    // Locked rows are skipped, so their posted entities stay in the list; the
                    // insert path then finds the GID already stored and does not write it.
                    if (tempDt.Rows[i]["ISLOCK"].ToString().Trim() == "True")
                    {
                        continue;//已锁定无需验证修改
                    }
                    else
                    {
                        foreach (JsonPriteVikFeeEntity tempPriteVikFeeEntity in tempWmsFeeEntities)
                        {

                            // GID in the database must equal PriteVikFee1 exactly after trimming;
                            // comparison is case-sensitive.
                            if (tempDt.Rows[i]["GID"].ToString().Trim().Equals(tempPriteVikFeeEntity.PriteVikFee1.Trim()))//在原表中存在 且没被锁
                            {
                                tempWmsFeeDetailEntity = new WmsFeeEntity();

                                #region log
                                string aa = "";
                                string bb = "";
                                CalbeRo.Models.LogEntity tempLogEntity2 = new CalbeRo.Models.LogEntity();
                                #endregion

                                // A literal "null" string from the client, in any case, is stored
                                // as an empty string.
                                string tempPriteVikFee1 = tempPriteVikFeeEntity.PriteVikFee1.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee1.ToString().Trim();
                                tempWmsFeeDetailEntity.GID = tempPriteVikFee1;

                                string tempPriteVikFee2 = tempPriteVikFeeEntity.PriteVikFee2.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee2.ToString().Trim();
                                tempWmsFeeDetailEntity.CLIENTNAME = tempPriteVikFee2;
                                // Changes are found by comparing text, so an unchanged value still
                                // counts as a change when the database formats it differently from
                                // the client.
                                if (!tempDt.Rows[i]["CLIENTNAME"].ToString().Trim().Equals(tempPriteVikFee2))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "客户名称", tempDt.Rows[i]["CLIENTNAME"].ToString().Trim(), tempPriteVikFee2);
                                }

                                string tempPriteVikFee3 = tempPriteVikFeeEntity.PriteVikFee3.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee3.ToString().Trim();
                                tempWmsFeeDetailEntity.STORAGENAME = tempPriteVikFee3;
                                if (!tempDt.Rows[i]["STORAGENAME"].ToString().Trim().Equals(tempPriteVikFee3))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "仓库名称", tempDt.Rows[i]["STORAGENAME"].ToString().Trim(), tempPriteVikFee3);
                                }


                                string tempPriteVikFee4 = tempPriteVikFeeEntity.PriteVikFee4.Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee4.Trim();
                                tempWmsFeeDetailEntity.AREANAME = tempPriteVikFee4;
                                if (!tempDt.Rows[i]["AREANAME"].ToString().Trim().Equals(tempPriteVikFee4))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "库位名称", tempDt.Rows[i]["AREANAME"].ToString().Trim(), tempPriteVikFee4);
                                }

                                string tempPriteVikFee5 = tempPriteVikFeeEntity.PriteVikFee5.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee5.ToString().Trim();
                                // The numeric fields are parsed with decimal.Parse and no
                                // empty-to-zero mapping, so the value must be numeric text; their
                                // "null" check is case-sensitive.
                                tempWmsFeeDetailEntity.UNITPRICE = decimal.Parse(tempPriteVikFee5);
                                // The comparison uses the raw text rather than the parsed decimal,
                                // so a stored 12.50 against a posted "12.5" is logged as a change.
                                if (!tempDt.Rows[i]["UNITPRICE"].ToString().Trim().Equals(tempPriteVikFee5))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "计费单价", tempDt.Rows[i]["UNITPRICE"].ToString().Trim(), tempPriteVikFee5);
                                }

                                string tempPriteVikFee6 = tempPriteVikFeeEntity.PriteVikFee6.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee6.ToString().Trim();
                                tempWmsFeeDetailEntity.ACREAGE = decimal.Parse(tempPriteVikFee6);
                                if (!tempDt.Rows[i]["ACREAGE"].ToString().Trim().Equals(tempPriteVikFee6))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "计费数量", tempDt.Rows[i]["ACREAGE"].ToString().Trim(), tempPriteVikFee6);
                                }

                                string tempPriteVikFee7 = tempPriteVikFeeEntity.PriteVikFee7.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee7.ToString().Trim();
                                tempWmsFeeDetailEntity.ARFEE = decimal.Parse(tempPriteVikFee7);
                                if (!tempDt.Rows[i]["ARFEE"].ToString().Trim().Equals(tempPriteVikFee7))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "仓储费", tempDt.Rows[i]["ARFEE"].ToString().Trim(), tempPriteVikFee7);
                                }

                                string tempPriteVikFee8 = tempPriteVikFeeEntity.PriteVikFee8.Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee8.Trim();
                                tempWmsFeeDetailEntity.UNIT = tempPriteVikFee8;
                                if (!tempDt.Rows[i]["UNIT"].ToString().Trim().Equals(tempPriteVikFee8))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "数量单位", tempDt.Rows[i]["UNIT"].ToString().Trim(), tempPriteVikFee8);
                                }

                                string tempPriteVikFee9 = tempPriteVikFeeEntity.PriteVikFee9.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee9.ToString().Trim();
                                tempWmsFeeDetailEntity.REMARK = tempPriteVikFee9;
                                if (!tempDt.Rows[i]["REMARK"].ToString().Trim().Equals(tempPriteVikFee9))
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "备注", tempDt.Rows[i]["REMARK"].ToString().Trim(), tempPriteVikFee9);
                                }





                                tempWmsFeeDetailEntity.MODIFIEDUSER = strUserID;
                                // aa is never assigned in this method, so this branch does not run
                                // and the modified-user and modified-time entries are not added to
                                // bb.
                                if (aa.Trim() != "")
                                {
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作人", tempDt.Rows[i]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                                    bb += string.Format(logger.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作时间", tempDt.Rows[i]["MODIFIEDTIME"].ToString().Trim(), System.DateTime.Now.ToString().Trim());

                                }

                                // An entity joins the update list only when at least one template
                                // entry was appended to bb.
                                if (bb.Trim().Length > 1)
                                {
                                    tempWmsFeeEntityListUpdate.Add(tempWmsFeeDetailEntity);
                                    tempcontent.Add(string.Format("更新账户标识 {0} {1}", tempPriteVikFeeEntity.PriteVikFee1.Trim(), bb));
                                }

                                // Removing from the list inside its own foreach is allowed only
                                // because break leaves the loop before the enumerator moves on.
                                tempWmsFeeEntities.Remove(tempPriteVikFeeEntity);
                                break;
                            }
                        }
                    }
                }

                // Updates are sent as one batch after all rows are compared.
                if (tempWmsFeeEntityListUpdate.Count > 0)
                {
                    int jjj = tempWmsFeeDA.UpdateFromGrid(tempWmsFeeEntityListUpdate);
                    if (jjj == 1)
                    {

                    }

                }

                // Whatever remains, whether new or pointing at a locked row, is handed to the
                // insert path.
                if (tempWmsFeeEntities.Count > 0)
                {
                    InsertPriteVikFeeTable(tempWmsFeeEntities);
                }

                #endregion

                //清除暂存

                recvJSON = "";
                // Clearing the hidden field stops the same JSON from being saved again on the next
                // postback.
                recvContainer.Value = "";
            }
            else
            {
                //清除暂存

                recvJSON = "";
                recvContainer.Value = "";
            }
        }

        /// <summary>
        /// Builds a new wms_fee record per posted entity, stamped with the current user and the
        /// selected year and month, and adds it only when GetModel finds no record with that GID.
        /// After the loop it always registers the client refreshRecv script.
        /// </summary>
        public void InsertPriteVikFeeTable(List<JsonPriteVikFeeEntity> WmsFeeEntities)
        {
            ArrayList tempData = new ArrayList();

            WmsFeeDA tempWmsFeeDA = new WmsFeeDA();
            WmsFeeEntity tempWmsFeeDetailEntity = new WmsFeeEntity();

            #region  保存
            string tempguid = "";
            foreach (JsonPriteVikFeeEntity tempPriteVikFeeEntity in WmsFeeEntities)
            {
                WmsFeeEntity tempPriteVikFeeDetailEntity = new WmsFeeEntity();
                // GID is blanked only for the lower-case text "null", unlike the other text
                // fields, which ignore case.
                tempPriteVikFeeDetailEntity.GID = tempPriteVikFeeEntity.PriteVikFee1.Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee1.Trim();

                string tempPriteVikFee2 = tempPriteVikFeeEntity.PriteVikFee2.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee2.ToString().Trim();
                tempPriteVikFeeDetailEntity.CLIENTNAME = tempPriteVikFee2;

                string tempPriteVikFee3 = tempPriteVikFeeEntity.PriteVikFee3.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee3.ToString().Trim();
                tempPriteVikFeeDetailEntity.STORAGENAME = tempPriteVikFee3;

                string tempPriteVikFee4 = tempPriteVikFeeEntity.PriteVikFee4.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee4.ToString().Trim();
                tempPriteVikFeeDetailEntity.AREANAME = tempPriteVikFee4;

                string tempPriteVikFee5 = tempPriteVikFeeEntity.PriteVikFee5.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee5.ToString().Trim();

                // Empty, "0" and "0.00" become zero without parsing, so a blank numeric cell
                // inserts as 0.
                if (tempPriteVikFee5.Trim() == "" || tempPriteVikFee5.Trim() == "0" || tempPriteVikFee5.Trim() == "0.00")
                {
                    tempPriteVikFeeDetailEntity.UNITPRICE = new decimal(0);
                }
                else
                {
                    tempPriteVikFeeDetailEntity.UNITPRICE = decimal.Parse(tempPriteVikFee5); ;
                }
               


                string tempPriteVikFee6 = tempPriteVikFeeEntity.PriteVikFee6.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee6.ToString().Trim();
                if (tempPriteVikFee6.Trim() == "" || tempPriteVikFee6.Trim() == "0" || tempPriteVikFee6.Trim() == "0.00")
                {
                    tempPriteVikFeeDetailEntity.ACREAGE = new decimal(0);
                }
                else
                {
                    tempPriteVikFeeDetailEntity.ACREAGE = decimal.Parse(tempPriteVikFee6);
                }
               

                string tempPriteVikFee7 = tempPriteVikFeeEntity.PriteVikFee7.ToString().Trim().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee7.ToString().Trim();
                if (tempPriteVikFee7.Trim() == "" || tempPriteVikFee7.Trim() == "0" || tempPriteVikFee7.Trim() == "0.00")
                {
                    tempPriteVikFeeDetailEntity.ARFEE = new decimal(0);
                }
                else
                {
                    // Formatting with F2 and parsing again rounds the fee to two decimals, for
                    // example "12.3456" becomes 12.35.
                    tempPriteVikFeeDetailEntity.ARFEE = decimal.Parse(decimal.Parse(tempPriteVikFee7.Trim()).ToString("F2"));
                }
                
                string tempPriteVikFee8 = tempPriteVikFeeEntity.PriteVikFee8.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee8.ToString().Trim();
                tempPriteVikFeeDetailEntity.UNIT = tempPriteVikFee8;

                string tempPriteVikFee9 = tempPriteVikFeeEntity.PriteVikFee9.ToString().Trim().ToLower().Equals("null") ? "" : tempPriteVikFeeEntity.PriteVikFee9.ToString().Trim();
                tempPriteVikFeeDetailEntity.REMARK = tempPriteVikFee9;

                tempPriteVikFeeDetailEntity.CREATEUSER = strUserID;
                tempPriteVikFeeDetailEntity.MODIFIEDUSER = strUserID;


                // CREATETIME is day 01 of the selected month, not the current time.
                tempPriteVikFeeDetailEntity.CREATETIME = DateTime.Parse(ddlFEEYEAR.Text + "-" + ddlFEEMONTH.Text + "-01");
                // int.Parse drops the leading zero, so "03" is stored as 3.
                tempPriteVikFeeDetailEntity.FEEYEAR = int.Parse(ddlFEEYEAR.Text.Trim());
                tempPriteVikFeeDetailEntity.FEEMONTH = int.Parse(ddlFEEMONTH.Text.Trim());

                // An existing GID is never overwritten here, which keeps locked rows unchanged.
                tempWmsFeeDetailEntity = tempWmsFeeDA.GetModel(tempPriteVikFeeDetailEntity.GID);
                if (tempWmsFeeDetailEntity == null)
                {
                    int aa = tempWmsFeeDA.Add(tempPriteVikFeeDetailEntity);
                    if (aa == 1)
                    {

                    }

                }
                else
                {
                    // Skipped GIDs are collected as comma-separated text but not used later in
                    // this method.
                    tempguid = tempguid + tempPriteVikFeeDetailEntity.GID + ",";
                }

            }
            #endregion

            // Asks the browser to reload the grid; this runs only when the insert path was
            // reached.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>refreshRecv();</script>");
        }

        /// <summary>
        /// The cast throws InvalidCastException when the deserialized object is not a
        /// JsonPriteVikFeeGroupEntity.
        /// </summary>
        public JsonPriteVikFeeGroupEntity GetPostEntity(string tempValue)
        {
            var wmstbx = (JsonPriteVikFeeGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
            return wmstbx;
        }

        #endregion
        #region getWMSNO
        /// <summary>
        /// Builds a key from a new GUID without dashes, 32 hex characters behind a fixed prefix.
        /// </summary>
        protected string getWMSNO()
        {
            string tempValue = Guid.NewGuid().ToString();
            tempValue = tempValue.Replace("-", "");
            tempValue = "PriteVikFee" + tempValue; ;
            return tempValue;
        }
        #endregion

    }
}
