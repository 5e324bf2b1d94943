/*
 * Answers grid requests for attributes, attribute types and per-company attributes. Page_Load
 * copies session values and query-string parameters into fields, picks one handler by the
 * lowercased handle value and writes that handler's result straight to the response. List handlers
 * build a SQL string, run it through a data-access class's GetExcuteSql and turn the first table
 * into rows/id/data text. The matching page handlers return only a row count. Paging is done in
 * SQL with TOP and NOT IN, driven by cur_page and show_page.
 */
using System;
using System.Data;
using System.Text;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Attributes
{
    public class AttributeGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Request state that Page_Load fills and the handlers read; a new Page object is created
        /// for every request, so these values never carry over between requests.
        /// </summary>
        string strHandle;
        string strUserID;
        string strCompanyID;
        string strShowName;
        string strDeptName;
        /// <summary>
        /// iCurrentPage is 1-based; the value 0, also used when cur_page is absent, turns paging
        /// off in the list handlers.
        /// </summary>
        int iCurrentPage;
        int iShowPage;
        string strCheckCompanyID;
        string strCompanyAttributeID;
        string strAttributeID;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Session values are copied only when present, so strUserID stays null for a request
            // without USERID and is then passed as null to the delete calls.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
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
            if (Request.QueryString["handle"] != null)
            {
                // handle is trimmed and lowercased, so "Attrlist" and " attrlist " select the same
                // branch.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();

            }
            if (Request.QueryString["cur_page"] != null)  //当前页
            {
                // int.Parse throws a FormatException on a non-numeric value, and nothing here
                // catches it, so the request fails before any handler runs.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            else
            {
                iCurrentPage = 0;
            }
            if (Request.QueryString["show_page"] != null) //每页显示记录数
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            else
            {
                iShowPage = 0;
            }
            // These ids are kept untrimmed; the list handlers escape the company id with SqlQuote
            // before using it.
            if (Request.QueryString["checkcompid"] != null)
            {
                strCheckCompanyID = Request.QueryString["checkcompid"].ToString();
            }
            if (Request.QueryString["compattrid"] != null)
            {
                strCompanyAttributeID = Request.QueryString["compattrid"].ToString();
            }
            if (Request.QueryString["attrid"] != null)
            {
                strAttributeID = Request.QueryString["attrid"].ToString();
            }

            // The branches are independent ifs, but the handle values are distinct, so at most one
            // runs and an unknown or missing handle writes nothing. Count handlers return an int,
            // which Response.Write writes as its text, for example 57.
            if (strHandle == "attrtypepage")
            {
                Response.Write(GetAttributeTypeListPage());
            }
            if (strHandle == "attrtype")
            {
                Response.Write(GetAttributeTypeList());
            }
            if (strHandle == "attrlist")
            {
                Response.Write(GetAttributeList());
            }
            if (strHandle == "attrlistpage")
            {
                Response.Write(GetAttributeListPage());
            }
            if (strHandle == "compattrlist")
            {
                Response.Write(GetCompanyAttributeList(strCheckCompanyID));
            }
            if (strHandle == "compattrlistpage")
            {
                Response.Write(GetCompanyAttributeListPage(strCheckCompanyID));
            }
            // The two delete branches also need their id parameter; without it the response body
            // is empty instead of holding a result code.
            if (strHandle == "deletecompattr" && strCompanyAttributeID != null)
            {
                Response.Write(DeleteCompanyAttribute(strCompanyAttributeID));
            }
            if (strHandle == "deleteattr" && strAttributeID != null)
            {
                Response.Write(DeleteAttribute(strAttributeID));
            }
        }

        /// <summary>
        /// SQL字符串转义
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private static string SqlQuote(string tempValue)
        {
            // Doubles each single quote so that a quote in the value is read as part of the '...'
            // literal rather than its end, for example a'b becomes a''b. A null value is passed
            // through as null.
            return tempValue == null ? null : tempValue.Replace("'", "''");
        }

        /// <summary>
        /// JSON字符串转义
        /// </summary>
        /// <param name="tempValue"></param>
        /// <returns></returns>
        private static string JsonQuote(string tempValue)
        {
            // Backslashes are doubled before quotes are escaped. In the other order, the backslash
            // just added for a quote would be doubled too, turning a"b into a\\"b instead of a\"b.
            return tempValue == null ? null : tempValue.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// 删除属性
        /// </summary>
        /// <param name="tempAttributeID"></param>
        /// <returns></returns>
        private int DeleteAttribute(string tempAttributeID)
        {
            // Returns 2 when the lookup finds nothing or finds a row without a GID; otherwise it
            // passes through whatever DeleteAttributeByGID returns.
            int iResult = 0;
            AttributeDA tempAttributeDA = new AttributeDA();
            AttributeEntity tempAttributeEntity = new AttributeEntity();
            // The entity created on the previous line is replaced by the lookup result, which may
            // be null.
            tempAttributeEntity = tempAttributeDA.GetAttributeByID(tempAttributeID);
            if (tempAttributeEntity != null)
            {
                if (tempAttributeEntity.GID != null)
                {
                    // Deletes by the id that came in, not by the GID read back, and passes
                    // strUserID, which is null when the session has no USERID.
                    iResult = tempAttributeDA.DeleteAttributeByGID(tempAttributeID, strUserID);
                }
                else
                {
                    iResult = 2; //属性不存在
                }
            }
            else
            {
                iResult = 2; //属性不存在
            }
            return iResult;
        }

        /// <summary>
        /// 删除公司属性   使用标签
        /// </summary>
        /// <param name="tempCompanyAttributeID"></param>
        /// <returns></returns>
        private int DeleteCompanyAttribute(string tempCompanyAttributeID)
        {
            int iResult = 0;
            AttributeCompanyDA tempCompAttrDA = new AttributeCompanyDA();
            // No existence check is made here; the result code comes straight from
            // DeleteCompanyAttributeByID.
            iResult = tempCompAttrDA.DeleteCompanyAttributeByID(tempCompanyAttributeID, strUserID);
            return iResult;
        }

        /// <summary>
        /// 得到公司标签总行数
        /// </summary>
        /// <param name="tempCheckCompanyID"></param>
        /// <returns></returns>
        private int GetCompanyAttributeListPage(string tempCheckCompanyID)
        {
            AttributeCompanyDA tempAttrComp = new AttributeCompanyDA();
            string strSql;
            
            // Counts only the requested company's rows whose ISDELETE is not 1. ISNULL makes a
            // null ISDELETE count as not deleted, and WHERE 1 > 0 is always true.
            strSql = "SELECT COUNT(*) FROM company_attribute as A WHERE 1 > 0 AND COMPANYID = '" + SqlQuote(tempCheckCompanyID) + "' AND ISNULL(A.ISDELETE,0) <> 1 ";
            // The count is read from the first cell of the first table and parsed back to int.
            int iTotalRows = int.Parse(tempAttrComp.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iTotalRows;
        }

        /// <summary>
        /// 得到标记列表  使用标签
        /// </summary>
        /// <param name="tempCompanyID"></param>
        /// <returns></returns>
        private string GetCompanyAttributeList(string tempCompanyID)
        {
            AttributeCompanyDA tempAttrCompDA = new AttributeCompanyDA();
            DataTable dtCompanyAttribute;
            string strFilter = "";
            string strTopRows = "";
            string strEndRows = "";
            string strSql = "";
            // Paging needs both cur_page and show_page above 0; otherwise every matching row is
            // returned in one response.
            if ((iCurrentPage > 0) && (iShowPage > 0)) //使用分页功能
            {
                if (iCurrentPage == 1) //当在第一页
                {
                    // Page 1 needs no skipping, so {0} becomes just TOP show_page; strFilter is
                    // always empty in this method.
                    strSql = string.Format(" SELECT {0} A.GID,B.NAME,B.DESCRIPTION, A.VALUE, C.SHOWNAME, A.CREATETIME "
                                         + "  FROM company_attribute as A INNER JOIN attribute as B ON A.ATTRIBUTEID = B.GID "
                                         + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE A.COMPANYID = '{1}' AND ISNULL(A.ISDELETE,0) <> 1 " + strFilter + " ORDER BY A.CREATETIME DESC ",
                                                                                                               "top " + iShowPage.ToString(),
                                                                                                               SqlQuote(tempCompanyID));
                }
                else //当不在第一页
                {
                    // For later pages, the inner query picks the GIDs of all earlier pages in the
                    // same CREATETIME order, and the outer query excludes them and takes TOP
                    // show_page. With show_page 20 and cur_page 3, {1} is top 40 and {0} is top
                    // 20, giving rows 41 to 60. The company id in {2} appears in both queries.
                    strEndRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString();;
                    strSql = string.Format(" SELECT {0} A.GID,B.NAME,B.DESCRIPTION, A.VALUE, C.SHOWNAME, A.CREATETIME "
                                         + "  FROM company_attribute as A INNER JOIN attribute as B ON A.ATTRIBUTEID = B.GID "
                                         + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE A.COMPANYID = '{2}' AND ISNULL(A.ISDELETE,0) <> 1 "
                                         + " AND A.GID NOT IN "
                                         + " (SELECT {1} GID FROM company_attribute  WHERE COMPANYID = '{2}' AND ISNULL(ISDELETE,0) <> 1 " + strFilter + " ORDER BY CREATETIME DESC ) "
                                         + strFilter + " ORDER BY A.CREATETIME DESC ", strTopRows, strEndRows, SqlQuote(tempCompanyID));
                }
            }
            else //不使用分页功能
            {
                strSql = " SELECT A.GID,B.NAME,B.DESCRIPTION, A.VALUE, C.SHOWNAME, A.CREATETIME "
                       + "  FROM company_attribute as A INNER JOIN attribute as B ON A.ATTRIBUTEID = B.GID "
                       + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE A.COMPANYID = '" + SqlQuote(tempCompanyID) + "' AND ISNULL(A.ISDELETE,0) <> 1 " + strFilter + " ORDER BY A.CREATETIME DESC ";
            }
            // Output shape: {rows:[{id:"GID",data:["0",col1,...]}]}, with the keys written
            // unquoted. The GID in column 0 appears only as id, a constant "0" takes the first
            // data slot, and columns 1 to the last follow as strings. An empty result gives
            // {rows:[]}.
            dtCompanyAttribute = tempAttrCompDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder strJSON = new StringBuilder();
            strJSON.Append("{");
            strJSON.Append("rows:[");
            for (int iRow = 0; iRow < dtCompanyAttribute.Rows.Count; iRow++)
            {
                // Every cell goes through ToString and JsonQuote, so a database null appears as ""
                // and CREATETIME appears in the server's current culture format.
                strJSON.Append("{id:\"" + JsonQuote(dtCompanyAttribute.Rows[iRow][0].ToString()) + "\",");
                strJSON.Append("data:[");
                strJSON.Append("\"0\",");
                for (int iCol = 1; iCol < dtCompanyAttribute.Columns.Count; iCol++)
                {
                    // Commas go only between values, never after the last column or the last row.
                    if (iCol == dtCompanyAttribute.Columns.Count - 1)
                    {
                        strJSON.Append("\"" + JsonQuote(dtCompanyAttribute.Rows[iRow][iCol].ToString()) + "\"");
                    }
                    else
                    {
                        strJSON.Append("\"" + JsonQuote(dtCompanyAttribute.Rows[iRow][iCol].ToString()) + "\",");
                    }
                }
                if (iRow == dtCompanyAttribute.Rows.Count - 1)
                {
                    strJSON.Append("]}");
                }
                else
                {
                    strJSON.Append("]},");
                }
            }
            strJSON.Append("]");
            strJSON.Append("}");

            return strJSON.ToString();
        }

        /// <summary>
        /// 得到属性总行数
        /// </summary>
        /// <returns></returns>
        private int GetAttributeListPage()
        {
            AttributeTypeDA tempAttrTypeDA = new AttributeTypeDA();
            string strSql;
            // Counts attributes not marked deleted; unlike GetAttributeList, it does not join
            // attribute_type.
            strSql = "SELECT COUNT(*) FROM attribute as A WHERE 1 > 0 AND ISNULL(A.ISDELETE,0) <> 1 ";
            int iTotalRows = int.Parse(tempAttrTypeDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iTotalRows;
        }

        /// <summary>
        /// 得到属性列表
        /// </summary>
        /// <returns></returns>
        private string GetAttributeList()
        {
            AttributeTypeDA tempAttrTypeDA = new AttributeTypeDA();
            DataTable dtAttribute;
            string strFilter = "";
            string strTopRows = "";
            string strEndRows = "";
            string strSql = "";
            if ((iCurrentPage > 0) && (iShowPage > 0)) //使用分页功能
            {
                if (iCurrentPage == 1) //当在第一页
                {
                    // The LEFT JOIN keeps attributes without a type, and ISNULL(B.ISDELETE,0) lets
                    // those rows pass the type filter, so only attributes whose type row exists
                    // and is marked deleted are dropped.
                    strSql = string.Format(" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,B.NAME AS TYPENAME,A.DEFAULTVALUE,C.SHOWNAME AS CREATEUSER,A.CREATETIME "
                                         + "  FROM attribute as A LEFT JOIN attribute_type AS B ON A.TYPEID = B.GID "
                                         + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE ISNULL(A.ISDELETE,0) <> 1 AND ISNULL(B.ISDELETE,0) <> 1 "
                                         + strFilter + " ORDER BY A.CREATETIME DESC ",
                                         "top " + iShowPage.ToString());
                }
                else //当不在第一页
                {
                    // Uses the same NOT IN paging as the company list; the inner query here
                    // filters only on attribute.ISDELETE.
                    strEndRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString(); ;
                    strSql = string.Format(" SELECT {0} A.GID,A.NAME,A.DESCRIPTION,B.NAME AS TYPENAME,A.DEFAULTVALUE,C.SHOWNAME AS CREATEUSER,A.CREATETIME "
                                         + "  FROM attribute as A LEFT JOIN attribute_type AS B ON A.TYPEID = B.GID "
                                         + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE A.GID NOT IN "
                                         + " (SELECT {1} GID FROM attribute  WHERE ISNULL(ISDELETE,0) <> 1 " + strFilter + " ORDER BY CREATETIME DESC ) "
                                         + " AND ISNULL(A.ISDELETE,0) <> 1 AND ISNULL(B.ISDELETE,0) <> 1 " + strFilter + " ORDER BY A.CREATETIME DESC ", strTopRows, strEndRows);
                }
            }
            else //不使用分页功能
            {
                strSql = " SELECT A.GID,A.NAME,A.DESCRIPTION,B.NAME AS TYPENAME,A.DEFAULTVALUE,C.SHOWNAME AS CREATEUSER,A.CREATETIME "
                       + "  FROM attribute as A LEFT JOIN attribute_type AS B ON A.TYPEID = B.GID "
                       + " LEFT JOIN [user] as C ON A.CREATEUSER = C.GID WHERE ISNULL(A.ISDELETE,0) <> 1 AND ISNULL(B.ISDELETE,0) <> 1 "
                       + strFilter + " ORDER BY CREATETIME DESC ";
            }
            dtAttribute = tempAttrTypeDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder strJSON = new StringBuilder();
            strJSON.Append("{");
            strJSON.Append("rows:[");
            for (int iRow = 0; iRow < dtAttribute.Rows.Count; iRow++)
            {
                // Same row format as GetCompanyAttributeList; data holds "0", NAME, DESCRIPTION,
                // TYPENAME, DEFAULTVALUE, CREATEUSER and CREATETIME.
                strJSON.Append("{id:\"" + JsonQuote(dtAttribute.Rows[iRow][0].ToString()) + "\",");
                strJSON.Append("data:[");
                strJSON.Append("\"0\",");
                for (int iCol = 1; iCol < dtAttribute.Columns.Count; iCol++)
                {
                    if (iCol == dtAttribute.Columns.Count - 1) 
                    {
                        strJSON.Append("\"" + JsonQuote(dtAttribute.Rows[iRow][iCol].ToString()) + "\"");
                    }
                    else
                    {
                        strJSON.Append("\"" + JsonQuote(dtAttribute.Rows[iRow][iCol].ToString()) + "\",");
                    }
                }
                if (iRow == dtAttribute.Rows.Count - 1)
                {
                    strJSON.Append("]}");
                }
                else
                {
                    strJSON.Append("]},");
                }
            }
            strJSON.Append("]");
            strJSON.Append("}");

            return strJSON.ToString();
        }

        /// <summary>
        /// 得到属性类型总行数
        /// </summary>
        /// <returns></returns>
        private int GetAttributeTypeListPage()
        {
            AttributeTypeDA tempAttrTypeDA = new AttributeTypeDA();
            string strSql;
            // Counts every attribute_type row; this table is not filtered on ISDELETE, either here
            // or in GetAttributeTypeList.
            strSql = "SELECT COUNT(*) FROM attribute_type as A WHERE 1 > 0 ";
            int iTotalRows = int.Parse(tempAttrTypeDA.GetExcuteSql(strSql).Tables[0].Rows[0][0].ToString());
            return iTotalRows;
        }

        /// <summary>
        /// 得到属性类型列表
        /// </summary>
        /// <returns></returns>
        private string GetAttributeTypeList()
        {
            AttributeTypeDA tempAttrTypeDA = new AttributeTypeDA();
            DataTable dtAttributeType;
            string strFilter = "";
            string strTopRows = "";
            string strEndRows = "";
            string strSql = "";
            if ((iCurrentPage > 0) && (iShowPage > 0)) //使用分页功能
            {
                if (iCurrentPage == 1) //当在第一页
                {
                    // Types are listed with their creator's SHOWNAME. The LEFT JOIN keeps types
                    // whose creator has no user row, and those show an empty CREATEUSER.
                    strSql = string.Format(" SELECT {0} A.GID, A.NAME, A.DESCRIPTION, B.SHOWNAME AS CREATEUSER, A.CREATETIME "
                                         + " FROM  attribute_type as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID " 
                                         + " WHERE 1 > 0 " + strFilter + " ORDER BY CREATETIME DESC ", "top " + iShowPage.ToString());
                }
                else //当不在第一页
                {
                    // Page n skips show_page * (n - 1) types by GID; for example, 10 per page on
                    // page 2 skips the newest 10.
                    strEndRows = "top " + (iShowPage * (iCurrentPage - 1)).ToString();
                    strTopRows = "top " + iShowPage.ToString(); ;
                    strSql = string.Format(" SELECT {0} A.GID, A.NAME, A.DESCRIPTION, B.SHOWNAME AS CREATEUSER, A.CREATETIME "
                                         + " FROM attribute_type as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID "
                                         + " WHERE A.GID NOT IN "
                                         + " (SELECT {1} GID FROM attribute_type  WHERE 1 > 0 " + strFilter + " ORDER BY CREATETIME DESC ) "
                                         + strFilter + " ORDER BY CREATETIME DESC ", strTopRows, strEndRows);
                }
            }
            else //不使用分页功能
            {
                strSql = " SELECT A.GID, A.NAME, A.DESCRIPTION, B.SHOWNAME AS CREATEUSER, A.CREATETIME "
                       + " FROM  attribute_type as A LEFT JOIN [user] as B ON A.CREATEUSER = B.GID "
                       + " WHERE 1 > 0 " + strFilter + " ORDER BY CREATETIME DESC ";
            }
            dtAttributeType = tempAttrTypeDA.GetExcuteSql(strSql).Tables[0];
            StringBuilder strJSON = new StringBuilder();
            strJSON.Append("{");
            strJSON.Append("rows:[");
            for (int iRow = 0; iRow < dtAttributeType.Rows.Count; iRow++)
            {
                // id is the type GID; data holds "0", NAME, DESCRIPTION, CREATEUSER and CREATETIME
                // in that order.
                strJSON.Append("{id:\"" + JsonQuote(dtAttributeType.Rows[iRow][0].ToString()) + "\",");
                strJSON.Append("data:[");
                strJSON.Append("\"0\",");
                for (int iCol = 1; iCol < dtAttributeType.Columns.Count; iCol++)
                {
                    if (iCol == dtAttributeType.Columns.Count - 1)
                    {
                        strJSON.Append("\"" + JsonQuote(dtAttributeType.Rows[iRow][iCol].ToString()) + "\"");
                    }
                    else
                    {
                        strJSON.Append("\"" + JsonQuote(dtAttributeType.Rows[iRow][iCol].ToString()) + "\",");
                    }
                }
                if (iRow == dtAttributeType.Rows.Count - 1)
                {
                    strJSON.Append("]}");
                }
                else
                {
                    strJSON.Append("]},");
                }
            }
            strJSON.Append("]");
            strJSON.Append("}");

            return strJSON.ToString();
        }
    }
}
