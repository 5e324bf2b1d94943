/*
 * Wraps a GridView that shows the result of a SQL query and re-runs that query for sorting and
 * paging. gvBind saves the plain query in ViewState, appends the saved sort column and direction,
 * and binds the resulting DataSet. The sorting and paging handlers update their state and call
 * gvBind again with the saved query, so neither has any effect until gvBind has run once.
 * GridView1_RowDataBound moves each row's key and link from the second and last cells into client
 * script, then hides those cells.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.DataAccess;

namespace CalbeRo
{
    public class wucGridView : System.Web.UI.UserControl
    {
        protected GridView GridView1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // This is set only on the first request, and ViewState carries it on postbacks.
                // GridView1_Sorting calls ToString on it, so it must be present.
                ViewState["OrderDire"] = "ASC";
            }
        }
        public void  gvBind(string strSql)
        {
  
            string strOrder = "";
  
            if( ViewState["SortOrder"] == null)
            {
                strOrder="";
            }
            else
            {
                strOrder = " order by " + ViewState["SortOrder"].ToString().Trim() + " " + ViewState["OrderDire"];
            }
  
            // The query is saved before the ORDER BY is appended, so each rebind starts from the
            // plain query and clauses do not pile up.
            ViewState["gvBind"] = strSql;

            if (strOrder.Trim() != "")
            {
        
                strSql+=strOrder;
            }
                        
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql);
            GridView1.DataSource = ds;
            GridView1.DataBind();

            
        }

        protected void GridView1_Sorting(object sender, GridViewSortEventArgs e)
        {
            ViewState["SortOrder"] = e.SortExpression;
            // The direction flips on every sort click, even for a new column. From the initial
            // ASC, clicking Name gives "order by Name Desc", and clicking Name again gives ASC.
            if (ViewState["OrderDire"].ToString() == "Desc")
                ViewState["OrderDire"] = "ASC";
            else
                ViewState["OrderDire"] = "Desc";
 
            if( ViewState["gvBind"] != null)
            {
                gvBind(ViewState["gvBind"].ToString());
            }
        }

        protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {                
                foreach (TableCell tc in e.Row.Cells)
                {
                    tc.Attributes["onmouseover"] = "javascript:bgcolor=this.style.backgroundColor;this.style.backgroundColor='#CDE0FA';";
                    tc.Attributes["onmouseout"] = "javascript:this.style.backgroundColor=bgcolor;";
                }
                // The header hides the same two cells as the data rows so the columns stay
                // aligned.
                e.Row.Cells[e.Row.Cells.Count - 1].Visible = false;
                e.Row.Cells[1].Visible = false;      

            }
           
            if (e.Row.RowType == DataControlRowType.DataRow)
            {

                e.Row.Attributes.Add("onmouseover", "currentcolor=this.style.backgroundColor;this.style.backgroundColor='#A7CDF0';");
                e.Row.Attributes.Add("onmouseout", "this.style.backgroundColor=currentcolor,this.style.fontWeight='';");
                e.Row.Attributes.Add("onclick", "if(window.oldtr!=null){window.oldtr.runtimeStyle.cssText='';}this.runtimeStyle.cssText='background-color:#A7CDF0';window.oldtr=this;");


                // Cells[1] supplies the row key and the last cell supplies the link, so the bound
                // query must put those values in those positions. The cells are hidden only after
                // they have been read.
                string rowKey = e.Row.Cells[1].Text;
                // The bound cell text is HTML-encoded, so "&amp;" is turned back into "&" before
                // the link goes into the script call.
                string rowLink = e.Row.Cells[e.Row.Cells.Count-1].Text.Replace("&amp;","&");
                e.Row.Attributes.Add("OnDblClick", "return openLink('" + rowKey+"','"+rowLink + "')");
                e.Row.ToolTip = "双击该行，显示更详细的信息。";

                ((CheckBox)e.Row.FindControl("chkSelected")).Attributes.Add("onclick", "checkboxClick(this);");

                // selectRow goes first: runtimeStyle exists in IE only, and elsewhere the highlight throws.
                e.Row.Attributes["onclick"] = "selectRow('" + rowKey + "');" + e.Row.Attributes["onclick"];
                e.Row.Cells[e.Row.Cells.Count - 1].Visible = false;
                e.Row.Cells[1].Visible = false;
 
         }
        }

        protected void GridView1_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The page index is set before rebinding, so the new data is shown at that page with
            // the current sort still applied.
            GridView1.PageIndex = e.NewPageIndex;
            if( ViewState["gvBind"] != null)
            {
                gvBind(ViewState["gvBind"].ToString());
            }
        }
    }

   
   }
