/*
 * Serves a page that bulk-imports box number information for one vessel voyage. On the first load
 * it fills the Vessel list from code_vessel, and every request registers the initComboPort startup
 * script. The image button checks the required inputs in order and stops at the first gap with an
 * alert. Once all are present, it hands them with the session user to BoxDA.importBox and shows
 * the returned text through Alert2. The Excel helpers read workbooks through the Jet OLE DB
 * provider.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data.OleDb;
using WebSqlHelper;


namespace CalbeRo.box
{
    public partial class BoxBusinessInputs : System.Web.UI.Page
    {
        private CalbeRo.EntityDA.BoxDA business = new CalbeRo.EntityDA.BoxDA();
        /// <summary>
        /// Stays null when the session has no SHOWNAME, and that null is then passed to importBox
        /// as the operator.
        /// </summary>
        private string username;
        /// <summary>
        /// 船名、箱型等列表
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //currentuser 操作人员
            if (Session["SHOWNAME"] != null) { username = Session["SHOWNAME"].ToString(); };

            if (!IsPostBack)
            {
                // Binds only on the first request, using column vessel as both text and value.
                // Postbacks do not rebind the list here, so the user's selection is kept.
                WebSqlHelper.HttpHelper.BindDropDownList(Vessel, BaseClass.db.GetSqlStrTable("select * from code_vessel"), "vessel", "vessel", 1);
                bindVessel();
            }

            // Registered on every request, postbacks included, so initComboPort is called again
            // after each round trip.
            this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key0", "<script>initComboPort();</script>");
        }

        protected void bindVessel()
        {
        }


        /// <summary>
        /// 批量导入箱&箱费用
        /// </summary>
        protected void ibexcel_Click(object sender, ImageClickEventArgs e)
        {
            // The checks run in a fixed order and return at the first failure, so each click shows
            // at most one alert. Nothing is imported unless every field is filled.
            if (String.IsNullOrEmpty(Vessel.SelectedValue))
            {
                Alert("请选择船名");
                return;
            }

            if (String.IsNullOrEmpty(Voyage.Text))
            {
                Alert("请输入航次");
                return;
            }

            if (String.IsNullOrEmpty(Etd.Text))
            {
                Alert("请输入ETD");
                return;
            }

            if (String.IsNullOrEmpty(ReachTime.Text))
            {
                Alert("请输入到达日期");
                return;
            }

            // Both ports are read from the posted form values named ddlPORT0 and ddlPORT, not from
            // the server-side HtmlSelect controls.
            if (String.IsNullOrEmpty(Request["ddlPORT0"].ToString()))
            {
                Alert("请选择起运港");
                return;
            }

            if (String.IsNullOrEmpty(Request["ddlPORT"].ToString()))
            {
                Alert("请选择目的港");
                return;
            }

            if (!String.IsNullOrEmpty(content.Text))
            {
                // Argument order matters here. The destination port (ddlPORT) comes before
                // hd_comboPORT and the reach time, and the start port (ddlPORT0) follows them.
                Alert2(business.importBox(Vessel.SelectedValue, Voyage.Text, Etd.Text, Request["ddlPORT"].ToString(),
                                          hd_comboPORT.Value, ReachTime.Text, Request["ddlPORT0"].ToString(),
                                          content.Text, username));
            }
            else
            {
                Alert("请输入要批量导入的箱号信息");
            }
        }

        public DataSet LoadDataFromExcel(string filePath, string table)
        {
            // IMEX=1 makes Jet read mixed-type columns as text. The sheet is addressed as [name$],
            // so table must be a bare sheet name; for example, "Sheet1" becomes [Sheet1$].
            string strConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filePath + ";" + @"Extended Properties='Excel 8.0;IMEX=1;'";
            using (OleDbConnection conn = new OleDbConnection(strConn))
            {
                conn.Open();
                string strSel = @"SELECT * FROM  [" + table + "$]";
                OleDbDataAdapter dataadapter = new OleDbDataAdapter(strSel, conn);
                DataSet ds = new DataSet();
                dataadapter.Fill(ds);
                return ds;
            }
        }

        public ArrayList ExcelSheetName(string filepath)
        {
            ArrayList arrTableName = new ArrayList();
            string strConn = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + filepath + ";" + @"Extended Properties='Excel 8.0;IMEX=1;'";
            OleDbConnection Conn = new OleDbConnection(strConn);
            Conn.Open();
            // Asks the schema only for entries whose type is TABLE. Column 2 is TABLE_NAME, and
            // TrimEnd strips every trailing $, so "Sheet1$" becomes "Sheet1".
            DataTable sheetNames = Conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
            Conn.Close();
            foreach (DataRow dr in sheetNames.Rows)
            {
                arrTableName.Add(dr[2].ToString().TrimEnd('$'));
            }
            return arrTableName;
        }

        #region 页面级的方法

        /// <summary>
        /// 弹出提示窗口
        /// </summary>
        /// <param name="msg"></param>
        public void Alert(string msg)
        {
            // Each call uses a new key from RndNum(8), because ScriptManager ignores a second
            // block with the same type and key. The message is JavaScript-escaped so its quotes
            // stay inside the alert literal.
            ScriptManager.RegisterClientScriptBlock(this,
                                                    GetType(),
                                                    WebSqlHelper.Common.RndNum(8),
                                                    "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');",
                                                    true);
        }


        public void Alert2(string msg)
        {
            // After the alert, it reloads the page that opened the parent window by reassigning
            // that page's own href.
            ScriptManager.RegisterClientScriptBlock(this,
                                                    GetType(),
                                                    WebSqlHelper.Common.RndNum(8),
                                                    "alert('" + HttpUtility.JavaScriptStringEncode(msg) +
                                                    "');window.parent.opener.location.href = window.parent.opener.location.href;",
                                                    true);
        }

        /// <summary>
        /// 执行传入的脚本
        /// </summary>
        /// <param name="script">要执行的脚本</param>
        public void Run(string script)
        {
            // Unlike Alert, the script is registered as given, with no encoding.
            ScriptManager.RegisterClientScriptBlock(this,
                                                    GetType(),
                                                    WebSqlHelper.Common.RndNum(8),
                                                    script,
                                                    true);
        }

        /// <summary>
        /// 弹出消息并加载指定URL
        /// </summary>
        /// <param name="Message">消息内容</param>
        /// <param name="Redirect">要加载的URL</param>
        public void ShowMessageAndRedirect(string Message, string Redirect)
        {
            //当Redirect非空时，设置url
            ScriptManager.RegisterClientScriptBlock(this,
                                                    GetType(),
                                                    WebSqlHelper.Common.RndNum(8),
                                                    "alert('" + HttpUtility.JavaScriptStringEncode(Message) + "');" +
                                                    (String.IsNullOrEmpty(Redirect)
                                                         ? ""
                                                         : ("location='" + HttpUtility.JavaScriptStringEncode(Redirect) + "';")),
                                                    true);
        }

        #endregion

    }
}
