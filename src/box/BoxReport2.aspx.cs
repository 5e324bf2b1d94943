/*
 * Shows a pivot of container counts with one row per port, one column per container type and a
 * totals row, and can download the same grid as an Excel file. The first GET and the search button
 * both call createdata, which binds the DataTable built by retable; the export handler rebuilds
 * the table before rendering it.
 */
using System;
using System.Linq;

using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;


namespace CalbeRo.box
{
    public partial class BoxReport2 : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            // Data is built only on the first request; postbacks rely on view state unless a
            // handler rebuilds it.
            if (!this.IsPostBack)
            {
               
                this.createdata();
            }



        }
        protected void createdata()
        { grid.DataSource = retable();
        grid.DataBind();
        }
        protected System.Data.DataTable retable()
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            // code_ctn supplies the container-type codes, and each ctn value becomes an Int32
            // column; a duplicate ctn value would make Columns.Add throw.
            System.Data.DataTable dt1 = WebSqlHelper.BaseClass.db.GetSqlStrTable("select * from code_ctn");
            
            dt.Columns.Add(new System.Data.DataColumn("港口", typeof(System.String)));
            
            foreach (System.Data.DataRow dr in dt1.Rows)
            {
                dt.Columns.Add(new System.Data.DataColumn(dr["ctn"].ToString(), typeof(System.Int32)));
            }
            // One row per distinct container position. The left join keeps positions missing from
            // code_disport, and their DBNull cname becomes an empty caption.
            System.Data.DataTable dt2=WebSqlHelper.BaseClass.db.GetSqlStrTable("select a.position as boxposition, b.* from (select position from container_info group by position) a left join code_disport b on a.position=portid");
            foreach (System.Data.DataRow dr in dt2.Rows)
            {
                System.Data.DataRow dr2 = dt.NewRow();
                dr2["港口"]=dr["cname"].ToString();
                foreach (System.Data.DataRow dr1 in dt1.Rows)
                {
                    // One count query runs per port and type, so 5 ports and 4 types issue 20
                    // queries.
                    dr2[dr1["ctn"].ToString()] = this.boxnum(dr["boxposition"].ToString(),dr1["ctn"].ToString());
                }
                dt.Rows.Add(dr2);
            }
            System.Data.DataRow dr3 =dt.NewRow();
            dr3["港口"]="合计";
            foreach (System.Data.DataRow dr1 in dt1.Rows)
            {
                // Brackets let Compute handle column names with spaces or symbols. Empty cells are
                // DBNull and sum skips them; a column with no counts gets DBNull in the total.
                dr3[dr1["ctn"].ToString()]=dt.Compute("sum([" + dr1["ctn"].ToString() + "])","");
            }
            dt.Rows.Add(dr3);
            return dt;
        }
        protected object boxnum(string portid,string ctn){
            int a = 0;
            try
            {
                a= int.Parse(WebSqlHelper.BaseClass.db.GetSqlStrScalar("select count(*) from container_info where position=@position and Cntype=@cntype",
                    new System.Data.SqlClient.SqlParameter("@position", portid),
                    new System.Data.SqlClient.SqlParameter("@cntype", ctn)).ToString());
            }
            catch { }
            // A failed query or unparsable result is swallowed and counted as 0, and 0 is returned
            // as DBNull so the cell shows blank instead of zero.
            if (a == 0) return DBNull.Value;
            else return a;
        }

        protected void ibsave_Click(object sender, System.Web.UI.ImageClickEventArgs e)
        {
             createdata();
            // The style asks Excel to treat cell contents as text.
            grid.Attributes.Add("style", "vnd.ms-excel.numberformat:@");
            // The grid's HTML is sent as an attachment named excel.xls encoded in GB2312, and
            // Response.End stops the rest of the page lifecycle.
            Response.ClearContent();
            Response.Buffer = false;
            Response.Charset = "GB2312";
            Response.AddHeader("content-disposition", "attachment; filename=excel.xls");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            Response.ContentType = "application/excel";
            this.EnableViewState = false;
            StringWriter sw = new StringWriter();
            HtmlTextWriter htw = new HtmlTextWriter(sw);

            grid.RenderControl(htw);
            Response.Write(sw.ToString());
            Response.End();

        }
        /// <summary>
        /// Left empty so that calling RenderControl on the grid outside the normal page render does
        /// not fail the server-form check.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {

        }

        protected void btsearch_Click(object sender, EventArgs e)
        {
            this.createdata();
        }

    }
}
