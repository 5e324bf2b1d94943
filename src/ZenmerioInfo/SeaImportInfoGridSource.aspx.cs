/*
 * Answers client grid requests for the containers of one sea import record, writing a bare result
 * code or an XML document instead of rendering a page. Page_Load requires a session USERID, stores
 * the query values in fields and dispatches on "read". The values delete and recover go to
 * DoExcute, del removes the op_zenmerio row, and getCTNNUM and getBSTYPE return single values; any
 * other value goes to GetCells. GetCells uses GetCodeCtn and GetKINDPKGS for its two drop-down
 * cells, and a successful container delete calls getCNTRTOTAL to rewrite the summary columns. The
 * helpers read the fields, so Page_Load must set them first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.ZenmerioInfo
{
    public class SeaImportInfoGridSource : System.Web.UI.Page
    {
        /// <summary>
        /// Stays empty when "read" is absent, and Page_Load then answers "-2".
        /// </summary>
        string strReadXmlType = "";
        /// <summary>
        /// Written back for delete or recover when no CTN_ID was supplied.
        /// </summary>
        const int iResult = -99;
        private int iShowCount = 0;      //需要显示行数
        private string strBSNO;
        private string strCTN_ID;
        private string strTopCtnGid;
        private string strHandle;
        public string strUserID;//当前操作员

        /// <summary>
        /// This shared instance serves the "del" branch and DoExcute; the other helpers create
        /// their own local instance with the same name.
        /// </summary>
        T_ALL_DA T_ALL_DA = new T_ALL_DA();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without a logged-in user the request is transferred to the error page, and the
            // return stops any further dispatch.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }

            if (Request.QueryString["read"] != null)
            {
                strReadXmlType = Request.QueryString["read"].ToString().Trim();
            }
            if (Request.QueryString["showcount"] != null)
            {
                // int.Parse throws on a non-numeric showcount, so the client must send digits or
                // omit the parameter.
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





            // Result codes written back: "-2" for no read value, "-99" for a missing id, "-3" for
            // not found, "-1" for a failed or refused action, "1" for success or an existing
            // record.
            if (!strReadXmlType.Equals(""))
            {
                if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
                {
                    // strHandle is the same "read" value that has already been checked as
                    // non-empty, so the null test below only answers "-99" when CTN_ID is absent.
                    strTopCtnGid = Request.QueryString["CTN_ID"];
                    strHandle = Request.QueryString["read"];
                    //判断参数是否合法
                    if (strTopCtnGid == null || strHandle == null)
                    {
                        Response.Write(iResult);
                    }
                    else
                    {
                        string strWrite = DoExcute(strTopCtnGid, strHandle);
                        Response.Write(strWrite);
                    }
                }
                else if (strReadXmlType.Equals("del"))
                {
                    // Deletes the record by BSNO with single quotes doubled. A missing BSNO
                    // concatenates as an empty string, so the statement matches bsno=''.
                    bool b = T_ALL_DA.GetExecuteSqlCommand("delete from op_zenmerio where bsno='" + (strBSNO == null ? null : strBSNO.Replace("'", "''")) + "'");
                    if (b == true)
                    { Response.Write("1"); }
                    else
                    { Response.Write("-1"); }
                }
                else if (strReadXmlType.Equals("getCTNNUM"))
                {

                    // getCTNNUM and getBSTYPE call Trim on strBSNO, so these reads need a BSNO
                    // parameter.
                    Response.Write(getCTNNUM());

                }
                else if (strReadXmlType.Equals("getBSTYPE"))
                {

                    Response.Write(getBSTYPE());

                }

                else
                {
                    // Every other read value lands here, including "exist" and "add", which
                    // GetCells treats specially.
                    string sReadString = "";

                    sReadString = GetCells(iShowCount, strReadXmlType);
                    // The XML content type is set even when GetCells returns a bare "1" or "-3".
                    Response.ContentType = "text/xml";
                    // Escapes any ampersand that does not already start one of the five predefined
                    // entities. For example, "A&B" becomes "A&amp;B" while "&lt;" stays unchanged.
                    // This covers the option text and CTNALL value that GetCodeCtn and GetKINDPKGS
                    // insert without escaping.
                    sReadString = Regex.Replace(sReadString, "&(?!(amp|lt|gt|quot|apos);)", "&amp;");
                    Response.Write(sReadString);
                }
            }
            else
            {
                Response.ContentType = "text/xml";
                Response.Write("-2");
            }
        }
        /// <summary>
        /// 判断curw总写是否是母单
        /// </summary>
        /// <returns></returns>
        protected string getBSTYPE()
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // Returns the count as text: "0" means no op_zenmerio row names this BSNO as its
            // PARENTID, and any larger number means this record has children.
            string str = T_ALL_DA.GetStrSQL("num", "select count(*) num from op_zenmerio where PARENTID='" + strBSNO.Trim().Replace("'", "''") + "'");
            return str;

        }
        /// <summary>
        /// 获取总柜数
        /// </summary>
        /// <returns></returns>
        protected string getCTNNUM()
        {
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            // Returns the stored CNTRTOTAL summary of this record, the value that getCNTRTOTAL
            // writes.
            return T_ALL_DA.GetStrSQL("CNTRTOTAL", "select CNTRTOTAL from op_zenmerio where BSNO='" + strBSNO.Trim().Replace("'", "''") + "'");

        }
        /// <summary>
        /// 保存柜型、柜号到bs里面
        /// </summary>
        /// <returns></returns>
        protected void getCNTRTOTAL(string strBSNO)
        {
            // Rebuilds two summaries from the record's containers and writes them to op_zenmerio
            // under the current user. The parameter shadows the strBSNO field, so DoExcute can
            // pass the container's own BSNO.
            string cnttotal = "";
            string cntrseal = "";
            TopCtnDA topCtnDA = new TopCtnDA();
            DataSet ds = topCtnDA.GetFieldAll(" and BSNO='" + strBSNO.Trim().Replace("'", "''") + "'");
            if (ds != null)
            {
                // With no container rows both strings stay empty, and the update below clears
                // CNTRTOTAL and CNTRSEALNO. The guard also keeps the Substring from running on an
                // empty string.
                if (ds.Tables[0].Rows.Count > 0)
                {

                    foreach (DataTable _table in ds.Tables)
                    {
                        foreach (DataRow _row in _table.Rows)
                        {
                            // Writes one "CNTRNO/SEALNO/CTNALL" line per container, each ended by
                            // CRLF.
                            cntrseal += _row["CNTRNO"].ToString().Trim() + "/" + _row["SEALNO"].ToString().Trim() + "/" + _row["CTNALL"].ToString().Trim() + "\r\n";
                        }
                    }


                    T_ALL_DA sqlDA = new T_ALL_DA();
                    // Sums CTNNUM per container type, ordered by type, to produce the quantity
                    // summary.
                    ds = sqlDA.GetAllSQL("select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + strBSNO.Trim().Replace("'", "''") + "' group by CTNALL order by CTNALL");
                    foreach (DataTable _table in ds.Tables)
                    {
                        foreach (DataRow _row in _table.Rows)
                        {
                            cnttotal += _row["CTNALL"].ToString().Trim() + "*" + _row["hj"].ToString().Trim() + " / ";
                        }
                    }
                    // Trims the string and then drops its last character, the trailing slash. For
                    // types A summing to 2 and B to 1, "A*2 / B*1 / " becomes "A*2 / B*1 " with
                    // its trailing space kept.
                    cnttotal = cnttotal.Trim().Substring(0, cnttotal.Trim().Length - 1);
                }
            }

            CrmSeaeorderDA dk = new CrmSeaeorderDA();
            int i = dk.UpdateInfoCNTRTOTAL("update op_zenmerio set CNTRTOTAL='" + cnttotal.Replace("'", "''") + "',CNTRSEALNO='" + cntrseal.Replace("'", "''") + "' where BSNO='" + strBSNO.Trim().Replace("'", "''") + "'", strUserID.Trim());
        }

        /// <summary>
        /// 删除和恢复操作
        /// </summary>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // Runs the delete or recover action for one container id and returns the text that
            // Page_Load writes back; any other handle returns an empty string.
            string strWriteXML = "";

            TopCtnDA Bs19TopCtnDA = new TopCtnDA();
            int i;
            if (tempHandle == "delete")
            {
                i = 0;
                // A blank id skips the lookup and returns "0".
                if (!tempGid.Trim().Equals(""))
                {
                    TopCtnEntity topCtnEntity = new TopCtnEntity();
                    topCtnEntity = Bs19TopCtnDA.GetTopCtnByID(tempGid);

                    if (topCtnEntity.CTN_ID != null)
                    {
                        // GetCTNCODEDel receives the BSNO, user, id, type and count. A non-empty
                        // result is reported as -1, and an empty one as 1, after which the summary
                        // columns are rebuilt from op_ctn.
                        string strCTNCODE = T_ALL_DA.GetCTNCODEDel(topCtnEntity.BSNO.ToString(), strUserID.Trim(), topCtnEntity.CTN_ID.ToString().Trim(), topCtnEntity.CTNALL.ToString().Trim(), int.Parse(topCtnEntity.CTNNUM.ToString().Trim()));
                        if (strCTNCODE != "")
                        {
                            i = -1;//状态不可以删除 
                        }
                        else
                        {
                            i = 1;
                            getCNTRTOTAL(topCtnEntity.BSNO.ToString());
                        }

                    }
                    else
                    {
                        // The lookup found no container with this id.
                        i = -3;
                    }
                }
                strWriteXML = i.ToString();
            }
            if (tempHandle == "recover")
            {
                if (!tempGid.Trim().Equals(""))
                {
                    TopCtnEntity topCtnEntity = new TopCtnEntity();
                    topCtnEntity = Bs19TopCtnDA.GetTopCtnByID(tempGid);
                    if (topCtnEntity != null)
                    {
                        // Returns eleven comma-joined fields in the same order as the grid
                        // columns, from CTN_ID through REMARK. The client splits the string by
                        // position.
                        StringBuilder strID = new StringBuilder();
                        strID.Append(topCtnEntity.CTN_ID + ",");
                        strID.Append(topCtnEntity.CTNALL + ",");
                        strID.Append(topCtnEntity.CTNNUM + ",");
                        strID.Append(topCtnEntity.CNTRNO + ",");
                        strID.Append(topCtnEntity.SEALNO + ",");
                        strID.Append(topCtnEntity.PKGS + ",");
                        strID.Append(topCtnEntity.KINDPKGS + ",");
                        strID.Append(topCtnEntity.KGS + ",");
                        strID.Append(topCtnEntity.TAREWEIGHT + ",");
                        strID.Append(topCtnEntity.CBM + ",");
                        strID.Append(topCtnEntity.REMARK);
                        strWriteXML = strID.ToString();
                    }
                    else
                    {
                        strWriteXML = "-3";
                    }
                }
                else
                {
                    strWriteXML = "-3";
                }
            }
            return strWriteXML;
        }

        /// <summary>
        /// 页面显示数据
        /// </summary>
        /// <param name="iShowCount">需要显示行数</param>
        /// <param name="readXmlType">显示方式:编辑,查看或添加</param>
        /// <returns></returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            // Chooses the reply by whether GetTopCtnByLINKIDAndType finds an entity for BSNO and
            // by the read type. A found entity returns the full grid XML, or "1" for "exist". A
            // missing entity returns one blank row for "add" and "-3" for anything else.
            TopCtnEntity topCtnEntity = new TopCtnEntity();
            TopCtnDA ostopCtnDA = new TopCtnDA();
            TopCtnEntity tempTopCtnEntity = new TopCtnEntity();

            tempTopCtnEntity = ostopCtnDA.GetTopCtnByLINKIDAndType(strBSNO);
            if (tempTopCtnEntity != null && !strReadXmlType.Equals("exist"))
            {
                DataTable dt = new DataTable();
                string strSQL = " SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KINDPKGS,KGS,TAREWEIGHT,CBM,REMARK "
                    + " FROM op_ctn "
                    + " WHERE BSNO = '" + (strBSNO == null ? null : strBSNO.Replace("'", "''"))
                    + "' ORDER BY CTN_ID";
                // Selects rows in CTN_ID order, so the grid order is stable. The copied table
                // keeps the SELECT column order that the switch below relies on.
                dt = getStatusNameTable(ostopCtnDA.GetExcuteSql(strSQL).Tables[0]);
                StringBuilder strWriteXML = new StringBuilder();

                //加入XML的一些开始格式标签
                strWriteXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strWriteXML.Append("<rows>");

                // With zero rows the reply is just "<rows></rows>".
                int rows = dt.Rows.Count;      //数据库表读取数据行数
                for (int j = 0; j < rows; j++)
                {
                    int cols = dt.Columns.Count;
                    // Column 0, CTN_ID, becomes the row id rather than a cell, which is why the
                    // column loop starts at 1.
                    strWriteXML.Append("<row id=\"" + dt.Rows[j]["CTN_ID"].ToString() + "\">");

                    for (int k = 1; k < cols; k++)
                    {
                        switch (k)
                        {
                            case 1:
                                // Column 1, CTNALL, is rendered as a drop-down cell listing the
                                // container types.
                                strWriteXML.Append(GetCodeCtn(dt.Rows[j][k].ToString()));
                                break;
                            case 2:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;//CTNNUM 用来核对该柜量与已经下的货柜量相符。
                            case 3:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 4:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 5:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 6:
                                // Column 6, KINDPKGS, is escaped before being placed in the
                                // package drop-down cell.
                                strWriteXML.Append(GetKINDPKGS(System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString())));
                                break;
                            case 7:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 8:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 9:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                            case 10:
                                strWriteXML.Append("<cell>" + System.Security.SecurityElement.Escape(dt.Rows[j][k].ToString()) + "</cell>");
                                break;
                        }
                    }

                    strWriteXML.Append("</row>");
                }

                //加入XML的一些结束格式标签
                strWriteXML.Append("</rows>");
                return strWriteXML.ToString();
            }
            else if (tempTopCtnEntity != null && strReadXmlType.Equals("exist"))
            {
                // Only reports that the record exists.
                return "1";
            }
            else if (tempTopCtnEntity == null && strReadXmlType.Equals("add"))
            {
                StringBuilder strWriteXML = new StringBuilder();
                //加入XML的一些开始格式标签
                strWriteXML.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                strWriteXML.Append("<rows>");
                //加入一行,因为只有这样才可以载入编辑状态,要不就必须点击'添加'按扭,显示出编辑框
                strWriteXML.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                strWriteXML.Append(GetCodeCtn(""));
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append(GetKINDPKGS(""));
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("<cell></cell>");
                strWriteXML.Append("</row>");
                //加入XML的一些结束格式标签
                strWriteXML.Append("</rows>");
                return strWriteXML.ToString();
            }
            else
            {
                // Returned when no entity exists and the request is neither an add nor a data
                // read.
                return "-3";
            }







        }

        /// <summary>
        /// Copies the source into a new table with the same column names and types. The columns are
        /// created only while copying the first row, so an empty source yields a table with neither
        /// rows nor columns.
        /// </summary>
        private DataTable getStatusNameTable(DataTable tempTable)
        {
            DataTable Dt = tempTable;
            DataTable TempDT = new DataTable();
            int first = 0;
            //构造表结构和表中的数据类型
            for (int x = 0; x < Dt.Rows.Count; x++)
            {
                if (first == 0)
                {
                    for (int j = 0; j < Dt.Columns.Count; j++)
                    {
                        System.Data.DataColumn dco = new System.Data.DataColumn();
                        dco.ColumnName = Dt.Columns[j].ColumnName;
                        dco.DataType = Dt.Columns[j].DataType;
                        TempDT.Columns.Add(dco);
                    }
                    first = 1;
                }
                DataRow dr = TempDT.NewRow();
                for (int i = 0; i < Dt.Columns.Count; i++)
                {
                    dr[Dt.Columns[i].ColumnName] = Dt.Rows[x][i];
                }
                TempDT.Rows.Add(dr);
            }


            return TempDT;
        }


        /// <summary>
        /// 取柜型
        /// </summary>
        /// <param name="strCodeCtn"></param>
        /// <returns></returns>

        public string GetCodeCtn(string strCodeCtn)
        {
            // Builds a drop-down cell whose text is the current value, followed by one option per
            // code row whose CTNID is non-blank, using CTN as both value and label. For value A
            // and codes A and B, the result is <cell xmlcontent="1">A<option
            // value="A">A</option><option value="B">B</option></cell>. GetCells calls this once
            // per row, and each call reloads the code list.
            StringBuilder strWriteXML = new StringBuilder();
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet queryDataSetCtnType = T_ALL_DA.GetTCodeCtn();
            strWriteXML.Append("<cell xmlcontent=\"1\">" + strCodeCtn);
            for (int i = 0; i < queryDataSetCtnType.Tables[0].Rows.Count; i++)
            {
                if (!queryDataSetCtnType.Tables[0].Rows[i]["CTNID"].ToString().Trim().Equals(""))
                {
                    strWriteXML.Append("<option value=\"" + queryDataSetCtnType.Tables[0].Rows[i]["CTN"].ToString() + "\">" + queryDataSetCtnType.Tables[0].Rows[i]["CTN"].ToString() + "</option>");
                }
            }
            strWriteXML.Append("</cell>");
            return strWriteXML.ToString();
        }
        /// <summary>
        /// 取包装	
        /// </summary>
        /// <param name="strKINDPKGS"></param>
        /// <returns></returns>

        public string GetKINDPKGS(string strKINDPKGS)
        {
            // Works the same way for package kinds, keyed on PKGS. A null dataset stops the loop
            // at once and leaves a cell that holds only the value.
            StringBuilder strWriteXML = new StringBuilder();
            T_ALL_DA T_ALL_DA = new T_ALL_DA();
            DataSet queryDataSetCtnType = T_ALL_DA.GetTCodePackage();
            strWriteXML.Append("<cell xmlcontent=\"1\">" + strKINDPKGS);
            for (int i = 0; queryDataSetCtnType != null && i < queryDataSetCtnType.Tables[0].Rows.Count; i++)
            {
                if (!queryDataSetCtnType.Tables[0].Rows[i]["PKGS"].ToString().Trim().Equals(""))
                {
                    strWriteXML.Append("<option value=\"" + queryDataSetCtnType.Tables[0].Rows[i]["PKGS"].ToString() + "\">" + queryDataSetCtnType.Tables[0].Rows[i]["PKGS"].ToString() + "</option>");
                }
            }
            strWriteXML.Append("</cell>");
            return strWriteXML.ToString();
        }
    }
}
