/*
 * Drives a booking page. On every request it reads the user, company and department from session
 * and the record key and mode flags from the query string. On the first request GetPostParamValue
 * picks add, copy-add, edit or read-only mode, fills the header dropdowns and loads the container
 * grid, all through the shared opp data-access object. Save clicks build an OpseanEntity from the
 * form, call opp to insert or update it, then emit a startup script that calls the client-side
 * reloadParent with the record key and an action name. getCodeRule builds the next customer number
 * from a code_rule row. ViewState["status"] carries the mode across postbacks and gates container
 * and record deletion.
 */
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Wuqi.Webdiyer;
using System.Text.RegularExpressions;

namespace CalbeRo.BrinolorInfo
{
    /// <summary>
    /// The page instance is rebuilt on every request, so the string fields below are refilled by
    /// Page_Load each time rather than kept between postbacks.
    /// </summary>
    public class Opsean : System.Web.UI.Page
    {
        /// <summary>
        /// The page class is also named Opsean, so the data-access type is written with its
        /// namespace; this one instance serves every query and save made during the request.
        /// </summary>
        private CalbeRo.EntityDA.Opsean opp = new CalbeRo.EntityDA.Opsean();
        public string strdate;
        /// <summary>
        /// Taken from Session["USERID"]; getCodeRule uses it to find the user's first company and
        /// department, and the salesman and operator lists are filtered by it.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// From Session["COMPANYID"]; it scopes the customer and carrier lists, is stored as CORPID
        /// on insert, and selects the BANKSHEAD prefix in getCodeRule. It stays null when the
        /// session lacks the key.
        /// </summary>
        public string strCompanyID;
        /// <summary>
        /// From Session["SHOWNAME"]; written as INPUTBY on insert and as Updatepper on update,
        /// whatever the input-by textbox shows.
        /// </summary>
        public string strShowName;
        public string strDeptName;
        /// <summary>
        /// Record key from the query-string "id"; img_btnSave_Click passes it to Updateinfo, and
        /// the edit and copy branches load the record by it.
        /// </summary>
        public string strBsno;
        /// <summary>
        /// Raw "hdenabled" query value, or null when absent; GetPostParamValue compares it with
        /// "true" and "" to choose read-only mode.
        /// </summary>
        public string strIsAble;

        protected HtmlForm form1;
        protected ImageButton ibAdd;
        protected ImageButton img_btnSave;
        protected ImageButton img_btnSaveNew;
        protected ImageButton ibDel;
        protected Label lab_bustatus;
        protected Label lab_costatus;
        protected RadioButton radbtn_direct;
        protected RadioButton radbtn_plan;
        protected Label lab_ordtype;
        protected TextBox txt_accTime;
        protected HtmlInputText txt_CUSTNO;
        protected DropDownList dro_CUSTOMERNAME;
        protected HtmlInputText txt_mblNu;
        protected HtmlInputText txt_etdTime;
        protected DropDownList dro_vessName;
        protected HtmlInputText txt_voyNu;
        protected DropDownList dro_portLoad;
        protected DropDownList dro_portDisc;
        protected DropDownList dro_carrComName;
        protected HtmlInputText txt_etaTime;
        protected DropDownList dro_sale;
        protected DropDownList dro_op;
        protected DropDownList dro_goodName;
        protected HtmlInputText txt_grossWeight;
        protected DropDownList dro_grossWeight;
        protected HtmlInputText txt_shipper;
        protected TextBox txt_inputBy;
        protected HtmlInputText txt_consig;
        protected HtmlInputText txt_measurement;
        protected DropDownList dro_measruement;
        protected HtmlTextArea loadAddress;
        protected HtmlTextArea deliverAddress;
        /// <summary>
        /// Client-side copy of the record key; postback handlers read it to reload the grid, add
        /// containers, delete the record and build reloadParent calls.
        /// </summary>
        protected HtmlInputHidden hid_BSNO;
        protected HtmlInputHidden hid_delevalue;
        /// <summary>
        /// Set after a successful insert; the row edit and row delete handlers reload the grid with
        /// it in preference to hid_BSNO.
        /// </summary>
        protected HtmlInputHidden hidnewBsno;
        protected HtmlInputHidden hid_update;
        protected ImageButton img_addnewcont;
        protected ImageButton Img_deleContain;
        protected GridView gridviewContainer;
        /// <summary>
        /// Its value is passed as the first argument of CreatNewContainer when a container row is
        /// added.
        /// </summary>
        protected HtmlInputHidden hid_newctnid;
        protected AspNetPager AspNetPager1;

        /// <summary>
        /// Runs on every request, postbacks included, so the fields above are available to every
        /// click handler.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a user id the request is transferred to the error page; the return keeps the
            // rest of the method from running in case execution continues after the transfer.
            if (Session["USERID"] != null)
                strUserID = Session["USERID"].ToString();
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The input-by textbox is reset to the session name on every request, postbacks
            // included; ShowInfo later overwrites it with the stored INPUTBY on the first edit
            // load.
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
                txt_inputBy.Text = strShowName;
            }

            if (Session["COMPANYID"] != null)
                strCompanyID = Session["COMPANYID"].ToString();

            if (Session["DEPTNAME"] != null)
                strDeptName = Session["DEPTNAME"].ToString();

            // The key goes both into strBsno and the hidden field, so handlers that read either
            // one see the same record even on a postback.
            if (Request.QueryString["id"] != null)
            {
                strBsno = Request.QueryString["id"];
                hid_BSNO.Value = Request.QueryString["id"];
            }
            if (Request.QueryString["hdenabled"] != null)
                strIsAble = Request.QueryString["hdenabled"].ToString();

            // Only the first request initialises the form; on postbacks the controls keep their
            // posted and view-state values, which the save handlers then read.
            if (!IsPostBack)
            {
                GetPostParamValue();
            }
        }
        /// <summary>
        /// 判断操作进行初始化变量
        /// </summary>
        public void GetPostParamValue()
        {
            // The status starts empty and becomes "edit" or "addfull" below. img_addnewcont_Click
            // and ibDel_Click1 refuse to act while it is "addfull", and read it with ToString, so
            // it has to be set here first.
            this.ViewState["status"] = "";
            //编辑
            if (Request.QueryString["handle"] == "edit" && Request.QueryString["id"] != "")
            {
                // With hdenabled "true" or empty the page goes read-only: only buttons are
                // disabled and nothing is loaded into the form. If hdenabled is missing, strIsAble
                // is null, matches neither test, and the editable branch runs.
                if (strIsAble == "true" || strIsAble == "")
                {
                    readOnlyFace();
                }
                else
                {
                    // Dropdowns are bound before ShowInfo because ShowInfo sets SelectedValue,
                    // which has to match an item already in each list; HideContol then switches
                    // the buttons to update mode.
                    this.ViewState["status"] = "edit";
                    loaddropdown();
                    ShowInfo(strBsno);
                    LoadGridView(strBsno);
                    HideContol();
                }
            }
            else if (Request.QueryString["handle"] == "add")
            {
                // Add mode clears the form and binds the grid for the empty key "", so the grid
                // shows whatever GetBoxInfo returns for an empty key.
                ClickAddNew();
                LoadGridView("");
            }
            else if (Request.QueryString["handle"] == "addfull")
            {
                // Copy-add fills the form from the record named by id, for saving as a new record.
                // The grid is not loaded in this mode, and the "addfull" status blocks adding
                // containers and deleting until a fresh load.
                this.ViewState["status"] = "addfull";
                loaddropdown();
                AddCopyInfo(strBsno);
                lab_ordtype.Visible = false;
            }
            else
            {
                // Any other handle value, or none at all, behaves exactly like "add".
                ClickAddNew();
                LoadGridView("");
            }
        }
        /// <summary>
        /// 设置页面显示界面
        /// </summary>
        public void readOnlyFace()
        {
            // Disables the add, save-new and delete buttons and both container buttons;
            // img_btnSave keeps its default state and no record data is shown.
            ibAdd.Enabled = false;
            img_addnewcont.Enabled = false;
            img_btnSaveNew.Enabled = false;
            ibDel.Enabled = false;
            Img_deleContain.Enabled = false;
        }
        /// <summary>
        /// 复制插入
        /// </summary>
        /// <param name="bsno"></param>

        public void AddCopyInfo(string bsno)
        {
            // Only save-new is shown, so the click goes to addMessageCont, which always creates a
            // new key instead of updating the source record.
            img_btnSave.Visible = false;
            img_btnSaveNew.Visible = true;
            // The number is generated from whatever ETA and accounting-month text the controls
            // hold at this moment, before the fields below are filled.
            string strCUSTNO = CheckCUSTNO(getCodeRule("委托编号", "CUSTNO"));
            // The source record supplies every field except the MBL number and the addresses. The
            // MBL number is cleared because addMessageCont rejects a number that already exists.
            OpseanEntity entiy = opp.GetInfoByBusnoID(bsno);
            lab_bustatus.Text = "未锁定";
            lab_costatus.Text = "未锁定";
            // The accounting month is written as year, a hyphen and the unpadded month number, so
            // a March value ends in "-3". getCodeRule later appends "-01" to this text to parse it
            // as a date.
            txt_accTime.Text = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString();
            txt_mblNu.Value = "";
            txt_CUSTNO.Value = strCUSTNO;
            dro_CUSTOMERNAME.SelectedValue = entiy.CUSTOMERNAME;
            txt_shipper.Value = entiy.SHIPPER;
            txt_consig.Value = entiy.CONSIGNEE;
            dro_vessName.SelectedValue = entiy.VESSEL;
            txt_voyNu.Value = entiy.VOYNO;
            // An unset DateTime is 0001-01-01, so its text containing "0001" marks a missing date
            // and leaves the field blank instead of showing year one.
            if (entiy.ETD.ToString().IndexOf("0001") > -1)
                txt_etdTime.Value = "";
            else
                txt_etdTime.Value = entiy.ETD.ToString("yyyy-MM-dd").Trim();
            if (entiy.ETA.ToString().IndexOf("0001") > -1)
                txt_etaTime.Value = "";
            else
                txt_etaTime.Value = entiy.ETA.ToString("yyyy-MM-dd").Trim();

            // SelectedValue must match an item bound by loaddropdown; the stored short names and
            // display names are the list values, not the visible texts.
            dro_portLoad.SelectedValue = entiy.PORTLOAD;
            dro_portDisc.SelectedValue = entiy.PORTDISCHARGE;
            dro_goodName.SelectedValue = entiy.GOODSNAME;
            txt_grossWeight.Value = entiy.GROSSWEIGHT.ToString();
            txt_measurement.Value = entiy.MEASUREMENT.ToString();
            dro_op.SelectedValue = entiy.OP;
            txt_inputBy.Text = strShowName;
            dro_sale.SelectedValue = entiy.SALE;
            dro_carrComName.SelectedValue = entiy.CARRIER;
            dro_grossWeight.SelectedValue = entiy.Grossweightunit;
            dro_measruement.SelectedValue = entiy.Measurementunit;

        }
        /// <summary>
        /// 隐藏操作控件
        /// </summary>
        public void HideContol()
        {
            // In edit mode the update button replaces save-new. The order-type radios are hidden
            // because the order type is only written on insert, and the accounting month and
            // input-by fields are locked.
            img_btnSaveNew.Visible = false;
            img_btnSave.Visible = true;
            radbtn_direct.Visible = false;
            radbtn_plan.Visible = false;
            txt_accTime.ReadOnly = true;
            // Only the enabled state of the customer-number field is set here, from the rule
            // looked up by this name; no new number is generated in edit mode.
            getCodeRuleEnabled("委托编码", "CUSTNO");
            txt_inputBy.ReadOnly = true;
        }
        /// <summary>
        /// 点击新增
        /// </summary>
        public void ClickAddNew()
        {
            // Resets every header field to a blank record and rebinds all dropdowns, so it also
            // serves as the default branch when no handle is given.
            img_btnSave.Visible = false;
            img_btnSaveNew.Visible = true;
            radbtn_direct.Visible = true;
            radbtn_plan.Visible = true;
            lab_ordtype.Visible = false;
            txt_accTime.ReadOnly = false;
            txt_inputBy.ReadOnly = false;
            lab_bustatus.Text = "未锁定";
            lab_costatus.Text = "未锁定";
            // Same unpadded year-month text as in AddCopyInfo, for getCodeRule to parse.
            txt_accTime.Text = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString();
            // The number is generated before the ETA field is cleared further down, so a
            // business-date rule sees the ETA text present at this point and returns "" when it is
            // empty.
            txt_CUSTNO.Value = CheckCUSTNO(getCodeRule("委托编号", "CUSTNO"));
            GetCustomName();
            txt_mblNu.Value = "";
            txt_etdTime.Value = "";
            GetVesslInfo();
            GetCarrierInfo();
            txt_voyNu.Value = "";
            GetPortLoad();
            GetDisPortLoad();
            txt_etaTime.Value = "";
            GetSaleman();
            GetOpInfo();
            GetGoodName();
            // Weight and measurement start at "0.00" because addMessageCont converts them with
            // Convert.ToDecimal, which throws on empty text.
            txt_grossWeight.Value = "0.00";
            txt_shipper.Value = "";
            txt_measurement.Value = "0.00";
            txt_consig.Value = "";
            txt_inputBy.Text = strShowName;
            loadAddress.Value = "";
            deliverAddress.Value = "";

            // dropitem must run after the binds above, because DataBind replaces the items and
            // would drop a prompt inserted earlier.
            dropitem();
        }
        /// <summary>
        /// 下拉选择
        /// </summary>
        public void dropitem()
        {
            // Each prompt has an empty value, so a dropdown left untouched saves "" into its
            // entity field. The weight and measurement unit lists get no prompt.
            ListItem item1 = new ListItem("---请选择委托单位---", "");
            dro_CUSTOMERNAME.Items.Insert(0, item1);
            ListItem item2 = new ListItem("---请选择船名---", "");
            dro_vessName.Items.Insert(0, item2);
            ListItem item3 = new ListItem("---请选择船公司名称---", "");
            dro_carrComName.Items.Insert(0, item3);
            ListItem item4 = new ListItem("---请选择装货码头---", "");
            dro_portLoad.Items.Insert(0, item4);
            ListItem item5 = new ListItem("---请选择卸货码头---", "");
            dro_portDisc.Items.Insert(0, item5);
            ListItem item6 = new ListItem("---请选择揽货人---", "");
            dro_sale.Items.Insert(0, item6);
            ListItem item7 = new ListItem("---请选择操作员---", "");
            dro_op.Items.Insert(0, item7);
            ListItem item8 = new ListItem("---请选择物品名称---", "");
            dro_goodName.Items.Insert(0, item8);
        }
        /// <summary>
        /// 加载下拉列表框
        /// </summary>
        public void loaddropdown()
        {
            // Binds the same eight lists as ClickAddNew but adds no prompt items, so in edit and
            // copy mode each stored value must be among the bound items for the SelectedValue
            // assignments that follow.
            GetCustomName();
            GetVesslInfo();
            GetCarrierInfo();
            GetPortLoad();
            GetDisPortLoad();
            GetSaleman();
            GetOpInfo();
            GetGoodName();

        }
        /// <summary>
        /// 检验委托编号是否存在
        /// </summary>
        /// <param name="custno"></param>
        /// <returns></returns>
        public string CheckCUSTNO(string custno)
        {
            string strCustno = "";
            string nextnumber = "";
            // Looks for an existing op_brinolor row with this customer number; single quotes are
            // doubled before the value is placed in the SQL text, and the result is trimmed and
            // tested for emptiness.
            strCustno = opp.GetStrSQL("CUSTNO", "select CUSTNO from [op_brinolor] where CUSTNO='" + custno.Replace("'", "''") + "'");
            if (strCustno.Trim() != "")
            {
                nextnumber = getCodeRule("委托编号", "CUSTNO");
            }
            else
            {
                nextnumber = custno;
            }
            return custno;
        }

        /// <summary>
        /// 加载委托单位
        /// </summary>
        public void GetCustomName()
        {
            // The customer list is limited to the user's company; the visible text is NEWNAME
            // while the saved value is SHORTNAME. When the data set is null the list is left with
            // its previous items.
            DataSet ds = opp.GetCustomName(strCompanyID);
            if (ds != null)
            {
                dro_CUSTOMERNAME.DataSource = ds.Tables[0].DefaultView;
                dro_CUSTOMERNAME.DataTextField = "NEWNAME";
                dro_CUSTOMERNAME.DataValueField = "SHORTNAME";
                dro_CUSTOMERNAME.DataBind();
            }
        }
        /// <summary>
        /// 船名
        /// </summary>
        public void GetVesslInfo()
        {
            // Vessel list: text NEWVESSL, saved value CNAME; not filtered by company.
            DataSet ds = opp.GetTCodeVessel();
            if (ds != null)
            {
                dro_vessName.DataSource = ds.Tables[0].DefaultView;
                dro_vessName.DataTextField = "NEWVESSL";
                dro_vessName.DataValueField = "CNAME";
                dro_vessName.DataBind();
            }
        }
        /// <summary>
        /// 加载船公司
        /// </summary>
        public void GetCarrierInfo()
        {
            // Carrier list, filtered by company like the customer list, with the same NEWNAME and
            // SHORTNAME columns.
            DataSet ds = opp.GetCarrierName(strCompanyID);
            if (ds != null)
            {
                dro_carrComName.DataSource = ds.Tables[0].DefaultView;
                dro_carrComName.DataTextField = "NEWNAME";
                dro_carrComName.DataValueField = "SHORTNAME";
                dro_carrComName.DataBind();
            }
        }
        /// <summary>
        /// 加载装货镁头
        /// </summary>
        public void GetPortLoad()
        {
            // Loading-port list: text NEWPORT, saved value CNAME.
            DataSet ds = opp.GetTCodeLoadport();
            if (ds != null)
            {
                dro_portLoad.DataSource = ds.Tables[0].DefaultView;
                dro_portLoad.DataTextField = "NEWPORT";
                dro_portLoad.DataValueField = "CNAME";
                dro_portLoad.DataBind();
            }
        }
        /// <summary>
        /// 加载卸货镁头
        /// </summary>
        public void GetDisPortLoad()
        {
            // Discharge-port list, built the same way as the loading-port list from its own query.
            DataSet ds = opp.GetTCodeDisport();
            if (ds != null)
            {
                dro_portDisc.DataSource = ds.Tables[0].DefaultView;
                dro_portDisc.DataTextField = "NEWPORT";
                dro_portDisc.DataValueField = "CNAME";
                dro_portDisc.DataBind();
            }
        }
        /// <summary>
        /// 揽货员
        /// </summary>
        public void GetSaleman()
        {
            // Salesmen come from GetSaleManInfo with the "isSaleMan" flag; text and value are both
            // SHOWNAME, so the record stores the display name.
            DataSet ds = opp.GetSaleManInfo(strUserID, "isSaleMan");
            if (ds != null)
            {
                dro_sale.DataSource = ds.Tables[0].DefaultView;
                dro_sale.DataTextField = "SHOWNAME";
                dro_sale.DataValueField = "SHOWNAME";
                dro_sale.DataBind();
            }
        }
        /// <summary>
        /// 操作员
        /// </summary>
        public void GetOpInfo()
        {
            // Same query as GetSaleman with the "isOperator" flag, bound the same way.
            DataSet ds = opp.GetSaleManInfo(strUserID, "isOperator");
            if (ds != null)
            {
                dro_op.DataSource = ds.Tables[0].DefaultView;
                dro_op.DataTextField = "SHOWNAME";
                dro_op.DataValueField = "SHOWNAME";
                dro_op.DataBind();
            }
        }
        /// <summary>
        /// 加载物品名称
        /// </summary>
        public void GetGoodName()
        {
            // Goods list: text CODEANDNAME, saved value GOODNAME. gridviewContainer_RowDataBound
            // binds the per-container goods list the same way.
            DataSet ds = opp.GetGoodsInfo();
            if (ds != null)
            {
                dro_goodName.DataSource = ds.Tables[0].DefaultView;
                dro_goodName.DataTextField = "CODEANDNAME";
                dro_goodName.DataValueField = "GOODNAME";
                dro_goodName.DataBind();
            }
        }
        /// <summary>
        /// 展示修改信息
        /// </summary>
        /// <param name="busonID"></param>
        public void ShowInfo(string busonID)
        {
            // Fills the form from the stored record; the two lock flags are shown only as labels
            // and cannot be changed on this page.
            OpseanEntity entify = opp.GetInfoByBusnoID(busonID);
            if (entify.BSSTATUS == false)
            {
                lab_bustatus.Text = "未锁定";
            }
            else
            {
                lab_bustatus.Text = "已锁定";
            }
            if (entify.FEESTATUS == false)
            {
                lab_costatus.Text = "未锁定";
            }
            else
            {
                lab_costatus.Text = "已锁定";
            }
            // ACCDATE is stored as text and shown as it is, unlike the dates below, which are
            // formatted as yyyy-MM-dd.
            txt_accTime.Text = entify.ACCDATE;
            txt_mblNu.Value = entify.MBLNO;
            txt_CUSTNO.Value = entify.CUSTNO;
            dro_CUSTOMERNAME.SelectedValue = entify.CUSTOMERNAME;
            txt_shipper.Value = entify.SHIPPER;
            txt_consig.Value = entify.CONSIGNEE;
            dro_vessName.SelectedValue = entify.VESSEL;
            txt_voyNu.Value = entify.VOYNO;
            if (entify.ETD.ToString().Trim().IndexOf("0001") > -1)
                txt_etdTime.Value = "";
            else
                txt_etdTime.Value = entify.ETD.ToString("yyyy-MM-dd").Trim();
            if (entify.ETA.ToString().Trim().IndexOf("0001") > -1)
                txt_etaTime.Value = "";
            else
                txt_etaTime.Value = entify.ETA.ToString("yyyy-MM-dd").Trim();
            dro_portLoad.SelectedValue = entify.PORTLOAD;
            dro_portDisc.SelectedValue = entify.PORTDISCHARGE;
            dro_goodName.SelectedValue = entify.GOODSNAME;
            txt_grossWeight.Value = entify.GROSSWEIGHT.ToString();
            txt_measurement.Value = entify.MEASUREMENT.ToString();
            dro_op.SelectedValue = entify.OP;
            txt_inputBy.Text = entify.INPUTBY;
            dro_sale.SelectedValue = entify.SALE;
            dro_carrComName.SelectedValue = entify.CARRIER;
            dro_grossWeight.SelectedValue = entify.Grossweightunit;
            dro_measruement.SelectedValue = entify.Measurementunit;
            // Unlike the copy path, the edit path also restores the loading and delivery
            // addresses.
            loadAddress.Value = entify.LOADADDRESS;
            deliverAddress.Value = entify.DELIVERADDRESS;
        }
        /// <summary>
        /// 添加信息
        /// </summary>
        public void addMessageCont()
        {

            // Each click creates a fresh key from getBSNO, so saving twice after a failure never
            // reuses a key.
            OpseanEntity opentity = new OpseanEntity();
            string newbsno = getBSNO();
            opentity.BSNO = newbsno;
            // Order type comes from the radios: "直接引入" if the direct radio is checked, else "计划引入"
            // if the plan radio is, else "".
            opentity.ORDERTYPE = selectOrdertype();
            opentity.BSSTATUS = false;
            opentity.FEESTATUS = false;
            opentity.ACCDATE = txt_accTime.Text.Trim();
            opentity.MBLNO = txt_mblNu.Value.Trim();

            // A nonzero result from ConfirMblnoIfExist stops the insert with an alert, before any
            // of the remaining fields are read.
            int num = opp.ConfirMblnoIfExist(txt_mblNu.Value.Trim());
            if (num != 0)
            {
                CommonMessageBox("该运单号已经存在，请重新填写！");
            }
            else
            {
                opentity.CUSTNO = txt_CUSTNO.Value.Trim();
                opentity.CUSTOMERNAME = dro_CUSTOMERNAME.SelectedValue.ToString().Trim();
                opentity.SHIPPER = txt_shipper.Value.Trim();
                opentity.CONSIGNEE = txt_consig.Value.Trim();
                opentity.VESSEL = dro_vessName.SelectedValue.ToString().Trim();
                opentity.VOYNO = txt_voyNu.Value.Trim();

                // An empty date leaves the entity's default DateTime, which ShowInfo later
                // recognises by its "0001" year; non-empty text that DateTime.Parse cannot read
                // throws.
                if (txt_etdTime.Value.Trim() != "")
                    opentity.ETD = DateTime.Parse(txt_etdTime.Value.Trim());
                if (txt_etaTime.Value.Trim() != "")
                    opentity.ETA = DateTime.Parse(txt_etaTime.Value.Trim());
                opentity.PORTLOAD = dro_portLoad.SelectedValue.ToString().Trim();
                opentity.PORTDISCHARGE = dro_portDisc.SelectedValue.ToString().Trim();
                opentity.GOODSNAME = dro_goodName.SelectedValue.ToString().Trim();
                // Convert.ToDecimal throws on empty or non-numeric text, which is why the fields
                // start at "0.00".
                opentity.GROSSWEIGHT = Convert.ToDecimal((txt_grossWeight.Value));
                opentity.MEASUREMENT = Convert.ToDecimal(txt_measurement.Value);
                // The creator is the session show name, not the input-by textbox, and the input
                // time is the web server's clock.
                opentity.INPUTBY = strShowName;
                opentity.INPUTTIME = System.DateTime.Now;
                opentity.CORPID = strCompanyID;
                opentity.OP = dro_op.SelectedValue.ToString().Trim();
                opentity.SALE = dro_sale.SelectedValue.ToString().Trim();
                opentity.CARRIER = dro_carrComName.SelectedValue.ToString().Trim();
                opentity.Grossweightunit = dro_grossWeight.SelectedValue.ToString().Trim();
                opentity.Measurementunit = dro_measruement.SelectedValue.ToString().Trim();
                opentity.LOADADDRESS = loadAddress.Value.Trim();
                opentity.DELIVERADDRESS = deliverAddress.Value.Trim();
                // A result of 1 counts as success: the new key is kept in hidnewBsno and passed to
                // reloadParent with 'saveInfo'. The key is hex digits and a fixed prefix, so it
                // needs no escaping in the script.
                int addflag = opp.AddInfo(opentity);
                if (addflag == 1)
                {
                    hidnewBsno.Value = newbsno;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>reloadParent('" + newbsno.ToString().Trim() + "','saveInfo');</script>");
                }
                else
                {

                    CommonMessageBox("添加失败，请重试");
                }
            }

        }
        /// <summary>
        /// 修改信息
        /// </summary>
        public void Updateinfo(string bsno)
        {

            // Only the fields assigned here are set on the entity; order type, MBL number,
            // customer number, accounting month and lock flags keep their defaults, and which
            // columns UpteInfo writes is up to it.
            OpseanEntity opentity = new OpseanEntity();
            opentity.BSNO = bsno;
            opentity.CUSTOMERNAME = dro_CUSTOMERNAME.SelectedValue.ToString();
            opentity.SHIPPER = txt_shipper.Value.Trim();
            opentity.CONSIGNEE = txt_consig.Value.Trim();
            opentity.VESSEL = dro_vessName.SelectedValue.ToString();
            opentity.VOYNO = txt_voyNu.Value.Trim();

            // Convert.ToDateTime is used here and DateTime.Parse on insert; empty text again
            // leaves the default date.
            if (txt_etdTime.Value.Trim() != "")
                opentity.ETD = Convert.ToDateTime(txt_etdTime.Value.Trim());
            if (txt_etaTime.Value.Trim() != "")
                opentity.ETA = Convert.ToDateTime(txt_etaTime.Value.Trim());
            opentity.PORTLOAD = dro_portLoad.SelectedValue.ToString();
            opentity.PORTDISCHARGE = dro_portDisc.SelectedValue.ToString();
            opentity.GOODSNAME = dro_goodName.SelectedValue.ToString();
            opentity.GROSSWEIGHT = Convert.ToDecimal(txt_grossWeight.Value.Trim());
            opentity.MEASUREMENT = Convert.ToDecimal(txt_measurement.Value.Trim());
            opentity.OP = dro_op.SelectedValue.ToString();
            opentity.SALE = dro_sale.SelectedValue.ToString();
            opentity.CARRIER = dro_carrComName.SelectedValue.ToString();
            opentity.Updatepper = strShowName;
            opentity.Updatetime = System.DateTime.Now;
            opentity.Grossweightunit = dro_grossWeight.SelectedValue.ToString();
            opentity.Measurementunit = dro_measruement.SelectedValue.ToString();
            opentity.LOADADDRESS = loadAddress.Value.Trim();
            opentity.DELIVERADDRESS = deliverAddress.Value.Trim();
            // A result of 1 counts as success and tells the parent window 'updateInfo' with the
            // JavaScript-encoded key; any other result shows a failure alert.
            int updflag = opp.UpteInfo(opentity);
            if (updflag == 1)
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hid_BSNO.Value.Trim()) + "','updateInfo');</script>");
            }
            else
            {
                CommonMessageBox("修改失败，请重试");
            }
        }
        /// <summary>
        /// 选择引入类型
        /// </summary>
        /// <returns></returns>
        public string selectOrdertype()
        {
            // The direct radio is tested first, so it wins if both are checked; neither checked
            // gives "".
            string strtype = "";
            if (radbtn_direct.Checked)
            {
                return strtype = "直接引入";
            }
            else if (radbtn_plan.Checked)
            {
                return strtype = "计划引入";
            }
            return strtype;
        }
        /// <summary>
        /// strBsno was reread from the query string in this request's Page_Load, so the update
        /// targets the record named by the page URL.
        /// </summary>
        protected void img_btnSave_Click(object sender, ImageClickEventArgs e)
        {
            Updateinfo(strBsno);
        }
        /// <summary>
        /// Changes nothing on the server; it only asks the parent window to open the current key in
        /// 'edit' mode.
        /// </summary>
        protected void ibAdd_Click(object sender, ImageClickEventArgs e)
        {
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hid_BSNO.Value.Trim()) + "','edit');</script>");
        }

        /// <summary>
        /// 获取编码规则
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        /// <returns></returns>
        protected void getCodeRuleEnabled(string strRULENAME, string strfield)
        {

            // Reads the same RULETYPE 2 code_rule row as getCodeRule. Only when the rule is
            // enabled and the field is CUSTNO does it set the number field: ISALLOWEDITS "True"
            // disables it and any other value enables it. The columns are compared with the text
            // "True" because a bit column prints that way.
            DataSet ds = opp.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=2");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        if (strfield == "CUSTNO")
                        {
                            if (ds.Tables[0].Rows[0]["ISALLOWEDITS"].ToString().Trim().Equals("True"))
                            {
                                txt_CUSTNO.Disabled = true;
                            }
                            else
                            {
                                txt_CUSTNO.Disabled = false;
                            }
                        }

                    }
                }
            }

        }
        /// <summary>
        /// 获取编码
        /// </summary>
        /// <param name="strRULENAME"></param>
        /// <param name="strfield"></param>
        /// <returns></returns>
        protected string getCodeRule(string strRULENAME, string strfield)
        {

            // Builds the next number as company BANKSHEAD + RULECONTENT with placeholders filled +
            // date segment + zero-padded sequence. Example: with RULENOLENGTH 4 and the highest
            // existing number being the prefix followed by "0041", the suffix parses to 41,
            // becomes 42 and is padded to "0042".
            string strnum = "";//获取最终生成的结果
            string strRULECONTENT = "";
            string strCOMPANY = "";
            string strDEPT = "";
            string year = "";
            string strfieldcode = "";
            int ruleno = 0, clearno = 0;
            // Looks up the RULETYPE 2 rule by name, with single quotes doubled; a missing row,
            // empty table or disabled rule falls through to return "".
            DataSet ds = opp.GetAllSQL("select * from code_rule where RULENAME='" + strRULENAME.Trim().Replace("'", "''") + "' and RULETYPE=2");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ISSTARTUSING"].ToString().Trim().Equals("True"))
                    {
                        // Generating a number also toggles the customer-number field through
                        // getCodeRuleEnabled as a side effect.
                        getCodeRuleEnabled(strRULENAME, strfield);
                        // RULEDATE picks the date source. "业务日期" uses the ETA field, and an empty
                        // ETA returns "" at once, with no number.
                        if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("业务日期"))
                        {
                            if (txt_etaTime.Value.Trim() == "")
                            {
                                return "";
                            }
                            DateTime dtEta = Convert.ToDateTime(txt_etaTime.Value.Trim());

                            // When ISCLEAREDINEARLY is "True" the month is appended after the
                            // year, so the prefix changes every month and the sequence search
                            // below starts again at 1. Otherwise only the year is used. RULEYEAR
                            // "4" or "2" sets the year digits; any other value leaves the segment
                            // empty.
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dtEta.ToString("yyyy") + dtEta.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dtEta.ToString("yy") + dtEta.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dtEta.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dtEta.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("会计期间"))
                        {

                            // "会计期间" uses the accounting-month field; an empty field returns "".
                            // Appending "-01" turns the unpadded year-month text into a parsable
                            // first-of-month date.
                            if (txt_accTime.Text.Trim() == "")
                            {
                                return "";
                            }
                            DateTime dt1 = Convert.ToDateTime(txt_accTime.Text.Trim() + "-01");
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dt1.ToString("yyyy") + dt1.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dt1.ToString("yy") + dt1.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dt1.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dt1.ToString("yy");
                                }
                            }
                        }
                        else if (ds.Tables[0].Rows[0]["RULEDATE"].ToString().Trim().Equals("自然月份"))
                        {

                            // "自然月份" takes the current time from the database server through
                            // getdate(), not from the web server clock. Any other RULEDATE value
                            // leaves the date segment empty.
                            DateTime dt4 = Convert.ToDateTime(opp.GetStrSQL("fwqdate", "select fwqdate=getdate()"));
                            if (ds.Tables[0].Rows[0]["ISCLEAREDINEARLY"].ToString().Trim().Equals("True"))
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dt4.ToString("yyyy") + dt4.ToString("MM");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dt4.ToString("yy") + dt4.ToString("MM");
                                }
                            }
                            else
                            {
                                if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "4")
                                {
                                    year = dt4.ToString("yyyy");
                                }
                                else if (ds.Tables[0].Rows[0]["RULEYEAR"].ToString().Trim() == "2")
                                {
                                    year = dt4.ToString("yy");
                                }
                            }
                        }
                        // The company code and department number both follow the user's first
                        // user_company row; with the flags off they stay empty, and their
                        // placeholders are removed.
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            strCOMPANY = opp.GetStrSQL("CODENAME", "select CODENAME from [company] where GID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            strDEPT = opp.GetStrSQL("DEPTNO", "select DEPTNO from [sys_dept] where LINKID=(select top 1  COMPANYID from user_company where USERID='" + strUserID.Trim().Replace("'", "''") + "')");
                        }
                        strRULECONTENT = ds.Tables[0].Rows[0]["RULECONTENT"].ToString().Trim();
                        // The placeholders 《COMPANY》 and 《DEPT》 in RULECONTENT are replaced by the
                        // looked-up codes or by empty text.
                        strRULECONTENT = strRULECONTENT.Replace("《COMPANY》", strCOMPANY);
                        strRULECONTENT = strRULECONTENT.Replace("《DEPT》", strDEPT);

                        // A blank RULENOLENGTH becomes 0, which makes the padding loop below add
                        // nothing.
                        if (ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim() == "")
                        {
                            ruleno = 0;
                        }
                        else
                        {
                            ruleno = int.Parse(ds.Tables[0].Rows[0]["RULENOLENGTH"].ToString().Trim());
                        }
                        strfieldcode = strRULECONTENT + year;
                        // The company's BANKSHEAD goes before everything else, so numbers of
                        // different companies have different prefixes.
                        string strBankshoead = opp.GetStrSQL("BANKSHEAD", "SELECT TOP 1 BANKSHEAD FROM company WHERE GID='" + strCompanyID.Trim().Replace("'", "''") + "'");
                        strfieldcode = strBankshoead + strfieldcode;
                        // Finds the highest existing value that starts with the full prefix. The
                        // descending sort compares text, which orders correctly only while the
                        // numeric suffixes have the same padded length, for example "0100" after
                        // "0099".
                        strnum = opp.GetStrSQL(strfield, "select top 1 " + strfield + " from [op_brinolor] where " + strfield + " like '" + strfieldcode.Trim().Replace("'", "''") + "%' order by " + strfield + " DESC");
                        // With no existing number the sequence starts at "1", which is padded like
                        // any other.
                        if (strnum == "")
                        {
                            strnum = "1";
                        }
                        else
                        {
                            // Every occurrence of the prefix is removed and the remainder parsed;
                            // int.Parse throws if the remainder is not plain digits.
                            strnum = strnum.Replace(strfieldcode.Trim(), "");
                            clearno = int.Parse(strnum.Trim());
                            clearno++;
                            strnum = clearno.ToString();
                        }
                        // Adds one "0" for each digit the sequence lacks: length 4 and "7" give
                        // three passes and "0007". A sequence longer than the length is left
                        // unpadded.
                        for (int i = ruleno - strnum.Length; i >= 1; i--)
                        {
                            strnum = "0" + strnum;
                        }

                        strfieldcode = strfieldcode + strnum;
                        return strfieldcode;
                    }
                }
            }
            return "";
        }


        public void CommonMessageBox(string strtext)
        {
            // Every call registers its script under the same type and empty key, and a second
            // registration with the same key in one request is ignored, so only the first alert or
            // reloadParent call of a request reaches the browser. A full-width "！" is appended to
            // every message.
            ClientScript.RegisterStartupScript(this.GetType(), "", "<script>alert('" + strtext + "！')</script>");
        }

        /// <summary>
        /// 获得BSNO
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // A Guid's 36-character text minus its four hyphens leaves 32 hex digits; with the
            // "topsean" prefix the key is 39 characters.
            string BSNO = Guid.NewGuid().ToString();
            BSNO = BSNO.Replace("-", "");
            BSNO = "topsean" + BSNO;
            return BSNO;
        }

        protected void Rep_Container_ItemDataBound(object sender, RepeaterItemEventArgs e)
        {
            // Only data and alternating items carry the dropdowns; headers, footers and separators
            // are skipped. Each item runs both lookup queries again.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
            {
                DropDownList drop_ctn = (DropDownList)e.Item.FindControl("drop_ctn");
                DataSet ds = opp.GetAllCtn();
                // The container-type list is bound to the whole data set, so its first table
                // supplies the CTN column used for text and value.
                drop_ctn.DataSource = ds;
                drop_ctn.DataTextField = "CTN";
                drop_ctn.DataValueField = "CTN";
                drop_ctn.DataBind();
                DropDownList drop_kindpkgs = (DropDownList)e.Item.FindControl("drop_kindpkgs");
                DataSet dsPkgs = opp.GetALLPkgs();
                drop_kindpkgs.DataSource = dsPkgs.Tables[0].DefaultView;
                drop_kindpkgs.DataTextField = "PKGS";
                drop_kindpkgs.DataValueField = "PKGS";
                drop_kindpkgs.DataBind();


            }

        }
        protected void img_btnSaveNew_Click(object sender, ImageClickEventArgs e)
        {
            // Both the add and copy-add modes save through this one handler.
            addMessageCont();
        }
        /// <summary>
        /// 添加新的箱型
        /// </summary>
        /// <param name="bsno"></param>
        public void GetNewCreateContainer(string bsno)
        {
            // Binds the grid like LoadGridView but from GetNewContainer, and does not set
            // DataKeyNames. The pager's page index is 1-based while PagedDataSource counts from 0,
            // hence the minus one.
            DataSet ds = opp.GetNewContainer(bsno);
            PagedDataSource pds = new PagedDataSource();
            AspNetPager1.RecordCount = ds.Tables[0].Rows.Count;
            pds.DataSource = ds.Tables[0].DefaultView;
            pds.AllowCustomPaging = true;
            pds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            pds.PageSize = AspNetPager1.PageSize;
            gridviewContainer.DataSource = pds;
            gridviewContainer.DataBind();
        }

        protected void img_addnewcont_Click(object sender, ImageClickEventArgs e)
        {
            // The status was set on the first request and survives in ViewState; adding is refused
            // for an empty key or in copy-add mode.
            string status = this.ViewState["status"].ToString();

            if (hid_BSNO.Value != "" && this.ViewState["status"].ToString() != "addfull")
            {
                // Creates the container row on the server, then rebinds the grid so the new row
                // appears.
                opp.CreatNewContainer(hid_newctnid.Value.Trim(), hid_BSNO.Value);
                GetNewCreateContainer(hid_BSNO.Value);
            }
            else
            {
                CommonMessageBox("请确认已添加新委托项");
            }

        }
        protected void Img_deleContain_Click(object sender, ImageClickEventArgs e)
        {
            // Builds one DELETE statement for every checked row, taking the CTN_ID values from
            // DataKeys, which LoadGridView sets.
            string sql = "delete from [op_ctn] where ";
            string strTemp = "";
            for (int i = 0; i < gridviewContainer.Rows.Count; i++)
            {
                CheckBox checkitem = (CheckBox)gridviewContainer.Rows[i].FindControl("checkitems");
                if (checkitem.Checked)
                {
                    // Each id is appended as " CTN_ID='x' or" with single quotes doubled. Two
                    // checked rows give "CTN_ID='a' or CTN_ID='b' or", and the Substring below
                    // drops the last three characters, " or".
                    strTemp = strTemp + " CTN_ID='" + gridviewContainer.DataKeys[i].Value.ToString().Replace("'", "''") + "' or";
                }
            }

            // With nothing checked no SQL runs and an alert says so; the grid is reloaded in both
            // cases.
            if (strTemp != "")
            {
                sql = sql + strTemp.Substring(0, strTemp.Length - 3);
                // Only a result of 1 from DelteCtnID is reported as success.
                CommonMessageBox(opp.DelteCtnID(sql) == 1 ? "操作成功" : "操作失败");
            }
            else
            {
                CommonMessageBox("您没有选择要删除项");
            }
            LoadGridView(hid_BSNO.Value);
        }
        protected void ibDel_Click1(object sender, ImageClickEventArgs e)
        {
            // Deleting the whole record needs a key and is refused in copy-add mode, where the key
            // names the source record being copied.
            if (hid_BSNO.Value.Trim() != "" && this.ViewState["status"].ToString() != "addfull")
            {
                // A result of 1 tells the parent window 'dele' with the encoded key; anything else
                // shows a failure alert.
                int n = opp.DeleteOpseanInfo(hid_BSNO.Value.Trim());
                if (n == 1)
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hid_BSNO.Value.Trim()) + "','dele');</script>");
                }
                else
                {
                    CommonMessageBox("删除失败，请重试");
                }
            }
            else
            {
                CommonMessageBox("请确认已添加新委托项");
            }
        }
        protected void img_saveupdatecont_Click(object sender, ImageClickEventArgs e)
        {

        }
        /// <summary>
        /// 加载箱型信息
        /// </summary>

        #region
        public void LoadGridView(string bsno)
        {
            // Binds the container grid for a record key. DataKeyNames must be CTN_ID, because the
            // delete, edit and row-delete handlers read row ids from DataKeys by row index.
            DataSet ds = opp.GetBoxInfo(bsno);
            PagedDataSource pds = new PagedDataSource();
            // The record count comes from all the rows returned, and the pager's 1-based index is
            // shifted to the 0-based PagedDataSource index.
            AspNetPager1.RecordCount = ds.Tables[0].Rows.Count;
            pds.DataSource = ds.Tables[0].DefaultView;
            pds.AllowCustomPaging = true;
            pds.CurrentPageIndex = AspNetPager1.CurrentPageIndex - 1;
            pds.PageSize = AspNetPager1.PageSize;
            gridviewContainer.DataSource = pds;
            gridviewContainer.DataKeyNames = new string[] { "CTN_ID" };
            gridviewContainer.DataBind();

        }
        #endregion
        protected void checkall_CheckedChanged(object sender, EventArgs e)
        {
            // Each row's box is toggled: an enabled unchecked box becomes checked and every other
            // box becomes unchecked, so a second click clears a fully checked grid.
            CheckBox ckbx = (CheckBox)gridviewContainer.HeaderRow.Cells[0].FindControl("checkall");
            foreach (GridViewRow gvr in gridviewContainer.Rows)
            {
                CheckBox ck = (CheckBox)gvr.Cells[0].FindControl("checkitems");
                if (!ck.Checked && ck.Enabled)
                {
                    ck.Checked = true;
                }
                else
                {
                    ck.Checked = false;
                }
            }

        }
        protected void AspNetPager1_PageChanged(object sender, EventArgs e)
        {
            // Rebinding after a page change uses the new CurrentPageIndex set by the pager.
            LoadGridView(hid_BSNO.Value);
        }
        protected void gridviewContainer_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // For each data row, three dropdowns are bound and set to the row's stored value,
            // which is read from a hidden label, and each lookup query runs once per row.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                DropDownList drop_ctn = (DropDownList)e.Row.FindControl("dropctn");
                Label lab_ctn = (Label)e.Row.Cells[1].FindControl("lableCtn");

                DataSet dss = opp.GetAllCtn();
                drop_ctn.DataSource = dss;
                drop_ctn.DataTextField = "CTN";
                drop_ctn.DataValueField = "CTN";
                drop_ctn.DataBind();
                // An empty label inserts a prompt with an empty value at the top instead of
                // selecting an item; a non-empty label must match a bound item.
                if (lab_ctn.Text != "")
                {
                    drop_ctn.SelectedValue = lab_ctn.Text.Trim();
                }
                else
                {
                    ListItem item = new ListItem("--请选择箱型--", "");
                    drop_ctn.Items.Insert(0, item);
                }
                DropDownList drop_kindpkgs = (DropDownList)e.Row.FindControl("dropkindpkgs");
                Label labkindPKgs = (Label)e.Row.FindControl("lableKindPKGS");
                DataSet ds = opp.GetALLPkgs();
                // Package kinds are bound only when the data set is not null; the stored kind is
                // then selected, or a prompt is inserted.
                if (ds != null)
                {
                    drop_kindpkgs.DataSource = ds.Tables[0].DefaultView;
                    drop_kindpkgs.DataTextField = "PKGS";
                    drop_kindpkgs.DataValueField = "PKGS";
                    drop_kindpkgs.DataBind();
                }
                if (labkindPKgs.Text != "")
                {
                    drop_kindpkgs.SelectedValue = labkindPKgs.Text;
                }
                else
                {
                    ListItem item = new ListItem("--选择包装类型--", "");
                    drop_kindpkgs.Items.Insert(0, item);
                }


                // The per-container goods list uses the same source and columns as the header's
                // goods dropdown.
                DropDownList drop_goodnames = (DropDownList)e.Row.FindControl("drop_goodnames");
                Label lab_goodsname = (Label)e.Row.FindControl("labelGoodsName");
                DataSet dss1 = opp.GetGoodsInfo();
                if (dss1 != null)
                {
                    drop_goodnames.DataSource = dss1.Tables[0].DefaultView;
                    drop_goodnames.DataTextField = "CODEANDNAME";
                    drop_goodnames.DataValueField = "GOODNAME";
                    drop_goodnames.DataBind();
                }

                if (lab_goodsname.Text != "")
                {
                    drop_goodnames.SelectedValue = lab_goodsname.Text;
                }
                else
                {
                    ListItem item = new ListItem("--请选择品名--", "");
                    drop_goodnames.Items.Insert(0, item);
                }
            }
        }
        protected void gridviewContainer_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {



            // Reads the edited values from the row's controls and saves them with UpdateOpCtn.
            // Empty or non-numeric count, package, weight or volume text makes the Convert calls
            // throw before anything is saved.
            string ctn_id = gridviewContainer.DataKeys[e.RowIndex].Value.ToString();
            OpctnEntity opctentity = new OpctnEntity();
            opctentity.CTN_ID = ctn_id;
            DropDownList drop_ctn = (DropDownList)gridviewContainer.Rows[e.RowIndex].FindControl("dropctn");
            opctentity.CTN = drop_ctn.SelectedValue.ToString();
            TextBox txt_ctnnum = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_ctnnum");
            opctentity.CTNNUM = Convert.ToInt32(txt_ctnnum.Text.Trim());
            TextBox txt_cntrno = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_cntrno");
            opctentity.CNTRNO = txt_cntrno.Text.Trim();
            TextBox txt_sealno = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_sealno");
            opctentity.SEALNO = txt_sealno.Text.Trim();
            TextBox txt_pkgs = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_pkgs");
            opctentity.PKGS = Convert.ToInt32(txt_pkgs.Text.Trim());
            DropDownList drop_kindpkgs = (DropDownList)gridviewContainer.Rows[e.RowIndex].FindControl("dropkindpkgs");
            opctentity.KINDPKGS = drop_kindpkgs.SelectedValue.ToString();
            TextBox txt_kgs = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_kgs");
            opctentity.KGS = Convert.ToDecimal(txt_kgs.Text.Trim());
            TextBox txt_tareweight = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_tareweight");
            opctentity.TAREWEIGHT = Convert.ToDecimal(txt_tareweight.Text.Trim());
            TextBox txt_cbm = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_cbm");
            opctentity.CBM = Convert.ToDecimal(txt_cbm.Text.Trim());
            TextBox txt_remark = (TextBox)gridviewContainer.Rows[e.RowIndex].FindControl("txt_remark");
            opctentity.REMARK = txt_remark.Text.Trim();
            int updflag = opp.UpdateOpCtn(opctentity);
            if (updflag == 1)
            {
                CommonMessageBox("操作成功");
            }
            else
            {
                CommonMessageBox("操作失败");
            }
            // Leaving edit mode and then rebinding from the newly inserted key if there is one,
            // otherwise from hid_BSNO, shows the saved values.
            gridviewContainer.EditIndex = -1;
            if (hidnewBsno.Value != "")
            {
                LoadGridView(hidnewBsno.Value);

            }
            else
            {
                LoadGridView(hid_BSNO.Value);
            }
        }

        protected void gridviewContainer_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {

        }

        protected void gridviewContainer_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // Works exactly like gridviewContainer_RowDeleting but takes the row from
            // NewEditIndex: it saves the row's current values with UpdateOpCtn and leaves the grid
            // out of edit mode.
            string ctn_id = gridviewContainer.DataKeys[e.NewEditIndex].Value.ToString();
            OpctnEntity opctentity = new OpctnEntity();
            opctentity.CTN_ID = ctn_id;
            DropDownList drop_ctn = (DropDownList)gridviewContainer.Rows[e.NewEditIndex].FindControl("dropctn");
            opctentity.CTN = drop_ctn.SelectedValue.ToString();
            TextBox txt_ctnnum = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_ctnnum");
            opctentity.CTNNUM = Convert.ToInt32(txt_ctnnum.Text.Trim());
            TextBox txt_cntrno = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_cntrno");
            opctentity.CNTRNO = txt_cntrno.Text.Trim();
            TextBox txt_sealno = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_sealno");
            opctentity.SEALNO = txt_sealno.Text.Trim();
            TextBox txt_pkgs = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_pkgs");
            opctentity.PKGS = Convert.ToInt32(txt_pkgs.Text.Trim());
            DropDownList drop_kindpkgs = (DropDownList)gridviewContainer.Rows[e.NewEditIndex].FindControl("dropkindpkgs");
            opctentity.KINDPKGS = drop_kindpkgs.SelectedValue.ToString();
            TextBox txt_kgs = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_kgs");
            opctentity.KGS = Convert.ToDecimal(txt_kgs.Text.Trim());
            TextBox txt_tareweight = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_tareweight");
            opctentity.TAREWEIGHT = Convert.ToDecimal(txt_tareweight.Text.Trim());
            TextBox txt_cbm = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_cbm");
            opctentity.CBM = Convert.ToDecimal(txt_cbm.Text.Trim());
            TextBox txt_remark = (TextBox)gridviewContainer.Rows[e.NewEditIndex].FindControl("txt_remark");
            opctentity.REMARK = txt_remark.Text.Trim();
            int updflag = opp.UpdateOpCtn(opctentity);
            if (updflag == 1)
            {
                CommonMessageBox("操作成功");
            }
            else
            {
                CommonMessageBox("操作失败");
            }
            gridviewContainer.EditIndex = -1;
            if (hidnewBsno.Value != "")
            {
                LoadGridView(hidnewBsno.Value);

            }
            else
            {
                LoadGridView(hid_BSNO.Value);
            }
        }


        protected string ShowChangeStatus(object str1, object str2)
        {
            // Both arguments are "loading,delivery" flag pairs such as "0,1". Either one empty
            // gives the not-loaded icon. With str1 "0,0" and str2 "1,0" the first parts are 0 and
            // 1, which gives the done icon; a second-part pair of 0 and 1 gives the same icon.
            if (Convert.ToString(str1) == "" || Convert.ToString(str2) == "")
            {
                return "<img alt=\"加载失败\" id=\"img_LoadUnright\" title=\"未装货\" width=\"20\" height=\"15\" src=\"../images/Unright.png\" />";
            }
            else
            {
                string str = Convert.ToString(str1);//装货,送货
                string str1Zhuang = str.Split(',')[0];
                string str1Song = str.Split(',')[1];
                string str2Str = Convert.ToString(str2);
                string str2Zhuang = str2Str.Split(',')[0];
                string str2Song = str2Str.Split(',')[1];
                string strShow = "";
                if (str1Zhuang == "0" && str2Zhuang == "1")
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_LoadRight\" title=\"装货完成\" width=\"20\" height=\"15\" src=\"../images/right.gif\" />";
                }
                else if (str1Song == "0" && str2Song == "1")
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_LoadRight\" title=\"装货完成\" width=\"20\" height=\"15\" src=\"../images/right.gif\" />";
                }
                else
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_LoadUnright\" title=\"未装货\" width=\"20\" height=\"15\" src=\"../images/Unright.png\" />";
                }
                return strShow;
            }
        }
        protected string ChangeShow(object str1, object str2)
        {
            // Uses the same "loading,delivery" pairs. Both second parts "1", or both first parts
            // "1", give the delivered icon: for example str1 "1,1" and str2 "0,1" match on the
            // second part. Anything else, or either argument empty, gives the not-delivered icon.
            if (Convert.ToString(str1) == "" || Convert.ToString(str2) == "")
            {
                return "<img alt=\"加载失败\" id=\"img_LoadUnright\" title=\"未送货\" width=\"20\" height=\"15\" src=\"../images/Unright.png\" />";
            }
            else
            {
                string str = Convert.ToString(str1);//装货,送货
                string str1Zhuang = str.Split(',')[0];
                string str1Song = str.Split(',')[1];
                string str2Str = Convert.ToString(str2);//装货，送货
                string str2Zhuang = str2Str.Split(',')[0];
                string str2Song = str2Str.Split(',')[1];
                string strShow = "";
                if (str1Song == "1" && str2Song == "1")
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_SendRight\" title=\"送货完成\" width=\"20\" height=\"15\" src=\"../images/right.gif\" />";

                }
                else if (str1Zhuang == "1" && str2Zhuang == "1")
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_SendRight\" title=\"送货完成\" width=\"20\" height=\"15\" src=\"../images/right.gif\" />";
                }
                else
                {
                    strShow = "<img alt=\"加载失败\" id=\"img_SendUnright\" title=\"未送货\" width=\"20\" height=\"15\" src=\"../images/Unright.png\" />";
                }
                return strShow;
            }
        }
        protected void gridviewContainer_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The command argument is the container id; the grid is reloaded from hid_BSNO whether
            // or not the delete succeeded.
            if (e.CommandName == "deleteCon")
            {
                string idctn = e.CommandArgument.ToString();
                int n = opp.DelteCTNBYID(idctn);
                if (n == 1)
                {
                    CommonMessageBox("删除成功");
                }
                else
                {
                    CommonMessageBox("删除失败");
                }
                LoadGridView(hid_BSNO.Value);

            }
            if (e.CommandName == "saveCon")
            {
                OpctnEntity opctentity = new OpctnEntity();
                opctentity.CTN_ID = e.CommandArgument.ToString();
                // The button's BindingContainer is the grid row that holds it, so the row's
                // controls can be found without a row index.
                GridViewRow row = ((Control)e.CommandSource).BindingContainer as GridViewRow;
                DropDownList drop_ctn = (DropDownList)row.FindControl("dropctn");
                opctentity.CTN = drop_ctn.SelectedValue.ToString();
                TextBox txt_ctnnum = (TextBox)row.FindControl("txt_ctnnum");
                // The count must be a positive whole number with no leading zero and at most a
                // leading "+": "12" and "+3" pass, while "0" and "012" fail. A failure returns
                // before anything is saved.
                if (Regex.IsMatch(txt_ctnnum.Text.Trim(), @"^\+?[1-9][0-9]*$"))
                {
                    opctentity.CTNNUM = Convert.ToInt32(txt_ctnnum.Text.Trim());
                }
                else
                {
                    CommonMessageBox("箱量含有不符合的字符！");
                    return;
                }
                TextBox txt_cntrno = (TextBox)row.FindControl("txt_cntrno");
                opctentity.CNTRNO = txt_cntrno.Text.Trim();
                TextBox txt_sealno = (TextBox)row.FindControl("txt_sealno");
                opctentity.SEALNO = txt_sealno.Text.Trim();
                // Package count and kind, tare weight and volume are always saved as zero or
                // empty, whatever the row's inputs hold.
                opctentity.PKGS = 0;
                opctentity.KINDPKGS = "";//设置包装类型为空
                TextBox txt_kgs = (TextBox)row.FindControl("txt_kgs");
                // The weight must be digits with at most one decimal point and no sign: "12.5" and
                // "100" pass, while "-3" and "1.2.3" fail. A failure returns before the save.
                if (Regex.IsMatch(txt_kgs.Text.Trim(), @"^[0-9]+[.]?[0-9]+$"))
                {
                    opctentity.KGS = Convert.ToDecimal(txt_kgs.Text.Trim());
                }
                else
                {
                    CommonMessageBox("箱内货重含有不符合的字符！");
                    return;
                }
                TextBox txt_tareweight = (TextBox)row.FindControl("txt_tareweight");
                opctentity.TAREWEIGHT = 0;
                TextBox txt_cbm = (TextBox)row.FindControl("txt_cbm");
                opctentity.CBM = 0;
                TextBox txt_remark = (TextBox)row.FindControl("txt_remark");
                opctentity.REMARK = txt_remark.Text.Trim();

                DropDownList drop_goodname = (DropDownList)row.FindControl("drop_goodnames");
                // Each container stores its own goods name from the row's dropdown, apart from the
                // header's goods name.
                opctentity.Goodsname = drop_goodname.SelectedValue.ToString();
                int updflag = opp.UpdateOpCtn(opctentity);
                if (updflag == 1)
                {
                    CommonMessageBox("操作成功");
                }
                else
                {
                    CommonMessageBox("操作失败");
                }
                // The grid is rebound from hid_BSNO after the save, whatever its result.
                LoadGridView(hid_BSNO.Value);
            }
        }
    }
}
