/*
 * Answers AJAX requests for the container grid of one booking, choosing the action from the read
 * query value. delete and recover act on a single container row through DoExcute and return a
 * status code or a comma-joined record. Any other value goes to GetCells, which returns grid XML,
 * a marker or an error code. Deleting a container also rebuilds the booking's container summary
 * and seal list through getCNTRTOTAL. Cell values are XML-escaped as they are built, and Page_Load
 * then escapes any ampersand still left bare before writing the response.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Written when delete or recover arrives without CTN_ID, so the client can tell bad
        /// parameters apart from the codes DoExcute returns.
        /// </summary>
        private const int iResult = -99;        //返回结果

        //查询条件
        private int iShowCount;
        //子单表头
        private string strBSNO;
        private string strCTN_ID;

        //拆板车表头(自封箱表头)
        private string strTopCtnGid;  //ID
        //集装箱表头
        private string strHandle;

        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        /// <summary>
        /// Stays empty when no read value is sent, which makes Page_Load answer -2; GetCells also
        /// tests this field directly rather than only its parameter.
        /// </summary>
        private string strReadXmlType = "";
        public string strUserID;

        protected void Page_Load(object sender, EventArgs e)
        {
            #region 验证页面过期
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion

            #region 获取querystring

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // A showcount that is not an integer makes int.Parse throw FormatException, which
                // ends the request with an error.
                iShowCount = int.Parse(Request.QueryString["showcount"].ToString());
            }
            if (Request.QueryString["BSNO"] != null)
            {
                strBSNO = Request.QueryString["BSNO"].ToString();
            }
            if (Request.QueryString["CTN_ID"] != null)
            {
                strCTN_ID = Request.QueryString["CTN_ID"].ToString();
            }

            #endregion

            if (!strReadXmlType.Equals(""))
            {
                // strHandle comes from the read value, which is already known not to be null here,
                // so only a missing CTN_ID produces -99.
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))  //集装箱在右上角，不要方法名
                {
                    strTopCtnGid = Request.QueryString["CTN_ID"];
                    strHandle = Request.QueryString["read"];
                    if ((strTopCtnGid == null) || (strHandle == null))  //参数有误
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strResult = DoExcute(strTopCtnGid, strHandle);
                        Response.Write(strResult);
                    }
                }
                else
                {
                    string strGridXml = "";
                    strGridXml = GetCells(iShowCount, strReadXmlType);
                    Response.ContentType = "text/xml";
                    // Rewrites every ampersand that does not already begin amp, lt, gt, quot or
                    // apos followed by a semicolon. Cell values are already escaped by
                    // SecurityElement.Escape, so this mainly affects option text from the code
                    // tables. Example: an option A&B becomes A&amp;B, while an already escaped
                    // A&amp;B is left as it is.
                    strGridXml = Regex.Replace(strGridXml, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");
                    Response.Write(strGridXml);
                }
            }
            else
            {
                // With no read value the reply is the plain string -2, even though the content
                // type says XML.
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }
        /// <summary>
        /// 获取箱数箱量封条
        /// </summary>
        /// <param name="strBSNO"></param>
        protected void getCNTRTOTAL(string strBSNO)
        {
            // Both strings stay empty when the booking has no container rows, so the update below
            // then clears the summary and the seal list.
            string strUpdateCTNNUM = "";
            string strUpdateCTNSEALNO = "";
            TopCtnDA ctnDa = new TopCtnDA();
            // Single quotes are doubled before BSNO is placed in the filter, as in every SQL
            // string built in this file.
            DataSet ds = ctnDa.GetFieldAll(" and BSNO='" + strBSNO.Trim().Replace("'", "''") + "'");
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataTable dt in ds.Tables) //箱数
                    {
                        foreach (DataRow drOrders in dt.Rows)
                        {
                            // Example: rows 20GP with count 2 and 40HC with count 1 build 20GP*2 /
                            // 40HC*1 / for the summary, while each row adds one line of container
                            // number, seal number and size, ended by a CR LF pair.
                            strUpdateCTNNUM = strUpdateCTNNUM + drOrders["CTNALL"].ToString().Trim() + "*" + drOrders["CTNNUM"].ToString().Trim() + " / ";
                            strUpdateCTNSEALNO = strUpdateCTNSEALNO + drOrders["CNTRNO"].ToString().Trim() + "/" + drOrders["SEALNO"].ToString().Trim() + "/" + drOrders["CTNALL"].ToString().Trim() + "\r\n";
                        }
                    }
                    // Runs only when rows exist, so there is always a trailing slash to remove.
                    // Trim drops the final space and the cut drops the slash, so the example
                    // becomes 20GP*2 / 40HC*1 with one trailing space left.
                    strUpdateCTNNUM = strUpdateCTNNUM.Trim().Substring(0, strUpdateCTNNUM.Trim().Length - 1);
                }
            }
            CrmSeaeorderDA da = new CrmSeaeorderDA();
            // Writes both strings to the op_seae row for this BSNO, with quotes doubled, under the
            // current user.
            int iresult = da.UpdateInfoCNTRTOTAL("update op_seae set CNTRTOTAL='" + strUpdateCTNNUM.Replace("'", "''") + "',CNTRSEALNO='" + strUpdateCTNSEALNO.Replace("'", "''") + "' where BSNO='" + strBSNO.Trim().Replace("'", "''") + "'", strUserID.Trim());
        }
        /// <summary>
        /// 操作集装箱信息
        /// </summary>
        /// <param name="tempGid">编号</param>
        /// <param name="tempHandle">操作类型</param>
        /// <returns>操作结果</returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            string strResult = "";
            TopCtnDA topCtnDa = new TopCtnDA();


            // delete returns 1 when the container is removed, -1 when the data layer returns a
            // message, -3 when no container has that id, and 0 when the id is blank.
            if (tempHandle == "delete")
            {
                int iresult = 0;
                if (!tempGid.Trim().Equals(""))
                {
                    //删除前取出对应箱号等
                    TopCtnEntity topCtnEntity = new TopCtnEntity();
                    topCtnEntity = topCtnDa.GetTopCtnByID(tempGid);
                    if (topCtnEntity.CTN_ID != null)
                    {
                        // CTNNUM must parse as an integer, or int.Parse throws before the delete
                        // call is made.
                        string strMsg = T_ALL_DA.GetCTNCODEDel(topCtnEntity.BSNO.ToString(), strUserID.Trim(), topCtnEntity.CTN_ID.ToString().Trim(), topCtnEntity.CTNALL.ToString().Trim(), int.Parse(topCtnEntity.CTNNUM.ToString().Trim()));
                        if (strMsg != "")
                        {
                            iresult = -1;
                        }
                        else
                        {
                            iresult= 1;
                            // The summary is rebuilt only after a successful delete, so the
                            // booking's CNTRTOTAL and CNTRSEALNO reflect the containers that
                            // remain.
                            getCNTRTOTAL(topCtnEntity.BSNO.ToString());
                        }
                    }
                    else
                    {
                        iresult = -3;
                    }
                }
                strResult = iresult.ToString();
            }
            // A separate if rather than an else, so a handle that is neither value returns an
            // empty string.
            if (tempHandle == "recover")  //修改查询
            {
                if (!tempGid.Trim().Equals(""))
                {
                    TopCtnEntity topCtnEntity = new TopCtnEntity();
                    topCtnEntity = topCtnDa.GetTopCtnByID(tempGid);
                    if (topCtnEntity != null)
                    {
                        // The reply is eleven fields joined by commas in this fixed order, from
                        // CTN_ID to REMARK; a null field adds nothing, which leaves an empty slot
                        // between its commas.
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.Append(topCtnEntity.CTN_ID + ",");
                        strBuilder.Append(topCtnEntity.CTNALL + ",");
                        strBuilder.Append(topCtnEntity.CTNNUM + ",");
                        strBuilder.Append(topCtnEntity.CNTRNO + ",");
                        strBuilder.Append(topCtnEntity.SEALNO + ",");
                        strBuilder.Append(topCtnEntity.PKGS + ",");
                        strBuilder.Append(topCtnEntity.KINDPKGS + ",");
                        strBuilder.Append(topCtnEntity.KGS + ",");
                        strBuilder.Append(topCtnEntity.TAREWEIGHT + ",");
                        strBuilder.Append(topCtnEntity.CBM + ",");
                        strBuilder.Append(topCtnEntity.REMARK);
                        strResult = strBuilder.ToString();
                    }
                    else
                    {
                        strResult = "-3";
                    }
                }
                else
                {
                    strResult = "-3";
                }
            }
            return strResult;
        }
        #region XML


        /// <summary>
        /// 生成XML
        /// </summary>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            TopCtnEntity grid_Entity = new TopCtnEntity();
            TopCtnDA grid_Da = new TopCtnDA();
            TopCtnEntity CtnEntity = new TopCtnEntity();
            // Whether any container exists for strBSNO, together with the read value, picks one of
            // the branches below.
            CtnEntity = grid_Da.GetTopCtnByLINKIDAndType(strBSNO);
            //判断是空箱单还是实柜箱单
            if (CtnEntity != null&&!strReadXmlType.Equals("exist"))       //空箱单
            {
                DataTable _xmlTable = new DataTable();
                // The SELECT column order fixes the cell positions below: column 0 CTN_ID becomes
                // the row id, 1 CTNALL and 6 KINDPKGS become dropdown cells, and the rest become
                // plain cells.
                string strSQL =
                " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KINDPKGS,KGS,TAREWEIGHT,CBM,REMARK " +
                "FROM op_ctn " +
                "WHERE BSNO = '" + (strBSNO ?? "").Replace("'", "''") + "' " +
                "ORDER BY CTN_ID";
                // When the query returns no rows the copied table has no columns, so both loops
                // add nothing and the reply is an empty rows element.
                _xmlTable = getStatusNameTable(grid_Da.GetExcuteSql(strSQL).Tables[0]);
                StringBuilder xmlBuilder = new StringBuilder();
                xmlBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlBuilder.Append("<rows>");
                int iRow = _xmlTable.Rows.Count;
                int iCnt = _xmlTable.Columns.Count;
                for (int i = 0; i < iRow; i++)
                {
                    xmlBuilder.Append("<row id=\"" + _xmlTable.Rows[i]["CTN_ID"].ToString() + "\">");
                    // Starts at 1 because column 0 is already used as the row id.
                    for (int j = 1; j < iCnt; j++)
                    {
                        switch (j)
                        {
                            case 1:
                                xmlBuilder.Append(GetCodeCtn(System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString())));
                                break;
                            case 2:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 3:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 4:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 5:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 6:
                                xmlBuilder.Append(GetKINDPKGS(System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString())));
                                break;
                            case 7:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 8:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 9:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                            case 10:
                                xmlBuilder.Append("<cell>" + System.Security.SecurityElement.Escape(_xmlTable.Rows[i][j].ToString()) + "</cell>");
                                break;
                        }
                    }
                    xmlBuilder.Append("</row>");
                }
                xmlBuilder.Append("</rows>");
                string strXML = xmlBuilder.ToString();
                return strXML;
            }
            else if (CtnEntity != null&&strReadXmlType.Equals("exist"))
            {
                // exist is answered with 1 when the booking has a container, so the client can
                // check for one without loading any rows.
                return "1";
            }
            else if (CtnEntity == null && strReadXmlType.Equals("add"))
            {
                StringBuilder xmlBuilder = new StringBuilder();
                xmlBuilder.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                xmlBuilder.Append("<rows>");
                xmlBuilder.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                xmlBuilder.Append(GetCodeCtn(""));
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append(GetKINDPKGS(""));
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("<cell></cell>");
                xmlBuilder.Append("</row>");
                xmlBuilder.Append("</rows>");
                string strXML = xmlBuilder.ToString();
                return strXML;
            }
            else
            {
                // Any other combination, such as exist or a grid request when there is no
                // container, returns -3.
                return "-3";
            }
        }
        /// <summary>
        /// 获取信息表得到的结果集
        /// </summary>
        /// <param name="tempTable">原始结果集</param>
        /// <returns>修改后结果集</returns>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            // Copies the schema only when the first row is reached, so an empty input yields a
            // table with no columns; each row's values are copied by column name.
            DataTable tempDataTable = tempTable;
            DataTable newDataTable = new DataTable();
            //去数据填充
            int iSign = 0;
            for (int i = 0; i < tempDataTable.Rows.Count; i++)
            {
                if (iSign == 0)
                {
                    for (int icolumn = 0; icolumn < tempDataTable.Columns.Count; icolumn++)  //定义表头
                    {
                        DataColumn dataColumn = new DataColumn();
                        dataColumn.ColumnName = tempDataTable.Columns[icolumn].ColumnName;
                        dataColumn.DataType = tempDataTable.Columns[icolumn].DataType;
                        newDataTable.Columns.Add(dataColumn);
                    }
                    iSign = 1;
                }

                DataRow newDataRow = newDataTable.NewRow();

                for (int j = 0; j < tempDataTable.Columns.Count; j++)  //定义行数据
                {
                    newDataRow[tempDataTable.Columns[j].ColumnName] = tempDataTable.Rows[i][j];
                }

                newDataTable.Rows.Add(newDataRow);
            }
            return newDataTable;
        }
        /// <summary>
        ///  绑定集装箱名
        /// </summary>
        /// <param name="strCodeCtn"></param>
        /// <returns></returns>
        public string GetCodeCtn(string strCodeCtn)
        {
            // Queries the container code table on every call, so rendering N rows runs that query
            // N times. The cell text is the given current value, followed by one option for each
            // code row whose CTNID is not blank, with CTN used as both value and label.
            StringBuilder xmlBuilder = new StringBuilder();
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet ds = T_ALL_DA.GetTCodeCtn();
            // The current value arrives already escaped from GetCells, but the option text is
            // appended unescaped, and only the ampersand pass in Page_Load touches it afterwards.
            xmlBuilder.Append("<cell xmlcontent=\"1\">" + strCodeCtn);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (!ds.Tables[0].Rows[i]["CTNID"].ToString().Trim().Equals(""))
                {
                    xmlBuilder.Append("<option value=\"" + ds.Tables[0].Rows[i]["CTN"].ToString() + "\">" + ds.Tables[0].Rows[i]["CTN"].ToString() + "</option>");
                }
            }
            xmlBuilder.Append("</cell>");
            return xmlBuilder.ToString();
        }
        /// <summary>
        ///  绑定包装方式
        /// </summary>
        /// <param name="strKINDPKGS"></param>
        /// <returns></returns>
        public string GetKINDPKGS(string strKINDPKGS)
        {
            // Builds the same cell shape as GetCodeCtn for package kinds, skipping rows whose PKGS
            // is blank and using PKGS as both value and label; it runs its lookup once per
            // rendered row.
            StringBuilder xmlBuilder = new StringBuilder();
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet ds = T_ALL_DA.GetTCodePackage();
            xmlBuilder.Append("<cell xmlcontent=\"1\">" + strKINDPKGS);
            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
            {
                if (!ds.Tables[0].Rows[i]["PKGS"].ToString().Trim().Equals(""))
                {
                    xmlBuilder.Append("<option value=\"" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "\">" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "</option>");
                }
            }
            xmlBuilder.Append("</cell>");
            return xmlBuilder.ToString();
        }
        #endregion
    }
}
