/*
 * Shows container rows whose rent end date lies within deadline1 days of now, in either direction,
 * and can send that list as an Excel download. Page_Load binds the grid on the first request only.
 * ibsave_Click rebinds it and streams the grid's HTML as an xls attachment.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebSqlHelper;
namespace CalbeRo.box
{
    public partial class boxReport3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                createdata();
            }
        }
        protected void createdata()
        {
            grid.DataSource = retable();
            grid.DataBind();
        }
        protected DataTable retable()
        {
            DataTable table = new DataTable();
            string deadline1 = "";
            try
            {
                // Any failure while reading the remind setting is swallowed and leaves deadline1
                // empty, which yields an empty table.
                deadline1 = ((DbHelper)BaseClass.db).GetSqlStrScalar("select deadline1 from sys_remind").ToString();
            }
            catch
            { }
            // An empty or "0" deadline skips the query. The abs(datediff) below includes rent ends
            // both before and after the current time.
            if (!string.IsNullOrEmpty(deadline1) && deadline1!="0")
            {
                // Status codes 1 to 4 become text labels, and any other code yields NULL.
                table = ((DbHelper)BaseClass.db).GetSqlStrTable("select cntrid,cntrno,(select shortname from info_client where codename=cntrowner)as cntrowner,cntype,cnsource,convert(varchar(10),buytime,120) as buytime,convert(varchar(10),rent_begintime,120) as rent_begintime,convert(varchar(10),rent_endtime,120) as rent_endtime,(case when status=1 then '可用' when status=2 then '已用' when status=3 then '维修' when status=4 then '停用' end) as status,(select cname from code_disport where portid=position) as positionname from container_info where abs(datediff(dd,rent_endtime,'" + System.DateTime.Now.ToString() + "'))<=" + deadline1);
            }
            return table;
        }
        protected void ibsave_Click(object sender, ImageClickEventArgs e)
        {
            grid.DataSource = retable();
            grid.DataBind();
            // With no rows nothing is exported, and the page renders as usual.
            if (grid.Rows.Count > 0)
            {
                // This style makes Excel treat cells as text, so values such as container numbers
                // are not reformatted.
                grid.Attributes.Add("style", "vnd.ms-excel.numberformat:@");
                Response.ClearContent();
                Response.Buffer = false;
                Response.Charset = "GB2312";
                Response.AddHeader("content-disposition", "attachment; filename=excel.xls");
                Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
                Response.ContentType = "application/excel";
                this.EnableViewState = false;
                System.IO.StringWriter oStringWriter = new System.IO.StringWriter();
                System.Web.UI.HtmlTextWriter oHtmlTextWriter = new System.Web.UI.HtmlTextWriter(oStringWriter);
                grid.RenderControl(oHtmlTextWriter);
                Response.Write(oStringWriter.ToString());
                // Ends the response so only the grid's HTML is sent, not the rest of the page.
                Response.End();
            }
        }
        /// <summary>
        /// The empty override lets RenderControl render the GridView outside the server form
        /// without ASP.NET throwing.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
