/*
 * Edits the two deadline values kept in sys_remind. The first load fills the text boxes from the
 * table's first row, and the image button saves them back, updating the table when it has rows and
 * inserting one row when it is empty. Results are shown by writing an alert script into the msg
 * literal.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using WebSqlHelper;
namespace CalbeRo.box
{
    public partial class boxtimeset : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on each request so that an alert written by an earlier save is not shown
            // again.
            msg.Text = "";
            // Loading only on the first request keeps postbacks from overwriting what the user
            // typed before the click handler reads it.
            if (!IsPostBack)
            {
                databind();
            }
        }

        protected void databind()
        {
            DataRow dr = BaseClass.db.GetSqlStrRow("select * from sys_remind");
            if (dr != null)
            {
                deadline1.Text = dr["deadline1"].ToString();
                deadline2.Text = dr["deadline2"].ToString();
            }
        }

        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            // Only emptiness is checked; the text goes to the database as entered.
            if (string.IsNullOrEmpty(deadline1.Text.Trim()) || string.IsNullOrEmpty(deadline2.Text.Trim()))
            {
                msg.Text = "<script>alert('请输入期限，为数字，0为无时间限制')</script>";
            }
            else
            {
                if (BaseClass.db.GetSqlStrTable("select * from sys_remind").Rows.Count > 0)
                {
                    // The update has no WHERE clause, so it sets deadline1 and deadline2 on every
                    // row in sys_remind.
                    BaseClass.db.SetSqlStrNonQuery("update sys_remind set deadline1=@deadline1,deadline2=@deadline2", BaseClass.db.GetParameter("deadline1", deadline1.Text), BaseClass.db.GetParameter("deadline2", deadline2.Text));
                }
                else
                {
                    BaseClass.db.SetSqlStrNonQuery("insert into sys_remind (deadline1,deadline2)values(@deadline1,@deadline2)", BaseClass.db.GetParameter("deadline1", deadline1.Text), BaseClass.db.GetParameter("deadline2", deadline2.Text));
                }
                msg.Text = "<script>alert('保存成功')</script>";
            }
        }
    }
}
