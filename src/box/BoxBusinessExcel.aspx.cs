/*
 * Imports container business rows from an uploaded spreadsheet for one vessel voyage. Page_Load
 * fills the vessel list on first load and registers the client combo initializer on every request.
 * ibexcel_Click checks the form and saves the upload under a timestamped name. It then lists the
 * sheets with ExcelSheetName, loads the first one with LoadDataFromExcel, and passes the first
 * table plus the voyage fields to BoxDA.importBoxBusiness. The text that call returns is shown
 * with Alert2.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using WebSqlHelper;
using System.Data.OleDb;
using System.IO;

namespace CalbeRo.box
{
    public partial class BoxBusinessExcel : System.Web.UI.Page
    {
        private CalbeRo.EntityDA.BoxDA business = new CalbeRo.EntityDA.BoxDA();
        /// <summary>
        /// Display name from the session. It stays empty when the session has none and is passed to
        /// the import as the user.
        /// </summary>
        private string username = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["SHOWNAME"] != null)
            {
                username = Session["SHOWNAME"].ToString();
            }
            if (!IsPostBack)
            {
                // Bound only on first load so the user's vessel choice survives postbacks.
                HttpHelper.BindDropDownList(Vessel, BaseClass.db.GetSqlStrTable("select * from code_vessel order by VESSEL", new DbParameter[] { }), "vessel", "vessel", 1);
                bindVessel();
            }

            // Registered on every request, postbacks included, so the port combos are set up again
            // after each round trip.
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboPort();</script>");
        }
        protected void bindVessel()
        { 
        
        }
        protected void ibexcel_Click(object sender, EventArgs e)
        {
            // Each check returns on the first failure, so at most one alert is shown. Port values
            // are read by name from the raw request, not from the select controls.
            if (string.IsNullOrEmpty(Vessel.SelectedValue)) { Alert("请选择船名"); return; }
            if (string.IsNullOrEmpty(Voyage.Text)) { Alert("请输入航次"); return; }
            if (string.IsNullOrEmpty(Etd.Text)) { Alert("请输入ETD"); return; }
            if (string.IsNullOrEmpty(ReachTime.Text)) { Alert("请输入到达日期"); return; }
            if (string.IsNullOrEmpty(Request["ddlPORT0"].ToString())) { Alert("请选择起运港"); return; }
            if (string.IsNullOrEmpty(Request["ddlPORT"].ToString())) { Alert("请选择目的港"); return; }

            if (!string.IsNullOrEmpty(file.FileName))
            {
                // The file name is the current time to the second, always with an .xls extension.
                // Two uploads in the same second get the same path, and the later SaveAs replaces
                // the earlier file.
                string uploadpath = Server.MapPath("/Reports/Import/" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xls");
                file.PostedFile.SaveAs(uploadpath);
                // Only the first sheet name returned by the provider is loaded, and only its first
                // table is imported.
                DataSet ds = LoadDataFromExcel(uploadpath, ExcelSheetName(uploadpath)[0].ToString());
                Alert2(business.importBoxBusiness(ds.Tables[0], Vessel.SelectedValue, Voyage.Text, Etd.Text,
                    Request["ddlPORT"].ToString(), hd_comboPORT.Value, ReachTime.Text, Request["ddlPORT0"].ToString(), username));
            }
            else
            {
                Alert("请选择要导入的文件");
                return;
            }
        }
        /// <summary>
        /// 读Excel文件
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="table">Excel中的sheet名</param>
        /// <returns></returns>
        public DataSet LoadDataFromExcel(string filePath, string table)
        {
            //File Path 是你存储excel的路径
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0" +
                ";Data Source=" + filePath + ";" + "Extended Properties='Excel 8.0;IMEX=1;'";

            using (OleDbConnection conn = new OleDbConnection(strConn))
            {
                conn.Open();
                // The sheet name arrives without its trailing "$". It is added back here in
                // brackets to address the whole sheet as a table.
                string strExcel = "SELECT * FROM  [" + table + "$]";
                OleDbDataAdapter myCommand = new OleDbDataAdapter(strExcel, conn);
                DataSet ds = new DataSet();
                // The using block disposes the connection after Fill, and the filled DataSet stays
                // usable after that.
                myCommand.Fill(ds);
                return ds;
            }
        }
        public ArrayList ExcelSheetName(string filepath)
        {
            ArrayList list = new ArrayList();
            //File Path 是你存储excel的路径
            string strConn = "Provider=Microsoft.Jet.OLEDB.4.0" +
                ";Data Source=" + filepath + ";" + "Extended Properties='Excel 8.0;IMEX=1;'";
            OleDbConnection conn = new OleDbConnection(strConn);
            conn.Open();
            // The restriction array keeps only TABLE entries. Column 2 of the schema table holds
            // the table name.
            DataTable dt = conn.GetOleDbSchemaTable(System.Data.OleDb.OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            // The schema table is disconnected, so the connection can be closed before its rows
            // are read.
            conn.Close();
            foreach (DataRow dr in dt.Rows)
            {
                // The trailing "$" is trimmed so LoadDataFromExcel can append it again.
                list.Add(dr[2].ToString().TrimEnd(new char[] { '$' }));
            }
            return list;
        }
        #region 公共函数

        public void Alert(string msg)
        {
            // An eight-character random key keeps several alerts in one response from replacing
            // each other.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), Common.RndNum(8), "alert('" + msg + "');", true);
        }
        public void Alert2(string msg)
        {
            // After the alert, the opener of the parent window is reloaded so its list shows the
            // imported rows.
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
