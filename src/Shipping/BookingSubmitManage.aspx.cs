/*
 * Serves a report page that reads the logged-in user from session, fills a module dropdown on the
 * first request, and on search binds fee rows from VW_OP_SEA_ALL_FEE to a grid and rows from
 * VW_OP_SEA_ALL to a second dropdown, both filtered by the condition text in hid_sel. The Excel
 * button runs the query held in hdSQL and streams the result to the browser, using the header text
 * in hdNAMES. Hidden fields carry the filter, the query and the column names between browser and
 * server, so the posted values decide what every query returns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Data.OleDb;
using System.IO;
using System.Data.SqlClient;

using CalbeRo.Shipping;

using CalbeRo.EntityDA;
using System.Web.SessionState;

namespace CalbeRo.Shipping
{
    public partial class OwefeeModuleReport : System.Web.UI.Page
    {
        /// <summary>
        /// One data-access instance used by Page_Load; the other methods create a local instance
        /// with the same name, which hides this field.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// These four fields are refilled from session on every request and stay null when the
        /// matching key is absent.
        /// </summary>
        public string strUserID;         //用户ID   
        public string strCompanyID;      //公司ID
        public string strShowName;       //显示用户名
        public string strDeptName;       //部门名字
        protected void Page_Load(object sender, EventArgs e)
        {
            //验证是否网站超时
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = Session["USERID"].ToString().Trim();
            }
            else
            {
                // Server.Transfer ends the current request, so nothing below runs when there is no
                // USERID.
                Server.Transfer("~/Error/FriendError.aspx");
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

            // The dropdown is filled and the first binding done only on the first request;
            // postbacks rely on the event handlers to rebind.
            if (!IsPostBack)
            {

                string sql = "select * from [code_owefee_module] order by [MODULENAME]";
                DataSet ds = T_ALL_DA.GetAllSQL(sql); 
                if (ds != null)
                {
                    ddlMODULETYPE.Items.Clear();
                    // Every row of every returned table becomes an item with text MODULENAME and
                    // value GID; ibSelect_Click later uses that GID as LINKGID.
                    foreach (DataTable dt in ds.Tables)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            ddlMODULETYPE.Items.Add(new ListItem(dr["MODULENAME"].ToString().Trim(), dr["GID"].ToString().Trim()));
                        }                        
                    }
                }
                LoadGridView();
            }
        }
       
        public void LoadGridView()
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // hid_sel is appended right after where 1=1, so it must be empty or start with its own
            // connector such as and; an empty value returns all rows.
            string sql = "select * from VW_OP_SEA_ALL where 1=1 " + hid_sel.Value.Trim() + " order by MODULENAME";

            DataSet ds = T_ALL_DA.GetAllSQL(sql);
            // A null result binds null, which clears the dropdown instead of leaving the old
            // items.
            if (ds != null)
            {
                ddlBSTYPE.DataSource = ds.Tables[0];
                ddlBSTYPE.DataBind();

            }
            else{
                ddlBSTYPE.DataSource = null;
                ddlBSTYPE.DataBind();
            }
            

        }

        protected void ibSelect_Click(object sender, EventArgs e)
        {
            // With an empty filter the click does nothing and the grid keeps what it showed
            // before.
            if (hid_sel.Value.Trim() != "")
            {
                string strsqlfield = "";               
                string strheadname = "";


                T_ALL_DA T_ALL_DA = new T_ALL_DA();

                // Single quotes are doubled, so a value like O'Brien becomes O''Brien inside the
                // literal.
                string sql = "select GID,LINKGID,FIELDS,FIELDNAME,ISFEEFIELD from code_owefee_module_detail where 1=1 and LINKGID='" + ddlMODULETYPE.SelectedValue.ToString().Trim().Replace("'", "''") + "'";
                DataSet ds = T_ALL_DA.GetAllSQL(sql);
                if (ds != null)
                {
                    for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                    {
                        if (ds.Tables[0].Rows[i]["ISFEEFIELD"].ToString().Trim() == "0")
                        {
                            strsqlfield += "," + ds.Tables[0].Rows[i]["FIELDS"].ToString().Trim();
                            strheadname += "," + ds.Tables[0].Rows[i]["FIELDS"].ToString().Trim() + " as " + ds.Tables[0].Rows[i]["FIELDNAME"].ToString().Trim();
                        }else{
                            strsqlfield += "," + ds.Tables[0].Rows[i]["FIELDS"].ToString().Trim();
                        }
                    }
                }

                // Uses the same filter text as LoadGridView, against the fee view, sorted by
                // customer name.
                sql = "select * from VW_OP_SEA_ALL_FEE where 1=1 " + hid_sel.Value.Trim() + " order by customername";

                ds = T_ALL_DA.GetAllSQL(sql);
                if (ds != null)
                {
                    GridView1.DataSource = ds.Tables[0];
                    GridView1.DataBind();
                }
                else
                {
                    GridView1.DataSource = null;
                    GridView1.DataBind();
                }
                // Rebinding afterwards makes the second dropdown match the filter used for the
                // grid.
                LoadGridView();
            }
        }

        
        protected void ibExcel_Click(object sender, EventArgs e)
        {
            setExcelReport2();
        }

        protected void setExcelReport2()
        {
            // Nothing is exported when hdSQL is empty or the query returns null; only the first
            // table is written.
            if (hdSQL.Value.Trim() != "")
            {
                T_ALL_DA T_ALL_DA = new T_ALL_DA();                
                DataSet ds = T_ALL_DA.GetAllSQL(hdSQL.Value.Trim());
                if (ds != null)
                {
                    ExcelDA ExcelDA = new ExcelDA();
                    MemoryStream ms = ExcelDA.RenderToExcel(ds.Tables[0], hdNAMES.Value.Trim());

                    // The stream is sent to the browser as an attachment named report.xls.
                    ExcelDA.RenderToBrowser(ms, Context, "report.xls");

                }
            }
        }

        protected void setExcelReport()
        {
            StringWriter writer = new StringWriter();
            string sss = "";

            // The header line is hdNAMES as posted, and each data row follows as one tab-joined
            // line.
            writer.WriteLine(hdNAMES.Value.Trim());  //输出字段列

            T_ALL_DA _t = new T_ALL_DA();
            DataSet ds = _t.GetAllSQL(hdSQL.Value.Trim());
            if (ds != null)
            {
                foreach (DataTable tab in ds.Tables)
                {
                    foreach (DataRow row in tab.Rows)
                    {
                        sss = "";
                        for (int j = 0; j < tab.Columns.Count; j++)
                        {
                            if (sss.Trim() != "") sss += "\t";
                            if (row[j].ToString() == null || row[j].ToString() == "")
                            {
                                sss = sss == null ? "" : sss;
                                if (sss.Trim() == "") {
                                    sss += "\t";                
                                }                                
                            }
                            else
                            {
                                sss += row[j].ToString().Trim();
                            }


                        }
                        writer.WriteLine(sss);
                    }
                }

                // Closing the writer keeps its text, so Response.Write still outputs the collected
                // string.
                writer.Close();
                Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
                Response.ContentType = "application/ms-excel";
                // The text is encoded as GB2312 rather than with the response default.
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.Write(writer);
                // Response.End stops the page, so no page markup is appended after the file
                // content.
                Response.End();
            }
        }

    }
}
