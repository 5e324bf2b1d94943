/*
 * Lets an administrator pick an active user and set, for each authority item, a visible range and
 * an operate range chosen from two radio lists. The first load fills the user list and binds every
 * non-deleted authority item with both ranges at 5. Picking a user rebinds the items with that
 * user's saved ranges. As each row is bound, the radio options excluded by its item's ISALL,
 * ISCOMPANY, ISDEPT and ISPERSON flags are disabled. Submitting writes one range row per item for
 * the selected user, inserting or updating as needed, and records the session user as the editor.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.ParameterSet
{
    public partial class UserAuthorityRangeSet : System.Web.UI.Page
    {
        public string sSQL = string.Empty;

        private TopSeaeBillmanageEntity TopSeaeBillmanageEntity = new TopSeaeBillmanageEntity();

        private TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();

        private T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Session user id, set in Page_Load before any handler runs and passed as the editing user
        /// to the range insert and update calls.
        /// </summary>
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without a session user is sent to the error page, and the rest of the load
            // is skipped.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            // The user list and the default authority grid are built only on first load. On
            // postbacks the controls are restored rather than rebuilt, so the selected user and
            // the radio choices reach the click handlers.
            if (!IsPostBack)
            {
                UserDA myUserDA = new UserDA();
                // Only users that are neither disabled nor deleted are offered.
                DataSet myDataSet = myUserDA.GetUserSQL(" and ISDISABLE=0 and ISDELETED=0");
                if (myDataSet != null)
                {
                    if (!myDataSet.Tables[0].Rows[0]["GID"].ToString().Trim().Equals(""))
                    {

                        foreach (DataTable myDataTable in myDataSet.Tables)
                        {
                            foreach (DataRow row in myDataTable.Rows)
                            {
                                // Item text pairs the code name with the display name; the value
                                // is the user's GID, which the handlers read back through
                                // SelectedValue.
                                this.ListBox1.Items.Add(new ListItem(row["CODENAME"].ToString().Trim() + " |  " + row["SHOWNAME"].ToString().Trim(), row["GID"].ToString().Trim()));
                            }
                        }
                    }
                }
                getList();
            }
        }


        /// <summary>
        /// Binds every non-deleted authority item with VISIBLERANGE2 and OPERATERANGE2 fixed at 5,
        /// the same default the submit handler uses for an unanswered radio list, and with GID
        /// aliased as AUTHORITYID. An empty result leaves the list's previous binding in place.
        /// </summary>
        protected void getList()
        {
            DataSet ds = T_ALL_DA.GetAllSQL("select *,VISIBLERANGE2=5,OPERATERANGE2=5,GID as AUTHORITYID from User_Authority_Info where ISDELETE=0 ORDER BY DESCRIPTION");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count != 0)
                {
                    dllist.DataSource = ds;
                    dllist.DataBind();
                }
            }
        }
        protected void btnEnter_Click(object sender, ImageClickEventArgs e)
        {


            // Nothing is saved unless a user is selected in ListBox1.
            if (ListBox1.SelectedValue.ToString().Trim().Equals(""))
            {
                Response.Write("<script>alert('请先选择要设置权限的用户！');</script>");
            }
            else
            {
                string ss = "";
                string err = "";
                // Walks the bound rows in order: row i's data key is its authority id, and row i's
                // two radio lists hold its visible and operate ranges.
                for (int i = 0; i < dllist.Items.Count; i++)
                {
                    string authorityid = dllist.DataKeys[i].ToString();

                    if (authorityid != "")
                    {
                        string ss3 = ((RadioButtonList)dllist.Items[i].FindControl("RadioButtonList1")).SelectedValue.ToString();
                        string ss4 = ((RadioButtonList)dllist.Items[i].FindControl("RadioButtonList2")).SelectedValue.ToString();

                        // A radio list with no selection counts as range 5.
                        if (ss3 == "")
                            ss3 = "5";
                        if (ss4 == "")
                            ss4 = "5";
                        // The operate range is raised to the visible range when it is lower. For
                        // example, visible 2 with operate 1 is saved as 2 and 2, while visible 1
                        // with operate 3 is saved unchanged.
                        if (int.Parse(ss4.Trim()) < int.Parse(ss3.Trim()))
                        {
                            ss4 = ss3;
                        }

                        // Looks up an existing range row for this user and authority. An empty
                        // result means none exists yet, so the row is inserted; otherwise it is
                        // updated.
                        ss = T_ALL_DA.GetStrSQL("GID", "select GID from user_authority_range where USERID='" + ListBox1.SelectedValue.ToString().Trim().Replace("'", "''") + "' and AUTHORITYID='" + authorityid.Replace("'", "''") + "'");
                        if (ss == "")
                        {
                            ss = T_ALL_DA.GetUserAuthorityRangeInsert(ListBox1.SelectedValue.ToString().Trim(), authorityid, ss3, ss4, strUserID.Trim());
                        }
                        else
                        {
                            ss = T_ALL_DA.GetUserAuthorityRangeUpdate(ListBox1.SelectedValue.ToString().Trim(), authorityid, ss3, ss4, strUserID.Trim());
                        }
                        // A non-empty return from insert or update is treated as an error message.
                        // Only the first one is kept, and the loop still processes the remaining
                        // rows.
                        if (ss != "" && err == "")
                            err = ss;
                    }
                }
                // On success the grid is rebound from the stored data so it shows what was saved.
                // On failure the first message is alerted and the browser goes back one page.
                if (err == "")
                {
                    this.getuserlist();
                    Response.Write("<script>alert('成功提交！');</script>");
                }

                else
                {
                    Response.Write("<script>alert('" + err + "');history.back();</script>");
                }
            }
        }
        /// <summary>
        /// Left-joins every non-deleted authority item to the selected user's range rows, so items
        /// with no saved row still appear, with ranges defaulted to 5 by ISNULL. A null or empty
        /// result falls back to getList's all-default binding.
        /// </summary>
        protected void getuserlist()
        {
            DataSet ds = T_ALL_DA.GetAllSQL("select *, ISNULL(VISIBLERANGE, 5) AS VISIBLERANGE2,ISNULL(OPERATERANGE, 5) AS OPERATERANGE2 from user_authority_info a LEFT JOIN (select * from user_authority_range where USERID='" + ListBox1.SelectedValue.ToString().Trim().Replace("'", "''") + "') b ON a.GID = b.AUTHORITYID where a.ISDELETE=0 ORDER BY a.DESCRIPTION");
            if (ds != null)
            {

                if (ds.Tables[0].Rows.Count != 0)
                {
                    dllist.DataSource = ds;
                    dllist.DataBind();
                }
                else
                {
                    getList();
                }
            }
            else
            {
                getList();
            }

        }
        /// <summary>
        /// Shows the newly selected user's saved ranges in the grid.
        /// </summary>
        protected void ListBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            getuserlist();
        }
        protected void dllist_ItemDataBound(object sender, DataListItemEventArgs e)
        {
            // Only data rows carry a data key and the radio lists; header, footer and separator
            // items are skipped.
            if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem || e.Item.ItemType == ListItemType.EditItem)
            {
                string authorityid = dllist.DataKeys[e.Item.ItemIndex].ToString();
                // Re-reads the authority row by its key, once per bound item, to get its scope
                // flags.
                DataSet ds = T_ALL_DA.GetAllSQL("select *,VISIBLERANGE2=5,OPERATERANGE2=5,GID as AUTHORITYID from User_Authority_Info where ISDELETE=0 and GID='" + authorityid.Replace("'", "''") + "'");

                if (ds != null)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // A bit column read through DataRow formats as True or False, so the check
                        // compares against that text. Each flag disables the option at the same
                        // position, 0 to 3, in both the visible and operate lists, so the option
                        // order in the markup must follow ISALL, ISCOMPANY, ISDEPT, ISPERSON.
                        if (ds.Tables[0].Rows[0]["ISALL"].ToString().Trim().Equals("True"))
                        {
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList1")).Items[0].Enabled = false;
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList2")).Items[0].Enabled = false;
                        }
                        if (ds.Tables[0].Rows[0]["ISCOMPANY"].ToString().Trim().Equals("True"))
                        {
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList1")).Items[1].Enabled = false;
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList2")).Items[1].Enabled = false;
                        }
                        if (ds.Tables[0].Rows[0]["ISDEPT"].ToString().Trim().Equals("True"))
                        {
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList1")).Items[2].Enabled = false;
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList2")).Items[2].Enabled = false;
                        }
                        if (ds.Tables[0].Rows[0]["ISPERSON"].ToString().Trim().Equals("True"))
                        {
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList1")).Items[3].Enabled = false;
                            ((RadioButtonList)e.Item.FindControl("RadioButtonList2")).Items[3].Enabled = false;
                        }
                    }
                }
            }
        }
    }
}
