/*
 * Adds, edits and deletes one row of the code_lanes table with the fields LANEID, LANE, LANEEN and
 * EDICODE. On the first request the handle query value decides the mode: add creates a new GID
 * with getBSNO and clears the fields, and edit loads the row named by id. Later postbacks save
 * through getEnter when hdEnter is non-empty; it checks required fields and duplicates, then calls
 * getAdd or getEdit. The record's GID lives in ViewState across postbacks, the mode is read from
 * hdHandleType, and every SQL value passes through getSqlValue first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace CalbeRo.ParameterSet
{
	public partial class CodeLanesSetInfo : System.Web.UI.Page
	{
        public string strHandleType = string.Empty; //操作类型
        public string strUserID;  //用户帐号
        /// <summary>
        /// Holds the last insert or update statement built by getAdd or getEdit.
        /// </summary>
        public string sSQL = string.Empty;
        CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();

		protected void Page_Load(object sender, EventArgs e)
        {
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

            // The save runs before the first-load block and only once a GID is in ViewState, so it
            // does not fire on the initial request, where ViewState starts empty.
            if (this.ViewState["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }

            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    this.ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        this.ViewState["GID"] = Request.QueryString["id"].ToString(); //Gid
                        hdGid.Value = this.ViewState["GID"].ToString().Trim(); //Gid
                    }
                    // A handle value other than add or edit leaves the fields and buttons
                    // untouched.
                    switch (strHandleType)
                    {
                        case "add":
                            this.ViewState["GID"] = getBSNO();
                            hdGid.Value = this.ViewState["GID"].ToString().Trim();
                            getClear();
                            // In add mode, delete and add are disabled because the new GID has no
                            // row yet.
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // The row is loaded by the id from the query string; getDataSet then
                            // replaces the ViewState GID with the GID read back from that row.
                            getDataSet("select * from code_lanes where Gid='" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'"); //Gid
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                    }
                }
            }
		}

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string getSqlValue(string value)
        {
            // Doubles single quotes so a value stays inside its quoted SQL literal, e.g. O'Hare
            // becomes O''Hare; null becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// 清空
        /// </summary>
        protected void getClear()
        {
            tbLANEID.Text = "";
            tbLANE.Text = "";
            hdLANE.Value = "";
            tbLANEEN.Text = "";
            tbEDICODE.Text = "";
        }

        /// <summary>
        /// 得到数据
        /// </summary>
        /// <param name="str"></param>
        protected void getDataSet(string str)
        {
            // Only the first table and its first row are used. A null result or an empty table
            // clears all fields, and in that case the ViewState GID keeps its previous value.
            DataSet dsTmp = T_ALL_DA.GetAllSQL(str);
            if (dsTmp != null)
            {
                if (dsTmp.Tables[0].Rows.Count > 0)
                {
                    this.ViewState["GID"] = dsTmp.Tables[0].Rows[0]["GID"].ToString().Trim(); //Gid
                    tbLANEID.Text = dsTmp.Tables[0].Rows[0]["LANEID"].ToString().Trim();
                    tbLANE.Text = dsTmp.Tables[0].Rows[0]["LANE"].ToString().Trim();
                    // The name is copied to both tbLANE and hdLANE; saves read the name from
                    // hdLANE, not from tbLANE.
                    hdLANE.Value = dsTmp.Tables[0].Rows[0]["LANE"].ToString().Trim();
                    tbLANEEN.Text = dsTmp.Tables[0].Rows[0]["LANEEN"].ToString().Trim();
                    tbEDICODE.Text = dsTmp.Tables[0].Rows[0]["EDICODE"].ToString().Trim();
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
        /// 得到对应的GID
        /// </summary>
        /// <returns></returns>
        protected string getBSNO()
        {
            // Builds "Lane" followed by the 32 hex digits of a new GUID with its dashes removed,
            // 36 characters in all.
            string BSTYPE = Guid.NewGuid().ToString();
            BSTYPE = BSTYPE.Replace("-", "");
            BSTYPE = "Lane" + BSTYPE;
            return BSTYPE;
        }

        /// <summary>
        /// 增加数据
        /// </summary>
        /// <returns></returns>
        protected bool getAdd()
        {
            // Inserts with the GID set when add mode began. On success the mode switches to edit
            // in both ViewState and hdHandleType, so the next save updates this row instead of
            // inserting it again.
            sSQL = "insert into code_lanes(GID,LANEID,LANE,LANEEN,EDICODE) " +
                "values('" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'," +
                "'" + getSqlValue(tbLANEID.Text.Trim()) + "'," +
                "'" + getSqlValue(hdLANE.Value.Trim()) + "'," +
                "'" + getSqlValue(tbLANEEN.Text.Trim()) + "'," +
                "'" + getSqlValue(tbEDICODE.Text.Trim()) + "')";
            bool bl = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (bl)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 修改数据
        /// </summary>
        /// <returns></returns>
        protected bool getEdit()
        {
            sSQL = "update code_lanes set " +
                "LANEID='" + getSqlValue(tbLANEID.Text.Trim()) + "', " +
                "LANE='" + getSqlValue(hdLANE.Value.Trim()) + "', " +
                "LANEEN='" + getSqlValue(tbLANEEN.Text.Trim()) + "', " +
                "EDICODE='" + getSqlValue(tbEDICODE.Text.Trim()) + "' " +
                "where GID='" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'";
            bool bl = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (bl)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 保存方法
        /// </summary>
        protected void getEnter()
        {
            // Both the code and the name must be non-empty after trimming; the name check uses
            // hdLANE.
            if (tbLANEID.Text.Trim() == "" || hdLANE.Value.Trim() == "")
            {
                Response.Write("<script>alert('航线代码或名称不允许为空！');</script>");
                return;
            }

            string strColumnCount = "";//成功的结果
            bool blEnt = false;
            // The mode comes from the hidden field posted by the client, not from ViewState; a
            // value other than add or edit leaves blEnt false and shows the error alert.
            strHandleType = hdHandleType.Value.Trim();
            if (strHandleType.Equals("add")) //添加
            {
                // GetStrSQL returns a matching value, and any non-empty result counts as a
                // duplicate code; the name is checked the same way next.
                strColumnCount = T_ALL_DA.GetStrSQL("LANEID",
                    "select LANEID from code_lanes where LANEID='" + getSqlValue(tbLANEID.Text.Trim()) + "'");
                if (strColumnCount.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>alert('航线代码不允许重复！');</script>");
                    return;
                }
                strColumnCount = T_ALL_DA.GetStrSQL("LANE",
                    "select [LANE] from code_lanes where [LANE]='" + getSqlValue(hdLANE.Value.Trim()) + "'");
                if (strColumnCount.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('航线中文名称不允许重复！');</script>");
                    return;
                }
                blEnt = getAdd();
            }
            else if (strHandleType.Equals("edit")) //修改
            {
                // In edit mode the same checks exclude the current GID, so a row may keep its own
                // code and name.
                strColumnCount = T_ALL_DA.GetStrSQL("LANEID",
                    "select LANEID from code_lanes where LANEID='" + getSqlValue(tbLANEID.Text.Trim()) + "' and GID<>'" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                if (strColumnCount.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('航线代码不允许重复！');</script>");
                    return;
                }
                strColumnCount = T_ALL_DA.GetStrSQL("LANE",
                    "select [LANE] from code_lanes where [LANE]='" + getSqlValue(hdLANE.Value.Trim()) + "' and GID<>'" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
                if (strColumnCount.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('航线名称不允许重复！');</script>");
                    return;
                }
                blEnt = getEdit();
            }
            if (blEnt)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // JavaScriptStringEncode escapes the GID and mode so they stay inside the quoted
                // arguments of the client's reloadParent call.
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(strHandleType.Trim()) + "');</script>");
            }
            else
            {
                Response.Write("<script>alert('出错，请重新填写！');</script>");
            }
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            // Switches to add mode without touching the database: a new GID is made and the fields
            // are cleared, and the row is only written when getEnter runs.
            this.ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            this.ViewState["GID"] = getBSNO();
            hdGid.Value = this.ViewState["GID"].ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // After a successful delete the page shows the row with the lowest LANEID in edit
            // mode. If the table is now empty, the fields are cleared and ViewState still holds
            // the deleted GID, which is what reloadParent receives.
            bool bl = T_ALL_DA.GetExecuteSqlCommand("delete from code_lanes where GID='" + getSqlValue(this.ViewState["GID"].ToString().Trim()) + "'");
            if (bl)
            {
                this.ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                getDataSet("select top 1 * from code_lanes order by LANEID");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key7", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(this.ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Response.Write("<script>alert('删除出错！');</script>");
            }
        }
	}
}
