/*
 * Stores a fee cache built by the client in the session and opens a dialog on the client. Only a
 * posted h_feecache longer than one character after trimming triggers anything. The raw text then
 * replaces any earlier session value, h_sessionid is set to 1 as a flag, and a startup script
 * calls openDialog.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Settlements
{
    public partial class CommonPaySettlement : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (this.h_feecache.Value.Trim().Length > 1)
            {
                if (Session["paysettlesession"] != null)
                {
                    Session.Remove("paysettlesession"); 

                    if (!this.h_feecache.Value.Trim().Equals(""))
                    {
                        Session["paysettlesession"] = this.h_feecache.Value;
                        this.h_sessionid.Value = "1";
                    }
                    else
                    {
                        this.h_sessionid.Value = "0";
                    }
                }
                else
                {
                    if (!this.h_feecache.Value.Trim().Equals(""))
                    {
                        Session["paysettlesession"] = this.h_feecache.Value;
                        this.h_sessionid.Value = "1";
                    }
                    else
                    {
                        this.h_sessionid.Value = "0";
                    }
                }

                // The script is registered under the key "key", so it is emitted at most once per
                // page even if it is registered again.
                this.Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>openDialog();</script>");
            }
        }
    }
}
