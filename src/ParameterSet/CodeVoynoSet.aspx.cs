/*
 * Edits one voyage row in code_voyno for a vessel, with add, save and delete. On the first GET,
 * the query string supplies the vessel (by vsid or by name), the voyage id and a handle of add or
 * edit: add clears the form under a fresh id, and edit loads the row. A save runs when a postback
 * arrives with hdEnter filled. getEnter then validates, checks for a duplicate voyage number, and
 * calls getAdd or getEdit according to hdHandleType. The hidden fields hdGid, hdVSID and
 * hdHandleType carry the current record and mode across postbacks, and each successful change
 * calls the client function reloadParent.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public class CodeVoynoSetInfo : System.Web.UI.Page
    {
        /// <summary>
        /// 系统日期
        /// </summary>
        public string strdate;
        public string strUserID;
        /// <summary>
        /// 公司代码
        /// </summary>
        public string strCompanyID;
        /// <summary>
        /// 登录名
        /// </summary>
        public string strShowName;
        /// <summary>
        /// 登录单位
        /// </summary>
        public string strDeptName;
        /// <summary>
        /// Holds the last insert or update statement built by getAdd or getEdit.
        /// </summary>
        public string sSQL = string.Empty;
        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected ImageButton ibAdd;
        protected HtmlGenericControl divibEnter;
        protected ImageButton ibDel;
        protected Label Label6;
        protected TextBox tbVESSEL;
        protected Label Label7;
        protected TextBox tbVOYNO;
        protected Label Label44;
        protected HtmlSelect ddlPORTLOAD;
        protected Label Label3;
        protected TextBox tbETD;
        protected Label Label1;
        protected HtmlSelect ddlENTREPORT;
        protected Label Label4;
        protected TextBox tbCLOSINGDATE;
        protected Label Label45;
        protected HtmlSelect ddlPORTDISCHARGE;
        protected Label Label5;
        protected TextBox tbETA;
        protected Label Label2;
        protected HtmlSelect ddlYARD;
        protected HtmlInputHidden hdGid;
        protected HtmlInputHidden hdUserID;
        protected HtmlInputHidden hdHandleType;
        protected HtmlInputHidden hdEnter;
        protected HtmlInputHidden hdVSID;
        protected HtmlInputHidden hd_comboPORTLOAD;
        protected HtmlInputHidden hd_comboPORTDISCHARGE;
        protected HtmlInputHidden hd_comboENTREPORT;
        protected HtmlInputHidden hd_comboYARD;
        protected ImageButton ibEnter;

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; null
        /// becomes an empty string. Example: A'B becomes A''B.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 用户是否已经登录，未登录则跳转到登录页面;
            // Without a session the request is transferred to the error page and return stops all
            // further handling. hdUserID copies the user id into the page for client use.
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
            #endregion

            #region 获取参数值
            //登录名
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            //公司代码
            if (Session["COMPANYID"] != null)
            {
                // getAdd calls Trim on this value, so an insert needs COMPANYID in the session;
                // otherwise strCompanyID stays null.
                strCompanyID = Session["COMPANYID"].ToString();
            }
            //登录单位
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            #endregion

            // A non-empty hdEnter means the client asked to save. The save runs before the
            // !IsPostBack block, so it uses the posted form values and the posted mode.
            if (hdGid.Value != null)
            {
                //确认
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                #region 取得船名代码
                // vsid takes precedence over vessel. With vsid the vessel name is looked up; with
                // vessel the VSID is looked up and the given name is shown trimmed.
                if (Request.QueryString["vsid"] != null)
                {
                    hdVSID.Value = Request.QueryString["vsid"].ToString();
                    tbVESSEL.Text = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from code_vessel where VSID='" + SqlText(hdVSID.Value) + "'");
                }
                else if (Request.QueryString["vessel"] != null)
                {
                    string strVessel = Request.QueryString["vessel"].ToString();
                    hdVSID.Value = T_ALL_DA.GetStrSQL("VSID", "select VSID from code_vessel where vessel='" + SqlText(strVessel) + "'");
                    tbVESSEL.Text = strVessel.Trim();
                }
                #endregion
                if (Request.QueryString["id"] != null)
                {
                    hdGid.Value = Request.QueryString["id"].ToString();
                }
                if (Request.QueryString["handle"] != null)
                {
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                }
                // Any handle other than add or edit leaves the form as rendered.
                if (hdHandleType.Value.Trim() != "")
                {
                    switch (hdHandleType.Value.Trim())
                    {
                        case "add":
                            // The new id is only held in the page until getEnter inserts it. Add
                            // and delete stay disabled until a save succeeds.
                            hdGid.Value = getBSNO();
                            hdGid.Value = hdGid.Value.ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // Loads the row whose VOID is the given id, and enables both buttons
                            // so other voyages of the vessel can be added or deleted.
                            getDataSet("select *,VESSEL=(select VESSEL from code_vessel where VSID='" + SqlText(hdVSID.Value) + "') from code_voyno where VOID='" + SqlText(hdGid.Value.Trim()) + "'");
                            //可以添加，删除其他航次
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                    }
                }
            }

            // Registered on every request, postbacks included, so these client functions run after
            // each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboPORTLOAD();initComboPORTDISCHARGE();initComboENTREPORT();initComboYARD();</script>");
        }

        /// <summary>
        /// Only voyage fields and the hidden combo values are cleared; the vessel name, hdGid and
        /// hdVSID are kept, so the form stays tied to the same vessel and id.
        /// </summary>
        protected void getClear()
        {
            tbVOYNO.Text = "";
            hd_comboPORTLOAD.Value = "";
            tbETD.Text = "";

            hd_comboENTREPORT.Value = "";
            tbCLOSINGDATE.Text = "";

            hd_comboPORTDISCHARGE.Value = "";
            tbETA.Text = "";

            hd_comboYARD.Value = "";
        }
        /// <summary>
        /// Fills the form from the first row of the first table; a null result or no rows clears
        /// the fields instead.
        /// </summary>
        protected void getDataSet(string str)
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // hdGid is overwritten with the loaded VOID, which matters after a delete,
                    // when another voyage of the vessel is shown.
                    hdGid.Value = ds.Tables[0].Rows[0]["VOID"].ToString().Trim();
                    tbVESSEL.Text = ds.Tables[0].Rows[0]["VESSEL"].ToString().Trim();
                    tbVOYNO.Text = ds.Tables[0].Rows[0]["VOYNO"].ToString().Trim();
                    hd_comboPORTLOAD.Value = ds.Tables[0].Rows[0]["PORTLOAD"].ToString().Trim();
                    hd_comboENTREPORT.Value = ds.Tables[0].Rows[0]["ENTREPORT"].ToString().Trim();
                    hd_comboPORTDISCHARGE.Value = ds.Tables[0].Rows[0]["PORTDISCHARGE"].ToString().Trim();
                    hd_comboYARD.Value = ds.Tables[0].Rows[0]["YARDID"].ToString().Trim();

                    string strETD = ds.Tables[0].Rows[0]["ETD"].ToString().Trim();
                    // A blank date, or one whose text contains "0001", is shown empty. Otherwise
                    // it is parsed and reformatted: ETD and ETA as yyyy-MM-dd with the time
                    // dropped, and CLOSINGDATE with hours and minutes.
                    if (strETD.Trim().Equals("") || strETD.Trim().IndexOf("0001") > -1)
                    {
                        tbETD.Text = "";
                    }
                    else
                    {
                        tbETD.Text = DateTime.Parse(strETD.Trim()).ToString("yyyy-MM-dd");
                    }
                    string strCLOSINGDATE = ds.Tables[0].Rows[0]["CLOSINGDATE"].ToString().Trim();
                    if (strCLOSINGDATE.Trim().Equals("") || strCLOSINGDATE.Trim().IndexOf("0001") > -1)
                    {
                        tbCLOSINGDATE.Text = "";
                    }
                    else
                    {
                        tbCLOSINGDATE.Text = DateTime.Parse(strCLOSINGDATE.Trim()).ToString("yyyy-MM-dd HH:mm");
                    }
                    string strETA = ds.Tables[0].Rows[0]["ETA"].ToString().Trim();
                    if (strETA.Trim().Equals("") || strETA.Trim().IndexOf("0001") > -1)
                    {
                        tbETA.Text = "";
                    }
                    else
                    {
                        tbETA.Text = DateTime.Parse(strETA.Trim()).ToString("yyyy-MM-dd");
                    }

                }
                else
                {
                    getClear();
                }
            }
            else
            {
                getClear();
            }

        }

        /// <summary>
        /// Example: a Guid's 36-character text loses its four hyphens, leaving 32 hex digits, then
        /// gains the prefix "VSID", giving 36 characters. The result becomes the VOID of the next
        /// insert.
        /// </summary>
        protected string getBSNO()
        {
            string strBSNO = Guid.NewGuid().ToString();
            strBSNO = strBSNO.Replace("-", "");
            strBSNO = "VSID" + strBSNO;
            return strBSNO;
        }

        protected bool getAdd()
        {
            // The values must stay in the same order as the column list. VESSEL is stored
            // untrimmed, while the other text fields are trimmed.
            sSQL = "insert into code_voyno(VOID,VESSEL,VSID,VOYNO,PORTLOAD,ENTREPORT,PORTDISCHARGE,ETD,CLOSINGDATE,ETA,CORPID,YARDID) values('"
                + SqlText(hdGid.Value.ToString().Trim()) + "','" + SqlText(tbVESSEL.Text) + "','" + SqlText(hdVSID.Value.Trim()) + "','" + SqlText(tbVOYNO.Text.Trim()) + "','" + SqlText(hd_comboPORTLOAD.Value.Trim())
                + "','" + SqlText(hd_comboENTREPORT.Value.Trim()) + "','" + SqlText(hd_comboPORTDISCHARGE.Value.Trim()) + "'";
            // An empty date box inserts SQL null; a filled one passes the typed text for the
            // database to convert.
            if (tbETD.Text.Trim() == "")
            {
                sSQL += ",null";
            }
            else
            {
                sSQL += ",'" + SqlText(tbETD.Text.Trim()) + "'";
            }
            if (tbCLOSINGDATE.Text.Trim() == "")
            {
                sSQL += ",null";
            }
            else
            {
                sSQL += ",'" + SqlText(tbCLOSINGDATE.Text.Trim()) + "'";
            }
            if (tbETA.Text.Trim() == "")
            {
                sSQL += ",null";
            }
            else
            {
                sSQL += ",'" + SqlText(tbETA.Text.Trim()) + "'";
            }
            // CORPID comes from the session company id, and YARDID comes from the yard combo's
            // hidden value.
            sSQL+=",'"+SqlText(strCompanyID.Trim())+"','"+SqlText(hd_comboYARD.Value.Trim())+"')";

            if (T_ALL_DA.GetExecuteSqlCommand(sSQL))
            {
                //添加数据成功
                return true;
            }
            else
            {
                //添加数据失败
                return false;
            }
        }

        protected bool getEdit()
        {
            // VESSEL and VSID are not in the update, so an edit never moves a voyage to another
            // vessel. Only the voyage number, ports, yard and the three dates change.
            sSQL = "update code_voyno set VOYNO='" + SqlText(tbVOYNO.Text.Trim()) + "',PORTLOAD='" + SqlText(hd_comboPORTLOAD.Value.Trim())
                + "',ENTREPORT='" + SqlText(hd_comboENTREPORT.Value.Trim()) + "',PORTDISCHARGE='" + SqlText(hd_comboPORTDISCHARGE.Value.Trim()) + "',YARDID='" + SqlText(hd_comboYARD.Value.Trim()) + "'";
            if (tbETD.Text.Trim() == "")
            {
                sSQL += ",ETD=null";
            }
            else
            {
                sSQL += ",ETD='" + SqlText(tbETD.Text.Trim()) + "'";
            }
            if (tbCLOSINGDATE.Text.Trim() == "")
            {
                sSQL += ",CLOSINGDATE=null";
            }
            else
            {
                sSQL += ",CLOSINGDATE='" + SqlText(tbCLOSINGDATE.Text.Trim()) + "'";
            }
            if (tbETA.Text.Trim() == "")
            {
                sSQL += ",ETA=null";
            }
            else
            {
                sSQL += ",ETA='" + SqlText(tbETA.Text.Trim()) + "'";
            }
            // Scoped to the current VOID held in hdGid.
            sSQL += " where VOID='" + SqlText(hdGid.Value.ToString().Trim()) + "'";

            if (T_ALL_DA.GetExecuteSqlCommand(sSQL))
            {
                //修改数据成功
                hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                //修改数据失败
                return false;
            }
        }

        /// <summary>
        /// Runs on each postback that carries hdEnter. If the mode is neither add nor edit, flag
        /// stays false and the generic error alert is shown.
        /// </summary>
        protected void getEnter()
        {
            if (tbVESSEL.Text.Trim() == "")
            {
                // Each script uses its own key, because RegisterStartupScript keeps only one
                // script per type and key in a request.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('船名英文名称不允许为空！');</script>");
                return;
            }
            string obj = "";
            bool flag = false;
            if (hdHandleType.Value.Trim().Equals("add"))
            {
                //判断该船航次是否重复
                obj = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from code_voyno where VESSEL='" + SqlText(tbVESSEL.Text.Trim()) + "' and VOYNO='" + SqlText(tbVOYNO.Text.Trim()) + "'");
                if (obj.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('船名英文名称不允许重复！');</script>");
                    return;
                }
                else
                {
                    flag = getAdd();
                }
            }
            else if (hdHandleType.Value.Trim().Equals("edit"))
            {
                //判断该船航次是否重复
                obj = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from code_voyno where VESSEL='" + SqlText(tbVESSEL.Text.Trim()) + "' and VOYNO='" + SqlText(tbVOYNO.Text.Trim()) + "' and VOID<>'" + SqlText(hdGid.Value.ToString().Trim()) + "'");
                if (obj.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('船名英文名称不允许重复！');</script>");
                    return;
                }
                else
                {
                    flag = getEdit();
                }
            }
            if (flag)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // reloadParent receives the mode before it is switched, so the caller sees "add"
                // after a first insert. Both arguments are JavaScript-string-encoded because they
                // sit inside quoted script literals.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandleType.Value.Trim()) + "');</script>");
                // Switching to edit makes the next save update the row just written instead of
                // inserting it again.
                hdHandleType.Value = "edit";
            }
            else
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
                return;
            }
        }

        /// <summary>
        /// Only switches the page into add mode under a new id; nothing reaches the database until
        /// getEnter runs.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            //增加新纪录
            hdHandleType.Value = "add";
            hdGid.Value = getBSNO();
            hdGid.Value = hdGid.Value.ToString().Trim();
            getClear();

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }
        protected void ibDel_Click(object sender, EventArgs e)
        {
            //删除数据
            if (T_ALL_DA.GetExecuteSqlCommand("delete from code_voyno where VOID='" + SqlText(hdGid.Value.ToString().Trim()) + "'"))
            {
                hdHandleType.Value = "edit";
                this.getDataSet("select top 1  *,VESSEL=(select VESSEL from code_vessel where VSID='" + SqlText(hdVSID.Value) + "') from code_voyno where VSID='" + SqlText(hdVSID.Value.Trim()) + "' order by VOYNO");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','del');</script>");
            }
            else
            {
                // On failure both buttons are still enabled so the user can retry.
                ibDel.Enabled = true;
                 ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        }
    }
}
