/*
 * Serves a client registration and profile form that either creates a new client account or edits
 * the existing one chosen by the uid query value. Page_Load picks the mode from the handle and uid
 * query values and mirrors it into hdHandle. On a first, non-postback request in edit mode, it
 * fills the text boxes from the client's row. When the hidden hdEnter field carries a value,
 * getEnter runs instead: it defaults empty phone parts, checks required fields and calls the data
 * access insert or update, answering with a script alert. The phone is stored as one string of
 * three dash-joined parts and split back on load.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo.EntityDA;

namespace CalbeRo.Accounts
{
    public partial class ClientSignIn : System.Web.UI.Page
    {
        /// <summary>
        /// Mode for this request: add, edit or whatever lowercased handle value arrived. It is
        /// recomputed from the query string on every request, postbacks included. It stays null
        /// when handle is absent but uid is non-blank, and getEnter then treats it like edit.
        /// </summary>
        public string strHandle;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'Neil becomes O''Neil; null yields an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["handle"] != null)
            {
                this.strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
                hdHandle.Value = strHandle.Trim().ToLower();
            }
            //uid
            if (Request.QueryString["uid"] != null)
            {

                hdCLIENTGID.Value = Request.QueryString["uid"].ToString();
                // A present but blank uid has no row to edit, so the page falls back to add mode.
                if (hdCLIENTGID.Value.Trim() == "")
                {
                    strHandle = "add";
                    hdHandle.Value = strHandle.Trim().ToLower();
                }
            }
            else
            {
                // Without uid the handle value is overridden and the page always adds.
                strHandle = "add";
                hdHandle.Value = strHandle.Trim().ToLower();
            }
            // A value in the hidden hdEnter field marks a submission, so the form is saved and not
            // refilled from the database.
            if (hdEnter.Value != "")
            {
                getEnter();
            }
            else
            {
                // Filling only on the first request keeps what the user typed on postbacks.
                if (!IsPostBack)
                {
                    if (strHandle != null)
                    {
                        if (strHandle.Trim().Equals("add"))
                        {
                            tbLOGINNAME.Enabled = true;
                        }
                        else if (strHandle.Trim().Equals("edit"))
                        {
                            T_ALL_DA da = new T_ALL_DA();
                            // Looks up the client by uid through a where-clause fragment that
                            // starts with and; a null result, or no row below, drops back to add
                            // mode.
                            DataSet ds = da.GetInfoClient(" and GID='" + SqlText(hdCLIENTGID.Value.Trim()) + "'");
                            if (ds == null)
                            {
                                strHandle = "add";
                                hdHandle.Value = strHandle.Trim().ToLower();
                                tbLOGINNAME.Enabled = true;
                            }
                            else
                            {
                                if (ds.Tables[0].Rows.Count > 0)
                                {
                                    //修改 //输入框里插入数据
                                    tbLOGINNAME.Enabled = false;
                                    // In edit mode the login name is shown but locked.
                                    tbLOGINNAME.Text = ds.Tables[0].Rows[0]["LOGINNAME"].ToString().Trim();
                                    tbLOGINPASSWORD.Text = ds.Tables[0].Rows[0]["LOGINPASSWORD"].ToString().Trim();
                                    tbDESCRIPTION.Text = ds.Tables[0].Rows[0]["DESCRIPTION"].ToString().Trim();
                                    tbEMAIL.Text = ds.Tables[0].Rows[0]["EMAIL"].ToString().Trim();
                                    // IndexOf returns 0 only when TEL starts with a dash, which
                                    // takes the default branch; a value with no dash gives -1 and
                                    // is still split.
                                    if (ds.Tables[0].Rows[0]["TEL"].ToString().Trim().IndexOf("-") != 0)
                                    {
                                        // Splitting on dashes and dropping empty pieces turns
                                        // 86-10-12345678 into [86, 10, 12345678], which fill the
                                        // country, area and number boxes in that order.
                                        string[] tels = ds.Tables[0].Rows[0]["TEL"].ToString().Trim().Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                                        for (int j = 1; j < tels.Length; j++)
                                        {
                                            // An empty or 0 first part shows as the default 86,
                                            // undoing the defaults getEnter writes on save.
                                            if (tels[0].Trim() == "" || tels[0].Trim() == "0")
                                            {
                                                tbTEL1.Text = "86";
                                            }
                                            else
                                            {
                                                tbTEL1.Text = tels[0].Trim();
                                            }
                                            // A 0 part, the placeholder getEnter stores for a
                                            // blank box, is shown as empty.
                                            if (tels[1].Trim() == "" || tels[1].Trim() == "0")
                                            {
                                                tbTEL2.Text = "";
                                            }
                                            else
                                            {
                                                tbTEL2.Text = tels[1].Trim();
                                            }
                                            if (tels[2].Trim() == "" || tels[2].Trim() == "0")
                                            {
                                                tbTEL.Text = "";
                                            }
                                            else
                                            {
                                                tbTEL.Text = tels[2].Trim();
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A TEL beginning with a dash shows the default country
                                        // code with empty area and number.
                                        tbTEL1.Text = "86";
                                        tbTEL2.Text = "";
                                        tbTEL.Text = "";
                                    }
                                    tbADDR.Text = ds.Tables[0].Rows[0]["ADDR"].ToString().Trim();
                                    tbMSN.Text = ds.Tables[0].Rows[0]["MSN"].ToString().Trim();
                                    tbQQ.Text = ds.Tables[0].Rows[0]["QQ"].ToString().Trim();
                                    tbSALE.Text = ds.Tables[0].Rows[0]["SALE"].ToString().Trim();
                                    // hdGID keeps the row's own GID for the update call, alongside
                                    // the uid held in hdCLIENTGID.
                                    hdGID.Value = ds.Tables[0].Rows[0]["GID"].ToString().Trim();
                                }
                                else
                                {
                                    strHandle = "add";
                                    hdHandle.Value = strHandle.Trim().ToLower();
                                    tbLOGINNAME.Enabled = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        protected void btLogin_Click(object sender, EventArgs e)
        {
            //点击登录
        }
        protected void getEnter()
        {
            //添加、修改
            T_ALL_DA da = new T_ALL_DA();
            // Blank phone parts get defaults so the stored TEL always has three dash-separated
            // parts; all-empty boxes save as 86-0-0.
            if (tbTEL1.Text.Trim().Equals(""))
            {
                tbTEL1.Text = "86";
            }
            if (tbTEL2.Text.Trim().Equals(""))
            {
                tbTEL2.Text = "0";
            }
            if (tbTEL.Text.Trim().Equals(""))
            {
                tbTEL.Text = "0";
            }
            // Only an exact add runs the insert; edit, any other handle and null all take the
            // update branch.
            if ((strHandle == "add"))
            {
                // Adding needs login name, password, company name and email.
                if (tbLOGINNAME.Text.Trim().Equals("") || tbLOGINPASSWORD.Text.Trim().Equals("") || tbDESCRIPTION.Text.Trim().Equals("") || tbEMAIL.Text.Trim().Equals(""))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('登录代码、密码、公司全称、EMAIL等不能为空，请重新填写！');" + "history.back();</script>");
                    return;
                }
                string str = "";
                str = da.GetClientSignInInsert(this.tbLOGINNAME.Text, this.tbLOGINPASSWORD.Text, this.tbDESCRIPTION.Text, this.tbEMAIL.Text, this.tbTEL1.Text + "-" + this.tbTEL2.Text + "-" + this.tbTEL.Text, this.tbADDR.Text, this.tbMSN.Text, this.tbQQ.Text, this.tbSALE.Text);
                // The insert returns an empty string on success and otherwise an error message,
                // which the alert below shows.
                if (str == "")
                {
                    // On success the page script getlbClien is called instead of going back.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key4", "<script>alert('请确认填写的资料的正确性，我司客服会在10分钟之内联系您，帮您完成注册！');" + "getlbClien();</script>");
                    return;
                }
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key3", "<script>alert('" + str + "');" + "history.back();</script>");
            }
            else
            {
                // Editing requires only company name and email, since the login name is locked in
                // this mode.
                if (tbDESCRIPTION.Text.Trim().Equals("") || tbEMAIL.Text.Trim().Equals(""))
                {
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key5", "<script>alert('公司全称、EMAIL不能为空，请重新填写！');" + "history.back();</script>");
                    return;
                }
                // Re-reads the client by uid so a stopped or removed account is refused before any
                // update.
                DataSet dataSet = da.GetAllSQL("select * from [info_client] where 1=1 and GID='" + SqlText(hdCLIENTGID.Value.Trim()) + "'");
                if (dataSet != null && dataSet.Tables[0].Rows.Count > 0)
                {
                    if (dataSet.Tables[0].Rows[0]["ISSTOP"].ToString().Trim().Equals("1"))
                    {
                        // Response.Write puts this script ahead of the page output, and the
                        // stopped account is left unchanged.
                        Response.Write("<script>alert('此用户已经停用，请联系管理员！');" + "window.close();</script>");
                        return;
                    }
                    string str2 = "";
                    str2 = da.GetClientSignInUpdate(this.hdGID.Value.Trim(), this.hdCLIENTGID.Value.Trim(), this.tbLOGINNAME.Text, this.tbLOGINPASSWORD.Text, this.tbDESCRIPTION.Text, this.tbEMAIL.Text, this.tbTEL1.Text + "-" + this.tbTEL2.Text + "-" + this.tbTEL.Text, this.tbADDR.Text, this.tbMSN.Text, this.tbQQ.Text, this.tbSALE.Text);
                    // An empty string from the update call means success; the direct statement
                    // below then also writes the form values and stamps MODIFIEDTIME with
                    // getdate().
                    if (str2 == "")
                    {
                        Boolean result;
                        // Every value goes through SqlText before being placed in quotes, and
                        // MODIFIEDUSER is set to the login name.
                        string strSql2 = "update info_client set LOGINNAME='" + SqlText(tbLOGINNAME.Text) + "',LOGINPASSWORD='" + SqlText(tbLOGINPASSWORD.Text) + "',DESCRIPTION='" + SqlText(tbDESCRIPTION.Text) + "',EMAIL='" + SqlText(tbEMAIL.Text) + "',TEL='" + SqlText(tbTEL1.Text) + "-" + SqlText(tbTEL2.Text) + "-" + SqlText(tbTEL.Text) + "',ADDR='" + SqlText(tbADDR.Text) + "',MSN='" + SqlText(tbMSN.Text) + "',QQ='" + SqlText(tbQQ.Text) + "',SALE='" + SqlText(tbSALE.Text) + "',MODIFIEDUSER='" + SqlText(tbLOGINNAME.Text) + "',MODIFIEDTIME=getdate() where GID='" + SqlText(hdCLIENTGID.Value.Trim()) + "'";
                        // A blank password box leaves LOGINPASSWORD out of the statement, so the
                        // stored password is kept.
                        if (tbLOGINPASSWORD.Text.Trim().Equals(""))
                        {
                            strSql2 = "update info_client set LOGINNAME='" + SqlText(tbLOGINNAME.Text) + "',DESCRIPTION='" + SqlText(tbDESCRIPTION.Text) + "',EMAIL='" + SqlText(tbEMAIL.Text) + "',TEL='" + SqlText(tbTEL1.Text) + "-" + SqlText(tbTEL2.Text) + "-" + SqlText(tbTEL.Text) + "',ADDR='" + SqlText(tbADDR.Text) + "',MSN='" + SqlText(tbMSN.Text) + "',QQ='" + SqlText(tbQQ.Text) + "',SALE='" + SqlText(tbSALE.Text) + "',MODIFIEDUSER='" + SqlText(tbLOGINNAME.Text) + "',MODIFIEDTIME=getdate() where GID='" + SqlText(hdCLIENTGID.Value.Trim()) + "'";
                        }
                        result = da.GetExecuteSqlCommand(strSql2);

                        this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key1", "<script>alert('操作成功！');" + "history.back();</script>");
                        return;
                    }
                    // Reached when the update call returns a non-empty message.
                    this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key2", "<script>alert('操作失败！');" + "history.back();</script>");
                    return;
                }
                // With no row for the uid, the account is treated as closed.
                Response.Write("<script>alert('此用户已经注销，请联系管理员！');" + "history.back();</script>");
            }
        }
    }
}
