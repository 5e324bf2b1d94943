/*
 * Backs a web form that creates, edits, copies and deletes one sea-import LCL record, moving
 * values between the form controls and a TopZenmerioEntity that SeaImportInfoDA loads and saves.
 * Page_Load checks the session and reads the handle and id query-string values on the first load.
 * It then fills the form for edit or copy and narrows what the user may change using the visible
 * and operate ranges from RangeDA. The record key and the mode are kept in ViewState as "GID" and
 * "strHandleType" and are copied into hidden fields; every save, copy and delete path rewrites the
 * ViewState entry and its hidden field together. Saving runs through getEnter whenever the posted
 * hdEnter field is "0": it rejects a vessel name that another record already uses, then calls
 * getAdd or getEdit.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Text;

using System.Data.SqlClient;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfoLCL
{
    /// <summary>
    /// ASP.NET creates a new page instance for every request, so the instance fields below start
    /// fresh each time. Only ViewState, Session and posted hidden-field values carry data from one
    /// request to the next.
    /// </summary>
    public class SeaImportLCLInfo : System.Web.UI.Page
    {
 

        /// <summary>
        /// Holds the mode for this request: "add", "addfull" or "edit". It is filled from the query
        /// string on the first load, or from ViewState in getEnter and ibEnter_Click. It stays
        /// string.Empty when no handle is given, which sends Page_Load's permission block to
        /// getEnabledTrue.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        //
        public string strdate;
        /// <summary>
        /// Page_Load leaves for the error page before anything else runs when USERID is missing, so
        /// every later method can rely on this value. It is passed to InserInfo and UpdateInfo.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// This value is also copied into hdCOMPANYID, and the save methods read the hidden field,
        /// not this one.
        /// </summary>
        public string strCompanyID;
        /// <summary>
        /// Written into INPUTBY on both insert and update. It stays null when the session has no
        /// SHOWNAME.
        /// </summary>
        public string strShowName;
        public string strDeptName;

        /// <summary>
        /// These control fields are bound by ID to the page markup. The labels lbBSSTATUS and
        /// lbFEESTATUS also act as state: getAdd and ibDel_Click read their text to decide whether
        /// a record is locked.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ImageButton ibAdd;
        protected ImageButton ibFullAdd;
        protected HtmlImage ibEnter;
        protected ImageButton ibDel;
        protected HtmlImage imgFresh;
        protected HtmlImage ibPrint;
        protected Label Label1;
        protected Label lbBSSTATUS;
        protected Label Label2;
        protected Label lbFEESTATUS;
        protected Label lbCUSTOMERNAME;
        /// <summary>
        /// This class never reads the HtmlSelect combos. Their values reach the entity through the
        /// matching hd_combo* hidden fields, so whatever fills those hidden fields on the client
        /// decides what is saved.
        /// </summary>
        protected HtmlSelect ddlCUSTOMERNAME;
        protected Label Label42;
        protected HtmlSelect ddlVESSEL;
        protected Label Label15;
        protected TextBox tbMBLNO;
        protected Label Label62;
        protected HtmlSelect ddlGOODSNAME;
        protected Label Label69;
        protected TextBox tbGRADE;
        protected Label Label49;
        protected TextBox tbCOUNTRYOFORIGIN;
        protected Label Label50;
        protected TextBox tbBSKGS;
        /// <summary>
        /// There is one unit dropdown per weight box. Loading sets all seven from the single
        /// UNITOFWEIGHT column, and saving reads only ddlUNITOFWEIGHT0, so a unit chosen in
        /// dropdowns 1 to 6 is not stored.
        /// </summary>
        protected DropDownList ddlUNITOFWEIGHT0;
        protected Label Label5;
        protected HtmlSelect ddlCUSTOMSER;
        protected Label Label18;
        protected TextBox tbCUSTOMDATE;
        protected Label Label13;
        protected TextBox tbCUSTOMNO;
        protected Label Label20;
        protected TextBox tbINSPECTIONNO;
        protected Label Label19;
        protected HtmlSelect ddlINSPECTION;
        protected Label Label21;
        protected TextBox tbINSPECTIONDATE;
        protected Label Label3;
        protected TextBox tbNOR;
        protected Label Label4;
        protected HtmlSelect ddlYARD;
        protected Label Label7;
        protected HtmlSelect ddlSTORAGENAME;
        protected CheckBox cbISFORCEDTODESPATCH;
        protected Label Label24;
        protected TextBox tbACTUALKGS;
        protected DropDownList ddlUNITOFWEIGHT1;
        protected Label Label58;
        protected TextBox tbDRAFTKGS;
        protected DropDownList ddlUNITOFWEIGHT2;
        protected Label Label59;
        protected TextBox tbWHARFSKGS;
        protected DropDownList ddlUNITOFWEIGHT3;
        protected Label Label11;
        protected TextBox tbWMSINKGS;
        protected DropDownList ddlUNITOFWEIGHT4;
        protected Label Label6;
        protected TextBox tbWMSOUTKGS;
        protected DropDownList ddlUNITOFWEIGHT5;
        protected Label Label8;
        protected TextBox tbDIFFERENCEKGS;
        protected DropDownList ddlUNITOFWEIGHT6;
        protected Label Label9;
        protected TextBox tbWATERCONTENT;
        protected Label Label10;
        protected TextBox tbWATERDENSITY;
        protected TextBox tbREMARK;
        /// <summary>
        /// hdGid and hdHandle hold copies of ViewState["GID"] and ViewState["strHandleType"].
        /// hdEnabled carries "true" or "false" across postbacks. When hdEnter is posted as "0",
        /// Page_Load runs a save; getEnter sets it back to "1".
        /// </summary>
        protected HtmlInputHidden hdGid;
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdHandle;
        protected HtmlInputHidden hdCOMPANYID;
        protected HtmlInputHidden hdEnter;
        protected HtmlInputHidden hdEnabled;
        protected HtmlInputHidden hdISISSUE;
        protected HtmlInputHidden hd_comboCUSTOMERNAME;
        protected HtmlInputHidden hd_comboSTORAGENAME;
        protected HtmlInputHidden hd_comboYARD;
        protected HtmlInputHidden hd_comboGOODSNAME;
        protected HtmlInputHidden hd_comboCUSTOMSER;
        protected HtmlInputHidden hd_comboINSPECTION;
        protected HtmlInputHidden hd_comboVESSEL;

        /// <summary>
        /// These are the data-access and entity instances. Each field shares its type's name, so
        /// calls such as SeaImportInfoDA.GetID resolve to these instances. TopZenmerioEntity is
        /// replaced by GetID when a record is loaded; otherwise it starts empty and getAdd or
        /// getEdit fills it before saving.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        TopZenmerioEntity TopZenmerioEntity = new TopZenmerioEntity();
        SeaImportInfoDA SeaImportInfoDA = new SeaImportInfoDA();
        RangeDA RangeDA = new RangeDA();


        /// <summary>
        /// Runs on every request, and its steps depend on this order. First the session check, then
        /// the hdenabled lock, then the first-load work of filling the form and narrowing
        /// permissions (which can only disable controls), and last the hdEnter save trigger, which
        /// also runs on postbacks.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without USERID in the session the request moves to the error page, and the return
            // stops the rest of Page_Load.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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

            // getAdd and getEdit write hdCOMPANYID to CORPID. When the session has no COMPANYID,
            // the hidden field keeps the value it already had from the markup or the last
            // postback.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
                hdCOMPANYID.Value = strCompanyID;
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            // This is a database round trip on every request, postbacks included.
            strdate = T_ALL_DA.GetStrSQL("strdate", "select convert(char(10),getdate(),20) as strdate");

            //是否允许用户操作
            if (Request.QueryString["hdenabled"] != null)
            {
                // The branch is outside the IsPostBack check, so "false" locks the form on every
                // request. Any other value, or no value, unlocks the form only on the first load.
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdEnabled.Value = Request.QueryString["hdenabled"].ToString();

                    getEnabled();
                }
                else
                {
                    // On postbacks nothing runs here, so a form locked earlier stays locked
                    // through the hdEnabled value that is posted back.
                    if (!IsPostBack)
                    {
                        hdEnabled.Value = "true";
                        getEnabledTrue();
                    }
                }
            }
            else
            {
                if (!IsPostBack)
                {
                    hdEnabled.Value = "true";
                    getEnabledTrue();
                }
            }

            if (!IsPostBack)
            {
                // The mode and record id are read from the query string only on the first load and
                // are kept in ViewState so postbacks see them. A missing id becomes an empty GID.
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = this.ViewState["strHandleType"].ToString().Trim();
                    hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();

                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    else
                    {
                        this.ViewState["GID"] = "";
                        hdGid.Value = "";
                    }

                    // Any other handle value reaches default and leaves the fields as the markup
                    // rendered them.
                    switch (strHandleType)
                    {
                        // getAddInfo resets the form to its defaults. Delete, Add and Full Add are
                        // switched off because no record exists yet.
                        case "add":

                            getAddInfo();

                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;

                            break;

                        // Loads the record named by id and copies its values into the form. It
                        // then clears GID, so the next save goes through getAdd and inserts those
                        // values as a new record with a new BSNO.
                        case "addfull":

                            lbBSSTATUS.Text = "未锁定";
                            lbFEESTATUS.Text = "未锁定";
                            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            // The field block runs only when GetID returns an entity whose BSNO is
                            // not null. Otherwise the form keeps its markup values and GID stays
                            // as it was given.
                            if (TopZenmerioEntity.BSNO != null)
                            {
                                // The lock flag is compared through its string form. Only the text
                                // "False" shows the unlocked label; any other value shows the
                                // locked label.
                                if (TopZenmerioEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }
                                if (TopZenmerioEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }



                                hd_comboCUSTOMERNAME.Value = TopZenmerioEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboSTORAGENAME.Value = TopZenmerioEntity.STORAGENAME.ToString().Trim();
                                hd_comboYARD.Value = TopZenmerioEntity.YARD.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopZenmerioEntity.CUSTOMSER.ToString().Trim();
                                hd_comboINSPECTION.Value = TopZenmerioEntity.INSPECTION.ToString().Trim();
                                hd_comboVESSEL.Value = TopZenmerioEntity.VESSEL.ToString().Trim();

                                tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim();
                                tbGRADE.Text = TopZenmerioEntity.GRADE.ToString().Trim();
                                tbCOUNTRYOFORIGIN.Text = TopZenmerioEntity.COUNTRYOFORIGIN.ToString().Trim();
                                tbCUSTOMNO.Text = TopZenmerioEntity.CUSTOMNO.ToString().Trim();
                                tbINSPECTIONNO.Text = TopZenmerioEntity.INSPECTIONNO.ToString().Trim();
                                // Boolean.Parse reads the flag back from its string form, "True"
                                // or "False".
                                cbISFORCEDTODESPATCH.Checked = Boolean.Parse(TopZenmerioEntity.ISFORCEDTODESPATCH.ToString().Trim());
                                tbACTUALKGS.Text = TopZenmerioEntity.ACTUALKGS.ToString().Trim();
                                tbREMARK.Text = TopZenmerioEntity.REMARK.ToString().Trim();

                                tbWATERCONTENT.Text = TopZenmerioEntity.WATERCONTENT.ToString().Trim();
                                tbWATERDENSITY.Text = TopZenmerioEntity.WATERDENSITY.ToString().Trim();

                                // getAdd and getEdit store an empty date as 0001-01-01. A date
                                // whose text contains "0001" is therefore shown as an empty box
                                // again; any other date is formatted as yyyy-MM-dd.
                                if (TopZenmerioEntity.CUSTOMDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCUSTOMDATE.Text = "";
                                }
                                else
                                {
                                    tbCUSTOMDATE.Text = TopZenmerioEntity.CUSTOMDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopZenmerioEntity.INSPECTIONDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbINSPECTIONDATE.Text = "";
                                }
                                else
                                {
                                    tbINSPECTIONDATE.Text = TopZenmerioEntity.INSPECTIONDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                // NOR is formatted with hours and minutes as well, and
                                // DateTime.Parse reads that format back when the record is saved.
                                if (TopZenmerioEntity.NOR.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbNOR.Text = "";
                                }
                                else
                                {
                                    tbNOR.Text = TopZenmerioEntity.NOR.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                tbBSKGS.Text = TopZenmerioEntity.BSKGS.ToString().Trim();
                                tbACTUALKGS.Text = TopZenmerioEntity.ACTUALKGS.ToString().Trim();
                                tbDRAFTKGS.Text = TopZenmerioEntity.DRAFTKGS.ToString().Trim();
                                tbWHARFSKGS.Text = TopZenmerioEntity.WHARFSKGS.ToString().Trim();
                                tbWMSINKGS.Text = TopZenmerioEntity.WMSINKGS.ToString().Trim();
                                tbWMSOUTKGS.Text = TopZenmerioEntity.WMSOUTKGS.ToString().Trim();
                                tbDIFFERENCEKGS.Text = TopZenmerioEntity.DIFFERENCEKGS.ToString().Trim();

                                // All seven unit dropdowns are set to the one stored unit.
                                ddlUNITOFWEIGHT0.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT1.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT2.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT3.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT4.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT5.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT6.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();

                                //主单添加之前不能添加分支
                                this.ViewState["GID"] = "";
                                hdGid.Value = "";

                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                            }
                            break;

                        // Fills the form the same way as addfull but keeps GID, so the next save
                        // updates this record. It also colours the two status labels and, when the
                        // form is enabled, turns on Delete, Add and Full Add.
                        case "edit":
                            lbBSSTATUS.Text = "未锁定";
                            lbFEESTATUS.Text = "未锁定";
                            // GetID receives the id that was stored in ViewState from the query
                            // string just above.
                            TopZenmerioEntity = SeaImportInfoDA.GetID(this.ViewState["GID"].ToString().Trim());
                            if (TopZenmerioEntity.BSNO != null)
                            {
                                if (TopZenmerioEntity.BSSTATUS.ToString().Trim() == "False")
                                {
                                    lbBSSTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbBSSTATUS.Text = "锁定";
                                }

                                if (TopZenmerioEntity.FEESTATUS.ToString().Trim() == "False")
                                {
                                    lbFEESTATUS.Text = "未锁定";
                                }
                                else
                                {
                                    lbFEESTATUS.Text = "锁定";
                                }

                                hd_comboCUSTOMERNAME.Value = TopZenmerioEntity.CUSTOMERNAME.ToString().Trim();
                                hd_comboSTORAGENAME.Value = TopZenmerioEntity.STORAGENAME.ToString().Trim();
                                hd_comboYARD.Value = TopZenmerioEntity.YARD.ToString().Trim();
                                hd_comboGOODSNAME.Value = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                                hd_comboCUSTOMSER.Value = TopZenmerioEntity.CUSTOMSER.ToString().Trim();
                                hd_comboINSPECTION.Value = TopZenmerioEntity.INSPECTION.ToString().Trim();
                                hd_comboVESSEL.Value = TopZenmerioEntity.VESSEL.ToString().Trim();

                                tbMBLNO.Text = TopZenmerioEntity.MBLNO.ToString().Trim();
                                tbGRADE.Text = TopZenmerioEntity.GRADE.ToString().Trim();
                                tbCOUNTRYOFORIGIN.Text = TopZenmerioEntity.COUNTRYOFORIGIN.ToString().Trim();
                                tbCUSTOMNO.Text = TopZenmerioEntity.CUSTOMNO.ToString().Trim();
                                tbINSPECTIONNO.Text = TopZenmerioEntity.INSPECTIONNO.ToString().Trim();
                                cbISFORCEDTODESPATCH.Checked = Boolean.Parse(TopZenmerioEntity.ISFORCEDTODESPATCH.ToString().Trim());
                                tbACTUALKGS.Text = TopZenmerioEntity.ACTUALKGS.ToString().Trim();
                                tbREMARK.Text = TopZenmerioEntity.REMARK.ToString().Trim();

                                tbWATERCONTENT.Text = TopZenmerioEntity.WATERCONTENT.ToString().Trim();
                                tbWATERDENSITY.Text = TopZenmerioEntity.WATERDENSITY.ToString().Trim();

                                if (TopZenmerioEntity.CUSTOMDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbCUSTOMDATE.Text = "";
                                }
                                else
                                {
                                    tbCUSTOMDATE.Text = TopZenmerioEntity.CUSTOMDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopZenmerioEntity.INSPECTIONDATE.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbINSPECTIONDATE.Text = "";
                                }
                                else
                                {
                                    tbINSPECTIONDATE.Text = TopZenmerioEntity.INSPECTIONDATE.ToString("yyyy-MM-dd").Trim();
                                }

                                if (TopZenmerioEntity.NOR.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbNOR.Text = "";
                                }
                                else
                                {
                                    tbNOR.Text = TopZenmerioEntity.NOR.ToString("yyyy-MM-dd HH:mm").Trim();
                                }

                                tbBSKGS.Text = TopZenmerioEntity.BSKGS.ToString().Trim();
                                tbACTUALKGS.Text = TopZenmerioEntity.ACTUALKGS.ToString().Trim();
                                tbDRAFTKGS.Text = TopZenmerioEntity.DRAFTKGS.ToString().Trim();
                                tbWHARFSKGS.Text = TopZenmerioEntity.WHARFSKGS.ToString().Trim();
                                tbWMSINKGS.Text = TopZenmerioEntity.WMSINKGS.ToString().Trim();
                                tbWMSOUTKGS.Text = TopZenmerioEntity.WMSOUTKGS.ToString().Trim();
                                tbDIFFERENCEKGS.Text = TopZenmerioEntity.DIFFERENCEKGS.ToString().Trim();

                                ddlUNITOFWEIGHT0.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT1.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT2.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT3.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT4.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT5.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                                ddlUNITOFWEIGHT6.SelectedValue = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();


                                //状态栏的颜色控制
                                string brush = "";
                                int red = 0, blue = 0, green = 0;
                                int intF = 0; int intLF = 0; ;
                                // The returned colour text is parsed as three integers separated
                                // by commas. For "200,150,100": intF=3 and intLF=7. Substring(0,3)
                                // gives 200, Substring(4,3) gives 150 and Substring(8,3) gives
                                // 100, and FromArgb receives them in that order as red, green and
                                // blue. Text without two commas, or with parts that are not
                                // integers, throws here.
                                brush = T_ALL_DA.GetTCodeBsstatus("海运进口", TopZenmerioEntity.BSSTATUS);
                                if (brush != "" & brush != null)
                                {
                                    intF = brush.IndexOf(",");
                                    intLF = brush.LastIndexOf(",");
                                    red = int.Parse(brush.Substring(0, intF));
                                    blue = int.Parse(brush.Substring(intF + 1, intLF - (intF + 1)));
                                    green = int.Parse(brush.Substring(intLF + 1, brush.Length - (intLF + 1)));

                                    lbBSSTATUS.BackColor = System.Drawing.Color.FromArgb(red, blue, green);
                                }
                                //财务状态栏的颜色控制
                                brush = T_ALL_DA.GetTCodeFeeColor(lbFEESTATUS.Text.Trim());
                                if (brush != "" & brush != null)
                                {
                                    intF = brush.IndexOf(",");
                                    intLF = brush.LastIndexOf(",");
                                    red = int.Parse(brush.Substring(0, intF));
                                    blue = int.Parse(brush.Substring(intF + 1, intLF - (intF + 1)));
                                    green = int.Parse(brush.Substring(intLF + 1, brush.Length - (intLF + 1)));

                                    lbFEESTATUS.BackColor = System.Drawing.Color.FromArgb(red, blue, green);
                                }

                            }
                            // The buttons are enabled only while the form is enabled. After
                            // hdenabled=false, getEnabled has already turned them off in this
                            // request, and they stay off.
                            if (hdEnabled.Value == "true")
                            {
                                ibDel.Enabled = true;
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            break;
                        default:

                            break;
                    }
                }
                else
                {
                }


                //直接操作
                if (hdEnabled.Value == "true")
                {
                    if (strHandleType.Trim() == "edit")
                    {
                        //当前用户允许操作表可见范围
                        string strVISIBLE = "";
                        // Both ranges are looked up for the module key "modSeaImportLCLList" and
                        // compared as trimmed text.
                        strVISIBLE = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modSeaImportLCLList");
                        //当前用户允许操作数据
                        string strOPERATE = "";
                        strOPERATE = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modSeaImportLCLList");
                        string strcheck = "";
                        //是否允许用户访问编辑当前LIST
                        if (strVISIBLE.Trim() != strOPERATE.Trim())
                        {
                            //全部
                            if (strOPERATE.Trim().Equals("0"))
                            {
                            }
                            //本公司
                            else if (strOPERATE.Trim().Equals("1"))
                            {
                                // An empty result from the lookup means the record is outside the
                                // user's scope, so the form becomes read-only.
                                strcheck = RangeDA.GetSeaImportLCLListCompany(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strcheck == "")
                                {
                                    getEnabled();
                                }
                                //操作按钮
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            //本部门
                            else if (strOPERATE.Trim().Equals("2"))
                            {
                                strcheck = RangeDA.GetSeaImportLCLListDEPT(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strcheck == "")
                                {
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            //本人
                            else if (strOPERATE.Trim().Equals("3"))
                            {
                                strcheck = RangeDA.GetSeaImportLCLListPerson(hdUserID.Value.Trim(), this.ViewState["GID"].ToString().Trim());
                                if (strcheck == "")
                                {
                                    getEnabled();
                                }
                                ibAdd.Enabled = true;
                                ibFullAdd.Enabled = true;
                            }
                            //无
                            else if (strOPERATE.Trim().Equals("4"))
                            {
                                // Code "4" leaves the form read-only, with no button turned back
                                // on.
                                getEnabled();//可见可不可写
                            }
                        }
                    }
                    else
                    {
                        getEnabledTrue();
                    }
                }
            }
            // The save trigger runs on every request whose posted hdEnter is "0". It runs after
            // the first-load work, so it sees the mode and GID restored from ViewState.
            if (hdEnter.Value == "0")
            {
                getEnter();
            }
        }


        /// <summary>
        /// Makes the form read-only. It disables the server buttons, disables the client image
        /// controls through their Disabled attribute, and disables the text boxes, the checkbox and
        /// the unit dropdowns. It writes "false" to hdEnabled so later postbacks see the locked
        /// state. The HtmlSelect combos and their hidden fields are left as they are.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            ibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            ibPrint.Disabled = true;

            hdEnabled.Value = "false";

            /*************信息*************/
            tbMBLNO.Enabled = false;
            tbGRADE.Enabled = false;
            tbCOUNTRYOFORIGIN.Enabled = false;
            tbCUSTOMNO.Enabled = false;
            tbCUSTOMDATE.Enabled = false;
            tbINSPECTIONNO.Enabled = false;
            tbINSPECTIONDATE.Enabled = false;
            tbNOR.Enabled = false;
            cbISFORCEDTODESPATCH.Enabled = false;
            tbACTUALKGS.Enabled = false;
            tbREMARK.Enabled = false;
            tbWATERCONTENT.Enabled = false;
            tbWATERDENSITY.Enabled = false;
            /*************重量体质*************/
            tbBSKGS.Enabled = false;
            tbBSKGS.Enabled = false;
            tbACTUALKGS.Enabled = false;
            tbDRAFTKGS.Enabled = false;
            tbWHARFSKGS.Enabled = false;
            tbWMSINKGS.Enabled = false;
            tbWMSOUTKGS.Enabled = false;
            tbDIFFERENCEKGS.Enabled = false;
            ddlUNITOFWEIGHT0.Enabled = false;
            ddlUNITOFWEIGHT1.Enabled = false;
            ddlUNITOFWEIGHT2.Enabled = false;
            ddlUNITOFWEIGHT3.Enabled = false;
            ddlUNITOFWEIGHT4.Enabled = false;
            ddlUNITOFWEIGHT5.Enabled = false;
            ddlUNITOFWEIGHT6.Enabled = false;


        }
        /// <summary>
        /// The inverse of getEnabled over the same controls; it writes "true" to hdEnabled.
        /// ibAdd_Click and ibFullAdd_Click call it only while their own button is enabled.
        /// </summary>
        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            ibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            ibPrint.Disabled = false;
            hdEnabled.Value = "true";

            /*************信息*************/
            tbMBLNO.Enabled = true;
            tbGRADE.Enabled = true;
            tbCOUNTRYOFORIGIN.Enabled = true;
            tbCUSTOMNO.Enabled = true;
            tbCUSTOMDATE.Enabled = true;
            tbINSPECTIONNO.Enabled = true;
            tbINSPECTIONDATE.Enabled = true;
            tbNOR.Enabled = true;
            cbISFORCEDTODESPATCH.Enabled = true;
            tbACTUALKGS.Enabled = true;
            tbREMARK.Enabled = true;
            tbWATERCONTENT.Enabled = true;
            tbWATERDENSITY.Enabled = true;
            /*************重量体质*************/
            tbBSKGS.Enabled = true;
            tbBSKGS.Enabled = true;
            tbACTUALKGS.Enabled = true;
            tbDRAFTKGS.Enabled = true;
            tbWHARFSKGS.Enabled = true;
            tbWMSINKGS.Enabled = true;
            tbWMSOUTKGS.Enabled = true;
            tbDIFFERENCEKGS.Enabled = true;
            ddlUNITOFWEIGHT0.Enabled = true;
            ddlUNITOFWEIGHT1.Enabled = true;
            ddlUNITOFWEIGHT2.Enabled = true;
            ddlUNITOFWEIGHT3.Enabled = true;
            ddlUNITOFWEIGHT4.Enabled = true;
            ddlUNITOFWEIGHT5.Enabled = true;
            ddlUNITOFWEIGHT6.Enabled = true;

        }
        //当前用户是否允许操作当前数据
        private bool getOperateAllowed()
        {
            string strVISIBLE = RangeDA.GetVISIBLERANGE(hdUserID.Value.Trim(), "modSeaImportLCLList");
            string strOPERATE = RangeDA.GetOPERATERANGE(hdUserID.Value.Trim(), "modSeaImportLCLList");
            // It reads ViewState["GID"], so GID must already be set for this request.
            string strGID = this.ViewState["GID"].ToString().Trim();
            if (strVISIBLE.Trim() == strOPERATE.Trim())
            {
                return true;
            }
            if (strOPERATE.Trim().Equals("1"))
            {
                return RangeDA.GetSeaImportLCLListCompany(hdUserID.Value.Trim(), strGID) != "";
            }
            if (strOPERATE.Trim().Equals("2"))
            {
                return RangeDA.GetSeaImportLCLListDEPT(hdUserID.Value.Trim(), strGID) != "";
            }
            if (strOPERATE.Trim().Equals("3"))
            {
                return RangeDA.GetSeaImportLCLListPerson(hdUserID.Value.Trim(), strGID) != "";
            }
            // This final line also covers "0" and any unknown code, which both return true.
            return !strOPERATE.Trim().Equals("4");
        }
        //生成新BSNO
        protected string getBSNO()
        {
            string GID = System.Guid.NewGuid().ToString();
            GID = GID.Replace("-","");
            GID = "topseailcl" + GID;
            return GID;
        }
        /// <summary>
        /// Inserts the form as a new record. The key is created and written to ViewState and hdGid
        /// before the insert, so after a failed insert the page still holds the new key. It returns
        /// true only when InserInfo reports a count above zero.
        /// </summary>
        protected bool getAdd()
        {
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();

            TopZenmerioEntity.BSNO = this.ViewState["GID"].ToString().Trim();
            // MASTERNO gets the same key as BSNO, so each record inserted here is its own master.
            TopZenmerioEntity.MASTERNO = this.ViewState["GID"].ToString().Trim();

            // On insert, the labels are the only source of lock status. The exact unlocked text
            // gives false; any other text, including empty, gives true.
            if (lbBSSTATUS.Text.Trim() == "未锁定")
            {
                TopZenmerioEntity.BSSTATUS = false;
            }
            else
            {
                TopZenmerioEntity.BSSTATUS = true;
            }
            if (lbFEESTATUS.Text.Trim() == "未锁定")
            {
                TopZenmerioEntity.FEESTATUS = false;
            }
            else
            {
                TopZenmerioEntity.FEESTATUS = true;
            }

            // Every insert from this page gets the same fixed ORDERTYPE text.
            TopZenmerioEntity.ORDERTYPE = "操作录入";
            TopZenmerioEntity.MBLNO = this.tbMBLNO.Text.Trim();
            TopZenmerioEntity.VESSEL = hd_comboVESSEL.Value.Trim();
            TopZenmerioEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
            TopZenmerioEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
            TopZenmerioEntity.INPUTBY = strShowName;
            TopZenmerioEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
            TopZenmerioEntity.INSPECTION = hd_comboINSPECTION.Value.Trim();
            TopZenmerioEntity.CORPID = this.hdCOMPANYID.Value;
            TopZenmerioEntity.COUNTRYOFORIGIN = this.tbCOUNTRYOFORIGIN.Text.Trim();
            TopZenmerioEntity.CUSTOMNO = this.tbCUSTOMNO.Text.Trim();
            TopZenmerioEntity.INSPECTIONNO = this.tbINSPECTIONNO.Text.Trim();

            // Only the first unit dropdown is saved, as the unit for every weight column.
            TopZenmerioEntity.UNITOFWEIGHT = ddlUNITOFWEIGHT0.SelectedValue.ToString().Trim();

            TopZenmerioEntity.YARD = hd_comboYARD.Value.Trim();
            TopZenmerioEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
            // An empty date box is stored as 0001-01-01, the value the load code turns back into
            // an empty box. Non-empty text goes through DateTime.Parse, which throws on text it
            // cannot read.
            TopZenmerioEntity.CUSTOMDATE = this.tbCUSTOMDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(this.tbCUSTOMDATE.Text.Trim());
            TopZenmerioEntity.INSPECTIONDATE = this.tbINSPECTIONDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(this.tbINSPECTIONDATE.Text.Trim());
            TopZenmerioEntity.NOR = this.tbNOR.Text.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(this.tbNOR.Text.Trim());

            TopZenmerioEntity.ISFORCEDTODESPATCH = this.cbISFORCEDTODESPATCH.Checked;
            TopZenmerioEntity.GRADE = this.tbGRADE.Text.Trim();
            TopZenmerioEntity.REMARK = this.tbREMARK.Text.Trim();

            TopZenmerioEntity.WATERCONTENT = this.tbWATERCONTENT.Text.Trim();
            TopZenmerioEntity.WATERDENSITY = this.tbWATERDENSITY.Text.Trim();

            // The same rule is used for each weight box. Empty, "0" or "0.0000" store 0. Any other
            // text is parsed, formatted with "0.####" and parsed again, which rounds to at most
            // four decimal places: "12.345678" becomes 12.3457 and "5.5000" becomes 5.5. Text that
            // is not a number makes decimal.Parse throw.
            decimal decBSKGS = 0;
            if (tbBSKGS.Text.Trim() == "" || tbBSKGS.Text.Trim() == "0" || tbBSKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.BSKGS = 0;
            }
            else
            {
                TopZenmerioEntity.BSKGS = decimal.Parse(decimal.Parse(tbBSKGS.Text.Trim()).ToString("0.####"));
                decBSKGS = decimal.Parse(decimal.Parse(tbBSKGS.Text.Trim()).ToString("0.####"));
            }

            decimal decACTUALKGS = 0;
            if (tbACTUALKGS.Text.Trim() == "" || tbACTUALKGS.Text.Trim() == "0" || tbACTUALKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.ACTUALKGS = 0;
            }
            else
            {
                TopZenmerioEntity.ACTUALKGS = decimal.Parse(decimal.Parse(tbACTUALKGS.Text.Trim()).ToString("0.####"));
                decACTUALKGS = decimal.Parse(decimal.Parse(tbACTUALKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decDRAFTKGS = 0;
            if (tbDRAFTKGS.Text.Trim() == "" || tbDRAFTKGS.Text.Trim() == "0" || tbDRAFTKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.DRAFTKGS = 0;
            }
            else
            {
                TopZenmerioEntity.DRAFTKGS = decimal.Parse(decimal.Parse(tbDRAFTKGS.Text.Trim()).ToString("0.####"));
                decDRAFTKGS = decimal.Parse(decimal.Parse(tbDRAFTKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decWHARFSKGS = 0;
            if (tbWHARFSKGS.Text.Trim() == "" || tbWHARFSKGS.Text.Trim() == "0" || tbWHARFSKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WHARFSKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WHARFSKGS = decimal.Parse(decimal.Parse(tbWHARFSKGS.Text.Trim()).ToString("0.####"));
                decWHARFSKGS = decimal.Parse(decimal.Parse(tbWHARFSKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decWMSINKGS = 0;
            if (tbWMSINKGS.Text.Trim() == "" || tbWMSINKGS.Text.Trim() == "0" || tbWMSINKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WMSINKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WMSINKGS = decimal.Parse(decimal.Parse(tbWMSINKGS.Text.Trim()).ToString("0.####"));
                decWMSINKGS = decimal.Parse(decimal.Parse(tbWMSINKGS.Text.Trim()).ToString("0.####"));
            }

            decimal decWMSOUTKGS = 0;
            if (tbWMSOUTKGS.Text.Trim() == "" || tbWMSOUTKGS.Text.Trim() == "0" || tbWMSOUTKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WMSOUTKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WMSOUTKGS = decimal.Parse(decimal.Parse(tbWMSOUTKGS.Text.Trim()).ToString("0.####"));
                decWMSOUTKGS = decimal.Parse(decimal.Parse(tbWMSOUTKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decDIFFERENCEKGS = 0;
            if (tbDIFFERENCEKGS.Text.Trim() == "" || tbDIFFERENCEKGS.Text.Trim() == "0" || tbDIFFERENCEKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.DIFFERENCEKGS = 0;
            }
            else
            {
                TopZenmerioEntity.DIFFERENCEKGS = decimal.Parse(decimal.Parse(tbDIFFERENCEKGS.Text.Trim()).ToString("0.####"));
                decDIFFERENCEKGS = decimal.Parse(decimal.Parse(tbDIFFERENCEKGS.Text.Trim()).ToString("0.####"));
            }




            // Columns this form does not show are set to empty strings, zeros and 0001-01-01 on
            // every insert.
            TopZenmerioEntity.ACCDATE = "";
            TopZenmerioEntity.HBLNO = "";
            TopZenmerioEntity.CUSTNO = "";
            TopZenmerioEntity.VOYNO = "";
            TopZenmerioEntity.PORTLOADID = "";
            TopZenmerioEntity.PORTLOAD = "";
            TopZenmerioEntity.PORTDISCHARGEID = "";
            TopZenmerioEntity.PORTDISCHARGE = "";
            TopZenmerioEntity.OP = "";
            TopZenmerioEntity.CUSTSERVICE = "";
            TopZenmerioEntity.SALE = "";
            TopZenmerioEntity.BSSOURCE = "";
            TopZenmerioEntity.BSSOURCEDETAIL = "";
            TopZenmerioEntity.CONTRACTNO = "";
            TopZenmerioEntity.SALEDEPT = "";
            TopZenmerioEntity.NUMBERPLATE = "";

            TopZenmerioEntity.BALES = "";

            TopZenmerioEntity.KGS = 0;
            TopZenmerioEntity.NETWEIGHT = 0;

            TopZenmerioEntity.CNTRNO = "";
            TopZenmerioEntity.CNTR1 = 0;
            TopZenmerioEntity.CNTR2 = 0;
            TopZenmerioEntity.CNTR3 = 0;
            TopZenmerioEntity.CNTR4 = 0;
            TopZenmerioEntity.CNTR5 = 0;
            TopZenmerioEntity.CNTR6 = 0;
            TopZenmerioEntity.CNTR7 = 0;
            TopZenmerioEntity.CNTR8 = 0;
            TopZenmerioEntity.CNTR9 = 0;
            TopZenmerioEntity.CNTR10 = 0;
            TopZenmerioEntity.OTCNTR = 0;
            TopZenmerioEntity.TEU = 0;
            TopZenmerioEntity.CNTRTOTAL = "";

            TopZenmerioEntity.BSDATE = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.ETD = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.BMDDATE = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.TARRIFSPAIEDTIEM = DateTime.Parse("0001-01-01");

            TopZenmerioEntity.FBP = 0;
            TopZenmerioEntity.PKGS = 0;
            TopZenmerioEntity.MT = 0;
            TopZenmerioEntity.KINDPKGS = "";
            TopZenmerioEntity.TRADINGAGENCY = "";
            TopZenmerioEntity.GOODSTYPENAME = "";
            TopZenmerioEntity.TRADETYPE = "";
            TopZenmerioEntity.SHOWNAME = "";
            TopZenmerioEntity.TEL = "";
            TopZenmerioEntity.FAX = "";
            TopZenmerioEntity.EMAIL = "";
            TopZenmerioEntity.APPROVENO = "";
            TopZenmerioEntity.BLTYPE = "";





            // Any count above zero is treated as success.
            int a = SeaImportInfoDA.InserInfo(TopZenmerioEntity, strUserID);
            if (a > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Updates the record held in ViewState["GID"] from the form, but only after
        /// getOperateAllowed agrees; a refusal returns false, and getEnter shows its generic error
        /// alert. The mapping matches getAdd, except that BSSTATUS, FEESTATUS, MASTERNO and
        /// ORDERTYPE are not assigned. The columns the form does not show are again set to blanks
        /// on the entity passed to UpdateInfo.
        /// </summary>
        protected bool getEdit()
        {
            if (!getOperateAllowed())
            {
                return false;
            }


            TopZenmerioEntity.BSNO = this.ViewState["GID"].ToString().Trim();

            TopZenmerioEntity.MBLNO = this.tbMBLNO.Text.Trim();
            TopZenmerioEntity.VESSEL = hd_comboVESSEL.Value.Trim();
            TopZenmerioEntity.CUSTOMERNAME = hd_comboCUSTOMERNAME.Value.Trim();
            TopZenmerioEntity.GOODSNAME = hd_comboGOODSNAME.Value.Trim();
            TopZenmerioEntity.INPUTBY = strShowName;
            TopZenmerioEntity.CUSTOMSER = hd_comboCUSTOMSER.Value.Trim();
            TopZenmerioEntity.INSPECTION = hd_comboINSPECTION.Value.Trim();
            TopZenmerioEntity.CORPID = this.hdCOMPANYID.Value;
            TopZenmerioEntity.COUNTRYOFORIGIN = this.tbCOUNTRYOFORIGIN.Text.Trim();
            TopZenmerioEntity.CUSTOMNO = this.tbCUSTOMNO.Text.Trim();
            TopZenmerioEntity.INSPECTIONNO = this.tbINSPECTIONNO.Text.Trim();

            TopZenmerioEntity.UNITOFWEIGHT = ddlUNITOFWEIGHT0.SelectedValue.ToString().Trim();

            TopZenmerioEntity.YARD = hd_comboYARD.Value.Trim();
            TopZenmerioEntity.STORAGENAME = hd_comboSTORAGENAME.Value.Trim();
            TopZenmerioEntity.CUSTOMDATE = this.tbCUSTOMDATE.Text.Trim()==""?DateTime.Parse("0001-01-01"):DateTime.Parse(this.tbCUSTOMDATE.Text.Trim());
            TopZenmerioEntity.INSPECTIONDATE = this.tbINSPECTIONDATE.Text.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(this.tbINSPECTIONDATE.Text.Trim());
            TopZenmerioEntity.NOR = this.tbNOR.Text.Trim() == "" ? DateTime.Parse("0001-01-01") : DateTime.Parse(this.tbNOR.Text.Trim());

            TopZenmerioEntity.ISFORCEDTODESPATCH = this.cbISFORCEDTODESPATCH.Checked;
            TopZenmerioEntity.GRADE = this.tbGRADE.Text.Trim();
            TopZenmerioEntity.REMARK = this.tbREMARK.Text.Trim();

            TopZenmerioEntity.WATERCONTENT = this.tbWATERCONTENT.Text.Trim();
            TopZenmerioEntity.WATERDENSITY = this.tbWATERDENSITY.Text.Trim();

            decimal decBSKGS = 0;
            if (tbBSKGS.Text.Trim() == "" || tbBSKGS.Text.Trim() == "0" || tbBSKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.BSKGS = 0;
            }
            else
            {
                TopZenmerioEntity.BSKGS = decimal.Parse(decimal.Parse(tbBSKGS.Text.Trim()).ToString("0.####"));
                decBSKGS = decimal.Parse(decimal.Parse(tbBSKGS.Text.Trim()).ToString("0.####"));
            }

            decimal decACTUALKGS = 0;
            if (tbACTUALKGS.Text.Trim() == "" || tbACTUALKGS.Text.Trim() == "0" || tbACTUALKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.ACTUALKGS = 0;
            }
            else
            {
                TopZenmerioEntity.ACTUALKGS = decimal.Parse(decimal.Parse(tbACTUALKGS.Text.Trim()).ToString("0.####"));
                decACTUALKGS = decimal.Parse(decimal.Parse(tbACTUALKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decDRAFTKGS = 0;
            if (tbDRAFTKGS.Text.Trim() == "" || tbDRAFTKGS.Text.Trim() == "0" || tbDRAFTKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.DRAFTKGS = 0;
            }
            else
            {
                TopZenmerioEntity.DRAFTKGS = decimal.Parse(decimal.Parse(tbDRAFTKGS.Text.Trim()).ToString("0.####"));
                decDRAFTKGS = decimal.Parse(decimal.Parse(tbDRAFTKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decWHARFSKGS = 0;
            if (tbWHARFSKGS.Text.Trim() == "" || tbWHARFSKGS.Text.Trim() == "0" || tbWHARFSKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WHARFSKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WHARFSKGS = decimal.Parse(decimal.Parse(tbWHARFSKGS.Text.Trim()).ToString("0.####"));
                decWHARFSKGS = decimal.Parse(decimal.Parse(tbWHARFSKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decWMSINKGS = 0;
            if (tbWMSINKGS.Text.Trim() == "" || tbWMSINKGS.Text.Trim() == "0" || tbWMSINKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WMSINKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WMSINKGS = decimal.Parse(decimal.Parse(tbWMSINKGS.Text.Trim()).ToString("0.####"));
                decWMSINKGS = decimal.Parse(decimal.Parse(tbWMSINKGS.Text.Trim()).ToString("0.####"));
            }

            decimal decWMSOUTKGS = 0;
            if (tbWMSOUTKGS.Text.Trim() == "" || tbWMSOUTKGS.Text.Trim() == "0" || tbWMSOUTKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.WMSOUTKGS = 0;
            }
            else
            {
                TopZenmerioEntity.WMSOUTKGS = decimal.Parse(decimal.Parse(tbWMSOUTKGS.Text.Trim()).ToString("0.####"));
                decWMSOUTKGS = decimal.Parse(decimal.Parse(tbWMSOUTKGS.Text.Trim()).ToString("0.####"));
            }
            decimal decDIFFERENCEKGS = 0;
            if (tbDIFFERENCEKGS.Text.Trim() == "" || tbDIFFERENCEKGS.Text.Trim() == "0" || tbDIFFERENCEKGS.Text.Trim() == "0.0000")
            {
                TopZenmerioEntity.DIFFERENCEKGS = 0;
            }
            else
            {
                TopZenmerioEntity.DIFFERENCEKGS = decimal.Parse(decimal.Parse(tbDIFFERENCEKGS.Text.Trim()).ToString("0.####"));
                decDIFFERENCEKGS = decimal.Parse(decimal.Parse(tbDIFFERENCEKGS.Text.Trim()).ToString("0.####"));
            }






            TopZenmerioEntity.ACCDATE = "";
            TopZenmerioEntity.HBLNO = "";
            TopZenmerioEntity.CUSTNO = "";
            TopZenmerioEntity.VOYNO = "";
            TopZenmerioEntity.PORTLOADID = "";
            TopZenmerioEntity.PORTLOAD = "";
            TopZenmerioEntity.PORTDISCHARGEID = "";
            TopZenmerioEntity.PORTDISCHARGE = "";
            TopZenmerioEntity.OP = "";
            TopZenmerioEntity.CUSTSERVICE = "";
            TopZenmerioEntity.SALE = "";
            TopZenmerioEntity.BSSOURCE = "";
            TopZenmerioEntity.BSSOURCEDETAIL = "";
            TopZenmerioEntity.CONTRACTNO = "";
            TopZenmerioEntity.SALEDEPT = "";
            TopZenmerioEntity.NUMBERPLATE = "";

            TopZenmerioEntity.BALES = "";

            TopZenmerioEntity.KGS = 0;
            TopZenmerioEntity.NETWEIGHT = 0;

            TopZenmerioEntity.CNTRNO = "";
            TopZenmerioEntity.CNTR1 = 0;
            TopZenmerioEntity.CNTR2 = 0;
            TopZenmerioEntity.CNTR3 = 0;
            TopZenmerioEntity.CNTR4 = 0;
            TopZenmerioEntity.CNTR5 = 0;
            TopZenmerioEntity.CNTR6 = 0;
            TopZenmerioEntity.CNTR7 = 0;
            TopZenmerioEntity.CNTR8 = 0;
            TopZenmerioEntity.CNTR9 = 0;
            TopZenmerioEntity.CNTR10 = 0;
            TopZenmerioEntity.OTCNTR = 0;
            TopZenmerioEntity.TEU = 0;
            TopZenmerioEntity.CNTRTOTAL = "";

            TopZenmerioEntity.BSDATE = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.ETD = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.BMDDATE = DateTime.Parse("0001-01-01");
            TopZenmerioEntity.TARRIFSPAIEDTIEM = DateTime.Parse("0001-01-01");

            TopZenmerioEntity.FBP = 0;
            TopZenmerioEntity.PKGS = 0;
            TopZenmerioEntity.MT = 0;
            TopZenmerioEntity.KINDPKGS = "";
            TopZenmerioEntity.TRADINGAGENCY = "";
            TopZenmerioEntity.GOODSTYPENAME = "";
            TopZenmerioEntity.TRADETYPE = "";
            TopZenmerioEntity.SHOWNAME = "";
            TopZenmerioEntity.TEL = "";
            TopZenmerioEntity.FAX = "";
            TopZenmerioEntity.EMAIL = "";
            TopZenmerioEntity.APPROVENO = "";
            TopZenmerioEntity.BLTYPE = "";



            int a = SeaImportInfoDA.UpdateInfo(TopZenmerioEntity, strUserID);
            if (a > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Saves for Page_Load. It reads the mode back from ViewState and rejects a vessel name
        /// already used by another record whose BSNO starts with "topseailcl", then inserts or
        /// updates. On success it turns the record buttons on and registers a call to the client
        /// function reloadParent with the key and the mode. On failure, including a mode other than
        /// the three handled, b stays false and a generic error alert is shown.
        /// </summary>
        protected void getEnter()
        {
            bool b = false;
            string _STR = "";
            // ViewState["strHandleType"] must already be set, either by the first load or by a
            // button handler.
            strHandleType = this.ViewState["strHandleType"].ToString();
            hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            if (strHandleType.Equals("add"))
            {
                // Single quotes in the vessel name are doubled so the value stays a single SQL
                // string literal; A'B becomes A''B. Any non-empty result counts as a duplicate.
                _STR = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from [op_zenmerio] where VESSEL='" + hd_comboVESSEL.Value.Trim().Replace("'", "''") + "' and  bsno like 'topseailcl%'");
                if (_STR.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('船名不允许重复！');</script>");
                    return;
                }

                b = getAdd();
            }
            else if (strHandleType.Equals("addfull"))
            {
                // addfull runs the same check as add, because it also inserts a record under a new
                // key.
                _STR = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from [op_zenmerio] where VESSEL='" + hd_comboVESSEL.Value.Trim().Replace("'", "''") + "' and  bsno like 'topseailcl%'");
                if (_STR.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('船名不允许重复！');</script>");
                    return;
                }

                b = getAdd();
            }

            else if (strHandleType.Equals("edit"))
            {
                // In edit mode the current record is left out by its BSNO, so keeping the same
                // vessel name is not reported as a duplicate.
                _STR = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from [op_zenmerio] where VESSEL='" + hd_comboVESSEL.Value.Trim().Replace("'", "''") + "' and  bsno like 'topseailcl%' and bsno<>'" + this.ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                if (_STR.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('船名不允许重复！');</script>");
                    return;
                }

                b = getEdit();
            }
            // This line comes after the duplicate returns. A rejected vessel leaves hdEnter as it
            // was posted, "0", so the next postback runs getEnter again.
            hdEnter.Value = "1";
            if (b)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // Both values pass through HttpUtility.JavaScriptStringEncode, so quotes or
                // backslashes in them cannot end the script string early.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        /// <summary>
        /// Another save path, dispatching on add, addfull and edit like getEnter, but without the
        /// duplicate-vessel check and without any client script. Success sets hdEnter to "1".
        /// Failure sets it to "0", so Page_Load on the next postback tries the save again through
        /// getEnter.
        /// </summary>
        protected void ibEnter_Click(object sender, EventArgs e)
        {
            bool b = false;
            strHandleType = this.ViewState["strHandleType"].ToString();
            hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            if (strHandleType.Equals("add"))
            {
                b = getAdd();
            }
            else if (strHandleType.Equals("addfull"))
            {
                b = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                b = getEdit();
            }
            if (b)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                hdEnter.Value = "1";
            }
            else
            {
                hdEnter.Value = "0";
            }
        }
        /// <summary>
        /// Switches to copy mode without clearing the fields. The values on screen stay, GID is
        /// emptied and the mode becomes "addfull", so the next save inserts them as a new record.
        /// The status labels reset to unlocked, and the record buttons stay off until that save.
        /// </summary>
        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            if (ibFullAdd.Enabled)
            {
                getEnabledTrue();
            }
            this.ViewState["strHandleType"] = "addfull";
            hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            
            this.ViewState["GID"] = "";
            hdGid.Value = "";

            lbBSSTATUS.Text = "未锁定";
            lbFEESTATUS.Text = "未锁定";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }

        /// <summary>
        /// Switches to a blank new record: mode "add", empty GID and getAddInfo's defaults.
        /// getEnabledTrue runs only when ibAdd is enabled in this request, so a form made read-only
        /// earlier is not unlocked here.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            if (ibAdd.Enabled)
            {
                getEnabledTrue();
            }
            this.ViewState["strHandleType"] = "add";
            hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
            this.ViewState["GID"] = "";
            hdGid.Value = "";

            getAddInfo();

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
        }
        //新增界面赋予初值
        public void getAddInfo()
        {
            lbBSSTATUS.Text = "未锁定";
            
            lbFEESTATUS.Text = "未锁定";
            
            hd_comboCUSTOMERNAME.Value = "";
            hd_comboSTORAGENAME.Value = "";
            hd_comboYARD.Value = "";
            hd_comboGOODSNAME.Value = "";
            hd_comboCUSTOMSER.Value = "";
            hd_comboINSPECTION.Value = "";
            hd_comboVESSEL.Value = "";

            this.tbMBLNO.Text = "";
            this.tbGRADE.Text = "";
            this.tbCOUNTRYOFORIGIN.Text = "";
            this.tbCUSTOMNO.Text = "";
            this.tbCUSTOMDATE.Text = "";
            this.tbINSPECTIONNO.Text = "";
            this.tbINSPECTIONDATE.Text = "";
            this.tbNOR.Text = "";
            this.cbISFORCEDTODESPATCH.Checked = false;
            this.tbACTUALKGS.Text = "";
            this.tbREMARK.Text = "";
            this.tbWATERCONTENT.Text = "";
            this.tbWATERDENSITY.Text = "";
            /*************重量*************/
            this.tbBSKGS.Text = "";
            this.tbBSKGS.Text = "0";
            this.tbACTUALKGS.Text = "0";
            this.tbDRAFTKGS.Text = "0";
            this.tbWHARFSKGS.Text = "0";
            this.tbWMSINKGS.Text = "0";
            this.tbWMSOUTKGS.Text = "0";
            this.tbDIFFERENCEKGS.Text = "0";
            this.ddlUNITOFWEIGHT0.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT1.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT2.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT3.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT4.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT5.SelectedValue = "吨";
            this.ddlUNITOFWEIGHT6.SelectedValue = "吨";

        }

        /// <summary>
        /// Deletes the current record once getOperateAllowed agrees and only while lbBSSTATUS shows
        /// the unlocked text. A locked record gets an alert and no delete call, so b is always
        /// false when GetSeaImportInfoDel runs.
        /// </summary>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            if (!getOperateAllowed())
            {
                return;
            }
            bool b = false;
            if (lbBSSTATUS.Text.Trim() == "未锁定")
            {
                b = false;
            }
            else
            {
                b = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('当前业务为锁定状态，不允许删除此业务！');</script>");
                return;
            }

            // A non-empty return is treated as an error message; an empty return means the delete
            // succeeded.
            string str = T_ALL_DA.GetSeaImportInfoDel(this.ViewState["GID"].ToString().Trim(), b, hdUserID.Value.Trim());
            if (str != "")
            {
                // The message is shown in an alert, and history.back() returns the browser to the
                // previous page.
                Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(str) + "');history.back();</script>");
            }
            else
            {
                // After a successful delete, the page is left in the same state as after
                // ibAdd_Click: add mode, no key, default fields and the record buttons off.
                this.ViewState["strHandleType"] = "add";
                hdHandle.Value = this.ViewState["strHandleType"].ToString().Trim();
                this.ViewState["GID"] = "";
                hdGid.Value = "";
                getAddInfo();
                ibDel.Enabled = false;
                ibAdd.Enabled = false;
                ibFullAdd.Enabled = false;
            }
        }

     

        #region 程序内方法
        /// <summary>
        /// 判断字符串是否是数字
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public bool IsNumeric(System.String s)
        {
            int i = 0;
            bool b = true;
            try
            {
                i = int.Parse(s);
            }
            catch
            {
                i = 0;
                b = false;
            }

            return b;
        }

        public string UnicodeToGB(string text)
        {
            UnicodeEncoding uniace = new UnicodeEncoding();
            text = uniace.GetString(uniace.GetBytes(Regex.Unescape(text.Trim())));
            return text;
        }

        /// <summary>
        /// Unicode转化成为中文
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public string UnicodeToGB_Old(string text)
        {
            // 匹配中文字符
            MatchCollection mc = Regex.Matches(text, "([\\w]+)|(\\\\u([\\w]{4}))");
            if (mc != null && mc.Count > 0)
            {
                StringBuilder texts = new StringBuilder();
                foreach (Match m in mc)
                {
                    string v = m.Value;
                    if (v.IndexOf("\\") >= 0)
                    {
                        string word = v.Substring(2);
                        byte[] codes = new byte[2];
                        // The first two hex digits form the high byte and the last two the low
                        // byte. They are stored low byte first because Encoding.Unicode is
                        // little-endian UTF-16: 0041 gives the bytes 0x41, 0x00, which decode to
                        // "A". Four word characters that are not hex make Convert.ToInt32 throw.
                        int code = Convert.ToInt32(word.Substring(0, 2), 16);
                        int code2 = Convert.ToInt32(word.Substring(2), 16);
                        codes[0] = (byte)code2;
                        codes[1] = (byte)code;
                        texts.Append(Encoding.Unicode.GetString(codes));
                    }
                    else
                    {
                        texts.Append(v);
                    }
                }
                return texts.ToString();
            }
            else
            {
                // The input comes back unchanged only when it contains no match at all, such as
                // "!!".
                return text;
            }
        }


        #endregion






    }
}
