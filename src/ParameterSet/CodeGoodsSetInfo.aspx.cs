/*
 * Backs the pop-up form that creates, edits and deletes one row of code_goods. On the first
 * request the handle and id query values pick add mode, which makes a new GID and blank fields, or
 * edit mode, which loads the row. Later postbacks with a GID in ViewState and a non-empty hdEnter
 * go through getEnter, which checks the code for duplicates and then calls getAdd or getEdit. The
 * mode lives in ViewState and in hdHandleType, but getEnter reads only the hidden field. The goods
 * type travels as a name in hd_comboGoodsTypeName and is turned into GoodsTypeGID, or back, with a
 * lookup in code_goodsType.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
 
using System.Data.SqlClient;
 

namespace CalbeRo.ParameterSet
{
    public partial class CodeGoodsSetInfo : System.Web.UI.Page
    {
        #region 私有变量
        /// <summary>
        /// Holds the mode for this request only. getEnter reloads it from hdHandleType, so a change
        /// made here alone is lost on the next postback.
        /// </summary>
        public string strHandleType = string.Empty;             //操作类型
        public string sSQL = string.Empty;
        /// <summary>
        /// One data-access object runs every query on the page. Its GetStrSQL returns a single
        /// column of the first row, and GetExecuteSqlCommand reports success as a bool.
        /// </summary>
        EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
        public string strUserID;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a USERID in session the page does not run: the request goes to the error
            // page.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                // Stops the rest of Page_Load if control comes back after the transfer.
                return;
            }
            #region 回车查询
            // This test runs before the IsPostBack block. On the first request ViewState holds no
            // GID, so nothing is saved until a record has been set up. hdEnter is not cleared
            // here, so each later postback that still carries it saves again.
            if (this.ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            #endregion 
            if (!IsPostBack)
            {
                #region 获取操作类型
                if (Request.QueryString["handle"] != null)
                {
                    // The handle is kept both in ViewState and in the hidden field that getEnter
                    // reads back.
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();

                    strHandleType = Request.QueryString["handle"].ToString();
                    //修改品名类型
                    if (Request.QueryString["id"] != null)
                    {
                        // For add mode this id is replaced at once by a newly generated GID.
                        this.ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = this.ViewState["GID"].ToString().Trim();
                    }
                    switch (strHandleType)
                    {
                        case "add":
                            //新增品名类型
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            getClear();
                            // Delete and New stay off until the new record is saved; getEnter
                            // turns them back on after a successful insert.
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            //修改品名类型
                            getDataSet("select * from code_goods where GID='" + SqlEscape(this.ViewState["GID"].ToString().Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                        default:
                            break;
                    }

                }
                #endregion
            }
            // Registered on every request, postbacks included, so the client-side type combo is
            // rebuilt from hd_comboGoodsTypeName after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboGoodsTypeName();</script>");
        }
        #region 清空客户信息
        /// <summary>
        /// 清空客户信息
        /// </summary>
        protected void getClear()
        {
            tbGOODCODE.Text = "";
            tbGOODNAME.Text = "";
            tbDESCRIP.Text = "";
            // The four rate boxes reset to the text "0.00", not to empty, so getAdd always sends a
            // value for them.
            tbARRATE.Text = "0.00";
            tbAPRATE.Text = "0.00";
            tbAROUTRATE.Text = "0.00";
            tbAPOUTRATE.Text = "0.00";
            cbISSTOP.Checked = false;
            hd_comboGoodsTypeName.Value = "";
        }
        #endregion
        #region 获取品名设置信息
        /// <summary>
        /// 获取品名设置信息
        /// </summary>
        protected void getDataSet(string str)
        {
            // Only the first row is used. A null DataSet or an empty first table both lead to
            // getClear.
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Overwrites ViewState GID with the GID stored on the row, so delete and
                    // update act on the row that is shown.
                    this.ViewState["GID"] = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                    tbGOODCODE.Text = ds.Tables[0].Rows[0]["GOODCODE"].ToString().Trim();
                    tbGOODNAME.Text = ds.Tables[0].Rows[0]["GOODNAME"].ToString().Trim();
                    tbDESCRIP.Text = ds.Tables[0].Rows[0]["DESCRIP"].ToString().Trim();
                    tbARRATE.Text = ds.Tables[0].Rows[0]["ARRATE"].ToString().Trim();
                    tbAPRATE.Text = ds.Tables[0].Rows[0]["APRATE"].ToString().Trim();
                    tbAROUTRATE.Text = ds.Tables[0].Rows[0]["AROUTRATE"].ToString().Trim();
                    tbAPOUTRATE.Text = ds.Tables[0].Rows[0]["APOUTRATE"].ToString().Trim();
                    // Boolean.Parse accepts only "True" or "False" in any case, so an ISSTOP value
                    // that is not one of these throws FormatException.
                    cbISSTOP.Checked = Boolean.Parse(ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim());
                    string dd = ds.Tables[0].Rows[0]["GoodsTypeGID"].ToString().Trim();
                    // Shows the type by its name: the stored GoodsTypeGID is looked up in
                    // code_goodsType.
                    hd_comboGoodsTypeName.Value = T_ALL_DA.GetStrSQL("GoodsTypeName", "select top 1 GoodsTypeName from code_goodsType where gid='" + SqlEscape(dd) + "'");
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
        #endregion
        #region 自动生成一个品名信息编号
        /// <summary>
        /// 自动生成一个品名信息编号
        /// </summary>
        protected string getBSNO()
        {
            // Removing the hyphens leaves the 32 hex digits of the GUID, so each number is "GOOD"
            // followed by those digits, 36 characters in all.
            String strNo = System.Guid.NewGuid().ToString();
            strNo = strNo.Replace("-", "");
            strNo = "GOOD" + strNo;
            return strNo;
        }
        #endregion
        #region 保存品名类型信息
        /// <summary>
        /// 保存品名类型信息
        /// </summary>
        protected bool getAdd()
        {
            // Turns the chosen type name back into its GID. If the lookup gives null, SqlEscape
            // makes it "", and the row is saved with an empty GoodsTypeGID.
            string comboGoodsTypeName = T_ALL_DA.GetStrSQL("GID", "select top 1 GID from code_goodsType where GoodsTypeName='" + SqlEscape(hd_comboGoodsTypeName.Value.Trim()) + "'");
            sSQL = "insert into code_goods(GID,GOODCODE,GOODNAME,DESCRIP,ARRATE,APRATE,AROUTRATE,APOUTRATE,ISSTOP,GoodsTypeGID) values('" +
                SqlEscape(this.ViewState["GID"].ToString().Trim()) + "','" +
                SqlEscape(tbGOODCODE.Text.Trim()) + "','" +
                SqlEscape(tbGOODNAME.Text.Trim()) + "','" +
                SqlEscape(tbDESCRIP.Text.Trim()) + "','" +
                SqlEscape(tbARRATE.Text.Trim()) + "','" +
                SqlEscape(tbAPRATE.Text.Trim()) + "','" +
                SqlEscape(tbAROUTRATE.Text.Trim()) + "','" +
                SqlEscape(tbAPOUTRATE.Text.Trim()) + "','" +
                cbISSTOP.Checked + "','" +
                SqlEscape(comboGoodsTypeName) + "')";
           
            // The result is just the data layer's success flag; no row count is checked.
            bool rs = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (rs)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #region 保存品名类型信息
        /// <summary>
        /// 修改保存品名类型信息
        /// </summary>
        protected bool getEdit()
        {
            // Same name-to-GID lookup as getAdd, so a type name with no match stores an empty
            // GoodsTypeGID.
            string comboGoodsTypeName = T_ALL_DA.GetStrSQL("GID", "select top 1 GID from code_goodsType where GoodsTypeName='" + SqlEscape(hd_comboGoodsTypeName.Value.Trim()) + "'");
            sSQL = "update code_goods set GOODCODE='" + SqlEscape(tbGOODCODE.Text.Trim()) +
                "',GOODNAME='" + SqlEscape(tbGOODNAME.Text.Trim()) +
                "',DESCRIP='" + SqlEscape(tbDESCRIP.Text.Trim()) +
                "',ARRATE='" + SqlEscape(tbARRATE.Text.Trim()) +
                "',APRATE='" + SqlEscape(tbAPRATE.Text.Trim()) +
                "',AROUTRATE='" + SqlEscape(tbAROUTRATE.Text.Trim()) +
                "',APOUTRATE='" + SqlEscape(tbAPOUTRATE.Text.Trim()) +
                "',ISSTOP='" + cbISSTOP.Checked +
                "',GoodsTypeGID='" + SqlEscape(comboGoodsTypeName) +
                "' where GID='" + SqlEscape(this.ViewState["GID"].ToString().Trim()) + "'";
            // Matches on the GID in ViewState, which add mode or getDataSet set.
            bool rs = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (rs)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion
        #endregion
        #region 回车查询品名类型
        /// <summary>
        /// 回车查询品名类型
        /// </summary>
        protected void getEnter()
        {
            // Written with Response.Write, so the alert comes before the page markup rather than
            // as a startup script.
            if (tbGOODCODE.Text.Trim() == "")
            {
                Response.Write("<script>alert('品名编号不允许为空！');</script>");
                return;
            }
            string idExits = "";
            bool OperateIsOk = false;
            strHandleType = hdHandleType.Value.Trim();
            if (strHandleType.Equals("add"))
            {
                // In add mode any row with the same code counts as a duplicate.
                idExits = T_ALL_DA.GetStrSQL("GOODCODE", "select GOODCODE from code_goods where GOODCODE='" + SqlEscape(tbGOODCODE.Text.Trim()) + "'");
                if (idExits.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('品名编号不允许重复！');</script>");
                    return;
                }
                OperateIsOk = getAdd();
                
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode the row being edited is left out of the check, so saving it again
                // with its own code passes.
                idExits = T_ALL_DA.GetStrSQL("GOODCODE", "select GOODCODE from code_goods where GOODCODE='" + SqlEscape(tbGOODCODE.Text.Trim()) + "' and GID<>'" + SqlEscape(this.ViewState["GID"].ToString().Trim()) + "'");
                if (idExits.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('品名编号不允许重复！');</script>");
                    return;
                }
                // If hdHandleType is neither "add" nor "edit", OperateIsOk stays false and the
                // error alert is shown.
                OperateIsOk = getEdit();
            }
            if (OperateIsOk) 
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true; 
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
                // After a save the page goes into edit mode, so the next Enter updates this GID
                // instead of inserting it a second time.
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        #endregion
        #region 单击新增按钮
        /// <summary>
        /// 单击新增按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            //新增品名类型
            this.ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            // Same steps as the "add" case in Page_Load: a fresh GID, blank fields, and Delete and
            // New off until the save.
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }
        #endregion
        #region 单击删除按钮
        /// <summary>
        /// 单击删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Deletes the row with the GID in ViewState.
            bool rs = T_ALL_DA.GetExecuteSqlCommand("delete from code_goods where GID='" + SqlEscape(this.ViewState["GID"].ToString().Trim()) + "'");
            if (rs)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                // Shows the first remaining row in GOODNAME order. If the table is now empty,
                // getDataSet clears the form and leaves ViewState GID at the deleted id, which is
                // what reloadParent then gets.
                getDataSet("select top 1 * from code_goods ORDER BY GOODNAME");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
                

            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }


        }
        #endregion

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlEscape(string value)
        {
            // A null value becomes "", and each single quote is doubled. For example, O'Neil
            // becomes O''Neil.
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
