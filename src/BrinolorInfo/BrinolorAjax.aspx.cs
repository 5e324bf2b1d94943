/*
 * Answers AJAX calls for one page: Page_Load reads the user and company IDs from Session, then
 * picks a branch by the "type" request value and writes a hand-built JSON string to the response.
 * Some branches only look up data: whether an MBL number exists, truck-team details, team lists
 * and client addresses. The print branches instead save a set of SQL strings into a per-user
 * report-source row, keyed by report type, and return that row's GID with the company and user
 * IDs. The print helpers also overwrite the shared strCompanyID field, so the company used in the
 * saved SQL may differ from the Session value.
 */
using System;
using System.Text;
using System.Data;

using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.BrinolorInfo
{
    /// <summary>
    /// Each request gets a new page instance, so the two fields below hold state for one request
    /// only.
    /// </summary>
    public class BrinolorAjax : System.Web.UI.Page
    {
        /// <summary>
        /// Set to an empty string when Session has no USERID, so later string building never sees
        /// null here.
        /// </summary>
        private string strUserID;
        /// <summary>
        /// Stays null when Session lacks COMPANYID. The print helpers replace it with the company
        /// found for the user, and the saved SQL and the returned JSON then use that value.
        /// </summary>
        private string strCompanyID;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 通过Session获取“用户ID”和“公司ID”
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }
            else
            {
                strUserID = "";
            }
            // There is no else branch here, unlike the user ID, so strCompanyID can remain null
            // until a print helper sets it.
            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }
            #endregion

            // One data-access object serves every branch below. The branches are separate ifs, but
            // each compares "type" to a different literal, so at most one of them writes to the
            // response.
            CalbeRo.EntityDA.Opsean Fenyelan = new CalbeRo.EntityDA.Opsean();
            if (Request["type"] == "mblnoisexist")
            {
                string strmblno = Request["mblno"].ToString();
                // The integer from ConfirMblnoIfExist is sent back as a quoted string, e.g.
                // {"result":"1"}, so the client compares it as text.
                int i = Fenyelan.ConfirMblnoIfExist(strmblno);
                Response.Write("{\"result\":\"" + i + "\"}");
            }

            if (Request["type"] == "teamTruck")
            {
                string teamid = Request["idd"].ToString();
                DataTable temdt = Fenyelan.GetExistsTeam(teamid);
                // Only the first matching row is used. Its TRUCK and TEAMTYPE columns become
                // "result" and "teamstatus".
                if (temdt.Rows.Count > 0)
                {
                    Response.Write("{\"result\":\"" + temdt.Rows[0]["TRUCK"].ToString() + "\",\"teamstatus\":\"" + temdt.Rows[0]["TEAMTYPE"].ToString() + "\"}");
                }
                else
                {
                    // The client tells "no team" apart from a real truck value by this literal
                    // "no" result.
                    Response.Write("{\"result\":\"no\"}");
                }
            }

            if (Request["type"] == "getTeamTruck")
            {
                string CompanyID = Request["companyid"].ToString();
                DataTable temdt = Fenyelan.GetTeamInfo(CompanyID);
                Response.Write(TeamTruckJson(temdt));
            }

            if (Request["type"] == "PrintBrinolorTruck")
            {
                // GID must end with a comma, e.g. "a1,b2,", because
                // PrintBrinolorBusinessTruckReport strips the last character before splitting.
                string gid = Request["GID"].ToString();
                Response.Write(PrintBrinolorBusinessTruckReport(strUserID, gid));
            }
            if (Request["type"] == "PrintBrinolorTruckByLeid")
            {

                string le_id = Request["LEID"].ToString();
                // Built as "g1,g2," with a trailing comma, which matches the format
                // PrintBrinolorBusinessTruckReport expects.
                string gid="";
                DataTable gidDt = Fenyelan.GetGIDTruck(le_id);
                for (int i = 0; i < gidDt.Rows.Count; i++)
                {
                    gid = gid + gidDt.Rows[i]["gid"].ToString() + ",";
                }
                // When no rows come back, the report method is skipped. Removing one character
                // from an empty string there would throw. The client instead gets the all-empty
                // result that also signals a failed save.
                if (gid == "")
                {
                    Response.Write(GetJosonResult("", "", ""));
                }
                else
                {
                    Response.Write(PrintBrinolorBusinessTruckReport(strUserID, gid));
                }
            }

            if (Request["type"] == "PrintBrinolorAndCtnLists")
            {
                string bsnos = Request["BSNOS"].ToString();
               
                // "handle" chooses between printing every record of the company and printing only
                // the listed business numbers.
                string handle = Request["handle"].ToString();
                
                //打印CTN清单
               if (handle == "printALL" && bsnos == "")
                {
                    // "printALL" is accepted only with an empty BSNOS value. The list helper is
                    // given an empty string and filters by company alone.
                    Response.Write(PrintBrinolorAndCtnListAll(strUserID, ""));
                }
               else if (handle == "printPart" && bsnos != "")
               {
                   // "printPart" needs a non-empty BSNOS list ending in a comma, e.g. "B1,B2,".
                   Response.Write(PrintBrinolorAndCtnListPart(strUserID, bsnos));
               }
                else
                {
                    // Any other mix of handle and BSNOS, such as "printALL" with numbers, is
                    // refused with the same "no" result used elsewhere.
                    Response.Write("{\"result\":\"no\"}");
                }

              
             
            }
            if (Request["type"] == "getaddress")
            {
                T_ALL_DA allda = new T_ALL_DA();
                // The customer short name is trimmed so padding in the request does not stop it
                // matching SHORTNAME.
                string strcus = Request["cusname"].ToString().Trim();
                // Single quotes are doubled before the name goes into the SQL literal. The
                // codename found here keys the shipper lookup.
                string codename = allda.GetStrSQL("codename", "select codename from info_client where SHORTNAME='" + strcus.Replace("'", "''") + "'");
                DataSet templeastv = allda.GetInfoShipper(codename);
                // The two replies differ in shape. A found DataSet gives {"result":[...]} with one
                // object per row, while null gives a single object with empty address fields.
                if (templeastv != null)
                {
                    Response.Write(Getjsonaddress(templeastv));
                  
                }
                else
                {
                    Response.Write("{\"loadaddress\":\"\",\"deliveraddress\":\"\"}");
                }

            }

        }

        /// <summary>
        /// 供应商地址构造Json数据
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        private string Getjsonaddress(DataSet ds)
        {
            // Writes {"result":[{"loadaddress":..,"deliveraddress":..},...]} using only the first
            // table of the DataSet.
            StringBuilder str = new StringBuilder();
            str.Append("{");
            str.Append("\"result\":");
            str.Append("[");
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                // CRLF pairs become '$' so that a multi-line address stays inside one JSON string
                // value. Only the load address is trimmed; the deliver address keeps its outer
                // spaces.
                str.Append("{\"loadaddress\":\"" + ds.Tables[0].Rows[i]["LOADADDRESS"].ToString().Replace("\r\n", "$").Trim() + "\",\"deliveraddress\":\"" + ds.Tables[0].Rows[i]["DELIVERADDRESS"].ToString().Replace("\r\n", "$") + "\"},");
            }
            // Every element is written with a trailing comma. The last one is removed only when
            // rows exist, so an empty table gives {"result":[]}.
            if (ds.Tables[0].Rows.Count > 0)
            {
                str = str.Remove(str.Length - 1, 1);
            }
            str.Append("]");
            str.Append("}");
            return str.ToString();
        }
        //获取“公司ID”、“Report库游标ID”、“用户ID”的JSON字符串
        private string GetJosonResult(string tempCompanyID, string tempSourceID, string tempUserID)
        {
            // Always wraps a single object in an array:
            // {"result":[{"compid":..,"sourceid":..,"userid":..}]}. Callers pass three empty
            // strings to report a failed lookup or save.
            StringBuilder strJson = new StringBuilder();
            strJson.Append("{");
            strJson.Append("\"result\":");
            strJson.Append("[");

            strJson.Append("{");
            strJson.Append("\"compid\":\"" + tempCompanyID + "\",");
            strJson.Append("\"sourceid\":\"" + tempSourceID + "\",");
            strJson.Append("\"userid\":\"" + tempUserID + "\"");
            strJson.Append("}");

            strJson.Append("]");
            strJson.Append("}");

            return strJson.ToString();
        }
        /// <summary>
        /// 拖车队信息构造Json数据
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        protected string TeamTruckJson(DataTable table)
        {
            // Writes a comma before every element except the first, so no trailing comma has to be
            // removed. Zero rows give {"result":[]}.
            StringBuilder str = new StringBuilder();

            str.Append("{\"result\":[");
            for (int i = 0; i <= table.Rows.Count - 1; i++)
            {
                if (i > 0)
                {
                    str.Append(",");
                }
                // NewColumns becomes the display text and SHORTNAME the value. String
                // concatenation turns a DBNull NewColumns into an empty string.
                str.Append("{\"textvalue\":\"" + table.Rows[i]["NewColumns"] + "\",\"values\":\"" + table.Rows[i]["SHORTNAME"].ToString() + "\"}");
            }
            str.Append("]}");
            return str.ToString();
        }
        #region 获取XML信息，生成XML文件那个方法
        /// <summary>
        /// 生成XML文件
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="tempGID">拖车GID列表</param>
        /// <returns>数据库游标ID</returns>
        private string PrintBrinolorBusinessTruckReport(string tempUserID, string tempGID)
        {

            // Both branches below assign this, so the method always returns a JSON string, even
            // when the save fails.
            string strJson = "";
            //通过用户ID获取公司ID
            CompanyEntity OPS_COMPANYModel = new CompanyEntity();
            CompanyDA OPS_COMPANYService = new CompanyDA();
            // The company found for the user replaces the Session company. If the lookup has no
            // GID, the value from Session (possibly null) is kept.
            OPS_COMPANYModel = OPS_COMPANYService.GetCompanyByUserID(tempUserID);
            if (OPS_COMPANYModel.GID != null)
            {
                strCompanyID = OPS_COMPANYModel.GID;
            }
            #region 通过用户ID和报表类型获取一个 Report库游标 对象
            ReportDBSourceDA ReportDBSourceService = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceModel = new ReportDBSourceEntity();
            // Finds this user's existing row for the report type. A null GID means there is none,
            // which sends control to the insert branch.
            ReportDBSourceModel = ReportDBSourceService.GetReportDBSourceByUserIDAndType(tempUserID, "PrintLoadGoodsApplicationReport");
            #endregion
            // The final comma is dropped before splitting. Example: "a1,b2," becomes "a1,b2", then
            // {"a1","b2"}.
            string[] bsnosarr = tempGID.Remove(tempGID.Length - 1, 1).Split(',');
            char tempc = '\'';
            string tempbsnos = "";
            for (int j = 0; j < bsnosarr.Length; j++)
            {
                // Each ID is quote-escaped and becomes " gid='a1' or", so "a1,b2," gives "
                // gid='a1' or gid='b2' or" after the loop.
                tempbsnos = tempbsnos + " gid=" + tempc + bsnosarr[j].ToString().Replace("'", "''") + tempc +" or";

            }
            // Cuts the trailing " or" (three characters), leaving " gid='a1' or gid='b2'". This is
            // the whole WHERE clause, so no parentheses are needed.
            tempbsnos = tempbsnos.Remove(tempbsnos.Length - 3, 3);
            #region 更新 Report库游标表
            // Reuses the user's row for this report type when it exists, so repeated prints
            // overwrite one row instead of adding more.
            if (ReportDBSourceModel.GID != null)
            {
                #region 查询语句-显示xml格式的表单
                // Joins the business, container, container-truck and truck-letter tables, so each
                // container's truck records produce one row each. Status codes of 0 and any other
                // value map to two labels, and team types 0 and 1 map to labels, with anything
                // else giving an empty string.
                ReportDBSourceModel.SqlString_1 =
                "select "+
                "(case BSSTATUS when 0 then '未锁定' else '已锁定' end) as BSSTATUS ,(case FEESTATUS when 0 then '未锁定' else '已锁定' end) as FEESTATUS , "+
                "MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,N.GOODSNAME as BrinolorGOODSNAME,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,LOADADDRESS,DELIVERADDRESS,"+ 
                "CTNCODE,[SIZE],CTN,CTNNUM,TEU,CNTRNO,SEALNO,PKGS,KGS,CBM,C.REMARK,KINDPKGS,TAREWEIGHT,C.GOODSNAME AS ctnGOODSNAME,"+ 
                "(case T.TEAMTYPE when 0 then '装货' when 1 then '送货' else '' end) as TEAMTYPE,TRUCKNO,DRIVER,IDENTITYCARD,MOBILE,TRUCK,L.INPUTTIME "+
                " FROM [op_brinolor] N inner join [op_ctn] C on N.BSNO=C.BSNO INNER JOIN [op_ctn_truck] T on C.CTN_ID=T.CTN_ID INNER JOIN [op_letter_truck] L on T.LE_ID=L.LE_ID WHERE " + tempbsnos.ToString();
                #endregion
                #region 表头参数
                // Slots 2 to 5 are saved empty on purpose, as the existing note says, so no header
                // query is run for them.
                ReportDBSourceModel.SqlString_2 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_3 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_4 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_5 = "";//不传任何参数,套格式的时候绑定

                #endregion

                #region 备注参数
                //操作员信息   
                ReportDBSourceModel.SqlString_6 = "";
                // This query filters by the strUserID field, not by tempUserID. The two are equal
                // here because Page_Load always passes strUserID.
                ReportDBSourceModel.SqlString_7 = "SELECT " +
                    "[user].USERNAME," +
                    "[user].CODENAME," +
                    "[user].PASSWORD," +
                    "[user].SHOWNAME," +
                    "[user].ENROLLTIME," +
                    "[user].CREATEUSER," +
                    "[user].MODIFIEDUSER," +
                    " [user].MODIFIEDTIME," +
                    " [user].ISDELETED," +
                    " [user].ISDISABLE," +
                    " user_baseinfo.GID," +
                    "user_baseinfo.USERID," +
                    "user_baseinfo.COMPANYNAME," +
                    " user_baseinfo.DEPTNAME," +
                    " user_baseinfo.OFFICEPHONE," +
                    " user_baseinfo.HOMEPHONE," +
                    " user_baseinfo.MOBILE," +
                    " user_baseinfo.FAX," +
                    " user_baseinfo.EMAIL1," +
                    " user_baseinfo.EMAIL2," +
                    " user_baseinfo.HOMEADDRESS," +
                    " user_baseinfo.REMARK," +
                    " user_baseinfo.EMERGUSER," +
                    " user_baseinfo.EMERGPHONE," +
                    "user_baseinfo.EMERGEMAIL," +
                    " user_baseinfo.POSTCODE," +
                    " user_baseinfo.QQ," +
                    " user_baseinfo.MSN," +
                    " user_baseinfo.FINANCESOFTCODE " +
                    "FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                // Uses strCompanyID after the user-based lookup above, so it names the user's
                // company whenever that lookup returned a GID.
                ReportDBSourceModel.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                #endregion


                // Only exactly one updated row counts as success. Any other count returns the
                // all-empty result.
                int i = ReportDBSourceService.UpdateReportSql(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            #region 新增 Report库游标表
            else
            {
                // The Type set below is the same string used in the lookup above, so the next
                // print by this user finds this row and takes the update branch.
                ReportDBSourceModel.GID = System.Guid.NewGuid().ToString();
                ReportDBSourceModel.ReportID = "";
                ReportDBSourceModel.Name = "";
                ReportDBSourceModel.Description = "";
                ReportDBSourceModel.Type = "PrintLoadGoodsApplicationReport";
                ReportDBSourceModel.CreateUser = tempUserID;
                ReportDBSourceModel.UserID = tempUserID;

                #region 查询语句-显示xml格式的表单
                ReportDBSourceModel.SqlString_1 =
                 "select " +
                 "(case BSSTATUS when 0 then '未锁定' else '已锁定' end) as BSSTATUS ,(case FEESTATUS when 0 then '未锁定' else '已锁定' end) as FEESTATUS , " +
                 "MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,PORTLOAD,PORTDISCHARGE,N.GOODSNAME as BrinolorGOODSNAME,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,LOADADDRESS,DELIVERADDRESS," +
                 "CTNCODE,[SIZE],CTN,CTNNUM,TEU,CNTRNO,SEALNO,PKGS,KGS,CBM,C.REMARK,KINDPKGS,TAREWEIGHT,C.GOODSNAME AS ctnGOODSNAME," +
                 "(case T.TEAMTYPE when 0 then '装货' when 1 then '送货' else '' end) as TEAMTYPE,TRUCKNO,DRIVER,IDENTITYCARD,MOBILE,TRUCK,L.INPUTTIME" +
                 " FROM [op_brinolor] N inner join [op_ctn] C on N.BSNO=C.BSNO INNER JOIN [op_ctn_truck] T on C.CTN_ID=T.CTN_ID INNER JOIN [op_letter_truck] L on T.LE_ID=L.LE_ID WHERE " + tempbsnos.ToString();
                #endregion
                #region 表头参数
                ReportDBSourceModel.SqlString_2 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_3 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_4 = "";//不传任何参数,套格式的时候绑定
                ReportDBSourceModel.SqlString_5 = "";//不传任何参数,套格式的时候绑定
                #endregion
                #region 备注参数
                //操作员信息
                ReportDBSourceModel.SqlString_6 = "";
                ReportDBSourceModel.SqlString_7 = "SELECT " +
                    "[user].USERNAME," +
                    "[user].CODENAME," +
                    "[user].PASSWORD," +
                    "[user].SHOWNAME," +
                    "[user].ENROLLTIME," +
                    "[user].CREATEUSER," +
                    "[user].MODIFIEDUSER," +
                    " [user].MODIFIEDTIME," +
                    " [user].ISDELETED," +
                    " [user].ISDISABLE," +
                    " user_baseinfo.GID," +
                    "user_baseinfo.USERID," +
                    "user_baseinfo.COMPANYNAME," +
                    " user_baseinfo.DEPTNAME," +
                    " user_baseinfo.OFFICEPHONE," +
                    " user_baseinfo.HOMEPHONE," +
                    " user_baseinfo.MOBILE," +
                    " user_baseinfo.FAX," +
                    " user_baseinfo.EMAIL1," +
                    " user_baseinfo.EMAIL2," +
                    " user_baseinfo.HOMEADDRESS," +
                    " user_baseinfo.REMARK," +
                    " user_baseinfo.EMERGUSER," +
                    " user_baseinfo.EMERGPHONE," +
                    "user_baseinfo.EMERGEMAIL," +
                    " user_baseinfo.POSTCODE," +
                    " user_baseinfo.QQ," +
                    " user_baseinfo.MSN," +
                    " user_baseinfo.FINANCESOFTCODE " +
                    "FROM [user] INNER JOIN user_baseinfo ON [user].GID = user_baseinfo.USERID where user_baseinfo.USERID='" + strUserID + "'";
                ReportDBSourceModel.SqlString_8 = " SELECT * FROM [company] WHERE GID = '" + strCompanyID + "'";
                #endregion

                // As with the update, only a return of 1 yields the company, row GID and user ID
                // to the client.
                int i = ReportDBSourceService.InsertReportDBSource(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            return strJson;
        }
        #endregion
        #region 获取Sean及Ctn信息，生成XML文件那个方法
        /// <summary>
        /// 打印全部，生成XML文件
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="temBsno">业务编号</param>
        /// <returns>数据库游标ID</returns>
        private string PrintBrinolorAndCtnListAll(string tempUserID, string temBsno)
        {
            // Same flow as the truck report, but with the "PrintBrinolorAndCtnList" type and no ID
            // filter: every record of the user's company is selected.
            string strJson = "";
            //通过用户ID获取公司ID
            CompanyEntity OPS_COMPANYModel = new CompanyEntity();
            CompanyDA OPS_COMPANYService = new CompanyDA();
            OPS_COMPANYModel = OPS_COMPANYService.GetCompanyByUserID(tempUserID);
            if (OPS_COMPANYModel.GID != null)
            {
                strCompanyID = OPS_COMPANYModel.GID;
            }
            #region 通过用户ID和报表类型获取一个 Report库游标 对象
            ReportDBSourceDA ReportDBSourceService = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceModel = new ReportDBSourceEntity();
            // PrintBrinolorAndCtnListPart uses this same type, so the "all" and "part" prints
            // share one row per user and the most recent call decides what it holds.
            ReportDBSourceModel = ReportDBSourceService.GetReportDBSourceByUserIDAndType(tempUserID, "PrintBrinolorAndCtnList");
            #endregion
            #region 更新 Report库游标表
            if (ReportDBSourceModel.GID != null)
            {
                // When strCompanyID is still null, concatenation yields CORPID='', and the query
                // then returns only rows whose CORPID is empty.
                ReportDBSourceModel.SqlString_1 = "select * from [op_brinolor] where CORPID='" + strCompanyID + "'";
                // GROUP BY lists every selected column, so it works like DISTINCT. It folds the
                // repeated rows that arise when one container links to several truck records with
                // the same values.
                ReportDBSourceModel.SqlString_2 = "select ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK from [op_brinolor] A inner join [op_ctn] B ON  A.BSNO=B.BSNO INNER JOIN [op_ctn_truck] C ON B.CTN_ID=C.CTN_ID INNER JOIN [op_letter_truck] D ON C.LE_ID=D.LE_ID  WHERE  A.CORPID='" + strCompanyID + "' GROUP BY  ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK";
                ReportDBSourceModel.SqlString_3 = "";
                ReportDBSourceModel.SqlString_4 = "";
                ReportDBSourceModel.SqlString_5 = "";
                ReportDBSourceModel.SqlString_6 = "";
                ReportDBSourceModel.SqlString_7 = "";
                ReportDBSourceModel.SqlString_8 = "";

                // Success requires exactly one updated row. Otherwise the client receives empty
                // compid, sourceid and userid.
                int i = ReportDBSourceService.UpdateReportSql(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            #region 新增 Report库游标表
            else
            {
                // A new GUID becomes the row key returned as sourceid. Later calls from the same
                // user reuse this row.
                ReportDBSourceModel.GID = System.Guid.NewGuid().ToString();
                ReportDBSourceModel.ReportID = "";
                ReportDBSourceModel.Name = "";
                ReportDBSourceModel.Description = "";
                ReportDBSourceModel.Type = "PrintBrinolorAndCtnList";
                ReportDBSourceModel.CreateUser = tempUserID;
                ReportDBSourceModel.UserID = tempUserID;
                // Same two queries as in the update branch. Slots 3 to 8 are saved empty for this
                // report.
                ReportDBSourceModel.SqlString_1 = "select * from [op_brinolor] where CORPID='" + strCompanyID + "'";
                ReportDBSourceModel.SqlString_2 = "select ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK from [op_brinolor] A inner join [op_ctn] B ON  A.BSNO=B.BSNO INNER JOIN [op_ctn_truck] C ON B.CTN_ID=C.CTN_ID INNER JOIN [op_letter_truck] D ON C.LE_ID=D.LE_ID  WHERE  A.CORPID='" + strCompanyID + "' GROUP BY  ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK ";
                ReportDBSourceModel.SqlString_3 = "";
                ReportDBSourceModel.SqlString_4 = "";
                ReportDBSourceModel.SqlString_5 = "";
                ReportDBSourceModel.SqlString_6 = "";
                ReportDBSourceModel.SqlString_7 = "";
                ReportDBSourceModel.SqlString_8 = "";

                // The client gets the new row's GID only when the insert reports exactly one
                // affected row.
                int i = ReportDBSourceService.InsertReportDBSource(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            return strJson;
        }
        /// <summary>
        /// 打印部分，生成XML文件
        /// </summary>
        /// <param name="tempUserID">用户ID</param>
        /// <param name="temBsnos">业务编号列表</param>
        /// <returns>数据库游标ID</returns>
        private string PrintBrinolorAndCtnListPart(string tempUserID, string temBsnos)
        {
            // Like the "all" print, but both saved queries are limited to the listed business
            // numbers within the user's company.
            string strJson = "";
            //通过用户ID获取公司ID
            CompanyEntity OPS_COMPANYModel = new CompanyEntity();
            CompanyDA OPS_COMPANYService = new CompanyDA();
            OPS_COMPANYModel = OPS_COMPANYService.GetCompanyByUserID(tempUserID);
            if (OPS_COMPANYModel.GID != null)
            {
                strCompanyID = OPS_COMPANYModel.GID;
            }

            #region 通过用户ID和报表类型获取一个 Report库游标 对象
            ReportDBSourceDA ReportDBSourceService = new ReportDBSourceDA();
            ReportDBSourceEntity ReportDBSourceModel = new ReportDBSourceEntity();
            // Shares the report type with the "all" print, so it overwrites the same row when one
            // exists.
            ReportDBSourceModel = ReportDBSourceService.GetReportDBSourceByUserIDAndType(tempUserID, "PrintBrinolorAndCtnList");
            #endregion
            // Expects a trailing comma, e.g. "B1,B2,". Without it, the last character of the final
            // number is cut off before splitting.
            string[] bsnosarr = temBsnos.Remove(temBsnos.Length - 1, 1).Split(',');
         
            // The OR list is wrapped in parentheses so it combines with the company filter through
            // AND as one group.
            string tempbsnos = "(";

            for (int j = 0; j < bsnosarr.Length; j++)
            {
                // Each number is quote-escaped and appended as " A.BSNO='B1' OR".
                tempbsnos = tempbsnos + " A.BSNO='" + bsnosarr[j].ToString().Replace("'", "''") + "' OR";

            }
            // Removes the final "OR" and the space before it. For "B1,B2," the finished text is "(
            // A.BSNO='B1' OR A.BSNO='B2')".
            tempbsnos = tempbsnos.Remove(tempbsnos.Length - 3, 3);
            tempbsnos = tempbsnos + ")";
            #region 更新 Report库游标表
            if (ReportDBSourceModel.GID != null)
            {
                // The alias A is needed here so the shared "A.BSNO" condition resolves in this
                // single-table query too.
                ReportDBSourceModel.SqlString_1 = "select * from [op_brinolor] A where A.CORPID='" + strCompanyID + "' and " + tempbsnos.ToString();
                // Same grouped join as the "all" print, narrowed by the same parenthesised BSNO
                // list.
                ReportDBSourceModel.SqlString_2 = "select ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK from [op_brinolor] A inner join [op_ctn] B ON  A.BSNO=B.BSNO INNER JOIN [op_ctn_truck] C ON B.CTN_ID=C.CTN_ID INNER JOIN [op_letter_truck] D ON C.LE_ID=D.LE_ID  WHERE  A.CORPID='"+ strCompanyID + "' AND " + tempbsnos.ToString() + " GROUP BY ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE, GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK ";
                ReportDBSourceModel.SqlString_3 = "";
                ReportDBSourceModel.SqlString_4 = "";
                ReportDBSourceModel.SqlString_5 = "";
                ReportDBSourceModel.SqlString_6 = "";
                ReportDBSourceModel.SqlString_7 = "";
                ReportDBSourceModel.SqlString_8 = "";

                // A return of exactly 1 is the only success case. Anything else gives the
                // all-empty result.
                int i = ReportDBSourceService.UpdateReportSql(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            #region 新增 Report库游标表
            else
            {
                // A new row is created with a fresh GUID and the shared type, so later "all" or
                // "part" prints update it.
                ReportDBSourceModel.GID = System.Guid.NewGuid().ToString();
                ReportDBSourceModel.ReportID = "";
                ReportDBSourceModel.Name = "";
                ReportDBSourceModel.Description = "";
                ReportDBSourceModel.Type = "PrintBrinolorAndCtnList";
                ReportDBSourceModel.CreateUser = tempUserID;
                ReportDBSourceModel.UserID = tempUserID;

                ReportDBSourceModel.SqlString_1 = "select * from [op_brinolor] A where A.CORPID='" + strCompanyID + "' and " + tempbsnos.ToString();
                ReportDBSourceModel.SqlString_2 = "select ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE,GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK from [op_brinolor] A inner join [op_ctn] B ON  A.BSNO=B.BSNO INNER JOIN [op_ctn_truck] C ON B.CTN_ID=C.CTN_ID INNER JOIN [op_letter_truck] D ON C.LE_ID=D.LE_ID  WHERE  A.CORPID='" + strCompanyID + "' AND " + tempbsnos.ToString() + " GROUP BY ORDERTYPE,ACCDATE,MBLNO,CUSTNO,CUSTOMERNAME,SHIPPER,CONSIGNEE,VESSEL,VOYNO,ETD,ETA,PORTLOAD,PORTDISCHARGE, GROSSWEIGHT,MEASUREMENT,OP,SALE,CARRIER,B.GOODSNAME ,CTN,CTNNUM,CNTRNO,SEALNO,PKGS,KGS,CBM,KINDPKGS,TAREWEIGHT,TRUCK ";
                ReportDBSourceModel.SqlString_3 = "";
                ReportDBSourceModel.SqlString_4 = "";
                ReportDBSourceModel.SqlString_5 = "";
                ReportDBSourceModel.SqlString_6 = "";
                ReportDBSourceModel.SqlString_7 = "";
                ReportDBSourceModel.SqlString_8 = "";

                // The result handling matches the update branch: the row GID on a return of 1,
                // empty fields otherwise.
                int i = ReportDBSourceService.InsertReportDBSource(ReportDBSourceModel);
                if (i == 1)
                {
                    strJson = GetJosonResult(strCompanyID, ReportDBSourceModel.GID, tempUserID);
                }
                else
                {
                    strJson = GetJosonResult("", "", "");
                }
            }
            #endregion
            // Always a JSON string, whether the row was updated, inserted, or the save failed.
            return strJson;
        }
        #endregion

    }
}
