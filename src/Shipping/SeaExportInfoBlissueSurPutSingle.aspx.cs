/*
 * Edit form for a release application on one sea export booking. On the first GET it reads handle,
 * id and bsno, shows the booking details, and then either loads the existing record (edit) or
 * prefills the RMB and USD amounts from open fees (new). It then disables the form when operate
 * range rules fail, when the user is not the booking's salesperson, or when the booking already
 * has an approved status. On a postback with hdEnter set to "1", the form still enabled, and GID
 * and BSNO matching ViewState, getEnter inserts or updates through T_ALL_DA and emits a result
 * script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
     public class SeaExportInfoBlissueSurPutSingle : System.Web.UI.Page
    {
        #region 页面控件
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlImage imgEnter;
        protected Label lbVESSELVOYNO;
        protected Label lbETD;
        protected Label lbMBLNO;
        protected Label lbCUSTOMERNAME;
        protected Label Label1;
        protected TextBox tbPUTSINGLETIME;
        protected RegularExpressionValidator RegularExpressionValidator1;
        protected Label Label3;
        protected TextBox tbPAYTIME;
        protected RegularExpressionValidator RegularExpressionValidator2;
        protected Label Label5;
        protected TextBox tbPAYRMB;
        protected Label Label4;
        protected TextBox tbPAYUSD;
        protected Label Label2;
        protected TextBox tbPUTSINGLE;
        /// <summary>
        /// Hidden inputs carry state between the client script and postbacks: hdEnter "1" requests
        /// a save, hdHandle "edit" selects update over insert, and hdGID and hdBSNO identify the
        /// record and the booking.
        /// </summary>
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdGID;
        protected HtmlInputHidden hdBSNO;
        protected HtmlInputHidden hdHandle;
        protected HtmlInputHidden hdEnter;
        protected HtmlInputHidden hdEnabled;
        protected HtmlInputHidden hdISSUETYPE;
        protected HtmlInputHidden hdSALE;
        #endregion

        #region 全局变量
        public string strUserID = null;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        
        private RangeDA RangeDA = new RangeDA();
        public string sRMB = string.Empty;
        public string sUSD = string.Empty;
        #endregion

        #region 事件
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            hdUserID.Value = strUserID;

            // Loading runs only on the first request, so a postback keeps the values the user
            // typed.
            if (!IsPostBack)
            {
                T_ALL_DA TAD=new T_ALL_DA();
                #region 带出该条信息并根据状态判断能否编辑
                //判断进入的状态
                if (Request.QueryString["handle"] != null)
                {
                    hdHandle.Value = Request.QueryString["handle"].ToString().Trim();
                }
                if (Request.QueryString["id"] != null)
                {
                    hdGID.Value = Request.QueryString["id"].ToString();
                }
                if (Request.QueryString["bsno"] != null)//带出放电的基本信息
                {
                    hdBSNO.Value = Request.QueryString["bsno"].ToString();
                    Models.TopSeaeEntity topSeaeEntity = new Models.TopSeaeEntity();
                    SeaExportInfoDA SEID = new SeaExportInfoDA();
                    topSeaeEntity = SEID.GetID(hdBSNO.Value.Trim());
                    // A null BSNO means no booking was found, and the labels stay empty.
                    if (topSeaeEntity.BSNO != null)
                    {
                        lbVESSELVOYNO.Text = topSeaeEntity.VESSEL.ToString().Trim() + " " + topSeaeEntity.VOYNO.ToString().Trim();
                        lbETD.Text = topSeaeEntity.ETD.ToString("yyyy-MM-dd").Trim();
                        lbMBLNO.Text = topSeaeEntity.MBLNO.ToString().Trim();
                        lbCUSTOMERNAME.Text = topSeaeEntity.CUSTOMERNAME.ToString().Trim();
                        //业务员和出单类型都从出口委托读取,但是应该可以修改
                        hdSALE.Value = topSeaeEntity.SALE.ToString().Trim();
                        hdISSUETYPE.Value = topSeaeEntity.ISSUETYPE.ToString().Trim();
                    }
                }
                // GID and BSNO are kept in ViewState and compared with the hidden fields before
                // saving, so a save only runs for the record and booking this page was opened
                // with.
                ViewState["GID"] = hdGID.Value.Trim();
                ViewState["BSNO"] = hdBSNO.Value;
                // Quotes are doubled so the booking number stays inside the SQL literals of the
                // fee queries.
                string safeBSNO = hdBSNO.Value.Replace("'", "''");
                //右上角功能按钮栏状态设置(新增或修改)  
                if (hdHandle.Value.Trim() == "edit")
                {
                    if (hdGID.Value.Trim()!= "")  //如果是修改带出主表对应的数据
                    {
                        Models.OpBlissueEntity opSEEntity = new Models.OpBlissueEntity();
                        OpBlissueDA OSA = new OpBlissueDA();
                        opSEEntity = OSA.GetOpBlissueID(hdGID.Value.Trim());
                        tbPUTSINGLETIME.Text = opSEEntity.PUTSINGLETIME.ToString("yyyy-MM-dd").Trim();
                        tbPUTSINGLE.Text = opSEEntity.PUTSINGLE.ToString().Trim();
                        tbPAYTIME.Text = opSEEntity.PAYTIME.ToString("yyyy-MM-dd").Trim();
                        tbPAYRMB.Text = opSEEntity.PAYRMB.ToString().Trim();
                        tbPAYUSD.Text = opSEEntity.PAYUSD.ToString().Trim();
                    }
                    //权限设置(只能编辑自己的单子)
                    string visiblerange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
                    string operaterange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
                    if (Request.QueryString["hdenabled"] != null)
                    {
                        if (Request.QueryString["hdenabled"].ToString() == "false")
                        {
                            operaterange = "4";
                        }
                    }
                    string visibleSQL = "";
                    if (visiblerange.Trim() != operaterange.Trim())
                    {
                        if (operaterange.Trim().Equals("0"))
                        {
                            /*不作限制*/
                        }
                        else if (operaterange.Trim().Equals("1"))
                        {
                            visibleSQL = RangeDA.GetOrderManagementCompany(strUserID.Trim(), ViewState["BSNO"].ToString().Trim());

                            if (visibleSQL == "")
                            {
                                getEnabled();//控件不可用
                            }
                        }
                        else if (operaterange.Trim().Equals("2"))
                        {
                            visibleSQL = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), ViewState["BSNO"].ToString().Trim());

                            if (visibleSQL == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operaterange.Trim().Equals("3"))
                        {
                            visibleSQL = RangeDA.GetOrderManagementPerson(strUserID.Trim(), ViewState["BSNO"].ToString().Trim());

                            if (visibleSQL == "")
                            {
                                getEnabled();
                            }
                        }
                        else if (operaterange.Trim().Equals("4"))
                        {
                            getEnabled();
                        }
                    }
                }
                else
                {
                    tbPUTSINGLETIME.Text = "";
                    tbPUTSINGLE.Text = "";
                    tbPAYTIME.Text = "";
                    //根据费用确认人民币和美金（以及是否更改）
                    tbPAYRMB.Text = TAD.GetStrSQL("hjRMB", "select isnull((select sum(AMOUNT) from ch_fee where FEETYPE=1 and CURRENCY='RMB' and FEESTATUS<8 and bsno='" + safeBSNO + "' and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = '" + safeBSNO + "')),0) + isnull((select sum(AMOUNT-SETTLEMENT) from ch_fee where FEETYPE=1 and CURRENCY='RMB' and FEESTATUS=8 and bsno='" + safeBSNO + "' and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = '" + safeBSNO + "')),0) as hjRMB");
                    // Same total for USD fees.
                    tbPAYUSD.Text = TAD.GetStrSQL("hjUSD", "select isnull((select sum(AMOUNT) from ch_fee where FEETYPE=1 and CURRENCY='USD' and FEESTATUS<8 and bsno='" + safeBSNO + "' and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = '" + safeBSNO + "')),0) + isnull((select sum(AMOUNT-SETTLEMENT) from ch_fee where FEETYPE=1 and CURRENCY='USD' and FEESTATUS=8 and bsno='" + safeBSNO + "' and CUSTOMERNAME=(select CUSTOMERNAME from op_seae where BSNO = '" + safeBSNO + "')),0) as hjUSD");
                }
                
                //判断该记录是否被【批准放单、批准电放、提单签出】
                string showname=TAD.GetSHOWNAME(strUserID);
                // Anyone other than the booking's salesperson or '系统管理员' gets a read-only form,
                // both for new and for edit.
                if(hdSALE.Value.Trim()!=showname.Trim()&&showname.Trim()!="系统管理员")
                {
                    getEnabled();
                }
                else
                {
                    // Any existing '批准放单', '批准电放' or '提单签出' row for the booking locks the form;
                    // the return ends Page_Load before the save check.
                    DataSet dstemp = TAD.GetAllSQL("select * from op_blissue where bsno='" + hdBSNO.Value.Trim().Replace("'", "''") + "' order by BLSTATUS");
                    if (dstemp != null)
                    {
                        if (dstemp.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < dstemp.Tables[0].Rows.Count; i++)
                            {
                                string strStatus = dstemp.Tables[0].Rows[i]["BLSTATUS"].ToString().Trim();
                                if (strStatus.Equals("批准放单")||strStatus.Equals("批准电放")||strStatus.Equals("提单签出"))
                                {
                                    getEnabled();
                                    return;
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            
            // ViewState["Enabled"] is set by getEnabled, so a disabled form never saves even if
            // the hidden hdEnter value is changed in the browser.
            if (hdEnter.Value == "1" && ViewState["Enabled"] == null && hdGID.Value.Trim() == Convert.ToString(ViewState["GID"]) && hdBSNO.Value == Convert.ToString(ViewState["BSNO"]))
            {
                getEnter();
            }
        }
        #endregion

        #region 业务处理
        /// <summary>
        /// 控件不可用
        /// </summary>
        protected void getEnabled()
        {
            // Disables in three places: the hidden field for client script, ViewState for the
            // server save check, and the input controls themselves.
            imgEnter.Disabled = true;
            hdEnabled.Value = "false";
            ViewState["Enabled"] = "false";
            tbPUTSINGLETIME.Enabled = false;
            tbPUTSINGLE.Enabled = false;
            tbPAYTIME.Enabled = false;
            tbPAYRMB.Enabled = false;
            tbPAYUSD.Enabled = false;
        }
        /// <summary>
        /// 保存成功则返回false把页面上的新打开状态去掉
        /// </summary>
        protected void getEnter()
        {
            T_ALL_DA TAD = new T_ALL_DA();
            string strTemp;
            // Edit updates the record named by hdGID; an empty string from T_ALL_DA means success.
            // With no GID, nothing is saved and no script is sent.
            if (hdHandle.Value.Trim() != null && hdHandle.Value.Trim() == "edit")//修改
            {
                if (hdGID.Value.Trim() != null && hdGID.Value.Trim() != "")
                {
                    strTemp = TAD.GetBlissueSurPutSingleUpdate(hdGID.Value.Trim(), tbPUTSINGLETIME.Text.Trim(), tbPUTSINGLE.Text.Trim(), tbPAYTIME.Text.Trim(), hdISSUETYPE.Value.Trim(), strUserID.Trim(), tbPAYRMB.Text.Trim(), tbPAYUSD.Text.Trim());
                    if (strTemp == "")
                    {
                        hdEnter.Value = "0";
                        // On success, alerts the user, reloads the opener window and goes back in
                        // history.
                        Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>alert('更改成功！');window.opener.location.reload();history.back();</script>");
                    }
                    else
                    {
                        hdEnter.Value = "0";
                        // JavaScriptStringEncode keeps the error text inside the quoted alert
                        // string.
                        Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('" + HttpUtility.JavaScriptStringEncode(strTemp) + "');history.back();</script>");
                    }
                }

            }
            else
            {
                // A new id is generated before the insert so that the same id can be stored and
                // sent to the parent page.
                hdGID.Value = TAD.getSQLID("Put");

                strTemp = TAD.GetBlissueSurPutSingleInsert(hdGID.Value.Trim(), hdBSNO.Value.Trim(), lbMBLNO.Text.Trim(), tbPUTSINGLETIME.Text.Trim(), tbPUTSINGLE.Text.Trim(), tbPAYTIME.Text.Trim(), hdISSUETYPE.Value.Trim(), strUserID.Trim(), tbPAYRMB.Text.Trim(), tbPAYUSD.Text.Trim());
                if (strTemp == "")
                {
                    hdEnter.Value = "0";  //清空【保存】按钮的状态
                    // Switching to edit and storing the new GID in ViewState makes the next save
                    // update this record and still pass the GID check in Page_Load.
                    hdHandle.Value = "edit";  //将页表当前状态改为修改
                    ViewState["GID"] = hdGID.Value.Trim();
                    // Calls the page's reloadParent function with the encoded booking number and
                    // the new id.
                    Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdBSNO.Value.Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdGID.Value.Trim()) + "');</script>");//清空【保存】按钮的状态，刷新上个页面
                }
                else
                {
                    hdEnter.Value = "0";//清空【保存】按钮的状态
                    Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('"+ HttpUtility.JavaScriptStringEncode(strTemp) +"');history.back();</script>");
                }

            }
        }
        #endregion

    }
}
