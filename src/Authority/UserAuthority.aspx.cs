/*
 * An admin page that edits which actions a chosen user may perform. ListBox1 lists active users;
 * ListBox2 holds the actions available to grant, and ListBox3 the actions granted. Picking a user
 * reloads both action lists from user_action, and the move buttons shift items between them on
 * postbacks. The enter button then deletes all of that user's actions and inserts the contents of
 * ListBox3, so ListBox3 is the full replacement set. Every handler needs a session USERID, which
 * Page_Load loads into strUserID and which is passed along as the operating user.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Authority
{
    public partial class UserAuthority : System.Web.UI.Page
    {
        public string sSQL = string.Empty;
        TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        public string strUserID;
        /// <summary>
        /// Without a session user the request is sent to the error page. On the first load,
        /// ListBox1 is filled with users that are neither disabled nor deleted, showing "CODENAME |
        /// SHOWNAME" with GID as the value, and ListBox2 is filled with all actions. On postbacks,
        /// list contents come back from view state.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (!IsPostBack)
            {
                UserDA UserDA = new UserDA();
                DataSet dsUser = UserDA.GetUserSQL(" and ISDISABLE=0 and ISDELETED=0");
                if (dsUser != null)
                {
                    // The user list is filled only when the first returned row has a non-blank
                    // GID.
                    if (!dsUser.Tables[0].Rows[0]["GID"].ToString().Trim().Equals(""))
                    {
                        foreach (DataTable dtTMP in dsUser.Tables)
                        {
                            foreach (DataRow drTMP in dtTMP.Rows)
                            {
                                ListBox1.Items.Add(new ListItem(drTMP["CODENAME"].ToString().Trim() + " |  " + drTMP["SHOWNAME"].ToString().Trim(), drTMP["GID"].ToString().Trim()));
                            }
                        }
                    }
                }

                DataSet dsActions = T_ALL_DA.GetActionSQL(" ORDER BY DESCRIPTION ASC ");
                foreach (DataTable dtTMP in dsActions.Tables)
                {
                    foreach (DataRow drTMP in dtTMP.Rows)
                    {
                        ListBox2.Items.Add(new ListItem(drTMP["DESCRIPTION"].ToString().Trim(), drTMP["GID"].ToString().Trim()));
                    }
                }
            }
        }
        /// <summary>
        /// Saves in two stages. First all existing actions of the selected user are deleted; then
        /// each item in ListBox3 is inserted. An empty return string means success; any other text
        /// is shown as the error. On the first failed insert it stops, so inserts already made stay
        /// in place. With ListBox3 empty, the user ends up with no actions and success is reported.
        /// </summary>
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                string strCheck = "";
                strCheck = T_ALL_DA.GetUserActionDel(ListBox1.SelectedValue.ToString().Trim(), strUserID.Trim());
                if (strCheck == "")
                {
                    if (ListBox3.Items.Count > 0)
                    {
                        for (int i = 0; i < ListBox3.Items.Count; i++)
                        {
                            strCheck = T_ALL_DA.GetUserActionInsert(ListBox1.SelectedValue.ToString().Trim(), ListBox3.Items[i].Value.ToString().Trim(), strUserID.Trim());
                            if (strCheck != "")
                            {
                                Response.Write("<script>alert('" + strCheck + "');history.back();</script>");
                                return;
                            }
                        }
                    }
                    else
                    {
                        Response.Write("<script>alert('成功提交！');</script>");
                        return;
                    }
                }
                else
                {
                    Response.Write("<script>alert('" + strCheck + "');history.back();</script>");
                    return;
                }
                Response.Write("<script>alert('成功提交！');</script>");
            }
        }

        /// <summary>
        /// Moves every available action into the granted list.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                for (int i = 0; i < ListBox2.Items.Count; i++)
                {
                    ListBox3.Items.Add(new ListItem(ListBox2.Items[i].Text.Trim(), ListBox2.Items[i].Value.Trim()));
                }
                ListBox2.Items.Clear();
            }
        }

        /// <summary>
        /// Moves only the selected available actions into the granted list.
        /// </summary>
        protected void Button2_Click(object sender, EventArgs e)
        {
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                for (int i = 0; i < ListBox2.Items.Count; i++)
                {
                    if (ListBox2.Items[i].Selected)
                    {
                        ListBox3.Items.Add(new ListItem(ListBox2.Items[i].Text.Trim(), ListBox2.Items[i].Value.Trim()));
                        ListBox2.Items.Remove(ListBox2.Items[i]);
                        // Remove shifts the following items down one place, so the same index must
                        // be checked again. For example, with items 0 and 1 both selected,
                        // removing item 0 moves the old item 1 to index 0.
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selected granted actions back to the available list, using the same index
        /// step-back after each removal.
        /// </summary>
        protected void Button4_Click(object sender, EventArgs e)
        {
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                for (int i = 0; i < ListBox3.Items.Count; i++)
                {
                    if (ListBox3.Items[i].Selected)
                    {
                        ListBox2.Items.Add(new ListItem(ListBox3.Items[i].Text.Trim(), ListBox3.Items[i].Value.Trim()));
                        ListBox3.Items.Remove(ListBox3.Items[i]);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Moves every granted action back to the available list.
        /// </summary>
        protected void Button3_Click(object sender, EventArgs e)
        {
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                for (int i = 0; i < ListBox3.Items.Count; i++)
                {
                    ListBox2.Items.Add(new ListItem(ListBox3.Items[i].Text.Trim(), ListBox3.Items[i].Value.Trim()));
                }
                ListBox3.Items.Clear();
            }
        }

        /// <summary>
        /// Rebuilds both action lists from user_action for the newly selected user: actions the
        /// user does not have go to ListBox2, and actions the user has go to ListBox3, both sorted
        /// by description. Any moves not yet saved are discarded.
        /// </summary>
        protected void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ListBox2.Items.Clear();
            ListBox3.Items.Clear();

            // Quotes are doubled because the user id is spliced into a quoted SQL literal in both
            // queries.
            string selectedUserId = ListBox1.SelectedValue.ToString().Trim().Replace("'", "''");
            DataSet dsActions = T_ALL_DA.GetActionSQL(" and GID not in (select ACTIONID from user_action where USERID='" + selectedUserId + "') ORDER BY DESCRIPTION ASC ");
            if (dsActions != null)
            {
                foreach (DataTable dtTMP in dsActions.Tables)
                {
                    foreach (DataRow drTMP in dtTMP.Rows)
                    {
                        ListBox2.Items.Add(new ListItem(drTMP["DESCRIPTION"].ToString().Trim(), drTMP["GID"].ToString().Trim()));
                    }
                }
            }


            dsActions = T_ALL_DA.GetActionSQL(" and GID in (select ACTIONID from user_action where USERID='" + selectedUserId + "')  ORDER BY DESCRIPTION ASC ");
            if (dsActions != null)
            {
                foreach (DataTable dtTMP in dsActions.Tables)
                {
                    foreach (DataRow drTMP in dtTMP.Rows)
                    {
                        ListBox3.Items.Add(new ListItem(drTMP["DESCRIPTION"].ToString().Trim(), drTMP["GID"].ToString().Trim()));
                    }
                }
            }
        }
    }
}
