/*
 * Shows announcements to a client user on a form driven by client script, through hidden fields.
 * Page_Load takes the user from the session, or else from the clientgid query value, which it then
 * stores in the session. It then reads the post type, the selected message, two paging counters,
 * the read-state filter and a per-user TYPE filter into fields. The value of hdISEDIT picks which
 * action runs. GetMessageList shows the selected announcement, and GetMessagePageList fetches the
 * adjacent one. GetMessagePageList also creates or updates the user's sys_announce_set row for it.
 * hdISEDIT is then cleared, so each action runs once per request that sets it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Message
{
    public class SysAnnounceClient : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlSelect sel_read;
        protected HtmlGenericControl mygrid_container_message;
        protected TextBox tbDESCRIPTION;
        protected TextBox tbANNOUNCECONTENT;
        protected HtmlInputHidden h_message;
        protected HtmlInputHidden h_userid;
        protected HtmlInputHidden h_posttype;
        protected HtmlInputHidden h_messageid;
        protected HtmlInputHidden hdiIncludeTop;
        protected HtmlInputHidden hdiNotIncludeTop;
        protected HtmlInputHidden hdISEDIT;
        protected Button btChanged;

        public string strHandle;                //操作标志;
        public string strMessageGID;             //上次列表页选中行的GID
        public string strUserID;
        public int iPostType;                   //0：弹出；1：右下角;2:直接打开；8：公告及公告查看
        //工作消息查询分页
        public int iIncludeTop = 0;//包含此消息之前的消息数
        public int iNotIncludeTop = 0;//不包含此消息之前的消息数

        public int iCheckType = 0;//已阅列表checkBox状态
        public string strType;       //行业类型
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                if (Request.QueryString["clientgid"] != null)
                {
                    strUserID = Request.QueryString["clientgid"].ToString();
                    // Once stored here, the query-supplied ID serves later requests through the
                    // session, without clientgid.
                    Session["USERID"] = strUserID;
                }
                else
                {
                    Server.Transfer("~/Error/FriendError.aspx");
                    return;
                }
            }

            if (Request.QueryString["post"] != null)
            {
                // int.Parse throws FormatException when post is present but not an integer; the
                // value is echoed back to the client through h_posttype.
                iPostType = int.Parse(Request.QueryString["post"].ToString());
                h_posttype.Value = iPostType.ToString();
            }
            else
            {
                iPostType = 2;
                h_posttype.Value = iPostType.ToString();
            }
            if (!h_messageid.Value.ToString().Trim().Equals(""))
            {
                strMessageGID = h_messageid.Value.ToString().Trim();
            }
            if (hdISEDIT.Value != null)
            {
                strHandle = hdISEDIT.Value.ToString().Trim();
            }

            //是否包含此消息之前的消息数,若大于0则包含，若小于0则不包含。
            if (hdiIncludeTop.Value.Trim() != "")
            {
                iIncludeTop = int.Parse(hdiIncludeTop.Value.Trim());
            }
            else
            {
                iIncludeTop = 0;
            }
            //是否包含此消息之前的消息数,若大于0则包含，若小于0则不包含。
            if (hdiNotIncludeTop.Value.Trim() != "")
            {
                iNotIncludeTop = int.Parse(hdiNotIncludeTop.Value.Trim());
            }
            else
            {
                iNotIncludeTop = 0;
            }
            //checkBox选择状态
            if (sel_read.Value.Trim() != "")
            {
                // The read-state value chosen in the select becomes iCheckType, which picks the
                // subquery filter in GetMessagePageList.
                iCheckType = int.Parse(sel_read.Value.Trim());
            }
            else
            {
                iCheckType = 0;
            }
            SysAnnounceDA bll = new SysAnnounceDA();
            // "0" means no TYPE filter. Any other result is parsed to an int before it goes into
            // SQL, so text that is not numeric throws here. For example, "3" becomes " AND TYPE =
            // 3".
            strType = bll.GetTYPENUM(strUserID, 2);
            if (strType != "0")
            {
                strType = string.Format(" AND TYPE = {0}", int.Parse(strType));
            }
            else
            {
                strType = "";
            }
            if (strHandle != null)
            {
                if (strHandle == "messagelist")
                {
                    GetMessageList();
                }
                if (strHandle == "messagepagelist")
                {
                    GetMessagePageList();
                }
                // The action flag is cleared so the next postback does not repeat the action
                // unless the client sets it again.
                hdISEDIT.Value = "";
            }
        }
        /// <summary>
        /// Does nothing when no message is selected. Otherwise it blanks both text boxes first, so
        /// a lookup that finds nothing leaves them empty.
        /// </summary>
        protected void GetMessageList()//获取当前用户的消息(工作消息)
        {
            if (!h_messageid.Value.Trim().Equals(""))
            {
                SysAnnounceDA bll = new SysAnnounceDA();
                SysAnnounceSetDA SetBLL = new SysAnnounceSetDA();
                SysAnnounceEntity Model = new SysAnnounceEntity();

                tbDESCRIPTION.Text = "";
                tbANNOUNCECONTENT.Text = "";
                Model = bll.GetID(h_messageid.Value.Trim());
                if (Model != null)
                {
                    if (Model.GID != null)
                    {
                        tbDESCRIPTION.Text = Model.DESCRIPTION.ToString().Trim();
                        tbANNOUNCECONTENT.Text = Model.ANNOUNCECONTENT.ToString().Trim();
                        // sel_read.Value is used as an option position. For example, a value of 2
                        // selects the third option, so option values must match their indexes or
                        // SelectedIndex throws.
                        int iSel = int.Parse(sel_read.Value);
                        sel_read.SelectedIndex = 0;
                        if (iSel != 0)
                        {
                            sel_read.SelectedIndex = iSel;
                        }
                    }
                }
            }
        }
        ///初始化获取工作消息数据 工作消息编辑分页
        public void GetMessagePageList()
        {
            string sql = "";
            // Both IDs have their single quotes doubled; a null selected GID becomes "", so the
            // NOT IN list stays valid.
            string userID = strUserID.Replace("'", "''");
            string messageGID = (strMessageGID ?? "").Replace("'", "''");

            SysAnnounceSetDA SetBLL = new SysAnnounceSetDA();
            string mark = "";//已接收鼠标悬浮列表是查看接收和已阅的互相切换用;
            //判断
            switch (iCheckType)
            {
                case 1://未阅
                    mark = " AND gid not in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + userID + "' and ISDELETE=1)";//没有删除则不显示
                    break;
                case 2:
                    mark = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + userID + "' and ISDELETE=0)";//已阅且不是没收藏也不是删除
                    break;
                case 4://已删除
                    mark = " AND gid in (select ANNOUNCEGID from sys_announce_set where CLIENTGID='" + userID + "' and ISDELETE=1)";//删除则显示
                    break;
            }
            // The query runs only when both counters are at least 1; otherwise nothing is loaded
            // or written.
            if (iIncludeTop >= 1 && iNotIncludeTop >= 1)//获取上一条
            {
                #region 上一条数据
                sql = " SELECT TOP {0} GID,NAME,DESCRIPTION,ANNOUNCECONTENT,CREATEUSER,CREATETIME,"
                      + "MODIFIEDUSER,MODIFIEDTIME,BEGINTIME,ENDTIME,ISDELETE,DELETETIME,DELETEUSER,INTERVAL,TYPE,ISISSUE "
                      + " FROM sys_announce WHERE ISISSUE=1 and ISDELETE=0 AND GID NOT IN ('" + messageGID + "') {1} " + mark + strType + " ORDER BY CREATETIME DESC ";
                // {0} takes the first iIncludeTop rows. When iNotIncludeTop is above 1, the newest
                // iNotIncludeTop rows of the same filtered order are skipped first. For example, 3
                // and 2 skip the two newest rows and show the third newest, while 3 and 1 show the
                // newest. The current message is always left out.
                sql = string.Format(sql, iIncludeTop,
                    iNotIncludeTop > 1 ? " AND GID NOT IN(SELECT TOP " + iNotIncludeTop + " GID FROM sys_announce WHERE  ISISSUE=1 and ISDELETE=0 AND ISNULL(ISDELETE,0) <> 1 " + mark + strType + " AND GID NOT IN ('" + messageGID + "')  ORDER BY CREATETIME DESC) " : "");
                DataTable dt = SetBLL.GetExcuteSql(sql).Tables[0];
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        tbDESCRIPTION.Text = dt.Rows[0]["DESCRIPTION"].ToString().Trim();
                        tbANNOUNCECONTENT.Text = dt.Rows[0]["ANNOUNCECONTENT"].ToString().Trim();
                        int iSel = int.Parse(sel_read.Value);
                        sel_read.SelectedIndex = 0;
                        if (iSel != 0)
                        {
                            sel_read.SelectedIndex = iSel;
                        }
                        // The shown announcement becomes the selected one, so the next paging step
                        // starts from it.
                        h_messageid.Value = dt.Rows[0]["GID"].ToString().Trim();

                        if (dt.Rows[0]["GID"].ToString().Trim() != "")
                        {
                            SysAnnounceSetDA UserMsg_bll = new SysAnnounceSetDA();
                            SysAnnounceSetEntity UserMsg_model = new SysAnnounceSetEntity();
                            int jg = 0;
                            T_ALL_DA T_ALL_BLL = new T_ALL_DA();
                            // An empty result means the user has no setting row for this
                            // announcement yet; otherwise it holds that row's GID.
                            string stc = T_ALL_BLL.GetStrSQL("GID", "SELECT GID FROM sys_announce_set WHERE CLIENTGID = '" + userID + "' and ANNOUNCEGID='" + dt.Rows[0]["GID"].ToString().Trim().Replace("'", "''") + "'");

                            if (stc == "")
                            {
                                // A new row gets an "Ann"-prefixed key from getBSNO; both branches
                                // mark the announcement as not closed for this user, with InterVal
                                // 1.
                                UserMsg_model.GID = getBSNO();
                                UserMsg_model.CLIENTGID = strUserID.Trim();
                                UserMsg_model.InterVal = 1;
                                UserMsg_model.ANNOUNCEGID = dt.Rows[0]["GID"].ToString().Trim();
                                UserMsg_model.DELETEUSER = strUserID.Trim();
                                UserMsg_model.ISCLOSE = false;

                                jg = UserMsg_bll.InsertUserMsgSetting(UserMsg_model);
                            }
                            else
                            {
                                UserMsg_model.GID = stc;
                                UserMsg_model.CLIENTGID = strUserID.Trim();
                                UserMsg_model.InterVal = 1;
                                UserMsg_model.ANNOUNCEGID = dt.Rows[0]["GID"].ToString().Trim();
                                UserMsg_model.DELETEUSER = strUserID.Trim();
                                UserMsg_model.ISCLOSE = false;

                                jg = UserMsg_bll.UpdateUserMsgISCLOSE(UserMsg_model);
                            }
                        }


                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Builds a key from a new GUID with its hyphens removed and "Ann" in front, giving 3 + 32
        /// = 35 characters.
        /// </summary>
        protected string getBSNO()
        {
            string bsno = System.Guid.NewGuid().ToString();
            bsno = bsno.Replace("-", "");
            bsno = "Ann" + bsno;
            return bsno;
        }
    }
}
