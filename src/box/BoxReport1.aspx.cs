/*
 * Builds a pivot report of container counts per vessel and voyage for ships whose ETD falls in a
 * chosen date range. Columns come from the container types in code_ctn and rows from the distinct
 * vessel and voyage pairs. Each cell comes from its own count query, and a closing total row sums
 * every column. The first load and the search button both rebuild the grid from the two date
 * boxes, and the save button renders the same grid as an Excel download.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WebSqlHelper;
using System.Data.Common;

namespace CalbeRo.box
{
    public partial class BoxReport1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The first load fills the range with the Monday and Sunday dates from DateHelper.
                sdate.Text = DateHelper.GetMondayDate().ToString("yyyy-MM-dd");
                edate.Text = DateHelper.GetSundayDate().ToString("yyyy-MM-dd");
                createdata();
            }
        }

        protected void createdata() 
        {
            grid.DataSource = retable();
            grid.DataBind();
        }

        protected System.Data.DataTable retable() 
        {
            System.Data.DataTable dt = new System.Data.DataTable();
            System.Data.DataTable ctndt = BaseClass.db.GetSqlStrTable("select * from code_ctn");
            // The first column holds the vessel and voyage, followed by one integer column per
            // container type, named by its ctn value.
            dt.Columns.Add(new System.Data.DataColumn("船名航次", typeof(string)));
            foreach (System.Data.DataRow dr in ctndt.Rows) 
            {
                dt.Columns.Add(new System.Data.DataColumn(dr["ctn"].ToString(),typeof(int)));
            }
            // datediff(dd,etd,start)<=0 keeps ETDs on or after the start day and
            // datediff(dd,etd,end)>=0 keeps those on or before the end day, so both ends are
            // inclusive.
            System.Data.DataTable vessdt = BaseClass.db.GetSqlStrTable("select vessel,Voyage from container_business where datediff(dd,etd,'" + sdate.Text.Replace("'", "''") + "')<=0 and datediff(dd,etd,'" + edate.Text.Replace("'", "''") + "')>=0 group by vessel,Voyage");
            foreach (System.Data.DataRow dr in vessdt.Rows) 
            {
                System.Data.DataRow ndr = dt.NewRow();
                // Vessel and voyage are joined with no separator between them.
                ndr["船名航次"] = dr["vessel"].ToString() + dr["Voyage"].ToString();
                foreach (System.Data.DataRow dr1 in ctndt.Rows) 
                {
                    ndr[dr1["ctn"].ToString()] = boxnum(dr["vessel"].ToString(), dr["Voyage"].ToString(), dr1["ctn"].ToString());
                }
                dt.Rows.Add(ndr);
            }

            System.Data.DataRow sumrow = dt.NewRow();
            sumrow["船名航次"] = "合计";
            foreach (System.Data.DataRow dr1 in ctndt.Rows) 
            {
                // The brackets let Compute accept type names that contain spaces or symbols. The
                // sum skips the DBNull cells from boxnum, and a column with no counts at all sums
                // to DBNull.
                sumrow[dr1["ctn"].ToString()] = dt.Compute("sum([" + dr1["ctn"].ToString() + "])","");
            }
            dt.Rows.Add(sumrow);

            return dt;
        }

        /// <summary>
        /// Counts business rows for one vessel, voyage and container type, where the type is found
        /// by matching Box_No to CntrNo in container_info. Any error in the query or the parse is
        /// swallowed and counted as zero, and zero is returned as DBNull so the cell stays blank.
        /// </summary>
        protected object boxnum(string vessel, string voyage, string ctn) 
        {
            int num = 0;
            try
            {
                num = int.Parse(BaseClass.db.GetSqlStrScalar("select count(*) from container_business where vessel='" + vessel.Replace("'", "''") + "' and voyage='" + voyage.Replace("'", "''") + "' and (select Cntype from container_info where CntrNo=Box_No)='" + ctn.Replace("'", "''") + "'").ToString());
            }
            catch { }
            if (num == 0) return DBNull.Value;
            else return num;
        }

        /// <summary>
        /// Rebuilds the grid and writes its HTML as an attachment named excel.xls in GB2312.
        /// Response.End stops the page so nothing else is appended to the download.
        /// </summary>
        protected void ibsave_Click(object sender, ImageClickEventArgs e)
        {
            createdata();
            // This style tells Excel to treat the cell values as text.
            grid.Attributes.Add("style", "vnd.ms-excel.numberformat:@");
            Response.ClearContent();    //清空缓冲  
            Response.Buffer = false;
            Response.Charset = "GB2312"; //设置字符集  
            Response.AddHeader("content-disposition", "attachment; filename=excel.xls"); //设置下载文件名  
            Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
            Response.ContentType = "application/excel";//设置文件输出为Excel  
            this.EnableViewState = false;  //让当前控件、页面失去ViewState  
            //创建StringWrite类的实例，作为保存HTML内容的容器  
            System.IO.StringWriter stringWrite = new System.IO.StringWriter();
            //创建HtmlWrite类实例，用于构建HTML页面标签、属性和文本  
            System.Web.UI.HtmlTextWriter htmlWrite = new System.Web.UI.HtmlTextWriter(stringWrite);
            grid.RenderControl(htmlWrite);
            Response.Write(stringWrite.ToString());
            Response.End();
        }

        /// <summary>
        /// Left empty so grid.RenderControl can run outside the server form in ibsave_Click; the
        /// base method throws in that case.
        /// </summary>
        public override void VerifyRenderingInServerForm(System.Web.UI.Control control)
        {
        }

        protected void btsearch_Click(object sender, EventArgs e)
        {
            createdata();
        }
    }
}
