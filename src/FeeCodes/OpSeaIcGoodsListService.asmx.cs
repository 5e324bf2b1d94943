/*
 * Answers a request that carries a truckgid query value by looking up that code in info_client and
 * writing the matching SHORTNAME straight into the response. Page_Load does nothing when the
 * parameter is absent, and getTruck keeps its result in strPortName.
 */
using System;
using System.Transactions;
using System.Linq;
using WebSqlHelper;
using Newtonsoft.Json.Linq;

using System.Net.Sockets;
using System.Web;
using System.Web.Services;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using CalbeRo.EntityDA;

using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Newtonsoft.Json;
using CalbeRo.Models;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// 设置相关公共项目
    /// </summary>
    public class OpZenmerioTruckAdapter : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Request.QueryString["truckgid"] != null)
            {
                String strTruckGID = Request.QueryString["truckgid"].ToString();

                Response.Write(getTruck(strTruckGID));
            }
        }
        public String strPortName = "";
        public String getTruck(string strTruckGID)
        {
            T_ALL_DA objda = new T_ALL_DA();
            // Single quotes are doubled, so O'NEIL becomes O''NEIL inside the SQL literal, and a
            // null argument is turned into an empty code.
            strPortName = objda.GetStrSQL("SHORTNAME", "select SHORTNAME from info_client where CODENAME='" + (strTruckGID ?? "").Replace("'", "''") + "'");

            return strPortName;

        }


    }
}
