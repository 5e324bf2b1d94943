/*
 * Registers a startup script under the key "key" on every load, postbacks included, so the browser
 * calls initComboAdd once the page has rendered. ASP.NET emits a key that is already registered in
 * the same request only once.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfo
{
    public partial class SeaImportInfoBusinessAdding : System.Web.UI.Page
    {
       

        protected void Page_Load(object sender, EventArgs e)
        {
            Page.ClientScript.RegisterStartupScript(this.GetType(), "key", "<script>initComboAdd();</script>");//加载后执行客户端初始化方法
        }

        protected void btnEnter_Click(object sender, EventArgs e)
        {
           
        }
    }
}
