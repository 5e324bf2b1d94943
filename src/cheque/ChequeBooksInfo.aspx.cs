/*
 * Fills the cheque book form for the session user based on the handle query value. "add" prepares
 * an empty form with the user's company and the currency list. "edit" with an id loads the stored
 * cheque book and locks its number range. The user ID and the book GID are copied to hidden fields
 * so they are rendered into the page. Without a session user the request goes to the error page;
 * with no handle the form stays as the markup renders it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data;

namespace CalbeRo.cheque
{
    public class ChequeBooksInfo : System.Web.UI.Page
    {
        private string strHandle;
        private string strChequeBookID;
        private string strUserID;
        private string strShowName;

        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlGenericControl dvName;
        protected HtmlInputText txt_name;
        protected HtmlGenericControl dvDescription;
        protected HtmlInputText txt_description;
        protected HtmlGenericControl dvType;
        protected HtmlSelect sel_type;
        protected HtmlGenericControl dvImgUrl;
        protected HtmlInputText txt_code;
        protected HtmlGenericControl dvParent;
        protected HtmlInputText txt_startnum;
        protected HtmlGenericControl dvSort;
        protected HtmlInputText txt_endnum;
        protected HtmlGenericControl dvState;
        protected HtmlSelect sel_company;
        protected HtmlGenericControl dvTotal;
        protected HtmlInputText txt_total;
        protected HtmlGenericControl dvLock;
        protected HtmlSelect sel_CURRENCY;
        protected HtmlInputCheckBox ck_lock;
        protected HtmlInputCheckBox ck_delete;
        protected HtmlGenericControl dvCreateUser;
        protected HtmlGenericControl txt_createuser;
        protected HtmlGenericControl dvCreateTime;
        protected HtmlGenericControl txt_createtime;
        protected HtmlInputButton btn_create;
        protected HtmlInputButton btn_update;
        protected HtmlInputButton btn_cancel;
        protected HtmlGenericControl mygrid_container_Chequeitem;
        protected HtmlInputHidden h_userid;
        protected HtmlInputHidden h_bookid;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_userid.Value = strUserID;
            }
            else
            {
                // The return stops the load, because the company lookups below need strUserID.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }
            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }
            if (Request.QueryString["id"] != null)
            {
                strChequeBookID = Request.QueryString["id"].ToString();//支票簿GID
                h_bookid.Value = strChequeBookID;
            }

            // Only "add" and "edit" change the form. Any other handle value leaves it as rendered.
            if (strHandle != null)
            {
                if (strHandle == "add")
                {
                    txt_createuser.InnerHtml = strShowName;
                    btn_update.Disabled = true;
                    // The company select gets at most one option: the user's own company. If the
                    // lookup returns a null GID, the select stays empty.
                    CompanyEntity companyEntity = new CompanyDA().GetCompanyByUserID(strUserID);
                    if (companyEntity.GID != null)
                    {
                        sel_company.Items.Add(new System.Web.UI.WebControls.ListItem(companyEntity.NAME, companyEntity.GID));
                    }

                    DataSet currencyDataSet = new CurrencyDA().GetCurrencyList();
                    if (currencyDataSet != null)
                    {
                        // Currency options are added only when the first table has rows. In that
                        // case every row of every table is added, using CODENAME for both the text
                        // and the value. An empty or null result adds a single blank option
                        // instead.
                        if (currencyDataSet.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataTable dt in currencyDataSet.Tables)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    this.sel_CURRENCY.Items.Add(new System.Web.UI.WebControls.ListItem(dr["CODENAME"].ToString().Trim(), dr["CODENAME"].ToString().Trim()));
                                }
                            }
                        }
                        else
                        {
                            this.sel_CURRENCY.Items.Add(new System.Web.UI.WebControls.ListItem("", ""));
                        }
                    }
                    else
                    {
                        this.sel_CURRENCY.Items.Add(new System.Web.UI.WebControls.ListItem("", ""));
                    }
                }
                // Edit also needs an id. With "edit" and no id, nothing is loaded and no buttons
                // are disabled.
                if (strHandle == "edit" && strChequeBookID != null)
                {
                    // In edit mode the start and end numbers cannot be changed, and the create
                    // button is turned off.
                    txt_startnum.Disabled = true;
                    txt_endnum.Disabled = true;
                    btn_create.Disabled = true;
                    ChequeBooksDA tempDA = new ChequeBooksDA();
                    ChequeBooksEntity tempEntity = new ChequeBooksEntity();
                    tempEntity = tempDA.GetChequeBookByGID(strChequeBookID);

                    // A null GID means no book matched the id. The fields stay empty, and no
                    // company or currency options are added.
                    if (tempEntity.GID != null)
                    {
                        txt_name.Value = tempEntity.Name;
                        txt_description.Value = tempEntity.Description;
                        sel_type.Value = tempEntity.Type.ToString();
                        txt_code.Value = tempEntity.CHEQUECODE;
                        txt_startnum.Value = tempEntity.CHEQUENUMSTART;
                        txt_endnum.Value = tempEntity.CHEQUENUMEND;

                        CompanyEntity companyEntity = new CompanyDA().GetCompanyByUserID(strUserID);
                        if (companyEntity.GID != null)
                        {
                            sel_company.Items.Add(new System.Web.UI.WebControls.ListItem(companyEntity.NAME, companyEntity.GID));
                        }
                        txt_total.Value = tempEntity.CHEQUETOTAL.ToString();
                        DataSet currencyDataSet = new CurrencyDA().GetCurrencyList();
                        // Unlike the add path, no blank currency option is added here when the
                        // list is empty or null.
                        if (currencyDataSet != null)
                        {
                            foreach (DataTable dt in currencyDataSet.Tables)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    this.sel_CURRENCY.Items.Add(new System.Web.UI.WebControls.ListItem(dr["CODENAME"].ToString().Trim(), dr["CODENAME"].ToString().Trim()));
                                }
                            }
                        }
                        // The lock and delete flags are written as the checkboxes' value strings,
                        // "1" or "0".
                        ck_lock.Value = tempEntity.IsLock ? "1" : "0";
                        ck_delete.Value = tempEntity.IsDelete ? "1" : "0";
                        // The stored currency is assigned after the options are added, so it can
                        // be matched among them.
                        sel_CURRENCY.Value = tempEntity.CURRENCY.ToString();
                    }
                }
            }
        }
    }
}
