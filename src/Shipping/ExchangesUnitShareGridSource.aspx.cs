/*
 * Answers background requests from the unit-sharing page and picks the reply from the handle query
 * value, once a session user is confirmed. comptree writes every company as a flat tree under root
 * id 0. userlist writes the info_client_share rows for the client in id as a rows object. save
 * stores the share from clientid, companyid and the session user. iscompanyid returns the lookup
 * result for clientid. Each reply is hand-built text written straight to the response.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Collections;


namespace CalbeRo.Shipping
{
    public partial class ExchangesUnitShareGridSource : System.Web.UI.Page
    {
        public string strHandle = null;
        public string strUserID = null;
        public string strCompanyID = null;
        public string strShowName = null;
        public string strDeptName = null;
        public string strGid = null;

        public string strClientid = null;
        public string strCompanyid = null;


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                // With no session user, no handle is served; control goes to the error page, and
                // return ends Page_Load if execution comes back.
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
            if (Request.QueryString["id"] != null)
            {
                strGid = Request.QueryString["id"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strHandle = Request.QueryString["handle"].ToString();
            }

            if (Request.QueryString["clientid"] != null)
            {
                strClientid = Request.QueryString["clientid"].ToString();
            }

            if (Request.QueryString["companyid"] != null)
            {
                strCompanyid = Request.QueryString["companyid"].ToString();
            }

            // Each handle is tested on its own, and a missing or unknown handle writes nothing
            // here.
            if (strHandle != null)
            {

                if (strHandle == "comptree") //公司组织树
                {
                    Response.Write(this.GetDepartmentTree());
                }
                if (strHandle == "userlist") //获取公司列表
                {
                    Response.Write(this.GetUserListByCondition());
                }
                if (strHandle == "save")//保存
                {
                    Response.Write(this.GetSave());
                }

                if (strHandle == "iscompanyid")//判断客户是否是船务公共客户
                {
                    Response.Write(this.GetISCompanyid());
                }
            }
        }


        /// <summary>
        /// 判断客户是否是船务公共客户
        /// </summary>
        /// <returns></returns>
        private string GetISCompanyid()
        {

            T_ALL_DA AllDA = new T_ALL_DA();
            string strReVal = AllDA.GetISCompanyid(strClientid);


            // Only the Trim changes the value, so surrounding spaces from the lookup never reach
            // the client.
            return strReVal.ToString().Trim();
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        private string GetSave()
        {

            int strReVal = 0;
            string result = "";

            T_ALL_DA AllDA = new T_ALL_DA();
            strReVal = AllDA.GetInfoClientShareSave(strClientid, strCompanyid, strUserID);

            // A count below 1 counts as failure and yields the message; any positive count leaves
            // result empty, so an empty reply means the save went through.
            if (strReVal < 1)
            {
                result = "操作失误！";
            }




            return result.ToString().Trim();
        }

        private string GetUserListByCondition()
        {
            UserDA userDa = new UserDA();
            DataTable dt;


            //查询条件
            string where = "";

            // A missing or empty id adds the always-false condition 1<0, so the query returns no
            // rows and the grid gets an empty rows array. A real id has its quotes doubled, so
            // abc'd becomes abc''d inside the literal.
            if (strGid != null)
            {
                if (strGid != "")
                {
                    where = where + string.Format(" AND S.CLIENTID = '{0}' ", strGid.Replace("'", "''"));
                }
                else
                {

                    where = " and 1<0";
                }
            }
            else
            {
                where = " and 1<0";
            }


            // Column 0 is S.GID and is used as the row id. The flag columns show as 是 or 否, and
            // the creator and modifier ids become show names; a deleted user gives NULL, which
            // ToString turns into an empty string.
            string strSQL = string.Format("SELECT S.GID, I.SHORTNAME, C.NAME,(case S.ISMASTER when 'True' then '是' else '否' end) as ISMASTER,(case S.ISSHARE when 'True' then '是' else '否' end) as ISSHARE,CREATEUSER=(select SHOWNAME from [user] where gid=S.CREATEUSER and ISDELETED=0),S.CREATETIME, MODIFIEDUSER=(select SHOWNAME from [user] where gid=S.MODIFIEDUSER and ISDELETED=0), S.MODIFIEDTIME FROM info_client_share AS S INNER JOIN company AS C ON S.COMPANYID = C.GID INNER JOIN info_client AS I ON S.CLIENTID = I.GID WHERE (C.ISDELETED = 0) AND (C.ISDISABLE = 0) AND (I.ISSTOP = 0) {0} ORDER BY S.ISMASTER,C.NAME", where);
            dt = userDa.GetExcuteSql(strSQL).Tables[0];

            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("rows:[");
            // Each row becomes {id:"GID",data:["0",…]}. The leading "0" fills the first grid
            // column before columns 1 to 8 of the query, and a comma follows every value and row
            // except the last, so two rows give rows:[{…},{…}].
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                str.Append("{id:\"" + dt.Rows[i][0].ToString() + "\",");
                str.Append("data:[");
                str.Append("\"0\",");
                for (int j = 1; j < dt.Columns.Count; j++)
                {
                    if (j == dt.Columns.Count - 1)
                    {
                        str.Append("\"" + dt.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        str.Append("\"" + dt.Rows[i][j].ToString() + "\",");
                    }
                }
                if (i == dt.Rows.Count - 1)
                {
                    str.Append("]}");
                }
                else
                {
                    str.Append("]},");
                }
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }

        private string GetDepartmentTree()
        {
            StringBuilder tree = new StringBuilder();
            IList<CompanyEntity> comps = new List<CompanyEntity>();
            CompanyDA compDa = new CompanyDA();

            comps = compDa.GetAllCompany();

            // The root id 0 is always written, so no companies gives just {id:0}. Each company id
            // gets the suffix #comp, so GID 5 becomes "5#comp".
            tree.Append("{id:0");
            if (comps.Count > 0)
            {
                tree.Append(",item:[");
                for (int i = 0; i < comps.Count; i++)
                {
                    // A comma goes before every item except the first, so the item list has no
                    // trailing comma.
                    if (i == 0)
                    {
                        tree.Append("{id:\"" + comps[i].GID + "#comp\",");
                    }
                    else
                    {
                        tree.Append(",{id:\"" + comps[i].GID + "#comp\",");
                    }
                    tree.Append("text:\"" + comps[i].NAME + "\"");
                    tree.Append("}");
                }
                tree.Append("]");
            }
            tree.Append("}");
            return tree.ToString();
        }
    }
}
