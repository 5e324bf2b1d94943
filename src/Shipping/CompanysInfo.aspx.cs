/*
 * Backs a page that creates, updates and deletes one company record at a time through CompanyDA,
 * including a logo image. Page_Load reads the handle and id query values once into ViewState,
 * which then carries the mode and the record key across postbacks. btnEnter_Click checks the
 * required fields and looks for a duplicate code or short name, then hands off to getAdd or
 * getEdit, and those two copy the text boxes into CompanyEntity. Logo bytes travel in
 * ViewState["myFile"]: they are filled when a record or the default image is loaded, and reused on
 * save when no new file is uploaded. A loaded logo is also written to a .gif under images/logo,
 * named by the record key, so the img element can show it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using CalbeRo.EntityDA;
namespace CalbeRo.Shipping
{
    public partial class CompanysInfo : System.Web.UI.Page
    {
        /// <summary>
        /// Trimmed session user ID; it stays null when the session has no USERID, and getAdd,
        /// getEdit and btnDel_Click call Trim on it.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Copy of ViewState["strHandleType"] ("add" or "edit"); page fields are rebuilt on every
        /// request, so the ViewState entry is the lasting value and this is refreshed from it
        /// before use.
        /// </summary>
        public string strHandleType = string.Empty;
        public string sSQL = string.Empty;
        public string gvid = string.Empty;
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        MoneyConvert MoneyConvert = new MoneyConvert();
        /// <summary>
        /// Per-request entity: it holds either the record just loaded for display or the values
        /// being saved, depending on which handler runs.
        /// </summary>
        CalbeRo.Models.CompanyEntity CompanyEntity = new CalbeRo.Models.CompanyEntity();
        CompanyDA CompanyDA = new CompanyDA();
        /// <summary>
        /// Runs on every request, but only the first, non-postback request reads the query string
        /// and fills the form; postbacks keep the values the user typed.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // The user ID is refreshed on every request, including postbacks, so strUserID is set
            // before any button handler runs.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
                hdUserID.Value = strUserID.Trim();
            }
            if (!IsPostBack)
            {
                if (Request.QueryString["handle"] != null)
                {
                    // Stored in ViewState so the mode survives postbacks; btnEnter_Click reads it
                    // from there rather than from the query string.
                    ViewState["strHandleType"] = Request.QueryString["handle"].ToString();
                    strHandleType = ViewState["strHandleType"].ToString().Trim();
                    if (Request.QueryString["id"] != null)
                    {
                        // The record key goes to ViewState for server use and to hdGid for client
                        // script; with no id, ViewState["GID"] is left unset.
                        ViewState["GID"] = Request.QueryString["id"].ToString();
                        hdGid.Value = ViewState["GID"].ToString().Trim();
                    }
                    // Any handle value other than "add" or "edit" leaves the form as rendered.
                    switch (strHandleType)
                    {
                        case "add":
                            this.tbCODENAME.Text = "";
                            this.tbNAME.Text = "";
                            this.tbFULLNAME.Text = "";
                            this.tbENNAME.Text = "";
                            this.tbADDRESS.Text = "";
                            this.tbENADDRESS.Text = "";
                            this.tbOFFICEPHONE.Text = "";
                            this.tbFAX.Text = "";
                            this.tbWEBSITEURL.Text = "";
                            this.tbEMAIL.Text = "";
                            this.tbLICENSECODE.Text = "";
                            this.tbTAXCODE.Text = "";
                            this.tbBillRises.Text = "";
                            this.tbChequePayable.Text = "";
                            tbPRTHEADXML1.Text = "";
                            tbPRTHEADXML2.Text = "";
                            tbPRTHEADXML3.Text = "";
                            tbPRTHEADXML4.Text = "";
                            tbPRTHEADXML5.Text = "";
                            tbBANKSHEAD.Text = "";
                            // Loads the bytes of the image currently shown into
                            // ViewState["myFile"], so a new company saved without an upload gets
                            // that picture as its logo.
                            this.getImage2(this.myimg.Src.Trim());
                            break;
                        case "edit":

                            CompanyEntity = CompanyDA.GetCompanyByID(ViewState["GID"].ToString().Trim());
                            // A null GID means no record was found for the id, and the fields stay
                            // empty.
                            if (CompanyEntity.GID != null)
                            {
                                this.tbCODENAME.Text = CompanyEntity.CODENAME.ToString().Trim();
                                this.tbNAME.Text = CompanyEntity.NAME.ToString().Trim();
                                this.tbFULLNAME.Text = CompanyEntity.FULLNAME.ToString().Trim();
                                this.tbENNAME.Text = CompanyEntity.ENNAME.ToString().Trim();
                                this.tbADDRESS.Text = CompanyEntity.ADDRESS.ToString().Trim();
                                this.tbENADDRESS.Text = CompanyEntity.ENADDRESS.ToString().Trim();
                                this.tbOFFICEPHONE.Text = CompanyEntity.OFFICEPHONE.ToString().Trim();
                                this.tbFAX.Text = CompanyEntity.FAX.ToString().Trim();
                                this.tbWEBSITEURL.Text = CompanyEntity.WEBSITEURL.ToString().Trim();
                                this.tbEMAIL.Text = CompanyEntity.EMAIL.ToString().Trim();
                                this.tbLICENSECODE.Text = CompanyEntity.LICENSECODE.ToString().Trim();
                                this.tbTAXCODE.Text = CompanyEntity.TAXCODE.ToString().Trim();
                                this.tbBillRises.Text = CompanyEntity.BillRises.ToString().Trim();
                                this.tbChequePayable.Text = CompanyEntity.ChequePayable.ToString().Trim();
                                tbPRTHEADXML1.Text = CompanyEntity.PRTHEADXML1.ToString().Trim();
                                tbPRTHEADXML2.Text = CompanyEntity.PRTHEADXML2.ToString().Trim();
                                tbPRTHEADXML3.Text = CompanyEntity.PRTHEADXML3.ToString().Trim();
                                tbPRTHEADXML4.Text = CompanyEntity.PRTHEADXML4.ToString().Trim();
                                tbPRTHEADXML5.Text = CompanyEntity.PRTHEADXML5.ToString().Trim();
                                tbBANKSHEAD.Text = CompanyEntity.BANKSHEAD.ToString().Trim();
                                // Only a record that has a logo writes an image file; otherwise
                                // myimg keeps its markup source and ViewState["myFile"] is not
                                // filled here.
                                if (CompanyEntity.LOGO != null)
                                {
                                    getLOGO(CompanyEntity.LOGO);
                                }
                            }

                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the logo bytes to images/logo/&lt;GID&gt;.gif and points myimg at it, so the
        /// browser shows the stored logo. The bytes are also kept in ViewState so a later save
        /// without a new upload keeps the same logo.
        /// </summary>
        protected void getLOGO(byte[] photo)
        {
            // The file name comes from ViewState["GID"], so the key must be set before this is
            // called; both callers set or load it first.
            string pic = "../images/logo/" + this.ViewState["GID"].ToString().Trim() + ".gif";
            string path = Server.MapPath(pic);
            // When the resolved path falls outside the logo folder, no file is written and the
            // image source is left alone, but the bytes are still kept below.
            if (IsInLogoFolder(path))
            {
                // FileMode.Create overwrites any earlier file for the same key, so reloading a
                // record replaces the cached picture.
                System.IO.BinaryWriter image = new System.IO.BinaryWriter(System.IO.File.Open(path, System.IO.FileMode.Create));
                image.Write(photo);
                image.Close();
                this.myimg.Src = pic;
            }

            // Stored whether or not the file was written, because getAdd and getEdit fall back to
            // this value when no file is uploaded.
            ViewState["myFile"] = photo;
        }
        /// <summary>
        /// Returns true only when the fully resolved directory of path is exactly the images/logo
        /// folder. A key such as "abc" passes; one holding ".." or a separator, which would move
        /// the file elsewhere, fails.
        /// </summary>
        private bool IsInLogoFolder(string path)
        {
            // Trailing separators are trimmed because GetDirectoryName returns the directory
            // without one; without the trim the two strings would never match.
            string folder = Path.GetFullPath(Server.MapPath("../images/logo/")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            // Compared case-insensitively, as Windows file paths are.
            return string.Equals(dir, folder, StringComparison.OrdinalIgnoreCase);
        }
        protected void getImage(string strSQL)
        {
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["TorvoVexDB"].ConnectionString);//连接数据库
            SqlDataAdapter myda = new SqlDataAdapter(strSQL, myConnection);//执行SQL语句
            System.Data.DataSet ds = new DataSet();
            myConnection.Open();//打开数据库
            myda.Fill(ds);//将SQL语句执行后的结果存放到内存中
            myConnection.Close();//关闭数据库

            byte[] photo = (byte[])ds.Tables[0].Rows[0]["LOGO"];

            string pic = "../images/logo/" + this.ViewState["GID"].ToString().Trim() + ".gif";
            string path = Server.MapPath(pic);
            if (!IsInLogoFolder(path))
            {
                return;
            }
            System.IO.BinaryWriter image = new System.IO.BinaryWriter(System.IO.File.Open(path, System.IO.FileMode.Create));
            image.Write(photo);
            image.Close();
            this.myimg.Src = pic;
        }
        /// <summary>
        /// Reads the whole file behind a site-relative path into ViewState["myFile"], giving add
        /// mode a default logo. FileMode.Open throws if the file is missing.
        /// </summary>
        protected void getImage2(string strPath)
        {
            string filePic = Server.MapPath(strPath);
            System.IO.FileStream fs = new System.IO.FileStream(filePic, System.IO.FileMode.Open);
            int FileLen = 0;
            FileLen = (int)fs.Length;
            Byte[] Buffer = new byte[FileLen];
            fs.Read(Buffer, 0, FileLen);
            fs.Close();
            // The buffer is sized from the stream length, so it holds the complete file as one
            // byte array.
            ViewState["myFile"] = Buffer;
        }
        /// <summary>
        /// 主键
        /// </summary>
        protected string getBSNO()
        {
            // Builds the key as "Com" plus the GUID with its dashes removed: 3 + 32 hex digits, 35
            // characters in all.
            String guidNumber = Guid.NewGuid().ToString();
            guidNumber = guidNumber.Replace("-", "");
            guidNumber = "Com" + guidNumber;
            return guidNumber;
        }
        /// <summary>
        /// Builds a new record from the form and inserts it; returns false after showing an alert
        /// when the picture is rejected or the insert affects no rows. It needs strUserID to be
        /// set, since the user fields are filled with its trimmed value.
        /// </summary>
        protected bool getAdd()
        {
            CompanyEntity.GID = getBSNO();
            CompanyEntity.CODENAME = this.tbCODENAME.Text.Trim();
            CompanyEntity.NAME = this.tbNAME.Text.Trim();
            CompanyEntity.FULLNAME = this.tbFULLNAME.Text.Trim();
            CompanyEntity.ENNAME = this.tbENNAME.Text.Trim();
            CompanyEntity.ADDRESS = this.tbADDRESS.Text.Trim();
            CompanyEntity.ENADDRESS = this.tbENADDRESS.Text.Trim();
            CompanyEntity.OFFICEPHONE = this.tbOFFICEPHONE.Text.Trim();
            CompanyEntity.FAX = this.tbFAX.Text.Trim();
            CompanyEntity.WEBSITEURL = this.tbWEBSITEURL.Text.Trim();
            CompanyEntity.EMAIL = this.tbEMAIL.Text.Trim();
            CompanyEntity.LICENSECODE = this.tbLICENSECODE.Text.Trim();
            CompanyEntity.TAXCODE = this.tbTAXCODE.Text.Trim();
            CompanyEntity.BillRises = this.tbBillRises.Text.Trim();
            CompanyEntity.ChequePayable = this.tbChequePayable.Text.Trim();
            CompanyEntity.PRTHEADXML1 = this.tbPRTHEADXML1.Text.Trim();
            CompanyEntity.PRTHEADXML2 = this.tbPRTHEADXML2.Text.Trim();
            CompanyEntity.PRTHEADXML3 = this.tbPRTHEADXML3.Text.Trim();
            CompanyEntity.PRTHEADXML4 = this.tbPRTHEADXML4.Text.Trim();
            CompanyEntity.PRTHEADXML5 = this.tbPRTHEADXML5.Text.Trim();
            // Both the creator and the modifier are the current session user.
            CompanyEntity.CREATEUSER = strUserID.Trim();
            CompanyEntity.MODIFIEDUSER = strUserID.Trim();
            CompanyEntity.BANKSHEAD = tbBANKSHEAD.Text.Trim();
            CompanyEntity.POSTCODE = "";
            CompanyEntity.ISDELETED = false;
            CompanyEntity.ISDISABLE = false;
            CompanyEntity.PARENTID = "";
            int myFileLen = 0;
            try
            {
                string myFileName = myFile.FileName;
                string strFilePath = myFile.PostedFile.FileName.ToString();
                HttpPostedFile File = myFile.PostedFile;
                // ContentLength is 0 when the user chose no file; in that case the logo comes from
                // ViewState["myFile"], which may be null if no image was ever loaded.
                myFileLen = File.ContentLength;
                if (myFileLen == 0)
                {
                    CompanyEntity.LOGO = (byte[])ViewState["myFile"];
                }
                else
                {
                    // The extension is the text after the last dot, upper-cased: "logo.jpg" gives
                    // "JPG" and "a.b.Gif" gives "GIF". A name with no dot gives LastIndexOf -1, so
                    // the whole name is taken.
                    string szFileExtension = myFileName.Substring(myFileName.LastIndexOf(".") + 1).ToUpper();
                    // Only JPG, BMP and GIF names are accepted; "logo.png" or "logo.jpeg" fall to
                    // the else branch and the save stops.
                    if (szFileExtension == "JPG" || szFileExtension == "BMP" || szFileExtension == "GIF")//判断文件类型;
                    {
                        // The buffer is sized from ContentLength and the stream is read into it in
                        // one call.
                        byte[] myFileBuff = new byte[myFileLen];
                        Stream MyStream = File.InputStream;
                        MyStream.Read(myFileBuff, 0, myFileLen);
                        CompanyEntity.LOGO = myFileBuff;
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport33", "alert('出错，请选择正确的的图片！');", true);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                // Any exception while reading the upload gets the same picture alert and stops the
                // save before the database is touched.
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport34", "alert('出错，请选择正确的的图片！');", true);
                return false;
            }
            // A positive count from InserInfo is treated as success.
            int Flag = CompanyDA.InserInfo(CompanyEntity);
            if (Flag > 0)
            {
                // After a successful insert the page switches to edit mode on the new key, so
                // pressing Enter again updates this record instead of inserting a second one.
                ViewState["GID"] = CompanyEntity.GID.Trim();
                hdGid.Value = CompanyEntity.GID.Trim();
                ViewState["strHandleType"] = "edit";
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same form-to-entity copy and logo handling as getAdd, but it keeps the key from
        /// ViewState["GID"] and calls UpdateInfo; a positive count means success.
        /// </summary>
        protected bool getEdit()
        {
            // The key loaded or created earlier picks the row to update; the form has no field for
            // it.
            CompanyEntity.GID = ViewState["GID"].ToString().Trim();
            CompanyEntity.CODENAME = this.tbCODENAME.Text.Trim();
            CompanyEntity.NAME = this.tbNAME.Text.Trim();
            CompanyEntity.FULLNAME = this.tbFULLNAME.Text.Trim();
            CompanyEntity.ENNAME = this.tbENNAME.Text.Trim();
            CompanyEntity.ADDRESS = this.tbADDRESS.Text.Trim();
            CompanyEntity.ENADDRESS = this.tbENADDRESS.Text.Trim();
            CompanyEntity.OFFICEPHONE = this.tbOFFICEPHONE.Text.Trim();
            CompanyEntity.FAX = this.tbFAX.Text.Trim();
            CompanyEntity.WEBSITEURL = this.tbWEBSITEURL.Text.Trim();
            CompanyEntity.EMAIL = this.tbEMAIL.Text.Trim();
            CompanyEntity.LICENSECODE = this.tbLICENSECODE.Text.Trim();
            CompanyEntity.TAXCODE = this.tbTAXCODE.Text.Trim();
            CompanyEntity.BillRises = this.tbBillRises.Text.Trim();
            CompanyEntity.ChequePayable = this.tbChequePayable.Text.Trim();
            CompanyEntity.PRTHEADXML1 = this.tbPRTHEADXML1.Text.Trim();
            CompanyEntity.PRTHEADXML2 = this.tbPRTHEADXML2.Text.Trim();
            CompanyEntity.PRTHEADXML3 = this.tbPRTHEADXML3.Text.Trim();
            CompanyEntity.PRTHEADXML4 = this.tbPRTHEADXML4.Text.Trim();
            CompanyEntity.PRTHEADXML5 = this.tbPRTHEADXML5.Text.Trim();
            CompanyEntity.CREATEUSER = strUserID.Trim();
            CompanyEntity.MODIFIEDUSER = strUserID.Trim();
            CompanyEntity.BANKSHEAD = tbBANKSHEAD.Text.Trim();
            CompanyEntity.POSTCODE = "";
            CompanyEntity.ISDELETED = false;
            CompanyEntity.ISDISABLE = false;
            CompanyEntity.PARENTID = "";
            int myFileLen = 0;
            try
            {
                string myFileName = myFile.FileName;
                string strFilePath = myFile.PostedFile.FileName.ToString();
                HttpPostedFile File = myFile.PostedFile;
                myFileLen = File.ContentLength;
                // With no upload, the logo loaded with the record (or left from the last save) is
                // written back, so editing text alone keeps the existing picture.
                if (myFileLen == 0)
                {
                    CompanyEntity.LOGO = (byte[])ViewState["myFile"];
                }
                else
                {
                    string szFileExtension = myFileName.Substring(myFileName.LastIndexOf(".") + 1).ToUpper();
                    if (szFileExtension == "JPG" || szFileExtension == "BMP" || szFileExtension == "GIF")//判断文件类型;
                    {
                        byte[] myFileBuff = new byte[myFileLen];
                        Stream MyStream = File.InputStream;
                        MyStream.Read(myFileBuff, 0, myFileLen);
                        CompanyEntity.LOGO = myFileBuff;
                    }
                    else
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport36", "alert('出错，请选择正确的图片！');", true);
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport37", "alert('出错，请选择正确的图片！');", true);
                return false;
            }
            int Flag = CompanyDA.UpdateInfo(CompanyEntity);
            if (Flag > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Save handler: checks the required fields, checks for duplicates, then calls getAdd or
        /// getEdit according to the stored mode and reports the result through a startup script
        /// inside UpdatePanel3.
        /// </summary>
        protected void btnEnter_Click(object sender, EventArgs e)
        {
            // Company code, short name and BANKSHEAD must be non-blank after trimming; each
            // failure shows its own alert and nothing is saved.
            if (tbCODENAME.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport38", "alert('公司代码不允许为空，请重新填写！');", true);
                return;
            }
            if (tbNAME.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport39", "alert('公司简称不允许为空，请重新填写！');", true);
                return;
            }
            if (tbBANKSHEAD.Text.Trim() == "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport41", "alert('票号头字符不允许为空，请重新填写！');", true);
                return;
            }
            Boolean bl = false;
            // Expects ViewState["strHandleType"] to have been set by Page_Load, btnAdd_Click or
            // btnDel_Click; if it is neither "add" nor "edit", bl stays false and the error alert
            // shows.
            strHandleType = ViewState["strHandleType"].ToString();
            System.Data.DataSet ds;
            if (strHandleType.Equals("add"))
            {
                // Single quotes are doubled so the value stays inside the SQL string literal:
                // O'Neil becomes 'O''Neil'.
                ds = CompanyDA.GetCompanySQL(" and CODENAME='" + this.tbCODENAME.Text.Trim().Replace("'", "''") + "'");
                if (ds != null)
                {
                    // A null DataSet is taken as "no match"; otherwise a non-empty CODENAME in the
                    // first row means another company already uses this code.
                    if (ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport310", "alert('公司代码重复，请重新填写！');", true);
                        return;
                    }
                }
                // [NAME] is bracketed in the filter text passed to GetCompanySQL; the short name
                // must also be unique among companies.
                ds = CompanyDA.GetCompanySQL(" and [NAME]='" + this.tbNAME.Text.Trim().Replace("'", "''") + "'");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows[0]["NAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport311", "alert('公司简称重复，请重新填写！');", true);
                        return;
                    }
                }

                // With no upload the logo is taken from ViewState; getAdd makes the same choice
                // again when it builds the entity.
                int myFileLen = 0;
                HttpPostedFile File = myFile.PostedFile;
                myFileLen = File.ContentLength;
                if (myFileLen == 0)
                {
                    CompanyEntity.LOGO = (byte[])ViewState["myFile"];
                }
                bl = getAdd();
            }
            else if (strHandleType.Equals("edit"))
            {
                // In edit mode the current key is excluded with Gid<>, so a record does not count
                // as a duplicate of itself when its code is unchanged.
                ds = CompanyDA.GetCompanySQL(" and CODENAME='" + this.tbCODENAME.Text.Trim().Replace("'", "''") + "' and Gid<>'" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows[0]["CODENAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport313", "alert('公司代码重复，请重新填写！');", true);
                        return;
                    }
                }
                ds = CompanyDA.GetCompanySQL(" and [NAME]='" + this.tbNAME.Text.Trim().Replace("'", "''") + "' and Gid<>'" + ViewState["GID"].ToString().Trim().Replace("'", "''") + "'");
                if (ds != null)
                {
                    if (ds.Tables[0].Rows[0]["NAME"].ToString().Trim() != "")
                    {
                        ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport314", "alert('公司简称重复，请重新填写！');", true);
                        return;
                    }
                }
                bl = getEdit();
            }
            // Delete and Add are turned back on after any save attempt that gets past the checks,
            // whether it succeeded or not.
            ibDel.Enabled = true;
            ibAdd.Enabled = true;
            if (bl)
            {
                // On success the client function reloadParent is called with the saved key, which
                // after an add is the newly created GID.
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport30", "reloadParent('" + ViewState["GID"].ToString().Trim() + "');", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport31", "alert('出错，请重新填写！');", true);
            }
        }
        /// <summary>
        /// Switches the page to add mode and clears every text field. The picture and
        /// ViewState["myFile"] are left as they are, so an add without a new upload reuses the logo
        /// loaded last.
        /// </summary>
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            ViewState["strHandleType"] = "add";
            this.tbCODENAME.Text = "";
            this.tbNAME.Text = "";
            this.tbFULLNAME.Text = "";
            this.tbENNAME.Text = "";
            this.tbADDRESS.Text = "";
            this.tbENADDRESS.Text = "";
            this.tbOFFICEPHONE.Text = "";
            this.tbFAX.Text = "";
            this.tbWEBSITEURL.Text = "";
            this.tbEMAIL.Text = "";
            this.tbLICENSECODE.Text = "";
            this.tbTAXCODE.Text = "";
            this.tbBillRises.Text = "";
            this.tbChequePayable.Text = "";
            tbPRTHEADXML1.Text = "";
            tbPRTHEADXML2.Text = "";
            tbPRTHEADXML3.Text = "";
            tbPRTHEADXML4.Text = "";
            tbPRTHEADXML5.Text = "";
            tbBANKSHEAD.Text = "";
            // Delete is disabled because there is no saved record for the blank form yet; Enter
            // stays enabled to save it.
            ibDel.Enabled = false;
            ibAdd.Enabled = true;
            ibEnter.Enabled = true;
        }
        /// <summary>
        /// Deletes the current record, then shows the record returned by GetCompanyTop1 in edit
        /// mode.
        /// </summary>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            // An empty string from GetCompanyDel is read as success; any other text is shown to
            // the user as the reason the delete did not happen.
            string strMsg = CompanyDA.GetCompanyDel(ViewState["GID"].ToString().Trim(), strUserID.Trim());
            if (strMsg != "")
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport40", "alert('" + strMsg + "');", true);
            }
            else
            {
                ScriptManager.RegisterStartupScript(UpdatePanel3, GetType(), "unReport50", "alert('删除成功！');", true);
                ViewState["strHandleType"] = "edit";
                // The record from GetCompanyTop1 becomes the new current key in both ViewState and
                // hdGid, so later saves and deletes act on it.
                CompanyEntity = CompanyDA.GetCompanyTop1();
                if (CompanyEntity.GID != null)
                {
                    ViewState["GID"] = CompanyEntity.GID.Trim();
                    hdGid.Value = CompanyEntity.GID.Trim();
                    this.tbCODENAME.Text = CompanyEntity.CODENAME.ToString().Trim();
                    this.tbNAME.Text = CompanyEntity.NAME.ToString().Trim();
                    this.tbFULLNAME.Text = CompanyEntity.FULLNAME.ToString().Trim();
                    this.tbENNAME.Text = CompanyEntity.ENNAME.ToString().Trim();
                    this.tbADDRESS.Text = CompanyEntity.ADDRESS.ToString().Trim();
                    this.tbENADDRESS.Text = CompanyEntity.ENADDRESS.ToString().Trim();
                    this.tbOFFICEPHONE.Text = CompanyEntity.OFFICEPHONE.ToString().Trim();
                    this.tbFAX.Text = CompanyEntity.FAX.ToString().Trim();
                    this.tbWEBSITEURL.Text = CompanyEntity.WEBSITEURL.ToString().Trim();
                    this.tbEMAIL.Text = CompanyEntity.EMAIL.ToString().Trim();
                    this.tbLICENSECODE.Text = CompanyEntity.LICENSECODE.ToString().Trim();
                    this.tbTAXCODE.Text = CompanyEntity.TAXCODE.ToString().Trim();
                    this.tbBillRises.Text = CompanyEntity.BillRises.ToString().Trim();
                    this.tbChequePayable.Text = CompanyEntity.ChequePayable.ToString().Trim();
                    tbPRTHEADXML1.Text = CompanyEntity.PRTHEADXML1.ToString().Trim();
                    tbPRTHEADXML2.Text = CompanyEntity.PRTHEADXML2.ToString().Trim();
                    tbPRTHEADXML3.Text = CompanyEntity.PRTHEADXML3.ToString().Trim();
                    tbPRTHEADXML4.Text = CompanyEntity.PRTHEADXML4.ToString().Trim();
                    tbPRTHEADXML5.Text = CompanyEntity.PRTHEADXML5.ToString().Trim();
                    tbBANKSHEAD.Text = CompanyEntity.BANKSHEAD.ToString().Trim();
                    if (CompanyEntity.LOGO != null)
                    {
                        getLOGO(CompanyEntity.LOGO);
                    }
                }
                // Both Add and Delete are disabled after a successful delete; btnEnter_Click turns
                // them back on after the next save attempt.
                this.ibDel.Enabled = false;
                this.ibAdd.Enabled = false;
            }
        }
        public bool IsNumeric(string s)
        {
            int i = 0;
            bool IsNum = true;
            try
            {
                i = int.Parse(s);
            }
            catch
            {
                i = 0;
                IsNum = false;
            }
            return IsNum;
        }
    }
}
