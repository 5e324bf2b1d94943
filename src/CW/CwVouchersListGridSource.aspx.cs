/*
 * Answers the voucher list grid's requests. Page_Load reads the session user and the query string,
 * then picks actions by the lowercased "handle" value and writes each result straight into the
 * response. The actions are: the user's saved column layout as JSON, a filtered row count, one
 * page of voucher rows from VW_cw_vouchers, a delete result, a column-header rename result, and
 * text listing why selected vouchers fail the export checks. The grid layout is stored as XML in a
 * user-setting record keyed by user ID and the type code in strType. GetSettingXml parses that XML
 * into a GridEntity, GetUserSettingXml writes it back, and GetSqlDataIndex uses it to reorder
 * query columns. The fields filled in Page_Load are the shared state every action reads, so they
 * must be set before any action runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Data.SqlClient;
using SqlCondition = CalbeRo.MvcShipping.Helper.SqlCondition;

/// <summary>
/// 单据查看的数据
/// </summary>
namespace CalbeRo.CW
{
    /// <summary>
    /// Each request builds a fresh page object, so these fields hold only that request's inputs;
    /// the handle comparisons are separate ifs, but each tests a different literal, so at most one
    /// action writes output.
    /// </summary>
    public class CwVouchersListGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Page number from cur_page, counted from 1; stays 0 when the parameter is absent.
        /// </summary>
        private int iCurrentPage;
        /// <summary>
        /// Rows per page from show_page; stays 0 when absent.
        /// </summary>
        private int iShowPage;
        /// <summary>
        /// Action name from the handle parameter, already trimmed and lowercased.
        /// </summary>
        private string strHandle;
        private string strOldHeader;
        private string strNewHeader;
        /// <summary>
        /// Session user ID; stays null when the session has no USERID, and it keys both the
        /// user-setting lookup and the delete call.
        /// </summary>
        public string strUserID;
        /// <summary>
        /// Comma-separated ORDNO values from gids; the export check and delete read it, and both
        /// call Trim on it, so a missing gids throws NullReferenceException there.
        /// </summary>
        public string strGids;

        //设置单据类型
        private string strType = "48";

        /// <summary>
        /// Extra condition appended after the filter in every voucher query; Page_Load resets it to
        /// an empty string, so as the code stands it adds no condition.
        /// </summary>
        public string strRange = string.Empty;
        /// <summary>
        /// Filter sent by the client: "all" means no filter, an empty value makes the query
        /// builders return nothing, and any other text is a condition fragment that follows "where
        /// 1=1".
        /// </summary>
        public string strSel = string.Empty;
        private RangeDA RangeDA = new RangeDA();

        /// <summary>
        /// All parsing finishes before dispatch, so the action methods can read the fields without
        /// checking which parameters were present.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //用户编号
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            strRange = "";
            if (Request.QueryString["handle"] != null)
            {
                // Lowercasing here means "LIST", "List" and "list" all select the same action.
                strHandle = Request.QueryString["handle"].ToString().Trim().ToLower();
            }
            if (Request.QueryString["cur_page"] != null)
            {
                // int.Parse throws FormatException on a non-numeric cur_page, which aborts the
                // whole request.
                iCurrentPage = int.Parse(Request.QueryString["cur_page"].ToString().Trim());
            }
            if (Request.QueryString["show_page"] != null)
            {
                iShowPage = int.Parse(Request.QueryString["show_page"].ToString().Trim());
            }
            if (Request.QueryString["gids"] != null)
            {
                strGids = Request.QueryString["gids"].ToString().Trim();
            }
            UnicodeEncoding converter = new UnicodeEncoding();
            if (Request.QueryString["strSel"] != null)
            {
                converter = new UnicodeEncoding();
                strSel = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["strSel"].ToString().Trim())));
                //查询条件（all 以外）：and 之后的条件经 SqlCondition 检查，整体作为一项
                if (strSel.Trim() != "all" && strSel.Trim() != "")
                {
                    // The checked result replaces strSel, while "all" and the empty value skip the
                    // check because the query builders test for them literally.
                    strSel = SqlCondition.CheckedAnd(strSel);
                }
            }

            string strResult = "";
            if (strHandle != null)
            {
                if (strHandle.Equals("list"))//等于list
                {
                    if (iCurrentPage <= 0 && iShowPage < 0)
                    {
                        strResult = "-2";
                    }
                }

                if (strHandle.Trim().ToLower().Equals("setting"))//用户设置
                {
                    Response.Write(GetUserSettingJson());
                }
                // Writes the row count as plain decimal text; 0 also comes back when strSel is
                // empty.
                if (strHandle.Trim().ToLower().Equals("page"))//页面内容
                {
                    Response.Write(GetPageInfo().ToString());
                }
                if (strHandle.Trim().ToLower().Equals("list"))//页面内容
                {
                    // Note the argument order: rows per page first, then the page number.
                    Response.Write(GetLogContent(iShowPage, iCurrentPage));
                }
                if (strHandle.Trim().ToLower().Equals("delete"))//删除
                {
                    Response.Write(GetDel());
                }

                if (strHandle.Trim().ToLower().Equals("rename"))//列名称
                {
                    // A rename needs both headers; without either one the client gets "-1".
                    if (Request.QueryString["old_header"] != null && Request.QueryString["new_header"] != null)
                    {
                        converter = new UnicodeEncoding();
                        strOldHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["old_header"].ToString())));
                        strNewHeader = converter.GetString(converter.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["new_header"].ToString())));
                        // Writes UpdateColumnHeader's integer, where -3 means the user has no
                        // saved layout.
                        Response.Write(UpdateColumnHeader(strOldHeader, strNewHeader));
                    }
                    else
                    {
                        Response.Write("-1");
                    }
                }
                if (strHandle.Trim().ToLower().Equals("isexport"))//是否可以导出
                {
                    Response.Write(GetIsExport());
                }
            }
            else
            {
                strResult = "-1";
            }
        }

        /// <summary>
        /// 检验所选凭证是否可以导出，返回不能导出的原因
        /// </summary>
        /// <returns></returns>
        protected string GetIsExport()
        {
            // Runs five independent checks on the selected vouchers, each grouped by VOUALLNO, and
            // adds one message line for every failing voucher; an empty return means every check
            // passed.
            T_ALL_DA t_ALL_DA = new T_ALL_DA();
            string tempSql = "", tempErrText = "";
            // Builds an SQL IN list: single quotes are doubled first, then each comma becomes a
            // quote boundary, so gids "A1,B2" becomes 'A1','B2'.
            string strGid = "'" + strGids.Trim().Replace("'", "''").Replace(",", "','") + "'";
            #region 检验不通过项
            /*凭证借方和贷方不平衡*/
            tempSql = "select VOUALLNO,cha from "
                    + "(select amtdr-amtcr as cha,VOUALLNO from cw_vouchers where ORDNO in (" + strGid + ")) as a where cha<>'0.00' group by VOUALLNO,cha order by cha desc";
            // Balance check on voucher headers: cha is amtdr minus amtcr, so a voucher with amtdr
            // 100.00 and amtcr 90.00 has cha 10.00 and is reported; ordering by cha desc lists the
            // largest surplus first.
            DataSet ds = t_ALL_DA.GetAllSQL(tempSql);
            // Only a null DataSet is tested; Tables[0] is assumed to exist whenever a set comes
            // back.
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    tempErrText += "凭证 " + ds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 借贷不平衡，不能导出凭证！\r\n";
                }
            }

            /*凭证的借贷方同为0*/
            tempSql = "select VOUALLNO from "
                      + "(select (case amtdr when '0.00' then amtcr else amtdr end) as amt,VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=cw_vouitems.ORDNO) "
                      + "from cw_vouitems where ORDNO in (" + strGid + ")) as a where amt='0.00' group by VOUALLNO order by VOUALLNO";
            // Item check: amt takes amtdr unless it is '0.00', in which case it takes amtcr, so
            // amt is '0.00' only when both sides are zero; the correlated subquery maps each
            // item's ORDNO to its voucher number.
            ds = t_ALL_DA.GetAllSQL(tempSql);
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    tempErrText += "凭证 " + ds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有借贷双方同为“0”的数据，不能导出凭证！\r\n";
                }
            }

            /*凭证的外币科目中有汇率为0或者1的*/
            tempSql = "";
            // Foreign-currency check: the inner filter keeps items whose rate is 0, or whose rate
            // is 1 in a currency other than RMB; the outer filter keeps only those with a nonzero
            // foreign amount.
            tempSql += " select VOUALLNO from ( ";
            tempSql += " select (case fcydr when '0.00' then fcycr else fcydr end) as fcy, ";
            tempSql += " FCYEXRATE, (select VOUALLNO from cw_vouchers where ORDNO=cw_vouitems.ORDNO) VOUALLNO  ";
            tempSql += " from cw_vouitems  ";
            tempSql += " where ORDNO in (" + strGid + ") ";
            // Example: an RMB line at rate 1 passes, while a USD line at rate 1 with fcydr 50.00
            // is reported.
            tempSql += " and ((FCYEXRATE=0) or (FCYEXRATE=1 and fcyno<>'RMB')) ";
            tempSql += " ) as a where fcy<>'0.00' and ";
            tempSql += " (FCYEXRATE='1.00' or FCYEXRATE='0.00') ";
            tempSql += " group by VOUALLNO order by VOUALLNO  ";

            ds = t_ALL_DA.GetAllSQL(tempSql);
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    tempErrText += "凭证 " + ds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有外币科目的汇率为“0”或“1”的数据，不能导出凭证！\r\n";
                }
            }

            /*财务科目不能为空*/
            tempSql = "";
            // Reports vouchers having any item whose accid is null or empty.
            tempSql = "select VOUALLNO from (select VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=cw_vouitems.ORDNO) from cw_vouitems where (accid is null or accid='') and ORDNO in (" + strGid + ")) as a group by VOUALLNO order by VOUALLNO";
            ds = t_ALL_DA.GetAllSQL(tempSql);
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    tempErrText += "凭证 " + ds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有财务科目代码为空的数据，不能导出凭证！\r\n";
                }
            }

            /*有客户的时候必须有财务代码*/
            tempSql = "";
            // A line that names a customer must carry CORPID or FIELD3; it is reported only when
            // both are empty.
            tempSql = "select VOUALLNO from (select VOUALLNO=(select VOUALLNO from cw_vouchers where ORDNO=cw_vouitems.ORDNO) from cw_vouitems where (CUSTOMERNAME is not null and CUSTOMERNAME<>'' and (CORPID is null or CORPID='') and (FIELD3 is null or FIELD3='')) and ORDNO in (" + strGid + ")) as a group by VOUALLNO order by VOUALLNO";
            ds = t_ALL_DA.GetAllSQL(tempSql);
            if (ds != null)
            {
                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    tempErrText += "凭证 " + ds.Tables[0].Rows[i]["VOUALLNO"].ToString().Trim() + " 有客户财务代码为空的数据，不能导出凭证！\r\n";
                }
            }
            #endregion
            // Messages are joined by \r\n, and a voucher failing several checks appears once per
            // failed check.
            return tempErrText;
        }
        /// <summary>
        /// 删除凭证
        /// </summary>
        /// <returns></returns>
        protected string GetDel()
        {
            // ir stays 0 when gids is empty, so no delete is attempted and an empty string comes
            // back.
            int ir = 0;
            string strResult = "";
            if (strGids.Trim() != "")
            {
                CwVouchersDA cwVouchersDA = new CwVouchersDA();
                // DeleteAll gets the raw comma list and the session user.
                ir = cwVouchersDA.DeleteAll(strGids, strUserID);
            }
            // Only a negative result is treated as an error; zero or any positive count returns an
            // empty string, which the client reads as success.
            if (ir < 0)
            {
                strResult = "操作出错！";
            }
            return strResult;
        }
        /// <summary>
        /// 列名称修改
        /// </summary>
        /// <param name="tempOldHeader"></param>
        /// <param name="tempNewHeader"></param>
        /// <returns></returns>
        private int UpdateColumnHeader(string tempOldHeader, string tempNewHeader)
        {
            // Returns -3 when the user has no layout record or the record's GID is null; otherwise
            // it returns UpdateUserSetting's result.
            int ir = 0;
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    // Only the first column whose description equals the old header is renamed,
                    // because of the break.
                    foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
                    {
                        if (tempGridColumnEntity.Description.Equals(tempOldHeader))
                        {
                            tempGridColumnEntity.Description = tempNewHeader;
                            break;
                        }
                    }
                    // The whole XML is rebuilt from the entity, so the record is saved even when
                    // no header matched, and the stored text takes the layout GetUserSettingXml
                    // writes.
                    userSettingEntity.Xml = GetUserSettingXml(gridEntity).OuterXml;
                    ir = userSettingDA.UpdateUserSetting(userSettingEntity);
                }
                else
                {
                    ir = -3;
                }

            }
            else
            {
                ir = -3;
            }
            return ir;
        }
        /// <summary>
        /// 用户设置：单据列表 的json格式返回
        /// </summary>
        /// <returns></returns>
        private string GetUserSettingJson()
        {
            // Output shape:
            // {"show":PagePreCount,"columns":[{name,description,index,width,visible},...]}; "-3"
            // replaces it when there is no layout record or its GID is null.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder strResult = new StringBuilder();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    strResult.Append("{");
                    strResult.Append("\"show\":" + gridEntity.PagePreCount + ",");
                    strResult.Append("\"columns\":");
                    int i = 0;
                    StringBuilder tempColumns = new StringBuilder();
                    // For each position i from 0 to Count-1, the first column whose Index equals i
                    // is emitted, so the columns come out in Index order; with indexes 0,1,3 over
                    // three columns, i runs 0 to 2 and the column indexed 3 is left out.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == i)
                            {
                                StringBuilder strTempColumn = new StringBuilder();
                                strTempColumn.Append("{\"name\":\"" + tempGridColumnEntity.Name + "\",");
                                strTempColumn.Append("\"description\":\"" + tempGridColumnEntity.Description + "\",");
                                strTempColumn.Append("\"index\":" + tempGridColumnEntity.Index.ToString() + ",");
                                strTempColumn.Append("\"width\":" + tempGridColumnEntity.Width.ToString() + ",");
                                strTempColumn.Append("\"visible\":" + tempGridColumnEntity.VisibleState.ToString());
                                tempColumns.Append(strTempColumn.ToString() + "},");
                                break;
                            }
                        }
                        i++;
                    }
                    string strColumns = tempColumns.ToString().Trim();
                    // Removes the trailing comma left by the last column before the list is
                    // wrapped in brackets.
                    if (strColumns.EndsWith(","))
                    {
                        strColumns = strColumns.Substring(0, strColumns.Length - 1);
                    }
                    strColumns = "[" + strColumns + "]";
                    strResult.Append(strColumns);
                    strResult.Append("}");
                }
                else
                {
                    strResult.Append("-3");
                }
            }
            else
            {
                strResult.Append("-3");
            }
            return strResult.ToString();
        }
        /// <summary>
        /// 解析设置的XML配置文件
        /// </summary>
        /// <param name="strXml"></param>
        /// <returns></returns>
        private GridEntity GetSettingXml(string strXml)
        {
            // Parses by position, not by element name: the root's children must be, in order, gid,
            // userid, create-time, columns, group-by and page, and each column's first four
            // children must be name, description, index and width.
            XmlDocument doc = new XmlDocument(); //创建XML文档

            GridEntity gridEntity = new GridEntity();
            try
            {
                // ChildNodes[0] is taken as the root, so text with an XML declaration or a leading
                // comment would shift every position.
                doc.LoadXml(strXml);
                gridEntity.GID = doc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                gridEntity.UserID = doc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                // DateTime.Parse uses the current culture, which matches how GetUserSettingXml
                // writes the value with ToString.
                gridEntity.CreateTime = DateTime.Parse(doc.ChildNodes[0].ChildNodes[2].InnerText.Trim());

                IList<GridColumnEntity> tempColumns = new List<GridColumnEntity>();
                for (int i = 0, count = doc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < count; i++)
                {
                    GridColumnEntity gridColumnEntity = new GridColumnEntity();
                    gridColumnEntity.Name = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    gridColumnEntity.Description = doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    gridColumnEntity.Index = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    // The fifth child, visible, written by GetUserSettingXml, is not read here, so
                    // VisibleState keeps the value a new GridColumnEntity starts with.
                    gridColumnEntity.Width = int.Parse(doc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    tempColumns.Add(gridColumnEntity);
                }
                gridEntity.Columns = tempColumns;
                gridEntity.GroupBy = doc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // The page element's two children are the default page size and then the user's
                // page size.
                gridEntity.DefaultPrePageCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                gridEntity.PagePreCount = int.Parse(doc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exp)
            {
                throw exp;
            }
            return gridEntity;
        }
        /// <summary>
        /// 获取对应的页数，计算前台页码列表信息
        /// </summary>
        /// <returns></returns>
        private int GetPageInfo()
        {
            // Counts filtered rows in VW_cw_vouchers and returns 0 without querying when strSel is
            // null or empty.
            LogDA logDA = new LogDA();
            StringBuilder result = new StringBuilder();
            string tempSql = "";
            if (strSel != null && strSel.ToString().Trim() != "")
            {
                if (strSel.ToString().Trim() == "all")
                {
                    // String.Format with no arguments still parses braces, so a filter containing
                    // { or } throws FormatException here and in the later builders.
                    tempSql = String.Format("SELECT COUNT(*) FROM VW_cw_vouchers where 1=1 " + strRange);
                }
                else
                {
                    tempSql = String.Format("SELECT COUNT(*) FROM VW_cw_vouchers where 1=1 " + strSel.Trim() + strRange);
                }
            }
            int ir = 0;
            if (tempSql.Trim() != "")
            {
                //执行,获取总数
                ir = logDA.GetPageTotal(tempSql);
            }
            return ir;
        }

        /// <summary>
        /// 列表显示的凭证信息内容
        /// </summary>
        /// <returns></returns>
        private string GetLogContent(int tempShowPage, int tempCurPage)
        {
            // Pages with TOP and NOT IN under one ordering: page 1 takes the first tempShowPage
            // rows; page n drops the first tempShowPage*(n-1) ORDNOs and takes the next
            // tempShowPage.
            LogDA logDA = new LogDA();
            StringBuilder result = new StringBuilder();
            string tempSql = "";
            string tempTopCount = "";
            string tempExceptCount = "";
            // A zero or negative page size or page number falls through to a query with "1>2",
            // which returns the column set but no rows, giving {rows:[]}.
            if (tempShowPage > 0 && tempCurPage > 0)
            {
                if (tempCurPage == 1)
                {
                    if (strSel != null && strSel.ToString().Trim() != "")
                    {
                        if (strSel.ToString().Trim() == "all")
                        {
                            tempSql = String.Format("SELECT {0} ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR "
                                                    + "FROM VW_cw_vouchers where 1=1 " + strRange + " ORDER BY VOUDATE DESC,VOUALLNO DESC", ("top " + tempShowPage));
                        }
                        else
                        {
                            tempSql = String.Format("SELECT {0} ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR FROM VW_cw_vouchers where 1=1 " + strSel.Trim() + strRange + " ORDER BY VOUDATE DESC,VOUALLNO DESC", ("top " + tempShowPage));
                        }
                    }
                }
                else
                {
                    // Example: 20 rows per page on page 3 gives "top 40" to skip and "top 20" to
                    // take, which returns rows 41 to 60.
                    tempTopCount = "top " + (tempShowPage * (tempCurPage - 1));
                    tempExceptCount = "top " + tempShowPage;
                    if (strSel != null && strSel.ToString().Trim() != "")
                    {
                        if (strSel.ToString().Trim() == "all")
                        {
                            tempSql = String.Format("SELECT ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR FROM "
                                                      + "(SELECT {1} * FROM VW_cw_vouchers WHERE ORDNO NOT IN (SELECT {0} ORDNO FROM VW_cw_vouchers where 1=1 " + strRange + " ORDER BY VOUDATE DESC,VOUALLNO DESC ) " + strRange + " "
                                                      + "ORDER BY VOUDATE DESC,VOUALLNO DESC) AS A", tempTopCount, tempExceptCount);
                        }
                        else
                        {
                            // The filter appears twice, once in the skip subquery and once in the
                            // outer query, so both count rows under the same conditions.
                            tempSql = String.Format("SELECT ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR FROM "
                                                      + "(SELECT {1} * FROM VW_cw_vouchers WHERE ORDNO NOT IN (SELECT {0} ORDNO FROM VW_cw_vouchers where 1=1 " + strSel.Trim() + strRange + " ORDER BY VOUDATE DESC,VOUALLNO DESC )" + strSel.Trim() + strRange + " "
                                                      + "ORDER BY VOUDATE DESC,VOUALLNO DESC) AS A", tempTopCount, tempExceptCount);
                        }
                    }
                }
            }
            else
            {
                tempSql = "SELECT ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR "
                                           + "FROM  VW_cw_vouchers where 1>2";
            }
            // An empty tempSql here means strSel was null or empty, and it is answered with the
            // same empty-result query.
            if (tempSql.Trim() == "")
            {
                tempSql = "SELECT ORDNO,(case ISEXPORT when 0 then '' else '是' end) as ISEXPORT,VOUALLNO,convert(char(10),VOUDATE,20) AS VOUDATE,ACCYEAR,ACCMONTH,VOUNO,PREPARED,VKNO,AMTDR,AMTCR,FCYDR,FCYCR,AMTFCYDR,AMTFCYCR "
                                           + "FROM  VW_cw_vouchers where 1>2";
            }
            // The columns are reordered to match the user's saved layout before output, and the
            // first column stays ORDNO.
            DataTable dataTable = GetSqlDataIndex(logDA.GetExcuteSql(tempSql).Tables[0]);
            result.Append("{");
            result.Append("rows:[");
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                // Each row is written as {id:"ORDNO",data:["0",...]}; the keys are unquoted, so
                // the text is a JavaScript object literal rather than strict JSON, and ORDNO
                // appears only as the id.
                result.Append("{id:\"" + dataTable.Rows[i][0].ToString() + "\",");
                result.Append("data:[");
                // A fixed "0" fills the first data cell, and the remaining cells follow the
                // reordered columns from index 1.
                result.Append("\"0\",");
                for (int j = 1; j < dataTable.Columns.Count; j++)
                {
                    if (j == dataTable.Columns.Count - 1)
                    {
                        result.Append("\"" + dataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        result.Append("\"" + dataTable.Rows[i][j].ToString() + "\",");
                    }
                }
                // The last row gets no trailing comma, so the row list stays well formed.
                if (i == dataTable.Rows.Count - 1)
                {
                    result.Append("]}");
                }
                else
                {
                    result.Append("]},");
                }
            }
            result.Append("]");
            result.Append("}");
            return result.ToString();
        }
        /// <summary>
        /// 根据网站查询业务统计 查看 返回EXTGRID格式
        /// </summary>
        /// <returns></returns>
        private string GetSeaExportInfoBusinessGridSource()
        {
            // Builds a count query with the same filter rules and writes each result row as an id,
            // a userdata object keyed by column name, and a data array.
            LogDA logDA = new LogDA();
            StringBuilder result = new StringBuilder();
            StringBuilder strUserData = new StringBuilder();
            StringBuilder strData = new StringBuilder();
            string tempSql = "";
            if (strSel != null && strSel.ToString().Trim() != "")
            {
                if (strSel.ToString().Trim() == "all")
                {
                    tempSql = String.Format("SELECT COUNT(*) FROM VW_cw_vouchers where 1=1" + strRange);
                }
                else
                {
                    tempSql = String.Format("SELECT COUNT(*) FROM VW_cw_vouchers where 1=1 " + strSel.Trim() + strRange);
                }
            }
            if (tempSql.Trim() == "")
            {
                // "1<0" still returns one count row, 0, so the output keeps the same shape when
                // there is no filter.
                tempSql = String.Format("SELECT COUNT(*) FROM VW_cw_vouchers where 1<0");
            }
            // A COUNT(*) result has one column, so the inner loop from 1 does not run and the
            // output is {rows:[{id:"<count>",userdata:{},data:[]}]}.
            DataTable dataTable = logDA.GetExcuteSql(tempSql).Tables[0];
            result.Append("{");
            result.Append("rows:[");
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                result.Append("{id:\"" + dataTable.Rows[i][0].ToString() + "\",");
                strUserData.Append("userdata:{");
                strData.Append("data:[");
                for (int j = 1; j < dataTable.Columns.Count; j++)
                {
                    if (j == dataTable.Columns.Count - 1)
                    {
                        strUserData.Append("\"" + dataTable.Columns[j].ColumnName + "\":\"" + dataTable.Rows[i][j].ToString() + "\"");
                        strData.Append("\"" + dataTable.Rows[i][j].ToString() + "\"");
                    }
                    else
                    {
                        strUserData.Append("\"" + dataTable.Columns[j].ColumnName + "\":\"" + dataTable.Rows[i][j].ToString() + "\",");
                        strData.Append("\"" + dataTable.Rows[i][j].ToString() + "\",");
                    }
                }
                strUserData.Append("}");
                strData.Append("]");

                result.Append(strUserData.ToString() + ",");
                result.Append(strData);
                if (i == dataTable.Rows.Count - 1)
                {
                    result.Append("}");
                }
                else
                {
                    result.Append("},");
                }
            }
            result.Append("]");
            result.Append("}");
            return result.ToString();
        }
        /// <summary>
        /// 表内容顺序更新
        /// </summary>
        /// <param name="tempTable"></param>
        /// <returns></returns>
        private DataTable GetSqlDataIndex(DataTable tempTable)
        {
            // Returns the input unchanged when the user has no layout record or its GID is null;
            // otherwise it builds a new table with ORDNO first and then the layout's columns in
            // Index order.
            UserSettingDA userSettingDA = new UserSettingDA();
            UserSettingEntity userSettingEntity = userSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            GridEntity gridEntity = null;
            StringBuilder result = new StringBuilder();
            DataTable tableResult = new DataTable();
            if (userSettingEntity != null)
            {
                if (userSettingEntity.GID != null)
                {
                    gridEntity = GetSettingXml(userSettingEntity.Xml);
                    int i = 0;
                    StringBuilder tempColumns = new StringBuilder();
                    // Column 0 (ORDNO in the list queries) is always copied first, so callers can
                    // use it as the row id.
                    tableResult.Columns.Add(tempTable.Columns[0].ColumnName, tempTable.Columns[0].DataType);
                    for (int j = 0; j < tempTable.Rows.Count; j++)
                    {
                        DataRow tempDataRow = tableResult.NewRow();
                        tempDataRow[tempTable.Columns[0].ColumnName] = tempTable.Rows[j][tempTable.Columns[0].ColumnName].ToString();
                        tableResult.Rows.Add(tempDataRow);
                    }
                    // Same walk over positions as GetUserSettingJson; a layout column with no
                    // matching query column is skipped, and query columns not named in the layout
                    // are dropped.
                    while (gridEntity.Columns.Count > i)
                    {
                        foreach (GridColumnEntity tempGridColumnEntity in gridEntity.Columns)
                        {
                            if (tempGridColumnEntity.Index == i)
                            {
                                // k starts at 1, so ORDNO is never matched and added a second
                                // time.
                                for (int k = 1; k < tempTable.Columns.Count; k++)
                                {
                                    if (tempTable.Columns[k].ColumnName.Equals(tempGridColumnEntity.Name))
                                    {
                                        tableResult.Columns.Add(tempTable.Columns[k].ColumnName, tempTable.Columns[k].DataType);
                                        for (int j = 0; j < tempTable.Rows.Count; j++)
                                        {
                                            // An empty DateTime value is skipped, which leaves
                                            // that cell DBNull instead of assigning an empty
                                            // string to a DateTime column.
                                            if (tempTable.Columns[k].DataType.ToString().Trim().Equals("System.DateTime"))
                                            {
                                                if (tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString().Trim().Equals(""))
                                                {
                                                    continue;
                                                }
                                            }
                                            // Values are copied as strings into columns of the
                                            // original type, so the DataTable converts them back
                                            // to that type.
                                            tableResult.Rows[j][tempTable.Columns[k].ColumnName] = tempTable.Rows[j][tempTable.Columns[k].ColumnName].ToString();
                                        }
                                        break;
                                    }
                                }
                                break;
                            }
                        }
                        i++;
                    }
                }
                else
                {
                    return tempTable;
                }
            }
            else
            {
                return tempTable;
            }
            return tableResult;
        }

        /// <summary>
        /// 得到用户设置
        /// </summary>
        /// <param name="gridEntity"></param>
        /// <returns></returns>

        private XmlDocument GetUserSettingXml(GridEntity gridEntity)
        {
            // Writes the elements in the same positions GetSettingXml reads, adding visible as
            // each column's fifth child; reordering anything here breaks that parser.
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("user-settings");

            XmlElement xeGID = doc.CreateElement("gid");
            xeGID.InnerText = gridEntity.GID;
            root.AppendChild(xeGID);

            XmlElement xeUserID = doc.CreateElement("userid");
            xeUserID.InnerText = gridEntity.UserID;
            root.AppendChild(xeUserID);

            XmlElement xeCreateTime = doc.CreateElement("create-time");
            // Written with the current culture, and read back by DateTime.Parse in GetSettingXml.
            xeCreateTime.InnerText = gridEntity.CreateTime.ToString();
            root.AppendChild(xeCreateTime);

            XmlElement xeColumns = doc.CreateElement("columns");
            foreach (GridColumnEntity gridColumnEntity in gridEntity.Columns)
            {
                XmlElement xeColumn = doc.CreateElement("column");
                XmlElement xeName = doc.CreateElement("name");
                xeName.InnerText = gridColumnEntity.Name;
                xeColumn.AppendChild(xeName);

                XmlElement xeDescription = doc.CreateElement("description");
                xeDescription.InnerText = gridColumnEntity.Description;
                xeColumn.AppendChild(xeDescription);

                XmlElement xeIndex = doc.CreateElement("index");
                xeIndex.InnerText = gridColumnEntity.Index.ToString();
                xeColumn.AppendChild(xeIndex);

                XmlElement xeWidth = doc.CreateElement("width");
                xeWidth.InnerText = gridColumnEntity.Width.ToString();
                xeColumn.AppendChild(xeWidth);

                XmlElement xeVisible = doc.CreateElement("visible");
                xeVisible.InnerText = gridColumnEntity.VisibleState.ToString();
                xeColumn.AppendChild(xeVisible);

                xeColumns.AppendChild(xeColumn);
            }
            root.AppendChild(xeColumns);

            XmlElement xeGroupBy = doc.CreateElement("group-by");
            xeGroupBy.InnerText = gridEntity.GroupBy;
            root.AppendChild(xeGroupBy);

            XmlElement xePage = doc.CreateElement("page");
            XmlElement xePageDefault = doc.CreateElement("page-default");
            xePageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xePage.AppendChild(xePageDefault);
            XmlElement xePagePre = doc.CreateElement("page-pre");
            xePagePre.InnerText = gridEntity.PagePreCount.ToString();
            xePage.AppendChild(xePagePre);
            root.AppendChild(xePage);

            // No XML declaration is added, so the root stays ChildNodes[0] when the text is loaded
            // again.
            doc.AppendChild(root);

            return doc;
        }

    }
}
