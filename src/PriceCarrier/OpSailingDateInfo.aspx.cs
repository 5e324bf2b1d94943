/*
 * Serves one sailing-date notice record, with title, contents and an optional attachment, through
 * add, copy (addfull), edit, delete and publish/unpublish actions. Session["GID"] and
 * Session["strHandleType"] carry the current record id and mode across postbacks, and the hidden
 * fields hdGid, hdHandle and hdISISSUE mirror them to the browser. Page_Load requires a logged-in
 * user and sets up the form on first load from the handle and id query values. On any request
 * where hdEnter is non-empty it runs getEnter, which saves the upload through getFU and then
 * inserts or updates through OpSailingDateDA. getEnabled and getEnabledTrue lock or unlock the
 * whole form, and a published record is kept locked.
 */
using System;
using System.Configuration;
using System.IO;
using System.Data.SqlClient;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
    public partial class OpSailingDateInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Holds the record for this request: it is filled by GetID when a record is loaded, and by
        /// getEnter just before insert or update.
        /// </summary>
        private OpSailingDateEntity OpSailingDateEntity = new OpSailingDateEntity();
        /// <summary>
        /// Its fields are only set when getFU accepts an upload, but getEnter passes it to
        /// InserInfo and UpdateInfo in every case.
        /// </summary>
        private OpSailingDateUrlEntity OpSailingDateUrlEntity = new OpSailingDateUrlEntity();
        private OpSailingDateDA OpSailingDateDA = new OpSailingDateDA();
        public string strHandleType = string.Empty;
        public string strUserID;
        public string strCompanyID;
        public string strShowName;
        public string strDeptName;

        protected void Page_Load(object sender, EventArgs e)
        {
            // A user id in session is required; without it the request goes to the error page, and
            // the return keeps the rest of the load from running.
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
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();

            }
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();

            }
            // On postback the browser's hdGid wins over the session, so the session follows the
            // record the page is showing.
            if (IsPostBack && hdGid.Value.Trim() != "")
            {
                Session["GID"] = hdGid.Value.Trim();
            }
            if (!IsPostBack)
            {
                // Nothing is set up on first load unless a handle value is given; the stored
                // handle later tells getEnter whether to insert or update.
                if (Request.QueryString["handle"] != null)
                {
                    Session["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = Session["strHandleType"].ToString().Trim();
                    hdHandle.Value = Session["strHandleType"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        Session["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = Session["GID"].ToString().Trim();
                    }

                    // Only add, addfull and edit are handled; any other handle leaves the form as
                    // the markup renders it.
                    switch (strHandleType)
                    {
                        case "add":
                            {
                                getaddnull();
                                //禁用删除，添加按钮
                                ibDel.Enabled = false;
                                ibAdd.Enabled = false;
                                ibFullAdd.Enabled = false;
                                btISISSUE.Enabled = false;
                                break;
                            }

                        // Copy mode loads the title and contents of the record named by id, then
                        // swaps in a fresh id, so the next save inserts a new record. For example,
                        // id=SailA fills the text boxes from SailA, and Session["GID"] becomes
                        // "Sail" plus 32 new hex digits.
                        case "addfull":
                            {
                                btISISSUE.Text = "取消发布";
                                OpSailingDateEntity = OpSailingDateDA.GetID(Session["GID"].ToString().Trim());
                                // A null GID means the lookup found no record, so the page falls
                                // back to add mode with a blank form.
                                if (OpSailingDateEntity.GID != null)
                                {
                                    tbTITLE.Text = OpSailingDateEntity.TITLE != null ? OpSailingDateEntity.TITLE.ToString().Trim() : "";
                                    tbCONTENTS.Text = OpSailingDateEntity.CONTENTS != null ? OpSailingDateEntity.CONTENTS.ToString().Trim() : "";
                                    Session["GID"] = getBSNO("Sail");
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
                                    //禁用删除，添加按钮
                                    ibDel.Enabled = false;
                                    ibAdd.Enabled = false;
                                    ibFullAdd.Enabled = false;
                                    btISISSUE.Enabled = false;
                                }
                                break;
                            }

                        case "edit":
                            {
                                OpSailingDateEntity = OpSailingDateDA.GetID(Session["GID"].ToString().Trim());
                                if (OpSailingDateEntity.GID != null)
                                {
                                    tbTITLE.Text = OpSailingDateEntity.TITLE != null ? OpSailingDateEntity.TITLE.ToString().Trim() : "";
                                    tbCONTENTS.Text = OpSailingDateEntity.CONTENTS != null ? OpSailingDateEntity.CONTENTS.ToString().Trim() : "";
                                    // A published record is shown locked, with only the publish
                                    // toggle enabled; hdISISSUE records the state that
                                    // btISISSUE_Click and ibDel_Click later read.
                                    if (OpSailingDateEntity.ISISSUE)
                                    {
                                        getEnabled();

                                        btISISSUE.Text = "取消发布";
                                        hdISISSUE.Value = "1";
                                        btISISSUE.Enabled = true;
                                    }
                                    else
                                    {
                                        getEnabledTrue();

                                        btISISSUE.Text = "发布";
                                        hdISISSUE.Value = "0";
                                    }    
                                }
                                else
                                {
                                    //禁用删除，添加按钮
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
                            }
                    }
                }
            }
            if (Session["GID"] != null)
            {
                // A non-empty hdEnter triggers the save, and getEnter clears it after a database
                // attempt.
                if (hdEnter.Value != "")
                {
                    getEnter();//保存事件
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

        /// <summary>
        /// Locks every input and action; it is used for published records. Callers that still need
        /// the publish toggle re-enable it afterwards.
        /// </summary>
        protected void getEnabled()
        {
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;

            divibEnter.Disabled = true;
            imgFresh.Disabled = true;
            ibDel.Enabled = false;
            btISISSUE.Enabled = false;
            tbTITLE.Enabled = false;
            tbCONTENTS.Enabled = false;
            FileUpload1.Enabled = false;
            btFU.Disabled = true;
            imgDel.Disabled = true;
            imgFresh.Disabled = true;
            mygrid_container_log.Disabled = true;
        }

        /// <summary>
        /// The reverse of getEnabled: it unlocks the whole form. Most callers then disable delete,
        /// add, copy and publish again until a save succeeds.
        /// </summary>
        protected void getEnabledTrue()
        {
            ibAdd.Enabled = true;
            ibFullAdd.Enabled = true;

            divibEnter.Disabled = false;
            imgFresh.Disabled = false;
            ibDel.Enabled = true;
            btISISSUE.Enabled = true;
            tbTITLE.Enabled = true;
            tbCONTENTS.Enabled = true;
            FileUpload1.Enabled = true;
            btFU.Disabled = false;
            imgDel.Disabled = false;
            imgFresh.Disabled = false;
            mygrid_container_log.Disabled = false;

        }


        //生产GID
        protected string getBSNO(string strName)
        {
            // Builds an id from the prefix plus the Guid with its hyphens removed, which turns 36
            // characters into 32 hex digits; for example, "Sail" gives a 36-character id.
            string strGID = Guid.NewGuid().ToString();
            strGID = strGID.Replace("-", "");
            strGID = strName + strGID;
            return strGID;
        }

        /// <summary>
        /// Resets to a blank new record: a fresh GID goes into the session and hdGid, and the text
        /// is cleared. Delete, add, copy and publish stay disabled because nothing has been saved
        /// yet.
        /// </summary>
        protected void getaddnull()
        {
            getEnabledTrue();

            btISISSUE.Text = "发布";
            Session["GID"] = getBSNO("Sail");
            hdGid.Value = Session["GID"].ToString().Trim();
            tbTITLE.Text = "";
            tbCONTENTS.Text = "";
            //禁用删除，添加按钮
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btISISSUE.Enabled = false;

        }

        /// <summary>
        /// Returns an empty string when there is no file or the file was stored; otherwise it
        /// returns a message that getEnter shows as an alert and then stops the save.
        /// </summary>
        protected string getFU()
        {
            if (FileUpload1.HasFile)
            {
                // GetFileName drops any client path, spaces become underscores, and trailing dots
                // are trimmed; for example, "my file.pdf." becomes "my_file.pdf".
                string strName = Path.GetFileName(FileUpload1.FileName).Replace(" ", "_").TrimEnd('.');
                if (IsBlockedUpload(strName))
                {
                    return "不允许上传此类型的文件！";
                }

                // The relative path resolves against this page's folder, which matches the
                // relative AFFIXURL stored below.
                string sourceFile = Server.MapPath("FTPFiles/");
                string fullname = sourceFile + strName;
                int intFileSize = 0;
                intFileSize = FileUpload1.PostedFile.ContentLength;

                //判断是否超过最大限制
                string strFileLength = ConfigurationSettings.AppSettings["FTPMaxRequestLength"].ToString();
                // This built-in limit is used when the configured value does not parse as an
                // integer.
                int intFileLength = 2091151;
                int intParsedLength;
                if (strFileLength != null && int.TryParse(strFileLength, out intParsedLength))
                {
                    intFileLength = intParsedLength;
                }

                // ContentLength is in bytes, so the limit is compared in bytes.
                if (intFileSize > intFileLength)
                {
                    return "上传文件超过最大限制！";
                }

                //判断同一路径下是否存在相同文件名文件
                if (File.Exists(fullname))
                {
                    return "当前路径下已经存在同名文件！";
                }
                FileUpload1.SaveAs(fullname);
                // Links the attachment row to the current notice through LINKGID, so the
                // attachment belongs to whatever record the session id names at save time.
                OpSailingDateUrlEntity.GID = getBSNO("SUrl");
                OpSailingDateUrlEntity.LINKGID = Session["GID"].ToString().Trim();
                OpSailingDateUrlEntity.AFFIXNAME = strName;
                OpSailingDateUrlEntity.AFFIXURL = "../PriceCarrier/FTPFiles/" + strName;
                OpSailingDateUrlEntity.AFFIXSIZE = intFileSize.ToString().Trim();
                OpSailingDateUrlEntity.TABLENAME = "op_sailingdate";
            }

            return "";
        }

        /// <summary>
        /// Blocks empty names, names containing a colon, and names whose extension is on the list.
        /// The check ignores case, so "Shell.ASPX" is blocked while "notes.txt" passes. A name with
        /// no extension yields an empty extension, which is not on the list, so it passes.
        /// </summary>
        private static bool IsBlockedUpload(string strName)
        {
            if (strName.Length == 0 || strName.IndexOf(':') >= 0)
            {
                return true;
            }
            string strExt = Path.GetExtension(strName).ToLowerInvariant();
            string[] blocked = { ".aspx", ".asp", ".asa", ".ascx", ".ashx", ".asmx", ".asax", ".axd", ".config", ".cs", ".vb",
                ".cshtml", ".vbhtml", ".svc", ".master", ".rem", ".soap", ".xamlx", ".shtml", ".shtm", ".stm", ".cer", ".cdx",
                ".idc", ".php", ".exe", ".dll", ".bat", ".cmd", ".htaccess" };
            return Array.IndexOf(blocked, strExt) >= 0;
        }

        /// <summary>
        /// The mode in the session decides the write. Add and addfull both insert, because both
        /// already hold a fresh GID; edit updates, and only MODIFIEDUSER is set. Any other mode
        /// leaves result false and ends in the error alert.
        /// </summary>
        protected void getEnter()
        {
            bool result = false;

            strHandleType = Session["strHandleType"].ToString();
            hdHandle.Value = Session["strHandleType"].ToString().Trim();

            // The upload is handled before any database write, so a refused file stops the save
            // entirely.
            string returnLog = getFU();
            if (returnLog.Trim() != "")
            {
                this.Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>alert('" + returnLog.Trim() + "');</script>");
                return;
            }
            else
            {
                int intCount = 0;

                if (strHandleType.Equals("add") || strHandleType.Equals("addfull"))
                {
                    OpSailingDateEntity.GID = Session["GID"].ToString().Trim();
                    OpSailingDateEntity.TITLE = tbTITLE.Text.ToString().Trim();
                    OpSailingDateEntity.CONTENTS = tbCONTENTS.Text;
                    OpSailingDateEntity.CREATEUSER = strUserID;
                    OpSailingDateEntity.MODIFIEDUSER = strUserID;
                    OpSailingDateEntity.DELETEUSER = strUserID;
                    OpSailingDateEntity.CORPID = strCompanyID.Trim();


                    // The insert counts as successful when the data layer reports more than zero
                    // affected rows.
                    intCount = OpSailingDateDA.InserInfo(OpSailingDateEntity, OpSailingDateUrlEntity);
                    if (intCount > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }
                else if (strHandleType.Equals("edit"))
                {
                    OpSailingDateEntity.GID = Session["GID"].ToString().Trim();
                    OpSailingDateEntity.TITLE = tbTITLE.Text.ToString().Trim();
                    OpSailingDateEntity.CONTENTS = tbCONTENTS.Text;
                    OpSailingDateEntity.MODIFIEDUSER = strUserID;

                    intCount = OpSailingDateDA.UpdateInfo(OpSailingDateEntity, OpSailingDateUrlEntity);
                    if (intCount > 0)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                }

                // Clearing the trigger keeps the next postback from saving again.
                hdEnter.Value = "";
                if (result)
                {
                    //启用删除，添加按钮
                    ibDel.Enabled = true;
                    ibAdd.Enabled = true;
                    ibFullAdd.Enabled = true;
                    // After a successful save the client-side reloadParent gets the record id and
                    // mode, and delete, add and copy become available.
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + Session["strHandleType"].ToString().Trim() + "');</script>");

                }
                else
                {
                    Response.Write("<script>alert('出错，请重新填写！');history.back();</script>");
                }
            }
        }



        /// <summary>
        /// Keeps the text on screen but gives it a new id and the addfull mode, so saving inserts a
        /// copy instead of changing the shown record.
        /// </summary>
        protected void ibFullAdd_Click(object sender, EventArgs e)
        {
            getEnabledTrue();
            Session["strHandleType"] = "addfull";
            hdHandle.Value = Session["strHandleType"].ToString().Trim();
            Session["GID"] = getBSNO("Sail");
            hdGid.Value = Session["GID"].ToString().Trim();
            //禁用删除，添加按钮
            ibDel.Enabled = false;
            ibAdd.Enabled = false;
            ibFullAdd.Enabled = false;
            btISISSUE.Enabled = false;
        }

        /// <summary>
        /// Switches to add mode and shows a blank new record through getaddnull.
        /// </summary>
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
            // A published record, with hdISISSUE "1", cannot be deleted.
            if (hdISISSUE.Value.Trim().Equals("1"))
            {
                Response.Write("<script>alert('业务已发布，不允许删除！');history.back();</script>");
            }
            else
            {
                // The data layer takes a condition fragment beginning with " or ", with single
                // quotes in the id doubled. A non-empty return is a message to show; an empty one
                // means the delete went through and the form resets to a blank new record.
                string strOpBusinessOppo = OpSailingDateDA.GetOpSailingDateDel(" or gid='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (strOpBusinessOppo != "")
                {
                    Response.Write("<script>alert('" + strOpBusinessOppo + "');history.back();</script>");
                }
                else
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
            }
        }

        /// <summary>
        /// Returns true only when int.Parse succeeds, so null, empty text, non-digits and values
        /// beyond the int range such as "3000000000" all give false.
        /// </summary>
        public bool IsNumeric(string s)
        {
            bool b = true;
            try
            {
                int i = int.Parse(s);
            }
            catch
            {
                b = false;
            }
            return b;
        }

        /// <summary>
        /// Toggles the publish state from hdISISSUE. Publishing sets ISISSUE to 1 and stamps
        /// BEGINTIME, then locks the form but keeps the toggle enabled. Unpublishing sets ISISSUE
        /// to 0, stamps ENDTIME and unlocks the form. Only exactly one affected row counts as
        /// success.
        /// </summary>
        protected void btISISSUE_Click(object sender, EventArgs e)
        {
            int i = 0;
            // Any value other than "0", including an empty one, is treated as already published.
            if (hdISISSUE.Value.Trim().Equals("0"))
            {
                i = OpSailingDateDA.UpdateInfoCNTRTOTAL("update op_sailingdate set ISISSUE='1',BEGINTIME=getdate() where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (i == 1)
                {
                    btISISSUE.Text = "取消发布";
                    hdISISSUE.Value = "1";
                    getEnabled();
                    btISISSUE.Enabled = true;
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key2", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + Session["strHandleType"].ToString().Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('发布出错！');</script>");
                }
            }
            else
            {
                i = OpSailingDateDA.UpdateInfoCNTRTOTAL("update op_sailingdate set ISISSUE='0',ENDTIME=getdate() where GID='" + Session["GID"].ToString().Trim().Replace("'", "''") + "'", strUserID.Trim());
                if (i == 1)
                {
                    btISISSUE.Text = "发布";
                    hdISISSUE.Value = "0";
                    getEnabledTrue();
                    this.Page.ClientScript.RegisterStartupScript(GetType(), "key3", "<script>reloadParent('" + Session["GID"].ToString().Trim() + "','" + Session["strHandleType"].ToString().Trim() + "');</script>");
                }
                else
                {
                    Response.Write("<script>alert('取消发布出错！');</script>");
                }
            }
        }
    }
}
