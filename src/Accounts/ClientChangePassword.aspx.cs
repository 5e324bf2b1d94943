/*
 * Changes a client's login password from a web form. The button handler first checks that all four
 * fields are filled and that the new password matches its confirmation. It then looks the client
 * up by login name and current password through T_ALL_DA, refuses stopped accounts, and writes the
 * new password to the row found by its GID. Every outcome is reported by a script alert written
 * directly into the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using System.Data;

namespace CalbeRo.Accounts
{
    public partial class ClientChangePassword : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

            }
        }

        protected void btLogin_Click(object sender, EventArgs e)
        {
            // Values are compared after Trim, so input made only of spaces counts as empty. The
            // trimmed values are also the ones queried and stored.
            if (tbLOGINNAME.Text.Trim().Equals("") || tbLOGINPASSWORD.Text.Trim().Equals("") ||
                tbLPWNEW.Text.Trim().Equals("") || tbLPWACK.Text.Trim().Equals(""))
            {
                Response.Write("<script>alert('客户代码、密码等不能为空，请重新填写！');history.back();</script>");
            }
            else if (!tbLPWNEW.Text.Trim().Equals(tbLPWACK.Text.Trim()))
            {
                Response.Write("<script>alert('两次输入的新密码不一致，请重新填写！');history.back();</script>");
            }
            else
            {
                T_ALL_DA t_all_da = new T_ALL_DA();
                // Single quotes are doubled before the values are spliced into the SQL text, so a
                // name such as O'Brien stays inside its string literal.
                DataSet ds = t_all_da.GetAllSQL("select * from [info_client] where 1=1 and LOGINNAME='" + tbLOGINNAME.Text.Trim().Replace("'", "''") + "' and LOGINPASSWORD='" + tbLOGINPASSWORD.Text.Trim().Replace("'", "''") + "'");
                // A null DataSet is the not-found case handled by the final else branch.
                if (ds != null)
                {
                    // ISSTOP "1" marks a stopped client. In that case the alert closes the window
                    // instead of going back.
                    if (ds.Tables[0].Rows[0]["ISSTOP"].ToString().Trim().Equals("1"))
                    {
                        Response.Write("<script>alert('此用户已经停用，请联系管理员！');window.close();</script>");
                    }
                    else
                    {
                        // The update is keyed by the GID taken from the matched row. It also
                        // requires ISSTOP=0, so it only changes an active client.
                        bool rs = t_all_da.GetExecuteSqlCommand("update [info_client] set LOGINPASSWORD='" + tbLPWNEW.Text.Trim().Replace("'", "''") + "' where GID='" + ds.Tables[0].Rows[0]["GID"].ToString().Trim().Replace("'", "''") + "' and ISSTOP=0");
                        if (rs)
                        {
                            Response.Write("<script>alert('操作成功！');history.back();</script>");
                        }
                        else
                        {
                            Response.Write("<script>alert('操作失败！');history.back();</script>");
                        }
                    }
                }
                else
                {
                    Response.Write("<script>alert('用户名不存在，或用户名、密码错误，请重新填写！');history.back();</script>");
                }
            }
        }
    }
}
