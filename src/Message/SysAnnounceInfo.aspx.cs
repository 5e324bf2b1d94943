/*
 * Drives an edit page for one system announcement, identified by a GID kept in Session["GID"] and
 * mirrored in the hidden field hdGid. The current mode ("add", "addfull" or "edit") is kept in
 * Session["strHandleType"] and mirrored in hdHandle. On the first load the query string chooses
 * the mode: "edit" and "addfull" load the record through SysAnnounceDA.GetID, and "add" clears the
 * form and creates a new GID. A save is requested by a non-empty hdEnter value; Page_Load then
 * calls getEnter, which inserts or updates and calls the client function reloadParent. Delete and
 * the publish toggle read hdISISSUE to learn whether the record is published, and
 * getEnabled/getEnabledTrue set which inputs and buttons can be used.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Message
{
    public partial class SysAnnounceInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Filled from Session["USERID"] on every request and written into the create, modify and
        /// delete user fields and the delete and publish calls.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Each request builds a new page instance, so getAdd and getEdit start from a fresh
        /// entity. Any field they leave unset, such as BEGINTIME when its box is empty, keeps the
        /// entity's initial value.
        /// </summary>
        CalbeRo.Models.SysAnnounceEntity SysAnnounceEntity = new Models.SysAnnounceEntity();
        CalbeRo.EntityDA.SysAnnounceDA SysAnnounceDA = new SysAnnounceDA();
        public string strHandleType = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a logged-in user the request is handed to the error page, and the return
            // stops the rest of Page_Load from running.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            // On a postback the GID posted back in hdGid replaces the one in session. This runs
            // before the save check at the end of Page_Load, so a save uses the GID the browser
            // sent.
            if (IsPostBack && hdGid.Value.Trim() != "")
            {
                Session["GID"] = hdGid.Value.Trim();
            }
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // The mode is stored in session because getEnter reads it from there on later
                    // postbacks, when the query string is no longer examined.
                    Session["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = Session["strHandleType"].ToString().Trim();
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();

                    if (Request.QueryString["id"] != null)
                    {
                        // When no id is given, the GID left in session by an earlier request is
                        // the one loaded below.
                        Session["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = Session["GID"].ToString().Trim();
                    }

                    // Any other handle value leaves the controls exactly as the markup renders
                    // them.
                    switch (strHandleType)
                    {
                        case "add":
                            getaddnull();
                            ibDel.Enabled = false;
                            ibAdd.Enabled = false;
                            ibFullAdd.Enabled = false;
                            btISISSUE.Enabled = false;
                            break;
                        // Copies an existing announcement: its fields fill the form, then the GID
                        // is replaced with a new one, so the next save inserts a new record
                        // instead of updating the source.
                        case "addfull":
                            btISISSUE.Text = "取消发布";
                            SysAnnounceEntity = SysAnnounceDA.GetID(Session["GID"].ToString().Trim());
                            // A null GID on the returned entity means no record was found, and the
                            // page falls back to a blank "add" form.
                            if (SysAnnounceEntity.GID != null)
                            {
                                
                                rblTYPE.SelectedValue = SysAnnounceEntity.TYPE.ToString().Trim();

                                tbDESCRIPTION.Text = SysAnnounceEntity.DESCRIPTION == null ? "" : SysAnnounceEntity.DESCRIPTION.ToString().Trim();
                                tbANNOUNCECONTENT.Text = SysAnnounceEntity.ANNOUNCECONTENT == null ? "" : SysAnnounceEntity.ANNOUNCECONTENT.ToString().Trim();
                                // A date whose default text contains "0001", such as an unset
                                // DateTime in year 1, is shown as an empty box. Any other date is
                                // shown as yyyy-MM-dd.
                                if (SysAnnounceEntity.BEGINTIME.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbBEGINTIME.Text = "";
                                }
                                else
                                {
                                    tbBEGINTIME.Text = SysAnnounceEntity.BEGINTIME.ToString("yyyy-MM-dd").Trim();
                                }

                                if (SysAnnounceEntity.ENDTIME.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbENDTIME.Text = "";
                                }
                                else
                                {
                                    tbENDTIME.Text = SysAnnounceEntity.ENDTIME.ToString("yyyy-MM-dd").Trim();
                                }
                                // The new GID is created only after the source record has been
                                // read, because GetID needs the source GID.
                                Session["GID"] = getBSNO();
                                hdGid.Value = Session["GID"].ToString().Trim();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btISISSUE.Enabled = false;
                            }
                            else
                            {
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btISISSUE.Enabled = false;

                            }
                            break;
                        case "edit":

                            SysAnnounceEntity = SysAnnounceDA.GetID(Session["GID"].ToString().Trim());
                            if (SysAnnounceEntity.GID != null)
                            {

                                rblTYPE.SelectedValue = SysAnnounceEntity.TYPE.ToString().Trim();

                                tbDESCRIPTION.Text = SysAnnounceEntity.DESCRIPTION == null ? "" : SysAnnounceEntity.DESCRIPTION.ToString().Trim();
                                tbANNOUNCECONTENT.Text = SysAnnounceEntity.ANNOUNCECONTENT == null ? "" : SysAnnounceEntity.ANNOUNCECONTENT.ToString().Trim();
                                if (SysAnnounceEntity.BEGINTIME.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbBEGINTIME.Text = "";
                                }
                                else
                                {
                                    tbBEGINTIME.Text = SysAnnounceEntity.BEGINTIME.ToString("yyyy-MM-dd").Trim();
                                }

                                if (SysAnnounceEntity.ENDTIME.ToString().Trim().IndexOf("0001") > -1)
                                {
                                    tbENDTIME.Text = "";
                                }
                                else
                                {
                                    tbENDTIME.Text = SysAnnounceEntity.ENDTIME.ToString("yyyy-MM-dd").Trim();
                                }
                               
                                // A published announcement is read-only: getEnabled locks
                                // everything, and only the toggle button is enabled again so it
                                // can be unpublished. hdISISSUE carries the published state to the
                                // delete and toggle postbacks.
                                if (SysAnnounceEntity.ISISSUE==true)
                                {
                                    getEnabled();
                                    btISISSUE.Text = "取消发布";
                                    hdISISSUE.Value = "1";
                                    btISISSUE.Enabled = true;
                                }
                                else
                                {
                                    getEnabledTrue();
                                    btISISSUE.Text="发布";
                                    hdISISSUE.Value="0";
                                }
                                
                            }
                            else
                            {
                                Session["strHandleType"] = "add";
                                strHandleType = "add";
                                hdHandle.Value = Session["strHandleType"].ToString().Trim();
                                getaddnull();
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btISISSUE.Enabled = false;

                            }
                            break;
                        default:
                            break;
                    }
                }
            }


            // Page_Load runs before control click events, so a pending save in hdEnter is handled
            // before any button handler on the same postback.
            if (Session["GID"] != null)
            {
                if (hdEnter.Value != "")
                {
                    getEnter();
                }

                if (Session["GID"].ToString().Trim().Equals(""))
                {
                    hdGid.Value = Session["GID"].ToString().Trim();
                }
                else
                {
                    hdGid.Value = Session["GID"].ToString().Trim();
                }
            }


        }


        //控制按键显示
        protected void getEnabled()
        {
            // Locks the form for a published record; the content box tbANNOUNCECONTENT is not
            // disabled here.
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            divibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            btISISSUE.Enabled = false;

            rblTYPE.Enabled = false;
            tbDESCRIPTION.Enabled = false;
            tbBEGINTIME.Enabled = false;
            tbENDTIME.Enabled = false;

        }
        //控制按键显示
        protected void getEnabledTrue()
        {
            // Unlocks every button and input. Callers then disable again whatever the current mode
            // does not allow.
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;
            divibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            btISISSUE.Enabled = true;
            rblTYPE.Enabled = true;
            tbDESCRIPTION.Enabled = true;
            tbBEGINTIME.Enabled = true;
            tbENDTIME.Enabled = true;

        }

        /// <summary>
        /// Example: a GUID such as 3f2a…-…-…-…-… has 36 characters; removing the 4 hyphens leaves
        /// 32 hex digits, and the prefix gives "CarP" plus 32 characters, 36 in total.
        /// </summary>
        protected string getBSNO()
        {
            string strReturn = System.Guid.NewGuid().ToString();
            strReturn = strReturn.Replace("-", "");
            strReturn = "CarP" + strReturn;

            return strReturn;
        }

        //新增时为空
        protected void getaddnull()
        {
            // Sets up a blank record. A new GID is assigned immediately, and all action buttons
            // except saving are disabled because nothing has been stored yet.
            getEnabledTrue();
            btISISSUE.Text = "发布";
            Session["GID"] = getBSNO();
            hdGid.Value = Session["GID"].ToString().Trim();
            rblTYPE.SelectedValue = "";
            tbDESCRIPTION.Text = "";
            tbANNOUNCECONTENT.Text = "";
            tbBEGINTIME.Text = "";
            tbENDTIME.Text = "";

            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btISISSUE.Enabled = false;
        }


        //增加
        protected bool getAdd()
        {
            // The GID comes from session, which Page_Load has already updated from hdGid on this
            // postback.
            SysAnnounceEntity.GID = Session["GID"].ToString().Trim();
            SysAnnounceEntity.NAME = "";
            SysAnnounceEntity.DESCRIPTION = tbDESCRIPTION.Text.ToString().Trim();
            SysAnnounceEntity.ANNOUNCECONTENT = tbANNOUNCECONTENT.Text;
            SysAnnounceEntity.CREATEUSER = strUserID;
            SysAnnounceEntity.MODIFIEDUSER = strUserID;
            SysAnnounceEntity.DELETEUSER = strUserID;
            SysAnnounceEntity.INTERVAL = 0;
            // An empty selection becomes type 0. Any other value goes through int.Parse, which
            // throws if the value is not an integer.
            SysAnnounceEntity.TYPE = rblTYPE.SelectedValue.ToString().Trim()==""?0:int.Parse(rblTYPE.SelectedValue.ToString().Trim());
            if (tbBEGINTIME.Text.Trim() != "")
            {
                // DateTime.Parse throws on text it cannot read as a date; an empty box leaves
                // BEGINTIME unset.
                SysAnnounceEntity.BEGINTIME = DateTime.Parse(tbBEGINTIME.Text.Trim());
            }
            if (tbENDTIME.Text.Trim() != "")
            {
                SysAnnounceEntity.ENDTIME = DateTime.Parse(tbENDTIME.Text.Trim());
            }

            // Success means SysAnnounceDA.InserInfo reported more than zero affected rows.
            int ir = SysAnnounceDA.InserInfo(SysAnnounceEntity);
            if (ir > 0)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        //修改
        protected bool getEdit()
        {
            // Unlike getAdd, this does not set CREATEUSER or DELETEUSER, so those keep the fresh
            // entity's values.
            SysAnnounceEntity.GID = Session["GID"].ToString().Trim();
            SysAnnounceEntity.NAME = "";
            SysAnnounceEntity.DESCRIPTION = tbDESCRIPTION.Text.ToString().Trim();
            SysAnnounceEntity.ANNOUNCECONTENT = tbANNOUNCECONTENT.Text;
            SysAnnounceEntity.MODIFIEDUSER = strUserID;
            SysAnnounceEntity.INTERVAL = 0;
            SysAnnounceEntity.TYPE = rblTYPE.SelectedValue.ToString().Trim() == "" ? 0 : int.Parse(rblTYPE.SelectedValue.ToString().Trim());
            if (tbBEGINTIME.Text.Trim() != "")
            {
                SysAnnounceEntity.BEGINTIME = DateTime.Parse(tbBEGINTIME.Text.Trim());
            }
            if (tbENDTIME.Text.Trim() != "")
            {
                SysAnnounceEntity.ENDTIME = DateTime.Parse(tbENDTIME.Text.Trim());
            }

            // Returns true only when UpdateInfo reports at least one affected row.
            int ir = SysAnnounceDA.UpdateInfo(SysAnnounceEntity);
            if (ir > 0)
            {
                return true;
            }
            else
            {
                return false;
            }


        }

        protected void getEnter()
        {
            bool bl = false;
            // The mode decides insert or update. "addfull" also inserts, because its GID was
            // already replaced with a new one. An unknown mode saves nothing and is reported as an
            // error.
            strHandleType = Session["strHandleType"].ToString();
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            if (strHandleType.Equals("add"))
            {
                bl = getAdd();
            }
            else if (strHandleType.Equals("addfull"))
            {
                bl = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                bl = getEdit();
            }
            // hdEnter is cleared so the rendered page does not ask for the same save again on its
            // next postback.
            hdEnter.Value = "";
            if (bl)
            {
                ibDel.Enabled = true;
                ibAdd.Enabled = true;
                ibFullAdd.Enabled = true;
                // After a save, reloadParent receives the GID and mode, both encoded as JavaScript
                // strings. Delete and the two add buttons become usable again.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim()) + "');</script>");
            }
            else
            {
                // On failure an alert is shown and the browser goes back one page.
                Response.Write("<script>alert('出错，请重新填写！');history.back();</script>");
            }

        }

        /// <summary>
        /// Keeps the current form contents and only switches to "addfull" with a new GID, so the
        /// next save stores the shown values as a new announcement.
        /// </summary>
        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "addfull";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            Session["GID"] = getBSNO();
            hdGid.Value = Session["GID"].ToString().Trim();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btISISSUE.Enabled = false;
        }

        protected void ibAdd_Click(object sender, EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "add";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            getaddnull();
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btISISSUE.Enabled = false;
        }

        protected void ibDel_Click(object sender, EventArgs e)
        {

            // A published record (hdISISSUE "1") cannot be deleted; it must be unpublished first.
            if (hdISISSUE.Value.Trim().Equals("1"))
            {
                Response.Write("<script>alert('业务已发布，不允许删除！');history.back();</script>");
            }
            else
            {
                // The GID is passed as a condition fragment beginning with " or gid=", with single
                // quotes doubled. An empty returned message means the delete worked; any other
                // text is shown in an alert.
                string strmsg = SysAnnounceDA.GetSysAnnounceDel(" or gid='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (strmsg != "")
                {
                    Response.Write("<script>alert('" + strmsg + "');history.back();</script>");
                }
                else
                {
                    // After a delete the page resets to a blank "add" form with a new GID.
                    getEnabledTrue();
                    Session["strHandleType"] = "add";
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    getaddnull();
                    ibDel.Enabled = false;
                    ibAdd.Enabled = false;
                    ibFullAdd.Enabled = false;
                    btISISSUE.Enabled = false;
                }
            }
        }

        /// <summary>
        /// 判断是否是数字
        /// </summary>
        public bool IsNumeric(string s)
        {
            // Returns true exactly when int.Parse succeeds. Example: "12" gives true; "1.5", ""
            // and "99999999999" (too large for int) give false. Null also gives false, because the
            // thrown exception is caught.
            bool result = true;
            try
            {
                int c = int.Parse(s);
            }
            catch
            {
                result = false;
            }

            return result;

        }

        protected void btISISSUE_Click(object sender, EventArgs e)
        {
            int ii = 0;
            // hdISISSUE "0" means unpublished, so the click publishes; any other value
            // unpublishes. Single quotes in the GID are doubled before it is put into the SQL
            // text.
            if (hdISISSUE.Value.Trim().Equals("0"))
            {
                ii = SysAnnounceDA.UpdateInfoCNTRTOTAL("update sys_announce set ISISSUE='1' where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'",strUserID.Trim());
                // Only exactly one updated row counts as success.
                if (ii == 1)
                {
                    btISISSUE.Text = "取消发布";
                    hdISISSUE.Value = "1";
                    // Publishing locks the form, then re-enables just the toggle so it can be
                    // unpublished.
                    getEnabled();
                    btISISSUE.Enabled = true;
                    T_ALL_DA TALLDA = new T_ALL_DA();
                    // On publish, the rows in sys_announce_set whose ANNOUNCEGID matches this GID
                    // are deleted.
                    string strsql="delete from sys_announce_set where ANNOUNCEGID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'";
                    bool dd = TALLDA.GetExecuteSqlCommand(strsql);

                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('发布出错！');</script>");
                }
                
            }
            else
            {
                // Unpublishing sets ISISSUE to '0' with the same one-row success rule and unlocks
                // the whole form through getEnabledTrue.
                ii = SysAnnounceDA.UpdateInfoCNTRTOTAL("update sys_announce set ISISSUE='0' where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (ii == 1)
                {
                    btISISSUE.Text = "发布";
                    hdISISSUE.Value = "0";
                    getEnabledTrue();
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>reloadParent('" + HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim()) + "','" + HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim()) + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('取消发布出错！');</script>");
                }
            }
        }

        
    }
}
