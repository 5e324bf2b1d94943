/*
 * Drives a web form that creates or edits a warehouse inbound header (table wms) together with its
 * detail rows (wms_in) and its rate rows. Page_Load reads the user from session and the mode,
 * record ID and associated number from the query string into hidden fields, then fills the form on
 * the first request: "add" and "addfull" copy fields from an associated import record, while
 * "edit" loads the stored header and its totals. On every postback, a JSON grid payload in
 * recvContainer is saved by SaveRecvPriteVikInfo: it writes the header, updates changed detail
 * rows, inserts new ones and then recomputes the header totals through updateWMS. A second payload
 * in recvContainer_2 is parsed by hand into rate rows and added or updated. Document numbers come
 * from getCodeRule, which reads a numbering rule from code_rule and appends the next sequence
 * number found in the target table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace CalbeRo.ZenmerioInfoLCL
{
    public partial class WmsLCLInfo : System.Web.UI.Page
    {
        CalbeRo.EntityDA.RangeDA RangeDA = new CalbeRo.EntityDA.RangeDA();
        /// <summary>
        /// Shared helper for single-value lookups and raw SQL. The save paths and getCodeRule use
        /// this instance, while Page_Load and updateWMS create their own.
        /// </summary>
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

        public string strdate = "";
        public string strUserID = "";
        public string strCompanyID = "";
        

        public string strShowName = "";
        public string strDeptName = "";

        /// <summary>
        /// Raw JSON for the detail grid, read from the recvContainer hidden field on each request
        /// and cleared after it is processed.
        /// </summary>
        private string recvJSON = "";
        /// <summary>
        /// Raw JSON for the rate grid, read from recvContainer_2; SaveRateAction parses it without
        /// a JSON library.
        /// </summary>
        private string recvJSON_2 = "";
        /// <summary>
        /// Order matters here: identity and query-string values are copied into hidden fields
        /// first, the form is filled or refreshed next, and the posted grids are saved last, so the
        /// save methods see the hidden-field values set above.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Every later step needs a user ID: it is written into record audit fields and used by
            // getCodeRule to find the company and department codes.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                // Server.Transfer hands the request to the error page, and the return makes sure
                // nothing below runs without a user.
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

            // "false" and "falses" are the values checked further down; either one makes the form
            // read-only.
            if (Request.QueryString["isenabled"] != null)
            {
                hdEnabled.Value = Request.QueryString["isenabled"].ToString();
            }

            CalbeRo.EntityDA.T_ALL_DA tda = new CalbeRo.EntityDA.T_ALL_DA();
            // SQL Server style 20 with char(10) keeps only the yyyy-MM-dd part of the database
            // server's current time, so new records default to the server date and not the web
            // server date.
            strdate = tda.GetStrSQL("rq", "select convert(char(10),getdate(),20) as rq");

            // These are copied on every request, postbacks included, so the save methods below can
            // rely on hdHandle, hdGID and hid_associatedno.
            if (Request.QueryString["handle"] != null)
            {
                hdHandle.Value = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                hdGID.Value = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["associatedno"] != null)
            {
                hid_associatedno.Value = Request.QueryString["associatedno"].ToString();
            }
            
            // Prefilling runs only on the first request, so values the user has typed are not
            // overwritten when the form posts back.
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    CalbeRo.EntityDA.WmsDA boda = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity boen = new CalbeRo.Models.WmsEntity();
                    CalbeRo.EntityDA.SeaImportInfoDA bil = new CalbeRo.EntityDA.SeaImportInfoDA();
                    CalbeRo.Models.TopZenmerioEntity boenbil = new CalbeRo.Models.TopZenmerioEntity();
                    // The mode decides the source of the form values: the associated import record
                    // for "add" and "addfull", or the stored wms row for "edit". Any other value
                    // leaves the form empty.
                    switch (hdHandle.Value.Trim())
                    {
                        case "add":
                            // An empty hdGID sends the later save down the insert path, which
                            // gives the record a new GID.
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = strdate;
                            // Without an associated number only the date is prefilled; the other
                            // fields start empty.
                            if (hid_associatedno.Value.Trim() != "")
                            {
                                boenbil = bil.GetID(hid_associatedno.Value.Trim());
                                // GetID is treated as "not found" when BSNO is null, and in that
                                // case nothing is copied.
                                if (boenbil.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = boenbil.CUSTOMERNAME.ToString().Trim();
                                    // An empty free-storage value becomes "0" so the int.Parse in
                                    // the save path does not get an empty string from this
                                    // prefill.
                                    tbFREESTORAGEPERIOD.Text = (boenbil.FBP.ToString().Trim() == "" ? "0" : boenbil.FBP.ToString().Trim());

                                    tbBLNO.Text = boenbil.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = boenbil.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = boenbil.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = boenbil.GOODSTYPENAME.ToString().Trim();
                                    ddlCHARGEUNIT.Text = boenbil.UNITOFWEIGHT.ToString().Trim();
                                    hd_comboSTORAGENAME.Value = boenbil.STORAGENAME.ToString().Trim();
                                    hd_comboTRUCKNAME.Value = boenbil.STORAGENAME.ToString().Trim();
                                }
                            }
                            break;
                        // Same prefill as "add"; the two modes are handled the same way in this
                        // method.
                        case "addfull":
                            hdGID.Value = "";
                            tbWMSNO.Text = "";
                            tbWMSDATE.Text = strdate;
                            if (hid_associatedno.Value.Trim() != "")
                            {
                                boenbil = bil.GetID(hid_associatedno.Value.Trim());
                                if (boenbil.BSNO != null)
                                {
                                    hd_comboCUSTOMERNAME.Value = boenbil.CUSTOMERNAME.ToString().Trim();
                                    tbFREESTORAGEPERIOD.Text = (boenbil.FBP.ToString().Trim() == "" ? "0" : boenbil.FBP.ToString().Trim());

                                    tbBLNO.Text = boenbil.MBLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = boenbil.CONTRACTNO.ToString().Trim();
                                    hd_comboGOODSNAME.Value = boenbil.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = boenbil.GOODSTYPENAME.ToString().Trim();
                                    ddlCHARGEUNIT.Text = boenbil.UNITOFWEIGHT.ToString().Trim();
                                    hd_comboSTORAGENAME.Value = boenbil.STORAGENAME.ToString().Trim();
                                    hd_comboTRUCKNAME.Value = boenbil.STORAGENAME.ToString().Trim();
                                }
                            }
                            break;
                        case "edit":
                            if (hdGID.Value.Trim() != "")
                            {
                                // GetModel returns an entity whose GID is null when no wms row has
                                // this ID; only a found row fills the form.
                                boen = boda.GetModel(hdGID.Value.Trim());
                                if (boen.GID != null)
                                {
                                    tbWMSNO.Text = boen.WMSNO.ToString().Trim();

                                    hd_comboCUSTOMERNAME.Value = boen.CUSTOMERNAME.ToString().Trim();
                                    tbFREESTORAGEPERIOD.Text = (boen.FREESTORAGEPERIOD.ToString().Trim() == "" ? "0" : boen.FREESTORAGEPERIOD.ToString().Trim());
                                    tbBLNO.Text = boen.BLNO.ToString().Trim();
                                    tbCONTRACTNO.Text = boen.CONTRACTNO.ToString().Trim();
                                    // The yyyy-MM-dd format matches strdate, so both the add and
                                    // edit paths give DateTime.Parse in the save a date it can
                                    // read.
                                    tbWMSDATE.Text = boen.WMSDATE.ToString("yyyy-MM-dd").Trim();
                                    hd_comboGOODSNAME.Value = boen.GOODSNAME.ToString().Trim();
                                    tbGOODSMODEL.Text = boen.GOODSMODEL.ToString().Trim();
                                    ddlCHARGEUNIT.Text = boen.CHARGEUNIT.ToString().Trim();
                                    hd_comboSTORAGENAME.Value = boen.STORAGENAME.ToString().Trim();
                                    hd_comboTRUCKNAME.Value = boen.TRUCKNAME.ToString().Trim();

                                    // Each subquery sums the wms_in rows whose ASSOCIATEDNO is
                                    // this header's gid. With no detail rows the sums are NULL and
                                    // appear as empty text, because DBNull converts to an empty
                                    // string.
                                    DataSet ds = tda.GetAllSQL("select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SqlValue(hdGID.Value.Trim()) + "'");
                                    if (ds != null)
                                    {
                                        dvGOODSPACKVal.InnerText = ds.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                                        dvProfitTotalVal.InnerText = ds.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                                        dvRecvTotalVal.InnerText = ds.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                                        dvPaySumVal.InnerText = ds.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                                    }
                                }
                            }
                            break;
                    }
                }
            }

            // Runs on every edit request, postbacks included, and before the posted grid is saved
            // below. On a saving postback these figures are the ones read before that save.
            if (hdHandle.Value.Trim() == "edit")
            {
                DataSet ds = tda.GetAllSQL("select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + SqlValue(hdGID.Value.Trim()) + "'");
                if (ds != null)
                {
                    dvGOODSPACKVal.InnerText = ds.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                    dvProfitTotalVal.InnerText = ds.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                    dvRecvTotalVal.InnerText = ds.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                    dvPaySumVal.InnerText = ds.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                }

                // The document number of an existing record is kept read-only in edit mode; other
                // modes leave it editable here, although getCodeRule can change this later.
                tbWMSNO.Enabled = false;
            }
            else
            {
                tbWMSNO.Enabled = true;
            }

            // "false" only locks the inputs and toolbars through getEnabled.
            if (hdEnabled.Value.Trim() == "false")
            {
                getEnabled();
            }
            // "falses" also disables both lock buttons and replaces the mode with "false". Later
            // "edit" checks in this request, including the one in SaveRecvPriteVikInfo, therefore
            // no longer match.
            if (hdEnabled.Value.Trim() == "falses")
            {
                getEnabled();
                btislock.Disabled = true;
                btnotislock.Disabled = true;
                hdHandle.Value = "false";
            }

            // The hidden fields carry what the client grids serialized before the postback. An
            // empty value means there is nothing to save for that grid.
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            recvJSON_2 = "";
            recvJSON_2 = recvContainer_2.Value.Trim();

            if (!recvJSON.Trim().Equals(""))
            {
                // GetPostEntity deserializes the detail payload. SaveRecvPriteVikInfo then saves
                // the header first and the detail rows after it.
                CalbeRo.Models.JsonWmsInGroupEntity3 recvGroupEntity = GetPostEntity(recvJSON);

                List<CalbeRo.Models.JsonWmsInEntity3> tempRecvEntities = new List<CalbeRo.Models.JsonWmsInEntity3>();
                tempRecvEntities = recvGroupEntity.JsonWmsInEntities;
                SaveRecvPriteVikInfo(recvGroupEntity);

                recvJSON = "";
            }

            if (!recvJSON_2.Trim().Equals(""))
            {
                // SaveRateAction reads recvJSON_2 directly, which is why the field is filled
                // before this call and cleared only afterwards.
                SaveRateAction();
                recvJSON_2 = "";
                recvContainer_2.Value = "";
            }

            // Registered on every response, postbacks included, so the four combo boxes are set up
            // again after each round trip. Their values travel in the hd_combo* hidden fields.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboCUSTOMERNAME();initComboSTORAGENAME();initComboTRUCKNAME();initComboGOODSNAME();</script>");

        }

        /// <summary>
        /// Doubles every single quote so the value cannot end the '...' literal it is placed in.
        /// For example a'b becomes a''b, and null becomes an empty string.
        /// </summary>
        private static string SqlValue(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Makes the whole form read-only: both toolbar sets, both grids and the header text boxes.
        /// The combo hidden fields are not touched here.
        /// </summary>
        protected void getEnabled()
        {
            divadd.Disabled = true;
            divsave.Disabled = true;
            divdel.Disabled = true;
            divrollback.Disabled = true;
            divrefresh.Disabled = true;
            mygrid_recv.Disabled = true;
            tbWMSNO.Enabled = false;
            tbBLNO.Enabled = false;
            tbCONTRACTNO.Enabled = false;
            tbFREESTORAGEPERIOD.Enabled = false;
            tbGOODSMODEL.Enabled = false;
            ddlCHARGEUNIT.Enabled = false;
            tbWMSDATE.Enabled = false;

            divadd_2.Disabled = true;
            divsave_2.Disabled = true;
            divdel_2.Disabled = true;
            divrollback_2.Disabled = true;
            divrefresh_2.Disabled = true;
            mygrid_container_recv_2.Disabled = true;
        }

        #region AboutWMSRATE

        /// <summary>
        /// Saves the rate grid. Each parsed row is checked by GID against the rate table: one match
        /// means update, none means add, and a GID that matches more than one row is skipped.
        /// </summary>
        private void SaveRateAction()
        {
            IList<CalbeRo.Models.WmsRateEntity> tempRateEntities = new List<CalbeRo.Models.WmsRateEntity>();
            if (!recvJSON_2.Trim().Equals(""))
            {
                tempRateEntities = ResolverecvJSON_2(recvJSON_2.Trim(), tempRateEntities);
                // Cleared as soon as it is parsed, so the same payload is not applied again on the
                // next postback.
                recvContainer_2.Value = "";
            }

            CalbeRo.EntityDA.WmsRateDA whereRateDA = new CalbeRo.EntityDA.WmsRateDA();
            foreach (CalbeRo.Models.WmsRateEntity tempRateEntity in tempRateEntities)
            {
                // The GID goes through SqlValue because it comes from the client payload.
                string strWhere = string.Format(" GID='{0}' ", SqlValue(tempRateEntity.GID));
                int count = whereRateDA.GetRecordCount(strWhere);
                if (count == 1)
                {
                    bool answer1 = whereRateDA.Update(tempRateEntity);
                }
                else if (count == 0)
                {
                    bool answer1 = whereRateDA.Add(tempRateEntity);
                }
            }
        }

        /// <summary>
        /// Hand-parses a JSON array of flat objects into rate entities and appends them to the list
        /// passed in, which is also returned. For example, [{"id":"a","fprice":"2.5"},{"id":"b"}]
        /// gives two entities, the first with GID "a" and FEEPRICE 2.5.
        /// </summary>
        private IList<CalbeRo.Models.WmsRateEntity> ResolverecvJSON_2(string tempJSON, IList<CalbeRo.Models.WmsRateEntity> tempRateEntities)
        {
            string strPlanJson = "";
            // Only the text between the first '[' and the first ']' is parsed. Input without both
            // brackets adds nothing.
            if (tempJSON.IndexOf("[") >= 0 && tempJSON.IndexOf("]") > 0)
            {
                strPlanJson = tempJSON.Substring(tempJSON.IndexOf("[") + 1,
                  tempJSON.IndexOf("]") - tempJSON.IndexOf("[") - 1);
                // Splitting on "},{" separates the objects. An empty array leaves an empty string,
                // which RemoveEmptyEntries drops, so no entity is made.
                string[] rowJSON = strPlanJson.Split(new string[] { "},{" }, StringSplitOptions.RemoveEmptyEntries);
                if (rowJSON.Length > 0)
                {
                    for (int i = 0; i < rowJSON.Length; i++)
                    {

                        // After the split, the first and last pieces still hold one outer brace
                        // each; removing all braces makes every piece a plain key:value list.
                        rowJSON[i] = rowJSON[i].ToString().Replace("{", "");
                        rowJSON[i] = rowJSON[i].ToString().Replace("}", "");

                        string tempJSONItem = rowJSON[i];
                        // Splits only on commas that are followed by an even number of double
                        // quotes, which means commas outside quoted values. "cus":"A,B","id":"1"
                        // becomes two pairs, not three.
                        string[] fireFoxArr = System.Text.RegularExpressions.Regex.Split(tempJSONItem, @",(?=(?:[^""]*""[^""]*"")*[^""]*$)");
                        if (fireFoxArr.Length > 0)
                        {
                            CalbeRo.Models.WmsRateEntity tempRateEntity = new CalbeRo.Models.WmsRateEntity();
                            for (int j = 0; j < fireFoxArr.Length; j++)
                            {
                                string tempJSONCoup = fireFoxArr[j];
                                // The limit of 2 splits at the first colon only, so a value that
                                // contains colons stays whole. A pair without a colon has no
                                // temp2[1] and throws.
                                string[] temp2 = tempJSONCoup.Split(new char[] { ':' }, 2);
                                // Keys are matched after their quotes are removed; unknown keys
                                // are ignored.
                                switch (temp2[0].Replace("\"", ""))
                                {
                                    case "id":
                                        tempRateEntity.GID = temp2[1].ToString().Replace("\"", "");
                                        break;
                                    case "cus":
                                        tempRateEntity.CUSTOMERNAME =UnicodeToGB(temp2[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fgrade":
                                        // int.Parse and decimal.Parse throw a FormatException on
                                        // empty or non-numeric values, which stops the whole rate
                                        // save.
                                        tempRateEntity.FEEGRADE = int.Parse(temp2[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fscale":
                                        tempRateEntity.FEESCALE = int.Parse(temp2[1].ToString().Replace("\"", ""));
                                        break;
                                    case "fprice":
                                        tempRateEntity.FEEPRICE = decimal.Parse(temp2[1].ToString().Replace("\"", ""));
                                        break;
                                    case "funit":
                                        // The posted unit value is not used; every row that has
                                        // this key gets the same fixed unit literal.
                                        tempRateEntity.FEEUNIT = "吨天";
                                        break;
                                    case "remark":
                                        tempRateEntity.REMARK = temp2[1].ToString().Replace("\"", "");
                                        break;
                                }
                            }
                            // BSNO links each rate row to the current header through hdGID. On a
                            // new record that ID is set only by SaveRecvPriteVikInfo, which runs
                            // earlier in Page_Load.
                            tempRateEntity.BSNO = hdGID.Value.Trim();
                            tempRateEntity.CREATEUSER = strShowName;
                            tempRateEntity.MODIFIEDUSER = strShowName;
                            tempRateEntities.Add(tempRateEntity);
                        }
                    }
                }
            }
            return tempRateEntities;
        }
        #endregion


        #region Wms Recservables Actions
        /// <summary>
        /// Saves the header from the form fields, then merges the posted detail rows: rows whose
        /// GID matches an existing wms_in row are updated when a value differs, and the rest are
        /// inserted. Finally the header totals are recomputed from wms_in.
        /// </summary>
        private void SaveRecvPriteVikInfo(CalbeRo.Models.JsonWmsInGroupEntity3 tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                // Only an edit with a known GID updates in place; every other case, including the
                // "false" mode set by "falses", creates a new header.
                if (hdGID.Value.Trim() != "" & hdHandle.Value.Trim() == "edit")
                {
                    CalbeRo.EntityDA.WmsDA wb = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity tempEntity = new CalbeRo.Models.WmsEntity();
                    tempEntity.GID = hdGID.Value.Trim();

                    // An empty number box asks getCodeRule for the next number from the wms table.
                    // That call can also switch tbWMSNO between editable and read-only.
                    if (tbWMSNO.Text.Trim() == "")
                    {

                        tempEntity.WMSNO = getCodeRule("入库单号", "WMSNO","WMS");
                    }
                    else
                    {
                        tempEntity.WMSNO = tbWMSNO.Text.Trim();
                    }

                    // The duplicate check leaves out this record's own gid, so saving an unchanged
                    // number is allowed.
                    string strWMSNO = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlValue(tempEntity.WMSNO.ToString().Trim()) + "' and gid<>'" + SqlValue(hdGID.Value.Trim()) + "'");
                    if (strWMSNO.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert(\"入库单'" + strWMSNO + "'已经生成，不允许重复生成！\");</script>");
                        // The alert is shown and the method returns, so no detail row is saved in
                        // this request.
                        return;
                    }

                    // DateTime.Parse throws when the date box is empty or unreadable. Both form
                    // paths prefill it as yyyy-MM-dd.
                    tempEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    tempEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    // An empty box means 0; any other non-integer text makes int.Parse throw.
                    tempEntity.FREESTORAGEPERIOD = (tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim()));
                    tempEntity.BLNO = tbBLNO.Text.Trim();
                    tempEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    tempEntity.WMSOP = strShowName.Trim();
                    tempEntity.STOREMAN = strShowName.Trim();
                    tempEntity.MODIFIEDUSER = strUserID;
                    // The stored totals are written as zero here; updateWMS recomputes them from
                    // wms_in after the detail rows are saved.
                    tempEntity.GOODSPACK = decimal.Zero;
                    tempEntity.GOODSPACKSTOCK = decimal.Zero;
                    tempEntity.GOODSRKSL = decimal.Zero;
                    tempEntity.GOODSSTOCK = decimal.Zero;
                    tempEntity.ARFEE = decimal.Zero;
                    tempEntity.APFEE = decimal.Zero;
                    tempEntity.GOODSPACKACTUAL = decimal.Zero;
                    tempEntity.GOODSRKSLACTUAL = decimal.Zero;

                    // When no associated number came with the request, the first op_zenmerio row
                    // whose MBLNO equals the BL number is used. The hidden field keeps the result
                    // for later steps in this request.
                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SqlValue(tbBLNO.Text.Trim()) + "'");
                    }
                    tempEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();

                    tempEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                    tempEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                    tempEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                    // The client code is looked up by the customer short name; no match leaves it
                    // empty.
                    string strCID = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='"+SqlValue(hd_comboCUSTOMERNAME.Value.Trim())+"'");
                    tempEntity.CLIENTCODEOLD = strCID;
                    tempEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                    tempEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();
                    tempEntity.CUSTNO = "";
                    tempEntity.CUSTOMNO = "";
                    tempEntity.FREESTORAGEPERIODAP = 0;
                    tempEntity.STARTBILLINGDATEAP = tempEntity.WMSDATE;
                    tempEntity.STARTBILLINGDATE = tempEntity.WMSDATE;
                    tempEntity.CORPID = strCompanyID;
                    tempEntity.CLIENTBSNO = "";

                    int answer = wb.Update(tempEntity);
                }
                else
                {
                    CalbeRo.EntityDA.WmsDA wb = new CalbeRo.EntityDA.WmsDA();
                    CalbeRo.Models.WmsEntity tempEntity = new CalbeRo.Models.WmsEntity();
                    // A new record gets a fresh GID from getWMSNO. Storing it in hdGID lets the
                    // detail rows, updateWMS and the rate rows saved later in Page_Load all link
                    // to it.
                    hdGID.Value = getWMSNO();
                    tempEntity.GID = hdGID.Value.Trim();

                    if (tbWMSNO.Text.Trim() == "")
                    {

                        tempEntity.WMSNO = getCodeRule("入库单号", "WMSNO", "WMS");
                    }
                    else
                    {
                        tempEntity.WMSNO = tbWMSNO.Text.Trim();
                    }

                    // Unlike the edit path, any existing row with this number counts as a
                    // duplicate, because the new record has no row yet.
                    string strWMSNO = T_ALL_DA.GetStrSQL("WMSNO", "select WMSNO from wms where wmsno='" + SqlValue(tempEntity.WMSNO.ToString().Trim()) + "'");
                    if (strWMSNO.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert(\"入库单'" + strWMSNO + "'已经生成，不允许重复生成！\");</script>");
                        return;
                    }

                    tempEntity.WMSDATE = DateTime.Parse(tbWMSDATE.Text.Trim());
                    tempEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.FREESTORAGEPERIOD = (tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim()));
                    tempEntity.BLNO = tbBLNO.Text.Trim().Trim();
                    tempEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                    tempEntity.WMSOP = strShowName.Trim();
                    tempEntity.STOREMAN = strShowName.Trim();
                    tempEntity.MODIFIEDUSER = strUserID;
                    tempEntity.GOODSPACK = decimal.Zero;
                    tempEntity.GOODSPACKSTOCK = decimal.Zero;
                    tempEntity.GOODSRKSL = decimal.Zero;
                    tempEntity.GOODSSTOCK = decimal.Zero;
                    tempEntity.ARFEE = decimal.Zero;
                    tempEntity.APFEE = decimal.Zero;
                    tempEntity.GOODSPACKACTUAL = decimal.Zero;
                    tempEntity.GOODSRKSLACTUAL = decimal.Zero;

                    if (hid_associatedno.Value.Trim() == "" && tbBLNO.Text.Trim() != "")
                    {
                        hid_associatedno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from op_zenmerio where MBLNO='" + SqlValue(tbBLNO.Text.Trim()) + "'");
                    }
                    tempEntity.ASSOCIATEDNO = hid_associatedno.Value.Trim();

                    tempEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                    tempEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                    tempEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                    string strCID = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlValue(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                    tempEntity.CLIENTCODEOLD = strCID;
                    tempEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                    tempEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                    tempEntity.TRUCKNAME = hd_comboTRUCKNAME.Value.Trim();
                    tempEntity.ARCLIENT = "";
                    tempEntity.CUSTNO = "";
                    tempEntity.CUSTOMNO = "";
                    tempEntity.FREESTORAGEPERIODAP = 0;
                    tempEntity.STARTBILLINGDATEAP = tempEntity.WMSDATE;
                    tempEntity.STARTBILLINGDATE = tempEntity.WMSDATE;
                    tempEntity.ISCHANGE = false;
                    tempEntity.CORPID = strCompanyID;
                    tempEntity.CLIENTBSNO = "";

                    int answer = wb.Add(tempEntity);

                }

                // PriteVikEntities collects the rows to update. PriteVikEntities3 is the posted
                // list itself, and matched entries are removed from it, so whatever is left
                // afterwards is inserted.
                List<CalbeRo.Models.WmsInEntity> PriteVikEntities = new List<CalbeRo.Models.WmsInEntity>();
                List<CalbeRo.Models.JsonWmsInEntity3> PriteVikEntities3 = new List<CalbeRo.Models.JsonWmsInEntity3>();
                PriteVikEntities3 = tempGroupEntity.JsonWmsInEntities;
                //查询是否应该进行修改
                DataTable dt = new DataTable();
                ArrayList aryList = new ArrayList();
                CalbeRo.EntityDA.WmsInDA WmsInDA = new CalbeRo.EntityDA.WmsInDA();
                CalbeRo.Models.WmsInEntity PriteVikEntity = new CalbeRo.Models.WmsInEntity();
                string strSQL = "";
                // An empty detail list returns here after the header save, before loading rows,
                // recomputing totals or clearing recvContainer.
                if (tempGroupEntity.JsonWmsInEntities.Count > 0)
                {
                    if (hdGID.Value.Trim() == "")
                    {
                        // The 1<0 condition returns no rows but still gives the table its columns.
                        strSQL = @" SELECT GID,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1<0";
                    }
                    else
                    {
                        strSQL = @" SELECT GID,GOODSPACK,GOODSRKSL,ARFEE,APFEE,REMARK,ASSOCIATEDNO,MODIFIEDTIME,GOODSPACKSTOCK FROM wms_in WHERE 1=1 and ASSOCIATEDNO='" + SqlValue(hdGID.Value.Trim()) + "' ORDER BY MODIFIEDTIME desc";
                    }
                }
                else
                {
                    return;
                }
                // Current values of this header's detail rows, used both for matching by GID and
                // for building change messages.
                dt = WmsInDA.GetExcuteSql(strSQL).Tables[0];

                ArrayList aryLog_old = new ArrayList();
                ArrayList aryLog_new = new ArrayList();
                CalbeRo.Log.Logger EntityLog = CalbeRo.Log.Logger.Instance;
                // Each stored row is paired with the first posted entry whose WmsIn1 equals the
                // row's GID; posted entries with no stored match stay in the list.
                for (int ii = 0; ii < dt.Rows.Count; ii++)
                {
                    foreach (CalbeRo.Models.JsonWmsInEntity3 tempEntity in PriteVikEntities3)
                    {
                        if (dt.Rows[ii]["GID"].ToString().Trim().Equals(tempEntity.WmsIn1.Trim()))
                        {
                            CalbeRo.Models.WmsInEntity tempRecvOrderEntity = new CalbeRo.Models.WmsInEntity();
                            string strOperation = "";
                            string strLogContent = "";
                            CalbeRo.Models.LogEntity newTempEntity = new CalbeRo.Models.LogEntity();
                            //check the guid  whether is null
                            string tGID = (tempEntity.WmsIn1.ToString().Trim().ToLower().Equals("null") ? "" : tempEntity.WmsIn1.ToString().Trim());
                            tempRecvOrderEntity.GID = tGID;

                            string strRECVDOCNO = (tempEntity.WmsIn2.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn2.ToString().Trim());
                            // Here a "null" cell becomes "", and decimal.Parse rejects it with a
                            // FormatException. The insert path maps empty and zero values to
                            // decimal.Zero instead.
                            tempRecvOrderEntity.GOODSPACK = decimal.Parse(strRECVDOCNO);
                            tempRecvOrderEntity.GOODSPACKSTOCK = decimal.Parse(strRECVDOCNO);
                            // Old and new values are compared as strings, so a stored "10.0000"
                            // against a posted "10" counts as a change and the row is updated even
                            // though the numbers are equal.
                            if (!dt.Rows[ii]["GOODSPACK"].ToString().Trim().Equals(strRECVDOCNO))
                            {
                                // Each difference appends one formatted entry to strLogContent
                                // built from the logger's UPDATE template; a non-empty result
                                // marks the row as changed.
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "件数", dt.Rows[ii]["GOODSPACK"].ToString().Trim(), strRECVDOCNO);
                            }
                            string strGOODSRKSL = (tempEntity.WmsIn3.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn3.ToString().Trim());
                            tempRecvOrderEntity.GOODSRKSL = decimal.Parse(strGOODSRKSL);
                            tempRecvOrderEntity.GOODSSTOCK = decimal.Parse(strGOODSRKSL);
                            if (!dt.Rows[ii]["GOODSRKSL"].ToString().Trim().Equals(strGOODSRKSL))
                            {
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "计费数量", dt.Rows[ii]["GOODSRKSL"].ToString().Trim(), strGOODSRKSL);
                            }
                            string strARFEE = (tempEntity.WmsIn4.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn4.ToString().Trim());
                            tempRecvOrderEntity.ARFEE = decimal.Parse(strARFEE);
                            if (!dt.Rows[ii]["ARFEE"].ToString().Trim().Equals(strARFEE))
                            {
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "应收账款", dt.Rows[ii]["ARFEE"].ToString().Trim(), strARFEE);

                            }
                            string strAPFEE = (tempEntity.WmsIn5.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn5.ToString().Trim());
                            tempRecvOrderEntity.APFEE = decimal.Parse(strAPFEE);
                            if (!dt.Rows[ii]["APFEE"].ToString().Trim().Equals(strAPFEE))
                            {
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "应付账款", dt.Rows[ii]["APFEE"].ToString().Trim(), strAPFEE);

                            }
                            string strReMark = (tempEntity.WmsIn6.ToString().Trim().ToLower().Equals("null") ? "" : tempEntity.WmsIn6.ToString().Trim());
                            tempRecvOrderEntity.REMARK = strReMark;
                            if (!dt.Rows[ii]["REMARK"].ToString().Trim().Equals(strReMark))
                            {
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "备注", dt.Rows[ii]["REMARK"].ToString().Trim(), strReMark);

                            }
                            tempRecvOrderEntity.MODIFIEDUSER = strUserID;
                            if (strOperation.Trim() != "")
                            {
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作人", dt.Rows[ii]["MODIFIEDUSER"].ToString().Trim(), strUserID);
                                strLogContent = strLogContent + string.Format(EntityLog.GetLogContentTemplate(CalbeRo.Log.Logger.LogTypes.UPDATE), "最后一次更改操作时间", dt.Rows[ii]["MODIFIEDTIME"].ToString().Trim(), DateTime.Now.ToString().Trim());

                            }
                            // Only rows with at least one logged difference get a full entity and
                            // are updated. An unchanged row is still removed from the posted list
                            // below, so it is neither updated nor inserted.
                            if (strLogContent.Trim().Length > 1)
                            {
                                tempRecvOrderEntity.ASSOCIATEDNO = hdGID.Value.Trim();
                                string strCID = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlValue(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                                tempRecvOrderEntity.CLIENTCODE = strCID;
                                tempRecvOrderEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                                tempRecvOrderEntity.CLIENTCODEOLD = strCID;
                                tempRecvOrderEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                                tempRecvOrderEntity.STORAGECODE = "";
                                tempRecvOrderEntity.AREACODE = "";
                                tempRecvOrderEntity.AREANAME = "";
                                tempRecvOrderEntity.GOODSCODE = "";
                                tempRecvOrderEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                                tempRecvOrderEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                                tempRecvOrderEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                                tempRecvOrderEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                                tempRecvOrderEntity.BLNO = tbBLNO.Text.Trim();
                                tempRecvOrderEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
                                // On update the detail BSNO takes the header's number from the
                                // form, while newly inserted rows get their own number from
                                // getCodeRule.
                                tempRecvOrderEntity.BSNO = tbWMSNO.Text.Trim();
                                tempRecvOrderEntity.FREESTORAGEPERIOD = (tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim()));
                                tempRecvOrderEntity.CNTRNO = "";
                                tempRecvOrderEntity.SEALNO = "";
                                tempRecvOrderEntity.GOODSTYPE = "";
                                tempRecvOrderEntity.GOODSSTANDARD = "";
                                tempRecvOrderEntity.GOODSKGS = decimal.Zero;
                                tempRecvOrderEntity.KINDPKGS = "";
                                tempRecvOrderEntity.ISLOCK = false;
                                tempRecvOrderEntity.LOCKUSER = "";
                                tempRecvOrderEntity.ISDELETE = false;
                                tempRecvOrderEntity.DELETEUSER = "";
                                tempRecvOrderEntity.CTNALL = "";
                                tempRecvOrderEntity.GOODSTHICKNESS = decimal.Zero;
                                tempRecvOrderEntity.GOODSWIDTH = decimal.Zero;
                                tempRecvOrderEntity.GOODSLENGTH = decimal.Zero;
                                tempRecvOrderEntity.GOODSSLICE = decimal.Zero;
                                tempRecvOrderEntity.GOODSGRADE = "";
                                tempRecvOrderEntity.STACKLOCATION= "";
                                tempRecvOrderEntity.CORPID = strCompanyID;
                                PriteVikEntities.Add(tempRecvOrderEntity);
                                aryLog_old.Add(string.Format("更新账户标识 {0} {1}", tempEntity.WmsIn1.Trim(), strLogContent));
                            }

                            // Removing the matched entry keeps it out of the insert list. The
                            // break is needed because continuing a foreach over a List after
                            // Remove throws InvalidOperationException.
                            PriteVikEntities3.Remove(tempEntity);
                            break;
                        }
                    }
                }
                if (PriteVikEntities.Count > 0)
                {
                    // All changed rows are sent to UpdateFromGrid in one call.
                    int boolUpdateAnswer = WmsInDA.UpdateFromGrid(PriteVikEntities);
                    if (boolUpdateAnswer == 1)
                    {
                    }
                }

                if (PriteVikEntities3.Count > 0)
                {
                    // The posted entries left over match no stored row and are treated as new
                    // detail rows.
                    InsertPriteVikInfo(PriteVikEntities3);
                }
                // Runs after both updates and inserts, so the header sums include this request's
                // detail changes.
                updateWMS();
                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }

        /// <summary>
        /// Recalculates the header's package count, quantity, stock and fee totals as sums over its
        /// wms_in rows, with 0 when there are none.
        /// </summary>
        public void updateWMS()
        {
            CalbeRo.EntityDA.T_ALL_DA tda = new CalbeRo.EntityDA.T_ALL_DA();
            // ISLOCK=0 means a locked header keeps its stored totals; hdGID picks the header.
            string strSQL = "update wms set GOODSPACK=(select isnull(sum(GOODSPACK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSPACKSTOCK=(select isnull(sum(GOODSPACKSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select isnull(sum(GOODSRKSL),0) from wms_in where ASSOCIATEDNO=wms.gid),GOODSSTOCK=(select isnull(sum(GOODSSTOCK),0) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select isnull(sum(ARFEE),0) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select isnull(sum(APFEE),0) from wms_in where ASSOCIATEDNO=wms.gid) where ISLOCK=0 and GID='" + SqlValue(hdGID.Value.Trim()) + "'";
            bool b = tda.GetExecuteSqlCommand(strSQL);
        }

        /// <summary>
        /// Inserts the posted detail rows that matched no stored row. Cell values become decimals,
        /// AR/AP are rounded to two places, each row gets a number from the wms_in rule, and rows
        /// whose GID already exists are skipped. Ends by calling the client's reloadParent.
        /// </summary>
        public void InsertPriteVikInfo(List<CalbeRo.Models.JsonWmsInEntity3> WmsInEntities)
        {
            ArrayList aryList = new ArrayList();
            CalbeRo.EntityDA.WmsInDA WmsInDA = new CalbeRo.EntityDA.WmsInDA();
            CalbeRo.Models.WmsInEntity PriteVikEntity = new CalbeRo.Models.WmsInEntity();
            string issave = "";
            foreach (CalbeRo.Models.JsonWmsInEntity3 tempEntity in WmsInEntities)
            {
                //验证时候重复
                CalbeRo.Models.WmsInEntity tempPriteVikRecvEntity = new CalbeRo.Models.WmsInEntity();
                tempPriteVikRecvEntity.GID = tempEntity.WmsIn1.Trim().Equals("null") ? "" : tempEntity.WmsIn1.Trim();
                string strRECVDOCNO = tempEntity.WmsIn2.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn2.ToString().Trim();

                // Empty, "null" and zero-like strings become decimal.Zero without parsing; other
                // values still go through decimal.Parse and throw if they are not numeric.
                if (strRECVDOCNO.Trim() == "" || strRECVDOCNO.Trim() == "0" || strRECVDOCNO.Trim() == "0.0000")
                {
                    tempPriteVikRecvEntity.GOODSPACK = decimal.Zero;
                    tempPriteVikRecvEntity.GOODSPACKSTOCK = decimal.Zero;
                }
                else
                {
                    tempPriteVikRecvEntity.GOODSPACK = decimal.Parse(strRECVDOCNO);
                    tempPriteVikRecvEntity.GOODSPACKSTOCK = decimal.Parse(strRECVDOCNO);
                }

                string strGOODSRKSL = tempEntity.WmsIn3.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn3.ToString().Trim();
                if (strGOODSRKSL.Trim() == "" || strGOODSRKSL.Trim() == "0" || strGOODSRKSL.Trim() == "0.0000")
                {
                    tempPriteVikRecvEntity.GOODSRKSL = decimal.Zero;
                    tempPriteVikRecvEntity.GOODSSTOCK = decimal.Zero;
                }
                else
                {
                    tempPriteVikRecvEntity.GOODSRKSL = decimal.Parse(strGOODSRKSL);
                    tempPriteVikRecvEntity.GOODSSTOCK = decimal.Parse(strGOODSRKSL);
                }

                string strARFEE = tempEntity.WmsIn4.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn4.ToString().Trim();
                if (strARFEE.Trim() == "" || strARFEE.Trim() == "0" || strARFEE.Trim() == "0.00")
                {
                    tempPriteVikRecvEntity.ARFEE = decimal.Zero;
                }
                else
                {
                    // The format-then-parse step rounds to two decimals, so "12.3456" is stored as
                    // 12.35.
                    tempPriteVikRecvEntity.ARFEE = decimal.Parse(decimal.Parse(strARFEE.Trim()).ToString("F2"));
                }

                string strAPFEE = tempEntity.WmsIn5.ToString().Trim().Equals("null") ? "" : tempEntity.WmsIn5.ToString().Trim();
                if (strAPFEE.Trim() == "" || strAPFEE.Trim() == "0" || strAPFEE.Trim() == "0.00")
                {
                    tempPriteVikRecvEntity.APFEE = decimal.Zero;
                }
                else
                {
                    tempPriteVikRecvEntity.APFEE = decimal.Parse(decimal.Parse(strAPFEE.Trim()).ToString("F2"));
                }

                string strRemark = tempEntity.WmsIn6.ToString().Trim().ToLower().Equals("null") ? "" : tempEntity.WmsIn6.ToString().Trim();
                tempPriteVikRecvEntity.REMARK = strRemark;
                tempPriteVikRecvEntity.CREATEUSER = strUserID;
                tempPriteVikRecvEntity.MODIFIEDUSER = strUserID;
                tempPriteVikRecvEntity.ASSOCIATEDNO = hdGID.Value.Trim();


                string strCID = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + SqlValue(hd_comboCUSTOMERNAME.Value.Trim()) + "'");
                tempPriteVikRecvEntity.CLIENTCODE = strCID;
                tempPriteVikRecvEntity.CLIENTNAME = hd_comboCUSTOMERNAME.Value.Trim();
                tempPriteVikRecvEntity.CLIENTCODEOLD = strCID;
                tempPriteVikRecvEntity.CLIENTNAMEOLD = hd_comboCUSTOMERNAME.Value.Trim();
                tempPriteVikRecvEntity.STORAGECODE = "";
                tempPriteVikRecvEntity.AREACODE = "";
                tempPriteVikRecvEntity.AREANAME = "";
                tempPriteVikRecvEntity.GOODSCODE = "";
                tempPriteVikRecvEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
                tempPriteVikRecvEntity.GOODSMODEL = tbGOODSMODEL.Text.Trim();
                tempPriteVikRecvEntity.CHARGEUNIT = ddlCHARGEUNIT.Text.Trim();
                tempPriteVikRecvEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
                tempPriteVikRecvEntity.BLNO = tbBLNO.Text.Trim();
                tempPriteVikRecvEntity.CONTRACTNO = tbCONTRACTNO.Text.Trim();
              
                // Each inserted row gets its own number from the wms_in table. The lookup inside
                // getCodeRule sees rows already inserted in this loop, so the numbers go up one by
                // one.
                tempPriteVikRecvEntity.BSNO = getCodeRule("入库明细单号", "WMSNO", "wms_in");
                tempPriteVikRecvEntity.FREESTORAGEPERIOD = (tbFREESTORAGEPERIOD.Text.Trim() == "" ? 0 : int.Parse(tbFREESTORAGEPERIOD.Text.Trim()));
                tempPriteVikRecvEntity.CNTRNO = "";
                tempPriteVikRecvEntity.SEALNO = "";
                tempPriteVikRecvEntity.GOODSTYPE = "";
                tempPriteVikRecvEntity.GOODSSTANDARD = "";
                tempPriteVikRecvEntity.GOODSKGS = decimal.Zero;
                tempPriteVikRecvEntity.KINDPKGS = "";
                tempPriteVikRecvEntity.ISLOCK = false;
                tempPriteVikRecvEntity.LOCKUSER = "";
                tempPriteVikRecvEntity.ISDELETE = false;
                tempPriteVikRecvEntity.DELETEUSER = "";
                tempPriteVikRecvEntity.CTNALL = "";
                tempPriteVikRecvEntity.GOODSTHICKNESS = decimal.Zero;
                tempPriteVikRecvEntity.GOODSWIDTH = decimal.Zero;
                tempPriteVikRecvEntity.GOODSLENGTH = decimal.Zero;
                tempPriteVikRecvEntity.GOODSSLICE = decimal.Zero;
                tempPriteVikRecvEntity.GOODSGRADE = "";
                tempPriteVikRecvEntity.STACKLOCATION = "";
                tempPriteVikRecvEntity.ISCHANGE = false;
                tempPriteVikRecvEntity.CORPID = strCompanyID;

                // GetID returns an entity whose GID is null when no wms_in row has this GID; only
                // then is the row inserted.
                PriteVikEntity = WmsInDA.GetID(tempPriteVikRecvEntity.GID);
                if (PriteVikEntity.GID == null)
                {
                    int boolInsertAnswer = WmsInDA.InserInfo(tempPriteVikRecvEntity);
                    if (boolInsertAnswer == 1)
                    {
                    }
                }
                else
                {
                    // A GID that already exists is not inserted again; it is added to issave
                    // instead.
                    issave = issave + tempPriteVikRecvEntity.GID + ",";
                }
            }

            // JavaScriptStringEncode escapes quotes and backslashes, so each value stays inside
            // its '...' argument in the generated script.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGID.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandle.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hid_associatedno.Value) + "');</script>");
        }

        /// <summary>
        /// Converts the posted detail payload with the JsonHelper library and casts the result to
        /// the group entity; the cast throws if the payload deserializes to another type.
        /// </summary>
        public CalbeRo.Models.JsonWmsInGroupEntity3 GetPostEntity(string tempValue)
        {
            CalbeRo.Models.JsonWmsInGroupEntity3 tempEntity = (CalbeRo.Models.JsonWmsInGroupEntity3)JsonHelper.JSON.Instance.ToObject(tempValue);
            return tempEntity;
        }

        #endregion
        /// <summary>
        /// Builds a record key from a new GUID without hyphens, prefixed with "Wms": 3 + 32 = 35
        /// characters.
        /// </summary>
        protected string getWMSNO()
        {
            String tempBsNo = Guid.NewGuid().ToString();
            tempBsNo = tempBsNo.Replace("-", "");
            tempBsNo = "Wms" + tempBsNo;
            return tempBsNo;
        }

        /// <summary>
        /// Sets whether the WMSNO box is editable, based on the ISALLOWEDITS flag of an active rule
        /// with this name and RULETYPE 3. Rules that are missing or not active, and fields other
        /// than WMSNO, leave it as it is.
        /// </summary>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {
            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // The bit column's string form is "True" or "False", which is why these flags
                    // are compared as text.
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        if (strfield == "WMSNO") {
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True")) {
                                tbWMSNO.Enabled = true;
                            }
                            else {
                                tbWMSNO.Enabled = false;
                            }
                        }
                                                
                    }
                }
            }
        }

        /// <summary>
        /// Builds the next document number as company BANKSHEAD + RULECONTENT (with its company and
        /// department placeholders filled in) + date part + zero-padded sequence. Returns an empty
        /// string when the rule is missing or not active, or when the rule uses the form date and
        /// the date box is empty.
        /// </summary>
        protected string getCodeRule(string strRULENAME, string strfield,string tablename)
        {

            string tempBsNo = "";
            string codeRuleContent = "";
            string companyNo = "";
            string deptno = "";
            string getNo = "";
            int noLength = 0;
            int maxNo = 0;
            string retRuleNo = "";

            DataSet ds = T_ALL_DA.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim() + "' and RULETYPE=3");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Generating a number also applies the rule's edit permission to tbWMSNO.
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // The first RULEDATE value takes the date part from the form's date box;
                        // the second branch below uses the database server's current date instead.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (tbWMSDATE.Text.Trim() == "")
                            {
                                return "";
                            }
                            DateTime dtOpDate = Convert.ToDateTime(tbWMSDATE.Text.Trim());
                            // ISCLEAREDINEARLY adds the month to the date part, so the sequence
                            // starts again each month; otherwise the date part is the year alone
                            // and the sequence runs for the whole year. RULEYEAR 4 or 2 gives yyyy
                            // or yy; any other value leaves the date part empty.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    tempBsNo = dtOpDate.ToString("yyyy") + dtOpDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    tempBsNo = dtOpDate.ToString("yy") + dtOpDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    tempBsNo = dtOpDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    tempBsNo = dtOpDate.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {
                            // The date comes from the database server, so every web server builds
                            // the same date part.
                            DateTime dtOpDate = Convert.ToDateTime(T_ALL_DA.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    tempBsNo = dtOpDate.ToString("yyyy") + dtOpDate.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    tempBsNo = dtOpDate.ToString("yy") + dtOpDate.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    tempBsNo = dtOpDate.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    tempBsNo = dtOpDate.ToString("yy");
                                }
                            }
                        }
                        // Company and department codes are found through the user's first
                        // user_company row; an empty lookup leaves the placeholder replaced by an
                        // empty string.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            companyNo = T_ALL_DA.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + hdUserID.Value.Trim() + "')");
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            deptno = T_ALL_DA.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + hdUserID.Value.Trim() + "')");
                        }

                        codeRuleContent = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        codeRuleContent = codeRuleContent.Replace("《COMPANY》", companyNo);
                        codeRuleContent = codeRuleContent.Replace("《DEPT》", deptno);
                        // An empty RULENOLENGTH means no padding.
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            noLength = 0;
                        }
                        else
                        {
                            noLength = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        retRuleNo = codeRuleContent + tempBsNo;
                        //20170728  添加品牌前缀  方便查询最大流水号
                        string pzhead= T_ALL_DA.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim() + "'");
                        retRuleNo = pzhead + retRuleNo;

                        // Gets the highest existing number with this prefix among rows not marked
                        // deleted. Because the sequence is zero-padded to a fixed width, the DESC
                        // string order matches numeric order.
                        getNo = T_ALL_DA.GetStrSQL(strfield, "select top 1 " + strfield + " from [" + tablename + "] where " + strfield + " like '" + retRuleNo.Trim() + "%' and ISDELETE=0 order by " + strfield + " DESC");
                        if (getNo == "")
                        {
                            // With no existing number for this prefix, the sequence starts at 1.
                            getNo = "1";
                        }
                        else
                        {
                            // Removing the prefix leaves the sequence digits. If the highest
                            // number is prefix + "0041", then 41 + 1 gives "42"; int.Parse throws
                            // if the rest is not numeric.
                            getNo = getNo.Replace(retRuleNo.Trim(), "");
                            maxNo = int.Parse(getNo.Trim());
                            maxNo = maxNo + 1;
                            getNo = maxNo.ToString();
                        }
                        // With noLength 4, "42" gets two zeros and becomes "0042". A sequence
                        // already longer than noLength makes j negative, so it is not padded and
                        // not cut.
                        int j = noLength - getNo.Length;
                        
                        for (int i = 1; i <= j; i++)
                        {
                            getNo = "0" + getNo;
                        }
                        retRuleNo = retRuleNo + getNo;
                        return retRuleNo;
                    }
                }
            }
            return "";
        }

        #region 字符转码
        /// <summary>  
        /// Unicode转为汉字  
        /// </summary>  
        /// <param name="text"></param>  
        /// <returns></returns>  
        public string UnicodeToGB(string text)
        {
            UnicodeEncoding aaa = new UnicodeEncoding();
            text = aaa.GetString(aaa.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }
        public string UnicodeToGB_Old(string text)
        {
            // The two alternatives match either a run of word characters or a backslash-u escape
            // with four word characters after it.
            MatchCollection mc = Regex.Matches(text, @"([\w]+)|(\\u([\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder strBuilder = new StringBuilder();
                foreach (Match ma in mc)
                {
                    string strValue = ma.Value;
                    if (strValue.IndexOf(@"\") >= 0)
                    {
                        //转为字符串  
                        string t = strValue.Substring(2);
                        //定义2个字节  
                        byte[] bytes = new byte[2];
                        //高8位  
                        int t1 = Convert.ToInt32(t.Substring(0, 2), 16);
                        //低8位  
                        int t2 = Convert.ToInt32(t.Substring(2), 16);
                        //装入字节  
                        bytes[0] = (byte)t2;
                        bytes[1] = (byte)t1;
                        //转为汉字  
                        strBuilder.Append(Encoding.Unicode.GetString(bytes));
                    }
                    else
                    {
                        //保持原来的值  
                        strBuilder.Append(strValue);
                    }
                }
                return strBuilder.ToString();
            }
            else
            {
                // Text with no match at all is returned as it came in.
                return text;
            }
        }

       
        #endregion
    }
}
