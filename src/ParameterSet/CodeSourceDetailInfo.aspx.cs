/*
 * Edits one detail entry that belongs to a code source. The record's ID, its parent source ID and
 * the current mode (add or edit) are kept in hidden fields, so they survive postbacks. On first
 * load the page resolves the parent source from the query string, then either prepares a fresh ID
 * or loads the existing row. On later loads, a value in hdEnter triggers the save through
 * getEnter, which rejects empty or duplicate text before calling getAdd or getEdit. The add and
 * delete buttons switch the mode and the loaded row, and each successful change calls the
 * client-side reloadParent function.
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

namespace CalbeRo.ParameterSet
{
    public partial class CodeSourceDetailInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the last insert or update statement built by getAdd or getEdit.
        /// </summary>
        public string sSQL = string.Empty;
        /// <summary>
        /// The single data-access helper that runs every query on this page.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strdate;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 取值
            // Without a USERID in session, the request is transferred to the error page and the
            // rest of the load does not run.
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
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }
            #endregion 取值
            if (hdGid.Value != null)
            {
                // This check runs on every load, postback or not, so a non-empty hdEnter always
                // makes the save happen before the first-load setup below.
                if (hdEnter.Value != "")
                {
                    getEnter();
                }
            }
            if (!IsPostBack)
            {
                // SOURCEID takes priority over SOURCENAME. With only a name, the ID is found by
                // exact name match and the shown name is the trimmed query value.
                if (Request.QueryString["SOURCEID"] != null)
                {
                    hdSOURCEID.Value = Request.QueryString["SOURCEID"].ToString();
                    tbSOURCENAME.Text = T_ALL_DA.GetStrSQL("SOURCENAME", "select SOURCENAME from code_source where SOURCEID='" + SqlEscape(hdSOURCEID.Value) + "'");
                }
                else
                {
                    if (Request.QueryString["SOURCENAME"] != null)
                    {
                        string sOURCENAME = Request.QueryString["SOURCENAME"].ToString();//赋值
                        hdSOURCEID.Value = T_ALL_DA.GetStrSQL("SOURCEID", "select SOURCEID from code_source where SOURCENAME='" + SqlEscape(sOURCENAME) + "'");
                        tbSOURCENAME.Text = sOURCENAME.Trim();//详细
                    }
                }

                if (Request.QueryString["id"] != null)
                {
                    hdGid.Value = Request.QueryString["id"].ToString();//赋值
                }
                if (Request.QueryString["handle"] != null)
                {
                    hdHandleType.Value = Request.QueryString["handle"].ToString();//赋值  handle是第一次进入该页面执行的操作  add/edit/del 
                }
                // hdHandleType keeps its value across postbacks, so the mode chosen here lasts
                // until a button click or a successful save changes it.
                if (hdHandleType.Value.Trim() != "")
                {
                    string sHAND1 = hdHandleType.Value.Trim();
                    switch (sHAND1)
                    {
                        case "add":
                            // The new ID is created now so that getAdd can insert under it. Add
                            // and delete stay disabled until the record exists.
                            hdGid.Value = getBSNO();//赋值
                            hdGid.Value = hdGid.Value.ToString().Trim();//
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":

                            // The subquery adds the parent source's name to the detail row, so
                            // getDataSet can fill tbSOURCENAME from the same result.
                            getDataSet("select *,SOURCENAME=(select SOURCENAME from code_source where SOURCEID='" + SqlEscape(hdSOURCEID.Value) + "') from code_source_detail where SOURCEDETAILID='" + SqlEscape(hdGid.Value.Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                        default:

                            break;
                    }
                }

            }
        }
        protected void getClear()//清除
        {

            tbSOURCEDETAIL.Text = "";

        }
        /// <summary>
        /// Reads only the first row of the first table. On a null DataSet or zero rows, only the
        /// detail textbox is cleared, and hdGid and tbSOURCENAME keep their old values.
        /// </summary>
        protected void getDataSet(string str)//将数据付给标签
        {
            DataSet ds = T_ALL_DA.GetAllSQL(str);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {


                    hdGid.Value = ds.Tables[0].Rows[0]["SOURCEDETAILID"].ToString().Trim();

                    tbSOURCENAME.Text = ds.Tables[0].Rows[0]["SOURCENAME"].ToString().Trim();
                    tbSOURCEDETAIL.Text = ds.Tables[0].Rows[0]["SOURCEDETAIL"].ToString().Trim();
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
        /// Builds an ID as "SOUR" plus the GUID's 32 hex digits without dashes, giving 36
        /// characters in total.
        /// </summary>
        protected string getBSNO()//获取GID
        {

            string bsno = System.Guid.NewGuid().ToString();
            bsno = bsno.Replace("-", "");//这里去除生成GUID中的“-”，替换成“”空   根据类型做了修改
            bsno = "SOUR" + bsno;
            return bsno;


        }
        /// <summary>
        /// Inserts under the ID already stored in hdGid and returns the helper's success flag
        /// unchanged.
        /// </summary>
        protected bool getAdd()//添加
        {

            sSQL = "insert into code_source_detail(SOURCEDETAILID,SOURCEID,SOURCEDETAIL) values('" + SqlEscape(hdGid.Value.ToString().Trim()) + "',"
                + "'" + SqlEscape(hdSOURCEID.Value.Trim()) + "',"
                + "'" + SqlEscape(tbSOURCEDETAIL.Text.Trim()) + "')";
            bool bCz = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (bCz)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        /// <summary>
        /// Only the detail text is updated; the parent SOURCEID of an existing row is never changed
        /// here.
        /// </summary>
        protected bool getEdit()//编辑
        {
            sSQL = "update code_source_detail set SOURCEDETAIL='" + SqlEscape(tbSOURCEDETAIL.Text.Trim()) + "' where SOURCEDETAILID='" + SqlEscape(hdGid.Value.ToString().Trim()) + "'";
            bool bCz = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (bCz)
            {
                return true;
            }
            else
            {
                return false;
            }

        }
        protected void getEnter()//添加准备
        {
            // Text that is empty after trimming is refused with an alert, and nothing is written.
            if (tbSOURCEDETAIL.Text.Trim() == "")
            {
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('市场来源大类不允许为空！');</script>");
            }
            else
            {
                string strPSNO = "";
                bool bCZ = false;
                if (hdHandleType.Value.Trim().Equals("add"))
                {

                    // The duplicate check is limited to the same SOURCEID, so the same detail text
                    // may exist under other sources.
                    strPSNO = T_ALL_DA.GetStrSQL("SOURCEDETAIL", "select SOURCEDETAIL from code_source_detail where SOURCEDETAIL='" + SqlEscape(tbSOURCEDETAIL.Text.Trim()) + "' and SOURCEID='" + SqlEscape(hdSOURCEID.Value.Trim()) + "'");
                    if (strPSNO.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('市场来源细类不允许重复！');</script>");
                        return;
                    }

                    bCZ = getAdd();

                }
                else if (hdHandleType.Value.Trim().Equals("edit"))
                {
                    // The current row is excluded by ID, so saving an unchanged text during an
                    // edit does not count as a duplicate.
                    strPSNO = T_ALL_DA.GetStrSQL("SOURCEDETAIL", "select SOURCEDETAIL from code_source_detail where SOURCEDETAIL='" + SqlEscape(tbSOURCEDETAIL.Text.Trim()) + "' and SOURCEDETAILID<>'" + SqlEscape(hdGid.Value.ToString().Trim()) + "' and SOURCEID='" + SqlEscape(hdSOURCEID.Value.Trim()) + "'");
                    if (strPSNO.Trim() != "")
                    {
                        Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('市场来源细类不允许重复！');</script>");
                        return;
                    }

                    bCZ = getEdit();
                }
                // bCZ stays false when the mode is neither add nor edit, so that case ends in the
                // error alert.
                if (bCZ)
                {
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    // reloadParent receives the mode as it was before this save. A first save
                    // therefore reports "add", even though the mode switches to edit on the next
                    // line.
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(hdHandleType.Value.Trim()) + "');</script>");
                    // After a successful insert the mode becomes edit, so saving again updates
                    // this row instead of inserting a second one.
                    hdHandleType.Value = "edit";
                }
                else
                {
                    Page.ClientScript.RegisterStartupScript(this.GetType(), "key6", "<script>alert('出错，请重新填写！');</script>");
                }
            }
        }

        /// <summary>
        /// Does the same setup as the "add" case in Page_Load: new ID, cleared text, and both
        /// buttons disabled until saved.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            hdHandleType.Value = "add";
            hdGid.Value = getBSNO();//赋值
            hdGid.Value = hdGid.Value.ToString().Trim();//赋值
            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;

        }

        protected void ibDel_Click(object sender, EventArgs e)
        {
            // Only the row with the current hdGid is deleted.
            bool bCZ = T_ALL_DA.GetExecuteSqlCommand("delete from code_source_detail where SOURCEDETAILID='" + SqlEscape(hdGid.Value.ToString().Trim()) + "'");
            if (bCZ)
            {
                hdHandleType.Value = "edit";
                // After deleting, the page loads the remaining detail of the same source whose
                // text sorts first. If none remain, getDataSet clears the text and hdGid still
                // holds the deleted ID, which is then what reloadParent receives.
                getDataSet("select top 1  *,SOURCENAME=(select SOURCENAME from code_source where SOURCEID='" + SqlEscape(hdSOURCEID.Value) + "') from code_source_detail where SOURCEID='" + SqlEscape(hdSOURCEID.Value.Trim()) + "' order by SOURCEDETAIL");//最靠前的第一个
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key9", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(hdGid.Value.ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Page.ClientScript.RegisterStartupScript(this.GetType(), "key8", "<script>alert('删除出错！');</script>");
            }
        }

        /// <summary>
        /// Doubles every single quote so a value fits inside a quoted SQL string literal; for
        /// example, O'Neil becomes O''Neil. Null becomes an empty string.
        /// </summary>
        private string SqlEscape(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}
