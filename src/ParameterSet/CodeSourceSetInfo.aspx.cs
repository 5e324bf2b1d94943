/*
 * Edit form for one code_source record (SOURCEID, SOURCENAME), opened with handle=add or
 * handle=edit and an id. The current ID and mode live in the hidden fields hdGid and hdHandleType,
 * so they survive postbacks. Add creates a fresh ID up front, and saving through getEnter inserts
 * or updates depending on the mode, then switches to edit. Deleting loads another record into the
 * form. After each successful save or delete, a reloadParent script tells the hosting page which
 * ID and action applied.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Text.RegularExpressions;//解码

namespace CalbeRo.ParameterSet
{
    public partial class CodeSourceSetInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the last insert or update statement built by getAdd or getEdit.
        /// </summary>
        public string sSQL = string.Empty;
        public string strUserID=string.Empty;//记录USERID
        T_ALL_DA T_ALL_DA = new T_ALL_DA();//用来处理账号
        /// <summary>
        /// 装载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The save path runs whenever hdEnter carries a value, on every load including
            // postbacks, before the first-load setup below.
            if (Session["USERID"] != null)
            {
                //获取会话ID
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID;
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (hdGid.Value!= null)
            {
                // A non-empty hdEnter triggers getEnter, so the save happens during page load,
                // ahead of any button click handler.
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                // Handle and id are read only on the first load. After that the hidden fields keep
                // them.
                if (Request.QueryString["handle"] != null)
                {
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                }
                else
                {
                    hdHandleType.Value = "";
                }
                if (Request.QueryString["id"] != null)
                {
                    hdGid.Value = Request.QueryString["id"].ToString();
                }
                else
                {
                    hdGid.Value = "";
                }
                if (hdHandleType.Value.Trim() != "")//不为空则加载
                {
                    switch (hdHandleType.Value.Trim())
                    {
                        case "add":
                            // A new record gets its ID before any save, and the add and delete
                            // buttons stay disabled until it is saved.
                            hdGid.Value = getBSNO();
                            hdGid.Value = hdGid.Value.ToString().Trim();
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            // SqlEscape doubles any quotes in the ID before it goes into the WHERE
                            // literal.
                            getDataSet("select * from code_source where SOURCEID='" + SqlEscape(hdGid.Value.Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                    }
                }
                else
                {
                    //未传值不执行动作
                }
            }
        }

        /// <summary>
        /// SQL字符串中的单引号转义
        /// </summary>
        private static string SqlEscape(string value)
        {
            // Doubles every single quote so text stays inside a SQL string literal, e.g. a'b
            // becomes a''b. A null value is returned as null.
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary> 
        /// 进行页面控件初始化操作
        /// </summary>
        protected void getClear()
        {
            tbSOURCENAME.Text = "";
        }
        /// <summary>
        /// 获取市场来源大类信息
        /// </summary>
        protected void getDataSet(string str)
        {
            //根据查询将内容填充
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            // When there is no DataSet or no row, only the name is cleared. hdGid keeps its
            // previous value.
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    hdGid.Value = ds.Tables[0].Rows[0]["SOURCEID"].ToString().Trim();
                    tbSOURCENAME.Text = ds.Tables[0].Rows[0]["SOURCENAME"].ToString().Trim();
                }
                else
                {
                    //无数据则无操作
                    getClear();
                }
            }
            else
            {
                getClear();
            }
        }
        protected string getBSNO()
        {
            // For example, a GUID's 36 characters lose their 4 hyphens, leaving 32 hex digits, and
            // the SOUR prefix makes a 36-character ID.
            string countGid = System.Guid.NewGuid().ToString();
            countGid = countGid.Replace("-", "");
            countGid = "SOUR" + countGid;
            return countGid;
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <returns></returns>
        protected bool getAdd()
        {
            sSQL = "insert into code_source(SOURCEID,SOURCENAME) values('" + SqlEscape(hdGid.Value.ToString().Trim()) + "'";
            sSQL = sSQL + ",'" + SqlEscape(tbSOURCENAME.Text.Trim()) + "')";
           
            // Returns the result of GetExecuteSqlCommand unchanged.
            bool countr = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (countr)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        /// <returns></returns>
        protected bool getEdit()
        {
            sSQL = "update code_source set SOURCENAME='" + SqlEscape(tbSOURCENAME.Text.Trim()) + "'";
          
            sSQL = sSQL + " where SOURCEID='" + SqlEscape(hdGid.Value.ToString().Trim()) + "'";
            bool countr = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (countr)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 回车
        /// </summary>
        protected void getEnter()
        {
            // A blank name is rejected before any database call.
            if (tbSOURCENAME.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('市场来源大类不允许为空！');</script>");
                return;
            }
            string sReturn = "";
            bool sResult = false;
            //不为空则判断当前是添加、编辑操作
            if (hdHandleType.Value.Trim().Equals("add"))
            {
                //判断市场来源大类名称是否存在
                sReturn = T_ALL_DA.GetStrSQL("SOURCENAME", "select SOURCENAME from code_source where SOURCENAME='" + SqlEscape(tbSOURCENAME.Text.Trim()) + "'");
                if (sReturn.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('市场来源大类不允许重复！');</script>");
                    return;
                }
                sResult = getAdd();
            }
            else if (hdHandleType.Value.Trim().Equals("edit"))
            {
                //判断是否重复
                sReturn = T_ALL_DA.GetStrSQL("SOURCENAME", "select SOURCENAME from code_source where SOURCENAME='" + SqlEscape(tbSOURCENAME.Text.Trim()) + "' and SOURCEID<>'" + SqlEscape(hdGid.Value.ToString().Trim()) + "'");
                if (sReturn.Trim() != "")
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('市场来源大类不允许重复！');</script>");
                    return;
                }
                sResult = getEdit();
            }

            //成功后的提示
            if (sResult)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                //父页面重新加载
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandleType.Value.Trim()) + "');</script>");
                // Switching to edit makes later saves from the same form update the inserted row
                // instead of inserting it again.
                hdHandleType.Value = "edit";
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
            }
        }
        /// <summary>
        ///增加操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            hdHandleType.Value = "add";
            hdGid.Value = getBSNO();
            hdGid.Value = hdGid.Value.ToString().Trim();
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }
        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Deletion is refused while code_source_detail rows still reference this SOURCEID. The
            // count comes back as text, and only "0" lets the delete continue.
            string countr = T_ALL_DA.GetStrSQL("snum", "select count(*) as snum from code_source_detail where SOURCEID='" + SqlEscape(hdGid.Value.ToString().Trim()) + "'");
            if (countr.Trim() != "0")
            {
                Response.Write("<script>alert('请先删除相关的细类信息！');history.back();</script>");
                return;
            }

            //不存在则删主表
            bool sResult = T_ALL_DA.GetExecuteSqlCommand("delete from code_source where SOURCEID='" + SqlEscape(hdGid.Value.ToString().Trim()) + "'");
            if (sResult)
            {
                //成功则修改处理标志
                hdHandleType.Value = "edit";
                // After the delete, the form shows the first remaining record by SOURCENAME, so
                // hdGid and the ID sent to reloadParent belong to that record. If no record
                // remains, hdGid keeps the deleted ID.
                getDataSet("select top 1 * from code_source order by SOURCENAME");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                //父页面重新加载
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        
        }
    }
}
