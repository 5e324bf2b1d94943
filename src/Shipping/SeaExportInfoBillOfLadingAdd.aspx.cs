/*
 * Backs a page that creates or edits one sea-export bill of lading tied to a shipment record. On
 * the first request it takes one of two paths. In add mode it prefills the form from the shipment,
 * its container list and an optional print template. In edit mode it reloads a previously saved
 * bill, then locks the form when the user's order-management range does not cover the shipment.
 * Query-string values are kept for the Enter postback: ViewState holds GID, TEMPLATE and BILLTYPE,
 * and Session holds handle and asid. Enter calls getAdd or getEdit, which copy every form field
 * into one bill entity and insert or update it.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 新增、修改海运出口提单信息
    /// </summary>
    public partial class SeaExportInfoBillOfLadingAdd : System.Web.UI.Page
    {
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        /// <summary>
        /// Data-access helpers and entities are created fresh for each request; the two entity
        /// fields are overwritten by lookups in Page_Load and filled field by field in getAdd and
        /// getEdit.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        TopSeaeEntity TopSeaeEntity = new TopSeaeEntity();
        SeaExportInfoDA SeaExportInfoDA = new SeaExportInfoDA();
        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// Login name taken from Session in Page_Load; the permission lookups in edit mode key on
        /// it.
        /// </summary>
        public string strUserID;
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 未登录返回登陆界面
            // Every request, postback included, needs a logged-in session; without USERID the
            // request is transferred to the error page and nothing below runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();  //用户登陆名
            } 
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");  //没有登陆转向到Error/FriendError.aspx
                return;
            }
            #endregion

            // Everything in this block runs only on the first request; postbacks rely on the
            // ViewState and Session values stored here.
            if (!IsPostBack)
            {
                #region 参数传值处理
                if (Request.QueryString["id"] != null)
                {
                    // GID is the shipment key; the shipment lookup, the placeholder field lookup,
                    // the permission checks and both save paths read it from ViewState, so the
                    // page expects the id query value on every entry.
                    this.ViewState["GID"] = Request.QueryString["id"].ToString();
                }
                if (Request.QueryString["BILLTYPE"] != null)
                {
                    // BILLTYPE 0 and 1 map to the two bill kinds stored with the record; any other
                    // value leaves ViewState BILLTYPE unset, and the save methods then leave the
                    // entity's BILLTYPE untouched.
                    if (Request.QueryString["BILLTYPE"].Trim().Equals("0"))
                    {
                        this.ViewState["BILLTYPE"] = "主单";
                    }
                    else if (Request.QueryString["BILLTYPE"].Trim().Equals("1"))
                    {
                        this.ViewState["BILLTYPE"] = "分单";
                    }
                }
                //海运出口提单
                //模板
                if (Request.QueryString["TEMPLATE"] != null)
                {
                    this.ViewState["TEMPLATE"] = Request.QueryString["TEMPLATE"].ToString();
                    // The shipment is read here only to fill the customer name and code hidden
                    // fields; it is loaded again below for the prefill.
                    TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                    hd_comboCUSTOMERNAME.Value = TopSeaeEntity.CUSTOMERNAME.ToString().Trim();
                    // The customer code is looked up by short name, with single quotes doubled so
                    // the name can sit inside the SQL string literal; GetStrSQL returns the
                    // CODENAME column of the first matching row.
                    hd_comboCUSTOMERCODE.Value = T_ALL_DA.GetStrSQL("CODENAME", "select top 1 CODENAME from info_client where SHORTNAME='" + hd_comboCUSTOMERNAME.Value.Trim().Replace("'", "''") + "'");
                }
                //海运出口提单
                //是否显示SHIPPER、CONSIGNEE、NOTIFYPARTY
                if (Request.QueryString["strIS"] != null)
                {
                    // Only the exact string true makes add mode copy shipper, consignee and notify
                    // party from the shipment; any other value leaves those boxes empty.
                    this.ViewState["strIS"] = Request.QueryString["strIS"].ToString();
                }
                //提单ID
                if (Request.QueryString["asid"] != null)
                {
                    // asid is the saved bill's id; it goes to Session for btnEnter_Click and to
                    // hdGid, which getEdit prefers when set.
                    Session["asid"] = Request.QueryString["asid"].ToString();
                    hdGid.Value = Request.QueryString["asid"].ToString();
                }
                #endregion

                #region 模板处理
                // Any handle value other than edit counts as add; the value is copied to Session
                // because btnEnter_Click chooses insert or update from Session, not from the query
                // string.
                if (Request.QueryString["handle"] != "edit") //新增
                {
                    Session["handle"] = Request.QueryString["handle"].ToString();

                    TopSeaeEntity = SeaExportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                    // A null BSNO means no shipment matched the GID; the form is then left blank,
                    // and print is still disabled.
                    if (TopSeaeEntity.BSNO != null)
                    {
                        // Row 0 of the template settings drives the Marks and Description layouts
                        // and the decimal places for weight and volume; when no template data
                        // comes back, the else branch copies the shipment values as they are.
                        DataSet ds = T_ALL_DA.GetTSysTemplateSet(this.ViewState["TEMPLATE"].ToString().Trim());
                        DataSet dsField;
                        ArrayList aListnum;
                        ArrayList aListnum2;
                        string sValuenumbers;
                        if (ds != null)
                        {
                            tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                            tbHBLNO.Text = TopSeaeEntity.HBLNO.ToString().Trim();
                            if (this.ViewState["strIS"].ToString().Trim().Equals("true"))
                            {
                                tbSHIPPER.Text = TopSeaeEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = TopSeaeEntity.NOTIFYPARTY.ToString().Trim();
                            }
                            tbAGENT.Text = TopSeaeEntity.AGENT.ToString().Trim();
                            ddlVESSEL.Text = TopSeaeEntity.VESSEL.ToString().Trim();
                            ddlVOYNO.Text = TopSeaeEntity.VOYNO.ToString().Trim();
                            // A year of 0001 in the text form is the DateTime default, read as a
                            // date that was never set, so the box is left empty instead of showing
                            // that value.
                            if (TopSeaeEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbISSUEDATE.Text = "";
                            }
                            else
                            {
                                tbISSUEDATE.Text = TopSeaeEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                            }
                            ddlPORTLOAD.Text = TopSeaeEntity.PORTLOAD.ToString().Trim();
                            ddlPORTDISCHARGE.Text = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                            ddlPLACEDELIVERY.Text = TopSeaeEntity.PLACEDELIVERY.ToString().Trim();
                            ddlDESTINATION.Text = TopSeaeEntity.DESTINATION.ToString().Trim();
                            ddlNOBILL.Text = TopSeaeEntity.NOBILL.ToString().Trim();
                            tbISSUEPLACE.Text = TopSeaeEntity.ISSUEPLACE.ToString().Trim();
                            //取栏位
                            dsField = SeaExportInfoDA.GetFieldAll(this.ViewState["GID"].ToString().Trim());
                            if (dsField != null)
                            {
                                aListnum = new ArrayList();
                                aListnum2 = new ArrayList();
                                // MARKS_SET is a multi-line template; when it is empty the
                                // shipment's own MARKS text is used instead.
                                if (ds.Tables[0].Rows[0]["MARKS_SET"].ToString().Trim() != "" && ds.Tables[0].Rows[0]["MARKS_SET"].ToString().Trim() != null)
                                {
                                    tbMARKS.Text = "";
                                    string s = ds.Tables[0].Rows[0]["MARKS_SET"].ToString().Trim();
                                    // Each CRLF-separated template line is expanded on its own.
                                    // For the line N/M [MARKS], the '[' is at 4 and the ']' at 10,
                                    // so aListnum gets 4 and aListnum2 gets 11. The token is then
                                    // the 7 characters [MARKS], and the column name is the 5
                                    // characters MARKS, which is replaced by dsField's MARKS
                                    // value.
                                    foreach (string ss in s.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        s = ss.ToString().Trim();
                                        // Bracket positions go into two parallel lists, so the
                                        // m-th '[' is paired with the m-th ']'; each '[' needs a
                                        // later closing ']' on the same line.
                                        for (int p = 0; p < s.Length; p++)
                                        {
                                            if (s.Substring(p, 1).Equals("["))
                                            {
                                                aListnum.Add(p);
                                            }
                                            else if (s.Substring(p, 1).Equals("]"))
                                            {
                                                aListnum2.Add(p + 1);
                                            }
                                        }
                                        for (int m = 0; m < aListnum.Count; m++)
                                        {
                                            sValuenumbers = ss.Trim().Substring(int.Parse(aListnum[m].ToString().Trim()), int.Parse(aListnum2[m].ToString().Trim()) - int.Parse(aListnum[m].ToString().Trim()));
                                            string scol = ss.Trim().Substring(int.Parse(aListnum[m].ToString().Trim()) + 1, int.Parse(aListnum2[m].ToString().Trim()) - int.Parse(aListnum[m].ToString().Trim()) - 2);
                                            // A column name that dsField does not have throws
                                            // inside the try, and that placeholder then stays in
                                            // the line unchanged.
                                            try
                                            {
                                                s = s.Trim().Replace(sValuenumbers, dsField.Tables[0].Rows[0][scol].ToString().Trim());
                                            }
                                            catch { }
                                        }
                                        // The two lists are shared across lines and across the
                                        // Marks and Description passes, so they are emptied before
                                        // the next line.
                                        aListnum.Clear();
                                        aListnum2.Clear();
                                        // Lines that end up empty add nothing; every other line
                                        // gets a newline, so the box keeps the template's line
                                        // breaks.
                                        if (s.Trim() != "")
                                        {
                                            s = s + "\n";
                                        }
                                        tbMARKS.Text = tbMARKS.Text + s;
                                    }
                                }
                                else
                                {
                                    tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                                }
                                // Description uses the same placeholder expansion as Marks, driven
                                // by DESCRIPTION_SETS and falling back to the shipment's
                                // DESCRIPTION.
                                if (ds.Tables[0].Rows[0]["DESCRIPTION_SETS"].ToString().Trim() != "" && ds.Tables[0].Rows[0]["DESCRIPTION_SETS"].ToString().Trim() != null)
                                {
                                    tbDESCRIPTION.Text = "";
                                    string s = ds.Tables[0].Rows[0]["DESCRIPTION_SETS"].ToString().Trim();
                                    foreach (string ss in s.Split(new String[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        s = ss.ToString().Trim();
                                        for (int p = 0; p < s.Length; p++)
                                        {
                                            if (s.Substring(p, 1).Equals("["))
                                            {
                                                aListnum.Add(p);
                                            }
                                            else if (s.Substring(p, 1).Equals("]"))
                                            {
                                                aListnum2.Add(p + 1);
                                            }
                                        }
                                        for (int m = 0; m < aListnum.Count; m++)
                                        {
                                            sValuenumbers = ss.Trim().Substring(int.Parse(aListnum[m].ToString().Trim()), int.Parse(aListnum2[m].ToString().Trim()) - int.Parse(aListnum[m].ToString().Trim()));
                                            string scol = ss.Trim().Substring(int.Parse(aListnum[m].ToString().Trim()) + 1, int.Parse(aListnum2[m].ToString().Trim()) - int.Parse(aListnum[m].ToString().Trim()) - 2);
                                            try
                                            {
                                                s = s.Trim().Replace(sValuenumbers, dsField.Tables[0].Rows[0][scol].ToString().Trim());
                                            }
                                            catch { }
                                        }
                                        aListnum.Clear();
                                        aListnum2.Clear();
                                        if (s.Trim() != "")
                                        {
                                            s = s + "\n";
                                        }
                                        tbDESCRIPTION.Text = tbDESCRIPTION.Text + s;
                                    }
                                }
                                else
                                {
                                    tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();
                                }
                            }
                            else
                            {
                                // Without placeholder values, both boxes take the shipment text
                                // directly, even if the template defines layouts.
                                tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                                tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();
                            }
                            tbCNTRSEALNO.Text = "";
                            IList<TopCtnEntity> ListCtn = new List<TopCtnEntity>();
                            TopCtnDA TopCtnDA = new TopCtnDA();
                            // One line per container in the form CNTRNO/SEALNO/CTNALL, each ending
                            // in CRLF; two containers give two such lines, and no containers leave
                            // the box empty.
                            ListCtn = TopCtnDA.GetID(TopSeaeEntity.BSNO.ToString().Trim());
                            if (ListCtn.Count > 0)
                            {
                                foreach (TopCtnEntity ctn in ListCtn)
                                {
                                    TopCtnEntity ctnEntity = ctn;
                                    tbCNTRSEALNO.Text = tbCNTRSEALNO.Text + ctnEntity.CNTRNO.ToString().Trim() + "/" + ctnEntity.SEALNO.ToString().Trim()
                                    + "/" + ctnEntity.CTNALL.ToString().Trim() + "\r\n";
                                }
                            }
                            // Package count and kind are joined with no separator, so 120 and CTNS
                            // become 120CTNS.
                            tbNOPKGS.Text = TopSeaeEntity.PKGS.ToString().Trim() + TopSeaeEntity.KINDPKGS.ToString().Trim();
                            if (ds.Tables[0].Rows[0]["KGS_DIGITAL"].ToString().Trim() != "" && ds.Tables[0].Rows[0]["KGS_DIGITAL"].ToString().Trim() != null)
                            {
                                // KGS_DIGITAL sets the maximum number of decimals: 2 builds the
                                // pattern #.##, so 1234.567 shows as 1234.57 and 1234.5 as 1234.5.
                                // With this pattern a zero weight prints as an empty string.
                                string skgs = "#.";
                                int num = int.Parse(ds.Tables[0].Rows[0]["KGS_DIGITAL"].ToString().Trim());
                                for (int p = 0; p < num; p++)
                                {
                                    skgs = skgs + "#";
                                }
                                tbGROSSWEIGHT.Text = TopSeaeEntity.KGS.ToString(skgs).Trim();
                            }
                            else
                            {
                                tbGROSSWEIGHT.Text = TopSeaeEntity.KGS.ToString().Trim();
                            }
                            if (ds.Tables[0].Rows[0]["CBM_DIGITAL"].ToString().Trim() != "" && ds.Tables[0].Rows[0]["CBM_DIGITAL"].ToString().Trim() != null)
                            {
                                // Volume uses the same kind of pattern, built from CBM_DIGITAL.
                                string scbm = "#.";
                                int num = int.Parse(ds.Tables[0].Rows[0]["CBM_DIGITAL"].ToString().Trim());
                                for (int p = 0; p < num; p++)
                                {
                                    scbm = scbm + "#";
                                }
                                tbMEASUREMENT.Text = TopSeaeEntity.CBM.ToString(scbm).Trim();
                            }
                            else
                            {
                                tbMEASUREMENT.Text = TopSeaeEntity.CBM.ToString().Trim();
                            }
                            tbTOTALNO.Text = TopSeaeEntity.TOTALNO.ToString().Trim();
                        }
                        else
                        {
                            // With no template data, every field is copied from the shipment
                            // without placeholder expansion or decimal formatting.
                            tbMBLNO.Text = TopSeaeEntity.MBLNO.ToString().Trim();
                            tbHBLNO.Text = TopSeaeEntity.HBLNO.ToString().Trim();
                            if (this.ViewState["strIS"].ToString().Trim().Equals("true"))
                            {
                                tbSHIPPER.Text = TopSeaeEntity.SHIPPER.ToString().Trim();
                                tbCONSIGNEE.Text = TopSeaeEntity.CONSIGNEE.ToString().Trim();
                                tbNOTIFYPARTY.Text = TopSeaeEntity.NOTIFYPARTY.ToString().Trim();
                            }
                            tbAGENT.Text = TopSeaeEntity.AGENT.ToString().Trim();
                            ddlVESSEL.Text = TopSeaeEntity.VESSEL.ToString().Trim();
                            ddlVOYNO.Text = TopSeaeEntity.VOYNO.ToString().Trim();
                            if (TopSeaeEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbISSUEDATE.Text = "";
                            }
                            else
                            {
                                tbISSUEDATE.Text = TopSeaeEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                            }
                            ddlPORTLOAD.Text = TopSeaeEntity.PORTLOAD.ToString().Trim();
                            ddlPORTDISCHARGE.Text = TopSeaeEntity.PORTDISCHARGE.ToString().Trim();
                            ddlPLACEDELIVERY.Text = TopSeaeEntity.PLACEDELIVERY.ToString().Trim();
                            ddlDESTINATION.Text = TopSeaeEntity.DESTINATION.ToString().Trim();
                            ddlNOBILL.Text = TopSeaeEntity.NOBILL.ToString().Trim();
                            tbISSUEPLACE.Text = TopSeaeEntity.ISSUEPLACE.ToString().Trim();
                            tbMARKS.Text = TopSeaeEntity.MARKS.ToString().Trim();
                            tbDESCRIPTION.Text = TopSeaeEntity.DESCRIPTION.ToString().Trim();
                            tbCNTRSEALNO.Text = "";
                            IList<TopCtnEntity> ListCtn = new List<TopCtnEntity>();
                            TopCtnDA TopCtnDA = new TopCtnDA();
                            ListCtn = TopCtnDA.GetID(TopSeaeEntity.BSNO.ToString().Trim());
                            if (ListCtn.Count > 0)
                            {
                                foreach (TopCtnEntity ctn in ListCtn)
                                {
                                    TopCtnEntity ctnEntity = ctn;
                                    tbCNTRSEALNO.Text = tbCNTRSEALNO.Text + ctnEntity.CNTRNO.ToString().Trim() + "/" + ctnEntity.SEALNO.ToString().Trim()
                                     +"/"+ ctnEntity.CTNALL.ToString().Trim() + "\r\n";
                                }
                            }
                            tbNOPKGS.Text = TopSeaeEntity.PKGS.ToString().Trim() + TopSeaeEntity.KINDPKGS.ToString().Trim();
                            tbGROSSWEIGHT.Text = TopSeaeEntity.KGS.ToString().Trim();
                            tbMEASUREMENT.Text = TopSeaeEntity.CBM.ToString().Trim();
                            tbTOTALNO.Text = TopSeaeEntity.TOTALNO.ToString().Trim();
                        }
                    }
                    else
                    {
                    }
                    // Printing stays off until the bill has been saved; btnEnter_Click enables it
                    // after a successful insert.
                    imgPrint.Disabled = true;
                }
                else //修改
                {
                    Session["handle"] = Request.QueryString["handle"].ToString();

                    // Edit mode needs a saved bill id; without one the form stays empty, but the
                    // permission checks below still run.
                    if (Session["asid"] != null && Session["asid"].ToString().Trim() != "")
                    {
                        TopSeaeBillmanageEntity = TopSeaeBillmanageDA.GetID(Session["asid"].ToString().Trim());
                        if (TopSeaeBillmanageEntity.AS_ID != null)
                        {
                            // TEMPLATE and BILLTYPE come from the saved bill, so getEdit writes
                            // back the same values instead of query-string ones.
                            this.ViewState["TEMPLATE"] = TopSeaeBillmanageEntity.TEMPLATE;
                            this.ViewState["BILLTYPE"] = TopSeaeBillmanageEntity.BILLTYPE;
                            tbMBLNO.Text = TopSeaeBillmanageEntity.MBLNO.ToString().Trim();
                            tbHBLNO.Text = TopSeaeBillmanageEntity.HBLNO.ToString().Trim();
                            // Unlike add mode, the parties are always shown here, whatever strIS
                            // says.
                            tbSHIPPER.Text = TopSeaeBillmanageEntity.SHIPPER.ToString().Trim();
                            tbCONSIGNEE.Text = TopSeaeBillmanageEntity.CONSIGNEE.ToString().Trim();
                            tbNOTIFYPARTY.Text = TopSeaeBillmanageEntity.NOTIFYPARTY.ToString().Trim();
                            tbAGENT.Text = TopSeaeBillmanageEntity.AGENT.ToString().Trim();
                            ddlVESSEL.Text = TopSeaeBillmanageEntity.VESSEL.ToString().Trim();
                            ddlVOYNO.Text = TopSeaeBillmanageEntity.VOYNO.ToString().Trim();
                            if (TopSeaeBillmanageEntity.ISSUEDATE.ToString().Trim().IndexOf("0001") > -1)
                            {
                                tbISSUEDATE.Text = "";
                            }
                            else
                            {
                                tbISSUEDATE.Text = TopSeaeBillmanageEntity.ISSUEDATE.ToString("yyyy-MM-dd").Trim();
                            }
                            ddlPORTLOAD.Text = TopSeaeBillmanageEntity.PORTLOAD.ToString().Trim();
                            ddlPORTDISCHARGE.Text = TopSeaeBillmanageEntity.PORTDISCHARGE.ToString().Trim();
                            ddlPLACEDELIVERY.Text = TopSeaeBillmanageEntity.PLACEDELIVERY.ToString().Trim();
                            ddlDESTINATION.Text = TopSeaeBillmanageEntity.DESTINATION.ToString().Trim();
                            ddlNOBILL.Text = TopSeaeBillmanageEntity.NOBILL.ToString().Trim();
                            tbISSUEPLACE.Text = TopSeaeBillmanageEntity.ISSUEPLACE.ToString().Trim();
                            tbMARKS.Text = TopSeaeBillmanageEntity.MARKS.ToString().Trim();
                            tbDESCRIPTION.Text = TopSeaeBillmanageEntity.DESCRIPTION.ToString().Trim();
                            tbCNTRSEALNO.Text = TopSeaeBillmanageEntity.CNTRSEALNO.ToString().Trim();
                            // Weight, measurement and packages reload as the saved text, so any
                            // decimal formatting or joining done at add time is kept.
                            tbGROSSWEIGHT.Text = TopSeaeBillmanageEntity.GROSSWEIGHT.ToString().Trim();
                            tbMEASUREMENT.Text = TopSeaeBillmanageEntity.MEASUREMENT.ToString().Trim();
                            tbTOTALNO.Text = TopSeaeBillmanageEntity.TOTALNO.ToString().Trim();
                            tbNOPKGS.Text = TopSeaeBillmanageEntity.NOPKGS.ToString().Trim();
                        }
                        else
                        {
                        }
                    }

                    // The visible and operate ranges for the order-management module decide
                    // whether the form is locked; when the two are equal nothing below locks it.
                    string isView = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                    string isOperate = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
                    if (Request.QueryString["hdenabled"] != null)
                    {
                        hdEnabled.Value = Request.QueryString["hdenabled"].ToString();
                        // hdenabled=false forces the operate range to 4, which locks the form
                        // unless the visible range is also 4.
                        if (Request.QueryString["hdenabled"].ToString() == "false")
                        {
                            isOperate = "4";
                        }
                    }
                    string sUserGroup = "";
                    if (isView.Trim() != isOperate.Trim())
                    {
                        if (isOperate.Trim().Equals("0"))//无权限
                        {
                        }
                        else if (isOperate.Trim().Equals("1"))//公司级
                        {
                            // Levels 1, 2 and 3 each ask whether this shipment falls inside the
                            // user's company, department or personal scope; an empty answer locks
                            // the form. Level 0 locks nothing.
                            sUserGroup = RangeDA.GetOrderManagementCompany(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (sUserGroup == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (isOperate.Trim().Equals("2"))//部门级
                        {
                            sUserGroup = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (sUserGroup == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (isOperate.Trim().Equals("3"))//个人
                        {
                            sUserGroup = RangeDA.GetOrderManagementPerson(strUserID.Trim(), this.ViewState["GID"].ToString().Trim());
                            if (sUserGroup == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (isOperate.Trim().Equals("4"))//只读
                        {
                            getEnabled();
                        }
                    }
                }
                #endregion
            }
            // Registered on every load, postbacks included, so the four client-side init functions
            // for the party fields run after each round trip.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboSHIPPERID();initComboCONSIGNEEID();initComboNOTIFYPARTYID();initComboAGENTID();</script>");
        }
        /// <summary>
        /// Disables the Enter button, the print image and every editable box and list, leaving the
        /// form as a read-only display; the HtmlSelect party lists and the hidden fields are not
        /// changed.
        /// </summary>
        protected void getEnabled()
        {
            ibEnter.Enabled = false;
            imgPrint.Disabled = true;
            tbMBLNO.Enabled = false;
            tbHBLNO.Enabled = false;
            tbSHIPPER.Enabled = false;
            tbCONSIGNEE.Enabled = false;
            tbNOTIFYPARTY.Enabled = false;
            tbAGENT.Enabled = false;
            ddlVESSEL.Enabled = false;
            ddlVOYNO.Enabled = false;
            ddlPORTLOAD.Enabled = false;
            ddlPORTDISCHARGE.Enabled = false;
            ddlDESTINATION.Enabled = false;
            ddlPLACEDELIVERY.Enabled = false;
            tbCNTRSEALNO.Enabled = false;
            tbMARKS.Enabled = false;
            tbNOPKGS.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbGROSSWEIGHT.Enabled = false;
            tbMEASUREMENT.Enabled = false;
            tbTOTALNO.Enabled = false;
            tbISSUEDATE.Enabled = false;
            tbISSUEPLACE.Enabled = false;
            ddlNOBILL.Enabled = false;
        }


        #region 确定按钮事件
        /// <summary>
        /// 确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            //数据处理
            bool iReturn;
            //新增
            if (Session["handle"].ToString().Trim() != "edit")
            {
                // getAdd also creates the new bill id and stores it in Session asid and hdGid
                // before inserting.
                iReturn = getAdd();
                if (iReturn)
                {
                    imgPrint.Disabled = false;
                    // After a successful insert, handle becomes edit, so the next click on this
                    // page updates that row instead of inserting another.
                    Session["handle"] = "edit";
                    // The parent window is given the shipment GID and the new bill id; both are
                    // JavaScript-string encoded because they are placed inside quoted literals.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["asid"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                }
            }
            //修改
            else
            {
                if (Session["asid"] != null && Session["asid"].ToString().Trim() != "")
                {
                    // An update only runs when Session holds a bill id; otherwise the click does
                    // nothing and shows no message.
                    iReturn = getEdit();
                    if (iReturn)
                    {
                        // After a successful update the opener is reloaded and the browser goes
                        // back one page.
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport30", "alert('成功提交！');window.opener.location.reload();history.back();", true);
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, this.GetType(), "unReport31", "alert('出错，请重新填写！');", true);
                    }
                }
                else
                {
                }
            }
        }
        #endregion

        #region 新增
        /// <summary>
        /// 新增
        /// </summary>
        protected bool getAdd()
        {
            // Year 0001 is the value Page_Load reads back as an empty date; ETA, ETD and closing
            // date are always stored that way from this page, and ISSUEDATE keeps it unless the
            // box has text.
            TopSeaeBillmanageEntity.ETA = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ETD = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.CLOSINGDATE = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ISSUEDATE = DateTime.Parse("0001-1-1 0:00:00");


            #region 参数赋值


            // A new id is taken before the insert and kept in Session and hdGid even if the insert
            // then fails; a failed insert leaves handle as add, so the next click takes a fresh
            // id.
            Session["asid"] = T_ALL_DA.getSQLID("OpSeaeBillmanage");
            hdGid.Value = Session["asid"].ToString().Trim();
            TopSeaeBillmanageEntity.AS_ID = Session["asid"].ToString().Trim();
            // BSNO links the bill to the shipment GID kept in ViewState.
            TopSeaeBillmanageEntity.BSNO = this.ViewState["GID"].ToString().Trim();
            TopSeaeBillmanageEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeBillmanageEntity.HBLNO = tbHBLNO.Text.Trim();
            // TEMPLATE and BILLTYPE are written only when present in ViewState; otherwise the
            // entity fields keep whatever they already held.
            if (this.ViewState["TEMPLATE"] != null)
            {
                TopSeaeBillmanageEntity.TEMPLATE = this.ViewState["TEMPLATE"].ToString().Trim();
            }
            if (this.ViewState["BILLTYPE"] != null)
            {
                TopSeaeBillmanageEntity.BILLTYPE = this.ViewState["BILLTYPE"].ToString().Trim();
            }
            // Id, yard, freight and similar fields not shown on this form are stored as empty
            // strings.
            TopSeaeBillmanageEntity.SHIPPERID = String.Empty;
            TopSeaeBillmanageEntity.CONSIGNEEID = String.Empty;
            TopSeaeBillmanageEntity.NOTIFYPARTYID = String.Empty;
            TopSeaeBillmanageEntity.AGENTID = String.Empty;
            TopSeaeBillmanageEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeBillmanageEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeBillmanageEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeBillmanageEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeBillmanageEntity.YARD = String.Empty;
            TopSeaeBillmanageEntity.VESSEL = ddlVESSEL.Text.Trim();
            TopSeaeBillmanageEntity.VOYNO = ddlVOYNO.Text.Trim();
            if (tbISSUEDATE.Text.Trim() != "")
            {
                // The issue date text is parsed with DateTime.Parse under the server culture; an
                // unparsable value throws out of the click handler rather than making this method
                // return false.
                TopSeaeBillmanageEntity.ISSUEDATE = DateTime.Parse(tbISSUEDATE.Text.Trim());
            }
            TopSeaeBillmanageEntity.PlACERECEIPT = String.Empty;
            TopSeaeBillmanageEntity.PORTLOADID = String.Empty;
            TopSeaeBillmanageEntity.PORTDISCHARGEID = String.Empty;
            TopSeaeBillmanageEntity.PLACEDELIVERYID = String.Empty;
            TopSeaeBillmanageEntity.DESTINATIONID = String.Empty;
            TopSeaeBillmanageEntity.PORTLOAD = ddlPORTLOAD.Text.Trim();
            TopSeaeBillmanageEntity.PORTDISCHARGE = ddlPORTDISCHARGE.Text.Trim();
            TopSeaeBillmanageEntity.PLACEDELIVERY = ddlPLACEDELIVERY.Text.Trim();
            TopSeaeBillmanageEntity.DESTINATION = ddlDESTINATION.Text.Trim();
            TopSeaeBillmanageEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeBillmanageEntity.ISSUETYPE = String.Empty;
            TopSeaeBillmanageEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeBillmanageEntity.BLFRT = String.Empty;
            TopSeaeBillmanageEntity.PREPARDAT = String.Empty;
            TopSeaeBillmanageEntity.PAYABLEAT = String.Empty;
            TopSeaeBillmanageEntity.SERVICE = String.Empty;
            TopSeaeBillmanageEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeBillmanageEntity.CNTRSEALNO = tbCNTRSEALNO.Text.Trim();
            // Packages, gross weight and measurement are saved as the text in the boxes,
            // formatting included; the numeric PKGS, KGS and CBM columns are set to zero.
            TopSeaeBillmanageEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeBillmanageEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeBillmanageEntity.GOODSNAME = String.Empty;
            TopSeaeBillmanageEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeBillmanageEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();
            TopSeaeBillmanageEntity.PKGS = 0;
            TopSeaeBillmanageEntity.KINDPKGS = String.Empty;
            TopSeaeBillmanageEntity.KGS = 0;
            TopSeaeBillmanageEntity.CBM = 0;
            TopSeaeBillmanageEntity.TOTALNO = tbTOTALNO.Text.Trim();
            TopSeaeBillmanageEntity.CNTRNO = String.Empty;
            TopSeaeBillmanageEntity.CNTRTOTAL = String.Empty;
            TopSeaeBillmanageEntity.INPUTBY = String.Empty;
            #endregion

            // InserInfo's return is treated as a row count, and only a value above zero counts as
            // success.
            int iReturn = TopSeaeBillmanageDA.InserInfo(TopSeaeBillmanageEntity);

            if (iReturn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 修改
        /// <summary>
        /// 修改
        /// </summary>
        protected bool getEdit()
        {
            // Same defaults as getAdd; every column is rewritten from the form, so a field cleared
            // on screen is also cleared in the stored bill.
            TopSeaeBillmanageEntity.ETA = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ETD = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.CLOSINGDATE = DateTime.Parse("0001-1-1 0:00:00");
            TopSeaeBillmanageEntity.ISSUEDATE = DateTime.Parse("0001-1-1 0:00:00");

            #region 参数赋值
            // The bill id posted back in hdGid wins; the Session asid is the fallback only when
            // the hidden field is empty.
            TopSeaeBillmanageEntity.AS_ID = hdGid.Value.Trim() != "" ? hdGid.Value.Trim() : Session["asid"].ToString().Trim();
            TopSeaeBillmanageEntity.BSNO = this.ViewState["GID"].ToString().Trim();
            TopSeaeBillmanageEntity.MBLNO = tbMBLNO.Text.Trim();
            TopSeaeBillmanageEntity.HBLNO = tbHBLNO.Text.Trim();
            if (this.ViewState["TEMPLATE"] != null)
            {
                TopSeaeBillmanageEntity.TEMPLATE = this.ViewState["TEMPLATE"].ToString().Trim();
            }
            if (this.ViewState["BILLTYPE"] != null)
            {
                TopSeaeBillmanageEntity.BILLTYPE = this.ViewState["BILLTYPE"].ToString().Trim();
            }
            TopSeaeBillmanageEntity.SHIPPERID = String.Empty;
            TopSeaeBillmanageEntity.CONSIGNEEID = String.Empty;
            TopSeaeBillmanageEntity.NOTIFYPARTYID = String.Empty;
            TopSeaeBillmanageEntity.AGENTID = String.Empty;
            TopSeaeBillmanageEntity.SHIPPER = tbSHIPPER.Text.Trim();
            TopSeaeBillmanageEntity.CONSIGNEE = tbCONSIGNEE.Text.Trim();
            TopSeaeBillmanageEntity.NOTIFYPARTY = tbNOTIFYPARTY.Text.Trim();
            TopSeaeBillmanageEntity.AGENT = tbAGENT.Text.Trim();
            TopSeaeBillmanageEntity.YARD = String.Empty;
            TopSeaeBillmanageEntity.VESSEL = ddlVESSEL.Text.Trim();
            TopSeaeBillmanageEntity.VOYNO = ddlVOYNO.Text.Trim();
            if (tbISSUEDATE.Text.Trim() != "")
            {
                TopSeaeBillmanageEntity.ISSUEDATE = DateTime.Parse(tbISSUEDATE.Text.Trim());
            }
            TopSeaeBillmanageEntity.PlACERECEIPT = String.Empty;
            TopSeaeBillmanageEntity.PORTLOADID = String.Empty;
            TopSeaeBillmanageEntity.PORTDISCHARGEID = String.Empty;
            TopSeaeBillmanageEntity.PLACEDELIVERYID = String.Empty;
            TopSeaeBillmanageEntity.DESTINATIONID = String.Empty;
            TopSeaeBillmanageEntity.PORTLOAD = ddlPORTLOAD.Text.Trim();
            TopSeaeBillmanageEntity.PORTDISCHARGE = ddlPORTDISCHARGE.Text.Trim();
            TopSeaeBillmanageEntity.PLACEDELIVERY = ddlPLACEDELIVERY.Text.Trim();
            TopSeaeBillmanageEntity.DESTINATION = ddlDESTINATION.Text.Trim();
            TopSeaeBillmanageEntity.NOBILL = ddlNOBILL.Text.Trim();
            TopSeaeBillmanageEntity.ISSUETYPE = String.Empty;
            TopSeaeBillmanageEntity.ISSUEPLACE = tbISSUEPLACE.Text.Trim();
            TopSeaeBillmanageEntity.BLFRT = String.Empty;
            TopSeaeBillmanageEntity.PREPARDAT = String.Empty;
            TopSeaeBillmanageEntity.PAYABLEAT = String.Empty;
            TopSeaeBillmanageEntity.SERVICE = String.Empty;
            TopSeaeBillmanageEntity.MARKS = tbMARKS.Text.Trim();
            TopSeaeBillmanageEntity.CNTRSEALNO = tbCNTRSEALNO.Text.Trim();
            TopSeaeBillmanageEntity.NOPKGS = tbNOPKGS.Text.Trim();
            TopSeaeBillmanageEntity.DESCRIPTION = tbDESCRIPTION.Text.Trim();
            TopSeaeBillmanageEntity.GOODSNAME = String.Empty;
            TopSeaeBillmanageEntity.GROSSWEIGHT = tbGROSSWEIGHT.Text.Trim();
            TopSeaeBillmanageEntity.MEASUREMENT = tbMEASUREMENT.Text.Trim();
            TopSeaeBillmanageEntity.PKGS = 0;
            TopSeaeBillmanageEntity.KINDPKGS = String.Empty;
            TopSeaeBillmanageEntity.KGS = 0;
            TopSeaeBillmanageEntity.CBM = 0;
            TopSeaeBillmanageEntity.TOTALNO = tbTOTALNO.Text.Trim();
            TopSeaeBillmanageEntity.CNTRNO = String.Empty;
            TopSeaeBillmanageEntity.CNTRTOTAL = String.Empty;
            TopSeaeBillmanageEntity.INPUTBY = String.Empty;
            #endregion

            // Success again means UpdateInfo reported more than zero rows; zero, for example when
            // no bill has this AS_ID, returns false.
            int iReturn = TopSeaeBillmanageDA.UpdateInfo(TopSeaeBillmanageEntity);

            if (iReturn > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        /// <summary>
        /// True only when the whole string parses as an Int32 under int.Parse: 42, -7 and 42 with
        /// surrounding spaces pass, while 4.2, an empty string, null and values beyond the Int32
        /// range fail.
        /// </summary>
        public bool IsNumeric(string s)
        {
            int i = 0;
            bool bol = true;
            try
            {
                i = int.Parse(s);
            }
            catch
            {
                i = 0;
                bol = false;
            }
            return bol;
        }
    }
}
