/*
 * Edit form for a single wms_storage_area row, opened with handle=add or handle=edit and an id in
 * the query string. The mode and GID live in ViewState, mirrored into hidden fields, across
 * postbacks. ibEnter_Click checks that code and name are unique and that a renamed or deleted name
 * is not referenced by wms_in or wms_out_detail, then runs getAdd or getEdit. ibAdd_Click resets
 * the form into add mode. ibDel_Click deletes the row after the same reference check. A successful
 * save or delete calls the client reloadParent function with the GID and the action.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
namespace CalbeRo.ParameterSet
{
    public partial class CodeWmsStorageAreaSet : PageBase
    {
        #region --全局变量

        private string strUserID;
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        public string strHandleType = string.Empty;

        /// <summary>
        /// Holds the last INSERT or UPDATE text built by getAdd or getEdit.
        /// </summary>
        public string sSQL = string.Empty;

        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        #endregion

        /// <summary>
        /// Doubles single quotes so user text stays inside the quoted SQL literals built below.
        /// Null passes through unchanged.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            #region --初始的权限区域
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
            // Show name, company and department are optional, and each field stays null when its
            // session key is absent.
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
            #endregion
            if (!IsPostBack)
            {
                #region 系统权限

                // Mode and id are read only on the first request. Later postbacks rely on the
                // copies kept in ViewState.
                if ((Request.QueryString["handle"] != null))
                {
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    hdHandleType.Value = Request.QueryString["handle"].ToString();
                    strHandleType = Request.QueryString["handle"].ToString();
                    if (Request.QueryString["id"] != null)
                    {
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }

                    // "add" starts an empty form with Add and Delete disabled. "edit" loads the
                    // row named by id. Any other handle value leaves the form untouched.
                    switch (strHandleType)
                    {
                        case "add":
                            getClear();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            break;
                        case "edit":
                            getDataSet("select * from wms_storage_area where Gid='" + SqlText(ViewState["GID"].ToString().Trim()) + "'");
                            ibDel.Enabled = true;
                            ibAdd.Enabled = true;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                }
                #endregion
            }
            // Registered on every request, including postbacks, so the client-side combo is
            // rebuilt after each round trip.
            Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>initComboSTORAGENAME();</script>");
        }

        protected void getClear()
        {
            hd_comboSTORAGENAME.Value = "";

            tbAREACODE.Text = "";
            tbAREANAME.Text = "";
            tbACREAGE.Text = "";
            cbISENABLE.Checked = false;
        }
        /// <summary>
        /// Only the first row is used, and its GID replaces ViewState["GID"]. After a delete, this
        /// is how the form moves on to another record. A null result or no rows clears the fields
        /// but leaves ViewState["GID"] as it was.
        /// </summary>
        protected void getDataSet(string str)
        {
            System.Data.DataSet T_ALL_DS = T_ALL_DA.GetAllSQL(str);
            if (T_ALL_DS != null)
            {
                if (T_ALL_DS.Tables[0].Rows.Count > 0)
                {
                    ViewState["GID"] = T_ALL_DS.Tables[0].Rows[0]["GID"].ToString().Trim();
                    hd_comboSTORAGENAME.Value = T_ALL_DS.Tables[0].Rows[0]["STORAGENAME"].ToString().Trim();
                    tbAREACODE.Text = T_ALL_DS.Tables[0].Rows[0]["AREACODE"].ToString().Trim();
                    tbAREANAME.Text = T_ALL_DS.Tables[0].Rows[0]["AREANAME"].ToString().Trim();
                    tbACREAGE.Text = T_ALL_DS.Tables[0].Rows[0]["ACREAGE"].ToString().Trim();
                    cbISENABLE.Checked = false;
                    // The ISENABLE value is compared as text against "True", the string a true bit
                    // column converts to.
                    if (T_ALL_DS.Tables[0].Rows[0]["ISENABLE"].ToString().Trim().Equals("True"))
                    {
                        cbISENABLE.Checked = true;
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

        protected bool getAdd()
        {
            // A fresh GUID is generated at save time, replacing the one ibAdd_Click placed in
            // ViewState.
            ViewState["GID"] = System.Guid.NewGuid().ToString();
            hdGid.Value = ViewState["GID"].ToString().Trim();
            // Checked is concatenated as 'True' or 'False', which SQL Server converts to a bit.
            // Both timestamps come from the database server's getdate().
            sSQL = "insert into wms_storage_area(GID,STORAGENAME,AREACODE,AREANAME,ACREAGE,ISENABLE,CREATEUSER,CREATETIME,MODIFIEDUSER,MODIFIEDTIME) values('" + ViewState["GID"].ToString().Trim() + "','" + SqlText(hd_comboSTORAGENAME.Value.Trim()) + "','" + SqlText(tbAREACODE.Text.Trim()) + "','" + SqlText(tbAREANAME.Text.Trim()) + "','" + SqlText(tbACREAGE.Text.Trim()) +
                    "','" + this.cbISENABLE.Checked + "','" + SqlText(strUserID.Trim()) + "',getdate(),'" + SqlText(strUserID.Trim()) + "',getdate())";
            bool T_ALL_B = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (T_ALL_B)
            {
                // After a successful insert the form switches to edit mode, so the next save
                // updates this row instead of inserting another.
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        protected bool getEdit()
        {
            // The row is chosen by ViewState["GID"], so the GID loaded or created earlier must
            // still be present.
            sSQL = "update wms_storage_area set STORAGENAME='" + SqlText(hd_comboSTORAGENAME.Value.Trim()) + "',AREACODE='" + SqlText(tbAREACODE.Text.Trim()) + "',AREANAME='" + SqlText(tbAREANAME.Text.Trim()) + "',ACREAGE='" + SqlText(tbACREAGE.Text.Trim()) +
                "',ISENABLE='" + this.cbISENABLE.Checked + "',MODIFIEDUSER='" + SqlText(strUserID.Trim()) + "',MODIFIEDTIME=getdate()  where GID='" + SqlText(ViewState["GID"].ToString().Trim()) + "'";
            bool T_ALL_B = T_ALL_DA.GetExecuteSqlCommand(sSQL);
            if (T_ALL_B)
            {
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only resets the form and mode. Nothing is written until ibEnter_Click runs.
        /// </summary>
        protected void ibAdd_Click(object sender, EventArgs e)
        {
            ViewState["strHandleType"] = "add";
            hdHandleType.Value = "add";
            ViewState["GID"] = System.Guid.NewGuid().ToString();
            hdGid.Value = ViewState["GID"].ToString().Trim();

            getClear();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
        }

        protected void ibDel_Click(object sender, EventArgs e)
        {
            // A row with an empty name skips both reference checks and is deleted directly.
            string Temp = T_ALL_DA.GetStrSQL("AREANAME","select [AREANAME] from wms_storage_area where GID='" + SqlText(ViewState["GID"].ToString().Trim()) + "'");
            if (Temp.Trim() != "")
            {
                string OldName = Temp;
                Temp = T_ALL_DA.GetStrSQL("AREANAME", "select AREANAME from wms_in where AREANAME='" + SqlText(OldName.Trim()) + "'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许删除！');</script>");
                    return;
                }
                Temp = T_ALL_DA.GetStrSQL("AREANAME", "select AREANAME from wms_out_detail where AREANAME='" + SqlText(OldName.Trim()) + "'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许删除！');</script>");
                    return;
                }
            }
            bool b=T_ALL_DA.GetExecuteSqlCommand("delete from wms_storage_area where GID='" + SqlText(ViewState["GID"].ToString().Trim()) + "'");
            if (b)
            {
                ViewState["strHandleType"] = "edit";
                hdHandleType.Value = "edit";
                // After the delete, the form shows the first remaining row by name. Unless the
                // table is now empty, ViewState["GID"] then holds that row's GID, and that GID is
                // the one passed to reloadParent.
                getDataSet("select top 1 * from wms_storage_area order by AREANAME");
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                // JavaScriptStringEncode escapes the GID so it fits inside the quoted script
                // argument.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key10", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','del');</script>");
            }
            else
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                Response.Write("<script>alert('删除出错！');</script>");
            }
        }
        protected void ibEnter_Click(object sender, ImageClickEventArgs e)
        {
            string Temp = "";
            bool blshow = false;
            strHandleType = ViewState["strHandleType"].ToString();
            // In add mode, any existing row with the same code or name blocks the save.
            if (strHandleType.Equals("add"))
            {
                Temp = T_ALL_DA.GetStrSQL("AREACODE","select AREACODE from wms_storage_area where AREACODE='" + SqlText(tbAREACODE.Text.Trim()) + "'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('代码不允许重复！');</script>");
                    return;
                }
                Temp =T_ALL_DA.GetStrSQL("AREANAME","select [AREANAME] from wms_storage_area where [AREANAME]='" + SqlText(tbAREANAME.Text.Trim()) + "'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>alert('名称不允许重复！');</script>");
                    return;
                }
                blshow = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode, the uniqueness checks exclude the row being edited, so saving with
                // unchanged values passes.
                Temp = T_ALL_DA.GetStrSQL("AREACODE", "select AREACODE from wms_storage_area where AREACODE='" + SqlText(tbAREACODE.Text.Trim()) + "' and GID<>'"+SqlText(ViewState["GID"].ToString().Trim())+"'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>alert('库位代码不允许重复！');</script>");
                    return;
                }
                Temp = T_ALL_DA.GetStrSQL("AREANAME", "select [AREANAME] from wms_storage_area where [AREANAME]='" + SqlText(tbAREANAME.Text.Trim()) + "' and GID<>'" + SqlText(ViewState["GID"].ToString().Trim()) + "'");
                if (Temp.Trim() != "")
                {
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key4", "<script>alert('库位名称不允许重复！');</script>");
                    return;
                }

                Temp =T_ALL_DA.GetStrSQL("AREANAME","select [AREANAME] from wms_storage_area where GID='" + SqlText(ViewState["GID"].ToString().Trim()) + "'");
                // The stored name is compared with the entered one. A rename is refused while the
                // old name is still referenced by wms_in or wms_out_detail.
                if (Temp.Trim() != this.tbAREANAME.Text.Trim())
                {
                    string OldName = Temp;
                    Temp =T_ALL_DA.GetStrSQL("AREANAME","select AREANAME from wms_in where AREANAME='" + SqlText(OldName.Trim()) + "'");
                    if (Temp.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许修改！');</script>");
                        return;
                    }
                    Temp = T_ALL_DA.GetStrSQL("AREANAME", "select AREANAME from wms_out_detail where AREANAME='" + SqlText(OldName.Trim()) + "'");
                    if (Temp.Trim() != "")
                    {
                        this.Page.ClientScript.RegisterStartupScript(GetType(), "key5", "<script>alert('库位名称已经启用，因此不允许修改！');</script>");
                        return;
                    }
                }
                blshow = getEdit();
            }
            // A mode other than add or edit leaves blshow false and ends with the error alert.
            // strHandleType was read before getAdd changed ViewState, so reloadParent receives
            // "add" for a newly inserted row.
            if (blshow)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key6", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(ViewState["GID"].ToString().Trim()) + "','" + strHandleType.Trim() + "');</script>");
            }
            else
            {
                // Response.Write places the alert script directly into the response output.
                Response.Write("<script>alert('出错，请重新填写！');</script>");
            }
        }
 
    }
}
