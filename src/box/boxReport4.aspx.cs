/*
 * Lists containers whose latest business record is at least a configured number of days old, and
 * lets the user download that list as an Excel file. retable reads the threshold from
 * sys_remind.deadline2 and keeps, for each Box_No, the container_business row with the highest
 * b_id. It filters those rows by age in days against the current time and joins container details
 * from container_info. Page_Load binds the result to grid on first load, and ibsave_Click rebinds
 * it and sends grid's rendered HTML as an .xls attachment.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;

namespace CalbeRo.box
{
    public partial class boxReport4 : System.Web.UI.Page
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
            DataTable dt = new DataTable();
            string day = "";
            try
            {
                // A failed query or a null result throws here and is swallowed, leaving day empty
                // so that an empty table is returned.
                day = WebSqlHelper.BaseClass.db.GetSqlStrScalar("select deadline2 from sys_remind").ToString();
            }
            catch
            { }

            // A threshold of 0 or none also yields an empty table. With day 30, boxes whose latest
            // opertime is 30 or more days ago are listed.
            if (!string.IsNullOrEmpty(day) && day != "0")
            {
                // The right join keeps every aged business row even without a matching
                // container_info row; its container columns are then null.
                dt = WebSqlHelper.BaseClass.db.GetSqlStrTable("select dd.box_no,e.cntrid,e.cntrno,(select shortname from info_client where codename=e.cntrowner)as cntrowner,e.cntype,e.cnsource,convert(varchar(10),e.buytime,120) as buytime,convert(varchar(10),e.rent_begintime,120) as rent_begintime,convert(varchar(10),e.rent_endtime,120) as rent_endtime,(case when e.status=1 then '可用' when e.status=2 then '已用' when e.status=3 then '维修' when e.status=4 then '停用' end) as status,(select cname from code_disport where portid=e.position) as positionname from container_info e right join (select * from (select b.* from (select max(b_id)b_id from container_business group by Box_No) a left join container_business b on a.b_id=b.b_id)cc where datediff(dd,opertime,'" + DateTime.Now.ToString() + "')>=" + day + ")dd on e.cntrno=dd.box_no");
            }

            return dt;
        }


        protected void ibsave_Click(object sender, ImageClickEventArgs e)
        {
            // Rebinding before export makes the file reflect current data rather than what the
            // page last showed.
            grid.DataSource = retable();
            grid.DataBind();

            if (grid.Rows.Count <= 0)
            {
                return;
            }

            // The numberformat:@ style makes Excel read the cells as text.
            grid.Attributes.Add("style", "vnd.ms-excel.numberformat:@");
            Response.ClearContent();
            Response.Buffer = false;
            Response.Charset = "GB2312";
            Response.AddHeader("content-disposition", "attachment; filename=excel.xls");
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            Response.ContentType = "application/excel";
            this.EnableViewState = false;
            StringWriter tw = new StringWriter();
            HtmlTextWriter hw = new HtmlTextWriter(tw);
            grid.RenderControl(hw);
            Response.Write(tw.ToString());
            // Response.End stops the page so that no further markup is appended to the file.
            Response.End();
        }
        /// <summary>
        /// Left empty so that RenderControl can render the grid outside the form's render pass
        /// without raising an exception.
        /// </summary>
        public override void VerifyRenderingInServerForm(Control control)
        {
        }
    }
}
