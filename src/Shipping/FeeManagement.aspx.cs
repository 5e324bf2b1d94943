/*
 * Shows fee rows in two GridViews, gv_receive and gv_pay, each bound on every request, postbacks
 * included, to the first table of a fresh FeeDA.GetFeeList call. Render makes each gv_receive data
 * row post back an Edit command when clicked. The RowEditing handlers then set the edit index and
 * rebind, using the data source that Page_Load set earlier in the same request.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CalbeRo.Shipping
{
    /// <summary>
    /// 费用管理
    /// </summary>
    public partial class FeeManagement : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.BindReceiveFeeGrid();
            this.BindPayFeeGrid();
        }

        /// <summary>
        /// 绑定Grid
        /// </summary>
        private void BindReceiveFeeGrid()
        {
            CalbeRo.EntityDA.FeeDA feeDA = new CalbeRo.EntityDA.FeeDA();
            DataSet ds = feeDA.GetFeeList();

            gv_receive.DataSource = ds.Tables[0];
            gv_receive.DataBind();
        }
        /// <summary>
        /// 绑定Grid
        /// </summary>
        private void BindPayFeeGrid()
        {
            CalbeRo.EntityDA.FeeDA feeDA = new CalbeRo.EntityDA.FeeDA();
            DataSet ds = feeDA.GetFeeList();

            gv_pay.DataSource = ds.Tables[0];
            gv_pay.DataBind();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            
            foreach (GridViewRow Row in gv_receive.Rows)
            {
                if (Row.RowType == DataControlRowType.DataRow)
                {
                    // A click posts back "Edit$" plus the row index to gv_receive, for example
                    // "Edit$2" for the third row, which the GridView raises as its RowEditing
                    // event.
                    Row.Attributes["onclick"] = this.ClientScript.GetPostBackEventReference(this.gv_receive, "Edit$" + Row.RowIndex.ToString(), true);
                    Row.Attributes["style"] = "cursor:default";
                    Row.Attributes["title"] = "双击进入编辑";
                    // The row already in edit mode drops the click postback, so clicking inside it
                    // does not send another Edit command.
                    if ((Row.RowState & DataControlRowState.Edit) == DataControlRowState.Edit)
                    {
                        Row.Attributes.Remove("onclick");
                        Row.Attributes.Remove("style");
                        Row.Attributes["title"] = "编辑行";
                    }
                    for (int i = 1; i < Row.Cells.Count; i++)
                        base.Page.ClientScript.RegisterForEventValidation(Row.UniqueID + "$ctl00", i.ToString());
                }
            }
            base.Render(writer);
        }

        protected void gv_pay_RowEditing(object sender, GridViewEditEventArgs e)
        {
            // DataBind reuses the DataSource that Page_Load assigned in this same request, because
            // binding happens on every load before postback events run.
            gv_pay.EditIndex = e.NewEditIndex;
            gv_pay.DataBind();
        }

        protected void gv_receive_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gv_receive.EditIndex = e.NewEditIndex;
            gv_receive.DataBind();
        }
    }
}
