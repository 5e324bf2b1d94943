/*
 * Prepares the invoice book form from the query string and session. With handle=add it shows the
 * creator's name, disables the update button and offers the user's company. With handle=edit it
 * locks the number range and the create button and fills the fields from the stored book. The
 * class derives from OpenPageBase, whose OnLoad can restore USERID from the login cookie before
 * this Page_Load runs. The hidden h_userid and h_bookid fields carry the user and book ids to the
 * page's client side.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Invoice
{
    public partial class InvoiceBookEdit : OpenPageBase
    {
        private string strHandle;
        private string strInvoiceBookID;
        private string strUserID;
        private string strShowName;  

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
                h_userid.Value = strUserID;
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
                strInvoiceBookID = Request.QueryString["id"].ToString();
                h_bookid.Value = strInvoiceBookID;
            }


            // A missing handle, or one other than add or edit, leaves the fields as the markup
            // renders them.
            if (strHandle != null)
            {
                if (strHandle == "add")
                {
                    txt_createuser.InnerHtml = strShowName;

                    btn_update.Disabled = true;

                    CompanyEntity company = new CompanyDA().GetCompanyByUserID(strUserID);
                    // Only the company tied to the signed-in user is offered, so the list holds at
                    // most one option; a company with no GID adds nothing.
                    if (company.GID != null)
                    {
                        sel_company.Items.Add(new ListItem(company.NAME, company.GID));
                    }
                }
                if (strHandle == "edit" && strInvoiceBookID != null)
                {
                    // In edit mode the start and end numbers are shown read-only, so only the
                    // other fields can change.
                    txt_startnum.Disabled = true;
                    txt_endnum.Disabled = true;
                    btn_create.Disabled = true;

                    InvoiceBookDA dal = new InvoiceBookDA();
                    InvoiceBookEntity book = new InvoiceBookEntity();

                    book = dal.GetInvoiceBookByGID(strInvoiceBookID);

                    // A null GID means no book matched the id, and the form stays empty.
                    if (book.GID != null)
                    {
                        txt_name.Value = book.Name;
                        txt_description.Value = book.Description;
                        sel_type.Value = book.Type.ToString();
                        txt_code.Value = book.InvoiceCode;
                        txt_startnum.Value = book.InvoiceNumStart;
                        txt_endnum.Value = book.InvoiceNumEnd;

                        CompanyEntity company = new CompanyDA().GetCompanyByUserID(strUserID);
                        if (company.GID != null)
                        {
                            sel_company.Items.Add(new ListItem(company.NAME, company.GID));
                        }

                        txt_total.Value = book.InvoiceTotal.ToString();
                        // The flag is written to the checkbox's value attribute, as 1 when true
                        // and 0 otherwise.
                        ck_lock.Value = book.IsLock == true ? "1" : "0";
                        ck_delete.Value = book.IsDelete == true ? "1" : "0";
                    }
                }
               
            }

        }       
    }
}
