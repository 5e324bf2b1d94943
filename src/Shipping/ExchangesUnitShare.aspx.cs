/*
 * Guards the unit-sharing page by requiring a session user and putting the query id into the
 * hidden field hdGid. It then reads the user's visible and operate ranges for modExchangesUnit and
 * checks ownership of that record against them. When the user may not change the record, it calls
 * getEnabled to make the page read-only.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;

namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitShare : System.Web.UI.Page
    {
        public string strUserID = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // Without a session user no rights can be checked, so the request goes to the
                // error page; return stops the rest of Page_Load if execution gets back here.
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["id"] != null)
            {
                // The id is trimmed and kept in a hidden field, so the same value reaches the
                // ownership lookups below and the rendered page.
                hdGid.Value  = Request.QueryString["id"].ToString().Trim();
            }


            //权限控制
            string visibleRange = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modExchangesUnit");
            string operateRange = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modExchangesUnit");

            string unitCompany = "";
            // A visible range other than 1 or 3, or an operate range with no matching branch,
            // never calls getEnabled, so the page stays editable.
            if (visibleRange.Trim().Equals("1"))   //本公司
            {
                if (operateRange.Trim().Equals("1"))      //本公司
                {
                    // An empty string from the lookup means the record is not tied to the user's
                    // company, so editing is switched off.
                    unitCompany = RangeDA.GetUnitCompany(strUserID.Trim(), hdGid.Value.Trim());
                    if (unitCompany == "")      //不属于
                    {

                        getEnabled();


                    }

                }
                else if (operateRange.Trim().Equals("3"))   //个人
                {
                    unitCompany = RangeDA.GetUnitPerson(strUserID.Trim(), hdGid.Value.Trim());
                    if (unitCompany == "")      //不属于
                    {

                        getEnabled();



                    }

                }
                else if (operateRange.Trim().Equals("4"))  //无权
                {
                    getEnabled();
                }
            }
            else if (visibleRange.Trim().Equals("3"))  //个人
            {
                if (operateRange.Trim().Equals("3"))  //个人
                {
                    unitCompany = RangeDA.GetUnitPerson(strUserID.Trim(), hdGid.Value.Trim());
                    if (unitCompany == "")    //不属于
                    {

                        getEnabled();

                    }
                }
                else if (operateRange.Trim().Equals("4"))  //无权
                {
                    getEnabled();

                }
            }

        }

        /// <summary>
        /// This is a field initializer, so it runs when the page object is built, before Page_Load
        /// uses it.
        /// </summary>
        RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// 控制编辑框不可编辑
        /// </summary>
        protected void getEnabled()
        {
            // hdEnabled set to "0" carries the read-only state to the page; the tree and grid
            // containers are also disabled on the server side.
            hdEnabled.Value = "0";//不允许编辑
            dvUserTree.Disabled = true;

            mygrid_container_user.Disabled = true;
        }
    }
}
