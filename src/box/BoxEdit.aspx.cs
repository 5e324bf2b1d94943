/*
 * Adds or edits one container record, chosen by the handle and id query values. Page_Load binds
 * the owner and type lists on first load. In edit mode it also fills the form through CreateData
 * and keeps the loaded number in hfCntrNo. ibsave_Click checks the number and builds insert and
 * update statements from the form plus position and remark parameters. It rejects duplicate
 * numbers, then runs the statement that matches the handle. On edit it can also rename the number
 * in container_business and clear vessel and voyage, both keyed by the number kept in hfCntrNo.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using WebSqlHelper;
using System.Data.OleDb;

namespace CalbeRo.box
{
    public partial class BoxEdit : System.Web.UI.Page
    {
        /// <summary>
        /// Read on every request, postbacks included, so the save handler sees the same mode and id
        /// as the first load.
        /// </summary>
        protected string cmd, id;
        protected void Page_Load(object sender, EventArgs e)
        {
            cmd = Request["handle"];
            id = Request["id"];

            if (!IsPostBack)
            {
                // The lists are bound before CreateData runs, so the loaded row can select items
                // in them.
                HttpHelper.BindDropDownList(CntrOwner, BaseClass.db.GetSqlStrTable("select * from info_client where ISCARRIER = 1", new DbParameter[] { }), "shortname", "codename", 1);
                HttpHelper.BindDropDownList(Cntype, BaseClass.db.GetSqlStrTable("select * from code_ctn", new DbParameter[] { }), "ctn", "ctn", 1);
                if (cmd == "edit")
                {
                    CheckBox1.Visible = true;
                    CreateData();
                    // Captured after CreateData, so it keeps the number as loaded even if the user
                    // edits the text box before saving.
                    hfCntrNo.Value = cntrno.Text;
                }
            }

            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboPort();</script>");
        }
        private void CreateData()
        {
            // Looked up by the id parameter. When no row is found, the form is left empty.
            DataRow dr = BaseClass.db.GetSqlStrRow("select * from container_info where Cntrid=@id", new System.Data.Common.DbParameter[] { BaseClass.db.GetParameter("id", id) });
            if (dr != null)
            {
                BaseClass.InitValue(CntrOwner, dr);
                // The port code is shown through its looked-up name in hd_comboPORT, while hd_port
                // keeps the raw code.
                hd_comboPORT.Value = getPortName(dr["position"].ToString());
                hd_port.Value = dr["position"].ToString();
                Buytime.Text = DateHelper.dateFormat(dr["buytime"].ToString(), "yyyy-MM-dd");
                Rent_begintime.Text = DateHelper.dateFormat(dr["Rent_begintime"].ToString(), "yyyy-MM-dd");
                Rent_endtime.Text = DateHelper.dateFormat(dr["Rent_endtime"].ToString(), "yyyy-MM-dd");
                tbREMARK.Text = dr["REMARK"].ToString();
            }
        }
        protected void ibsave_Click(object sender, ImageClickEventArgs e)
        {
            if (string.IsNullOrEmpty(cntrno.Text.Trim()))
            { Alert("请输入箱号"); return; }

            // Format validation beyond the empty check is done by Common.isCntrNO.
            if (!Common.isCntrNO(cntrno.Text))
            {
                Alert("错误的箱号,请重新输入");
                return;
            }

            string cas_position = Request["ddlPORT"].ToString();
            string Status_id = Request["Status"].ToString();

            string f1 = "", f2 = "", f3 = "";
            // The condition 1>2 never matches, so only the table's column schema comes back, for
            // CreateSql to use.
            DataTable dts = BaseClass.db.GetSqlStrTable("select * from container_info where 1>2", new System.Data.Common.DbParameter[] { });
            List<DbParameter> pers = new List<DbParameter>();
            // Judging by their use, f1 goes into the insert column list, f2 into its values list
            // and f3 into the update's set list. Any trailing commas are trimmed below.
            BaseClass.CreateSql(cntrno, dts, ref f1, ref f2, ref f3, ref pers);

            string strSql = "insert into container_info (" + f1.TrimEnd(',')
                + ",position,positionname,REMARK) values (" + f2.TrimEnd(',')
                + ",@position,@positionname,@remark)";
            string strSqlup = "update container_info set " + f3.TrimEnd(',')
                + ",position=@position,positionname=@positionname,REMARK=@remark where cntrid=@id";
            // These three parameters serve both statements. On edit, the id parameter is added
            // after the duplicate check.
            pers.Add(BaseClass.db.GetParameter("position", cas_position));
            pers.Add(BaseClass.db.GetParameter("positionname", hd_comboPORT.Value));
            pers.Add(BaseClass.db.GetParameter("remark", tbREMARK.Text.Trim()));
            if (cmd == "edit")
            {
                // The duplicate check leaves out this record's own id, so saving without changing
                // the number passes.
                if (BaseClass.db.GetSqlStrTable("select * from container_info where CntrNo=@cntrno and cntrid!=@id",
                    new DbParameter[] { BaseClass.db.GetParameter("cntrno", cntrno.Text.Trim()), BaseClass.db.GetParameter("id", id) }).Rows.Count > 0)
                {
                    Alert("此箱号的箱子已经录入");
                    return;
                }
                pers.Add(BaseClass.db.GetParameter("id", id));
                BaseClass.db.SetSqlStrNonQuery(strSqlup, pers.ToArray());

                // The checkbox is made visible only in edit mode. When it is checked, business
                // rows under the old number are moved to the new one.
                if (CheckBox1.Checked)
                {
                    BaseClass.db.SetSqlStrNonQuery("update container_business set Box_No=@newno where box_no=@oldno",
                        new DbParameter[] { BaseClass.db.GetParameter("newno", cntrno.Text), BaseClass.db.GetParameter("oldno", hfCntrNo.Value) });
                }
                // Runs after the update and matches on hfCntrNo, the number as it was loaded.
                if (Status_id.ToString() == "5")
                {
                    //进场后清空船名航次
                    BaseClass.db.SetSqlStrNonQuery("update container_info set Vessel='',Voyage='' where cntrno=@oldno",
                        new DbParameter[] { BaseClass.db.GetParameter("oldno", hfCntrNo.Value) });
                }
            }
            else if (cmd == "add")
            {
                // Adding checks the number against every existing record.
                if (BaseClass.db.GetSqlStrTable("select * from container_info where CntrNo=@cntrno",
                    new DbParameter[] { BaseClass.db.GetParameter("cntrno", cntrno.Text.Trim()) }).Rows.Count > 0)
                {
                    Alert("此箱号的箱子已经录入");
                    return;
                }
                BaseClass.db.SetSqlStrNonQuery(strSql, pers.ToArray());
            }
            // Reached whenever no check failed. With a handle other than edit or add, nothing is
            // saved before this message.
            Alert2("已保存成功");
        }
        protected void ibAdd_Click(object sender, ImageClickEventArgs e)
        {
            // Reloads the page as a blank add form.
            Response.Redirect("BoxEdit.aspx?handle=add");
        }
        /// <summary>
        /// 取得港口名称
        /// </summary>
        /// <param name="portid">港口编码</param>
        /// <returns>港口名称</returns>
        public string getPortName(string portid)
        {
            // Returns an empty name when no port matches or when the lookup throws.
            string name = "";
            try
            {
                DataRow row = BaseClass.db.GetSqlStrRow("select * from code_disport where portid=@portid", new DbParameter[] { BaseClass.db.GetParameter("portid", portid) });
                if (row != null)
                {
                    name = row["PORT"].ToString().Trim();
                }
            }
            catch
            { }
            return name;
        }
        #region 公共函数

        public void Alert(string msg)
        {
            // A random key keeps several alerts in one response from replacing each other.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + msg + "');", true);
        }
        public void Alert2(string msg)
        {
            // Reloads the parent's opener after the alert so its list reflects the save.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + msg + "');window.parent.opener.location.href = window.parent.opener.location.href;", true);
        }
        public void Run(string script)
        {
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), script, true);
        }
        public void ShowMessageAndRedirect(string Message, string Redirect)
        {
            // An empty Redirect gives a plain alert with no navigation.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + Message + "');" + (string.IsNullOrEmpty(Redirect) ? "" : "location='" + Redirect + "';"), true);
        }

        #endregion

    }
}
