/*
 * Backs a single-record editor for code_vessel rows, identified by VSID. On first load, handle=add
 * generates a new key and clears the fields, while handle=edit loads the row given by id. The
 * hidden fields hdGid and hdHandleType carry the key and the mode across postbacks. When hdEnter
 * comes back non-empty, getEnter validates the vessel name, inserts or updates, and on success
 * calls the parent page's reloadParent and switches the mode to edit. A delete is refused while
 * code_voyno rows still reference the VSID. Every value put into SQL passes through SqlText first.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class CodeVesselSetInfo : System.Web.UI.Page
    {
        public string sSQL = string.Empty;
        public string strUserID;
        EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                // Mirrors the session user id into a hidden field for client-side use.
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // This runs before the IsPostBack block, so a save uses the mode and key posted back
            // in the hidden fields, not query-string values.
            if (hdGid.Value != null)
                if (hdEnter.Value != "") //元素的点击事件 编辑 添加 删除后 回车事件
                {
                    getEnter();
                }

            // Query-string mode and id are applied only on first load. After that, postbacks rely
            // on the hidden fields.
            if (!Page.IsPostBack)
            {
                if (Request.QueryString["handle"] != null) //编辑 添加 查看
                {
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                }
                else { hdHandleType.Value = ""; }

                if (Request.QueryString["id"] != null) //传入的GID 当前编辑数据的唯一主键GID hdGid=GID
                {
                    hdGid.Value = Request.QueryString["id"].ToString();
                }
                else { hdGid.Value = ""; }


                if (hdHandleType.Value.Trim() != "")
                {
                    switch (hdHandleType.Value.Trim())//添加
                    {
                        // A new VSID is generated before anything is saved, so the later insert
                        // uses it. Add and Delete stay disabled until the first successful save.
                        case "add":
                            //新增时 ibAdd ibDel 不可变
                            hdGid.Value = getBSNO();
                            hdGid.Value = hdGid.Value.ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        // Loads the row matching id into the form. An unknown id just clears the
                        // inputs.
                        case "edit":
                            //编辑时判断页面 ibAdd ibDel 是可变
                            getDataSet("select * from code_vessel where VSID='" + SqlText(hdGid.Value.Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                    }
                }
                else
                {
                }
            }

            // Registered on every request, so the carrier combo is set up again after each
            // postback.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>" + "initComboCARRIER();" + "</script>");
        }

        //清空
        protected void getClear()
        {
            // hdGid is deliberately left alone, so a key that was already generated or loaded
            // survives a clear.
            tbVESSEL.Text = "";
            tbCNAME.Text = "";
            hd_comboCARRIER.Value = "";
            tbEDICODE.Text = "";
        }

        //读取表数据放到页面上
        protected void getDataSet(string str)
        {
            // Fills the form from the first row only. hdGid is overwritten only when a row is
            // found, so with no rows it keeps its previous value.
            DataSet ds;
            ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hdGid.Value = ds.Tables[0].Rows[0]["VSID"].ToString().Trim();
                    tbVESSEL.Text = ds.Tables[0].Rows[0]["VESSEL"].ToString().Trim();
                    tbCNAME.Text = ds.Tables[0].Rows[0]["CNAME"].ToString().Trim();
                    hd_comboCARRIER.Value = ds.Tables[0].Rows[0]["CARRIER"].ToString().Trim();
                    tbEDICODE.Text = ds.Tables[0].Rows[0]["EDICODE"].ToString().Trim();
                }
                else
                    getClear();
            }
            else
                getClear();
        }

        //生成GID
        protected string getBSNO()
        {
            // Produces "VSID" plus the 32 hex digits of a GUID with its dashes removed, 36
            // characters in total.
            string bsno = Guid.NewGuid().ToString();
            bsno = bsno.Replace("-", "");
            bsno = "VSID" + bsno;
            return bsno;
        }

        //SQL字符串转义单引号
        private static string SqlText(string value)
        {
            // Doubles single quotes for SQL string literals, turning O'Neil into O''Neil. Null
            // becomes an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        //添加
        protected bool getAdd()//新增
        {
            sSQL = "insert into code_vessel(VSID,VESSEL,CNAME,CARRIER,EDICODE)"
                 + " values('" + SqlText(hdGid.Value.ToString().Trim()) + "',"
                 + "'" + SqlText(tbVESSEL.Text.Trim()) + "',"
                 + "'" + SqlText(tbCNAME.Text.Trim()) + "',"
                 + "'" + SqlText(hd_comboCARRIER.Value.Trim()) + "',"
                 + "'" + SqlText(tbEDICODE.Text.Trim()) + "')";
            // The boolean from GetExecuteSqlCommand becomes the save result that getEnter checks.
            bool Result = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (Result)
                return true;
            else
                return false;
        }

        //编辑
        protected bool getEdit()
        {
            //编辑
            sSQL = "update code_vessel set VESSEL='" + SqlText(tbVESSEL.Text.Trim()) + "',"
                 + "CNAME='" + SqlText(tbCNAME.Text.Trim()) + "',"
                 + "CARRIER='" + SqlText(hd_comboCARRIER.Value.Trim()) + "',"
                 + "EDICODE='" + SqlText(tbEDICODE.Text.Trim()) + "' where VSID='" + SqlText(hdGid.Value.ToString().Trim()) + "'";

            bool Result = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (Result)
                return true;
            else
                return false;
        }

        //保存
        protected void getEnter()
        {
            // A vessel name is required. When it is blank, an alert is shown and nothing is
            // written.
            if (tbVESSEL.Text.Trim() == "")
            {
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>" + @"alert('船名英文名称不允许为空！');" + "</script>");
            }
            else
            {
                string strIO = "";
                bool Result = false;

                if (hdHandleType.Value.Trim().Equals("add"))
                {
                    // In add mode, any non-empty result means another row already has this VESSEL,
                    // and the save stops.
                    strIO = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from code_vessel where VESSEL='" + SqlText(tbVESSEL.Text.Trim()) + "'");
                    if (strIO.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>" + @"alert('船名英文名称不允许重复！');" + "</script>");
                        return;
                    }
                    Result = getAdd();
                }
                else if (hdHandleType.Value.Trim().Equals("edit"))
                {
                    // The current VSID is excluded, so an edit that keeps its own name is not
                    // flagged as a duplicate.
                    strIO = T_ALL_DA.GetStrSQL("VESSEL", "select VESSEL from code_vessel where VESSEL='" + SqlText(tbVESSEL.Text.Trim()) + "' and VSID<>'" + SqlText(hdGid.Value.ToString().Trim()) + "'");
                    if (strIO.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('船名英文名称不允许重复！');</script>");
                        return;
                    }
                    Result = getEdit();
                }

                // If the mode is neither add nor edit, Result stays false and the error alert is
                // shown.
                if (Result)
                {
                    //重置ibDel ibAdd是可变的
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    // The parent receives the mode as it was before the switch below, so it can
                    // tell a new row from an edited one.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>" + "reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','" + hdHandleType.Value.Trim() + "');" + "</script>");
                    // After an add succeeds, later saves of the same form update that row instead
                    // of inserting it again.
                    hdHandleType.Value = "edit";
                }
                else
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>" + @"alert('出错，请重新填写！');" + "</script>");
                }
            }
        }

        //新增
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            hdHandleType.Value = "add";
            hdGid.Value = getBSNO();
            hdGid.Value = hdGid.Value.ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        //删除
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Any reference count other than "0" blocks the delete.
            string strIO = T_ALL_DA.GetStrSQL("snum", "select count(*) as snum from code_voyno where VSID='" + SqlText(hdGid.Value.ToString().Trim()) + "'");
            if (strIO.Trim() != "0")
            {
                // On refusal, the script is written straight into the response and steps the
                // browser back.
                Response.Write("<script>alert('请先删除相关的航线信息！');history.back();</script>");
            }
            else
            {
                bool result = T_ALL_DA.GetExecuteSqlCommand("delete from code_vessel where VSID='" + SqlText(hdGid.Value.ToString().Trim()) + "'");
                if (result)
                {
                    hdHandleType.Value = "edit";
                    // After deleting, the form shows the first vessel by name. If the table is now
                    // empty, the fields clear and hdGid still holds the deleted key, which is what
                    // reloadParent receives.
                    getDataSet("select top 1 * from code_vessel order by VESSEL");
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>" + "reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','del');" + "</script>");
                }
                else
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
                }
            }
        }
    }
}
