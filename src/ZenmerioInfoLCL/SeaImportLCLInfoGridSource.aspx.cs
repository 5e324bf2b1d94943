/*
 * Serves a container grid for one booking, selected by BSNO, as plain-text or XML answers to
 * query-string commands. Page_Load checks the session user and dispatches on the "read" parameter.
 * "delete" and "recover" act on one container row through DoExcute. "del" removes the booking's
 * op_zenmerio rows, and any other value builds grid XML through GetCells. After a container is
 * deleted, getCNTRTOTAL rebuilds the booking's summary fields from the remaining op_ctn rows. Cell
 * builders add dropdown options for container type and package kind. Every answer is a short code
 * or a document that the calling script parses.
 */
using System;
using System.Data;


using System.Text;


using System.Data.SqlClient;

namespace CalbeRo.ZenmerioInfoLCL
{

	public partial class SeaImportLCLInfoGridSource : System.Web.UI.Page
	{
		readonly CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
		string strReadXmlType = "";
		/// <summary>
		/// -99 is written back when a delete or recover request lacks CTN_ID or read.
		/// </summary>
		readonly int iResult = -99;//默认异常返回值
		int iShowCount; //显示条数
		string strBSNO;//订舱单信件id
		string strCTN_ID;//表头id 

		
		string strTopCtnGid;
		string strHandle;
		public string strUserID;
		#region 页面加载
		protected void Page_Load(object sender, System.EventArgs e)
		{

			//获得登陆信息
			if (Session["USERID"] != null)
			{

				strUserID = Session["USERID"].ToString().Trim();
			}
			else
			{
				// Without a logged-in user the request is handed to the error page, and return
				// stops any command from running.
				Server.Transfer("~/Error/FriendError.aspx");
				return;
			}
			if (this.Request.QueryString["read"] != null)
			{
				strReadXmlType = this.Request.QueryString["read"].ToString().Trim();
			}
			if (this.Request.QueryString["showcount"] != null)
			{//获得显示条数
				// int.Parse throws when showcount is present but not an integer, which ends the
				// request before any command runs.
				iShowCount = int.Parse(this.Request.QueryString["showcount"].ToString());
			}
			if (this.Request.QueryString["BSNO"] != null)
			{//订舱单信件id
				strBSNO = this.Request.QueryString["BSNO"].ToString();
			}


			if (this.Request.QueryString["CTN_ID"] != null)
			{//表头id
				strCTN_ID = this.Request.QueryString["CTN_ID"].ToString();
			}



			if (!strReadXmlType.Equals(""))
			{
				if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
				{//删除、恢复
					// CTN_ID is re-read straight from the query string, so a missing value stays
					// null and is caught by the check below.
					strTopCtnGid = Request.QueryString["CTN_ID"];
					strHandle = Request.QueryString["read"];
					if (strTopCtnGid == null || strHandle == null)
					{//ID为空
						Response.Write(iResult);
					}
					else
					{
						string strRetu = DoExcute(strTopCtnGid, strHandle);
						Response.Write(strRetu);

					}

				}
				else if (strReadXmlType.Equals("del"))
				{//删除
					// "del" removes every op_zenmerio row for the booking and answers "1" on
					// success or "-1" otherwise.
					bool isok = T_ALL_DA.GetExecuteSqlCommand("delete from op_zenmerio where bsno='" + SqlText(strBSNO) + "'");
					if (isok)
					{
						Response.Write("1");
					}
					else
					{
						Response.Write("-1");
					}
				}
				else
				{
					string strReturn = "";
					// Any other read value reaches GetCells, including "exist", "add" and plain
					// reads; its answer is written as text/xml.
					strReturn = this.GetCells(iShowCount, strReadXmlType);
					Response.ContentType = "text/xml";
					strReturn.Replace("&", "&amp;");

					Response.Write(strReturn);
				}
			}
			else
			{
				Response.ContentType = "text/xml";
				// An empty or absent read parameter always answers "-2".
				Response.Write("-2");
			}
		}
		/// <summary>
		/// 更新柜子信息
		/// </summary>
		/// <param name="strBSNO"></param>
		protected void getCNTRTOTAL(string strBSNO)
		{
			string strCTNALL = "";
			string CNTRSEALNO = "";
			CalbeRo.EntityDA.TopCtnDA TopCtnDA = new CalbeRo.EntityDA.TopCtnDA();
			// The booking's container rows are read once to build CNTRSEALNO: one line per
			// container, "number/seal/type", each ending in CRLF.
			DataSet ds = TopCtnDA.GetFieldAll(" and BSNO='" + SqlText(strBSNO.Trim()) + "'");
			if (ds != null)
			{
				// Only the first table's row count decides whether both summaries are built. With
				// no containers, the update below clears CNTRTOTAL and CNTRSEALNO to empty
				// strings.
				if (ds.Tables[0].Rows.Count > 0)
				{
					foreach (DataTable table in ds.Tables)
					{

						foreach (DataRow row in table.Rows)
						{
							CNTRSEALNO += row["CNTRNO"].ToString().Trim() + "/" + row["SEALNO"].ToString().Trim() + "/" + row["CTNALL"].ToString().Trim() + "\r\n";//柜号、铅封号

						}
					}
					//柜型合计
					CalbeRo.EntityDA.T_ALL_DA TAllDA = new CalbeRo.EntityDA.T_ALL_DA();
					// CNTRTOTAL groups op_ctn by type with summed counts, joined as "type*count /
					// ". For example, 20GP totalling 2 and 40HQ totalling 1 become "20GP*2 /
					// 40HQ*1 / ".
					ds = TAllDA.GetAllSQL("select CTNALL,sum(CTNNUM) as hj from op_ctn where BSNO='" + SqlText(strBSNO.Trim()) + "' group by CTNALL order by CTNALL");
					foreach (DataTable table in ds.Tables)
					{
						foreach (DataRow row in table.Rows)
						{
							strCTNALL += row["CTNALL"].ToString().Trim() + "*" + row["hj"].ToString().Trim() + " / ";
						}
					}
					// Trimming first and then dropping the last character removes the trailing
					// slash. "20GP*2 / 40HQ*1 /" becomes "20GP*2 / 40HQ*1 ".
					strCTNALL = strCTNALL.Trim().Substring(0, strCTNALL.Trim().Length - 1);
				}
			}



			CalbeRo.EntityDA.CrmSeaeorderDA CrmSeaeorderDA = new CalbeRo.EntityDA.CrmSeaeorderDA();
			// Both summary fields are written back to op_zenmerio under the current user; the
			// returned count is not checked.
			int i = CrmSeaeorderDA.UpdateInfoCNTRTOTAL("update op_zenmerio set CNTRTOTAL='" + SqlText(strCTNALL) + "',CNTRSEALNO='" + SqlText(CNTRSEALNO) + "' where BSNO='" + SqlText(strBSNO.Trim()) + "'", strUserID.Trim());

		}

		private static string SqlText(string value)
		{
			// Doubles single quotes so that the value can sit inside a quoted SQL literal; null
			// becomes an empty string.
			return value == null ? "" : value.Replace("'", "''");
		}
		#endregion

		#region 执行
		//执行
		private string DoExcute(string tempGid, string tempHandle)
		{
			// The answer stays "" when the handle is neither "delete" nor "recover".
			string strRetu = "";

			//返回类
			CalbeRo.EntityDA.TopCtnDA TopCtnDA = new CalbeRo.EntityDA.TopCtnDA();


			if (tempHandle == "delete")
			{//删除
				// Delete answers: "0" when the id is blank, "-3" when no container is found, "-1"
				// when GetCTNCODEDel returns any message, and "1" on success.
				int iReturnNum = 0;
				if (!tempGid.Trim().Equals(""))
				{//ID不为空


					CalbeRo.Models.TopCtnEntity TopCtnEntity = new CalbeRo.Models.TopCtnEntity();
					TopCtnEntity = TopCtnDA.GetTopCtnByID(tempGid);
					if (TopCtnEntity.CTN_ID != null)
					{//不为null

						// CTNNUM must parse as an int here, or int.Parse throws before the delete
						// is attempted.
						string iStateNum = T_ALL_DA.GetCTNCODEDel(TopCtnEntity.BSNO.ToString(), strUserID.Trim(), TopCtnEntity.CTN_ID.ToString().Trim(), TopCtnEntity.CTNALL.ToString().Trim(), int.Parse(TopCtnEntity.CTNNUM.ToString().Trim()));
						if (iStateNum != "")
						{
							iReturnNum = -1;
						}
						else
						{
							iReturnNum = 1;
							// Totals are recalculated only after a successful delete, so the
							// booking summary matches the remaining containers.
							getCNTRTOTAL(TopCtnEntity.BSNO.ToString());
						}
					}
					else
					{
						iReturnNum = -3;
					}



				}

				strRetu = iReturnNum.ToString();
			}





			if (tempHandle == "recover")
			{//恢复
				if (!tempGid.Trim().Equals(""))
				{//ID不为空

					CalbeRo.Models.TopCtnEntity TopCtnEntity = new CalbeRo.Models.TopCtnEntity();
					TopCtnEntity = TopCtnDA.GetTopCtnByID(tempGid);
					if (TopCtnEntity != null)
					{//返回类不为空
						// Recover answers with eleven comma-joined fields in fixed order, from
						// CTN_ID to REMARK, for the caller to split back into a row.
						StringBuilder ss = new StringBuilder();
						ss.Append(TopCtnEntity.CTN_ID + ",");

						ss.Append(TopCtnEntity.CTNALL + ",");

						ss.Append(TopCtnEntity.CTNNUM + ",");

						ss.Append(TopCtnEntity.CNTRNO + ",");

						ss.Append(TopCtnEntity.SEALNO + ",");

						ss.Append(TopCtnEntity.PKGS + ",");

						ss.Append(TopCtnEntity.KINDPKGS + ",");

						ss.Append(TopCtnEntity.KGS + ",");

						ss.Append(TopCtnEntity.TAREWEIGHT + ",");

						ss.Append(TopCtnEntity.CBM + ",");

						ss.Append(TopCtnEntity.REMARK);

						strRetu = ss.ToString();




					}
					else
					{
						// "-3" covers both a blank id and a lookup that returns null.
						strRetu = "-3";
					}


				}
				else
				{
					strRetu = "-3";
				}
			}

			return strRetu;
		}
		#endregion

		#region 获得Grid
		/// <summary>
		/// Returns one of four answers. An existing booking with a plain read gives full grid XML,
		/// and "exist" with an existing booking gives "1". "add" for a booking with no containers
		/// gives one blank row keyed by a new GUID. Every other case gives "-3".
		/// </summary>
		private string GetCells(int iShowCount, string readXmlType)
		{//strReadXmlType是一个标识，读取、增加


			//返回信息
			CalbeRo.Models.TopCtnEntity TopCtnEntity = new CalbeRo.Models.TopCtnEntity();
			CalbeRo.EntityDA.TopCtnDA TopCtnDA = new CalbeRo.EntityDA.TopCtnDA();


			//返回列表
			CalbeRo.Models.TopCtnEntity TopCtnListEntity = new CalbeRo.Models.TopCtnEntity();

			// This lookup decides which branch runs; its contents are not used beyond the null
			// check.
			TopCtnListEntity = TopCtnDA.GetTopCtnByLINKIDAndType(strBSNO);
			if (TopCtnListEntity != null && !strReadXmlType.Equals("exist"))
			{


				DataTable dtTopCtn = new DataTable();
				// The column order here fixes the index mapping below: index 0 is CTN_ID and
				// indexes 1–10 are the visible cells.
				string strSql = @" SELECT CTN_ID,CTNALL,CTNNUM,CNTRNO,SEALNO,PKGS,KINDPKGS,KGS,TAREWEIGHT,CBM,REMARK FROM op_ctn "
							  + " WHERE BSNO = '" + SqlText(strBSNO) + "' ORDER BY CTN_ID";

				dtTopCtn = getStatusNameTable(TopCtnDA.GetExcuteSql(strSql).Tables[0]);

				StringBuilder ssAppend = new StringBuilder();
				ssAppend.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
				ssAppend.Append("<rows>");
				int iRowsCount = dtTopCtn.Rows.Count;
				for (int i = 0; i < iRowsCount; i++)
				{
					int iColumnCount = dtTopCtn.Columns.Count;
					// CTN_ID becomes the row id, and the loop starts at index 1 so the id is not
					// repeated as a cell.
					ssAppend.Append("<row id=\"" + dtTopCtn.Rows[i]["CTN_ID"].ToString() + "\">");
					for (int j = 1; j < iColumnCount; j++)
					{//增加列
						switch (j)
						{
							// Container type and package kind (index 6) are built as dropdown
							// cells; every other column is copied as plain cell text.
							case 1:
								ssAppend.Append(GetCodeCtn(dtTopCtn.Rows[i][j].ToString()));//柜型
								break;
							case 2:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//数量
								break;
							case 3:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//柜号
								break;
							case 4:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//封志号
								break;
							case 5:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//件数
								break;

							case 6:
								ssAppend.Append(GetKINDPKGS(dtTopCtn.Rows[i][j].ToString()));//包装类型
								break;
							case 7:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//毛重
								break;
							case 8:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//皮重
								break;
							case 9:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//体积
								break;
							case 10:
								ssAppend.Append("<cell>" + dtTopCtn.Rows[i][j].ToString() + "</cell>");//备注
								break;
						}
					}
					ssAppend.Append("</row>");
				}

				ssAppend.Append("</rows>");
				return ssAppend.ToString();
			}
			else if (TopCtnListEntity != null && strReadXmlType.Equals("exist"))
			{

				return "1";

			}
			else if (TopCtnListEntity == null && strReadXmlType.Equals("add"))
			{//增加


				StringBuilder ssAppend = new StringBuilder();
				ssAppend.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
				ssAppend.Append("<rows>");
				// A fresh GUID lets the client tell the new row apart until it is saved.
				ssAppend.Append("<row id=\"" + Guid.NewGuid().ToString() + "\">");
				ssAppend.Append(GetCodeCtn(""));//柜型
				ssAppend.Append("<cell></cell>");//数量
				ssAppend.Append("<cell></cell>");//柜号
				ssAppend.Append("<cell></cell>");//封志号
				ssAppend.Append("<cell></cell>");//件数
				ssAppend.Append(GetKINDPKGS(""));//包装类型
				ssAppend.Append("<cell></cell>");//毛重
				ssAppend.Append("<cell></cell>");//皮重
				ssAppend.Append("<cell></cell>");//体积
				ssAppend.Append("<cell></cell>");//备注
				ssAppend.Append("<cell></cell>");
				ssAppend.Append("</row>");
				ssAppend.Append("</rows>");
				return ssAppend.ToString();
			}
			else
			{
				return "-3";
			}


		}

		#endregion
		private DataTable getStatusNameTable(DataTable tempTable)
		{//复制表
			// Copies rows into a new table with the same column names and types. Columns are added
			// only while handling the first row, so an empty input gives a table with no columns
			// and no rows.
			DataTable oriListTable = tempTable;
			DataTable newTable = new DataTable();


			int iInt = 0;
			for (int i = 0; i < oriListTable.Rows.Count; i++)
			{
				if (iInt == 0)
				{//加入列
					for (int j = 0; j < oriListTable.Columns.Count; j++)
					{
						DataColumn column = new DataColumn();
						column.ColumnName = oriListTable.Columns[j].ColumnName;
						column.DataType = oriListTable.Columns[j].DataType;
						newTable.Columns.Add(column);
					}
					iInt = 1;

				}

				DataRow row = newTable.NewRow();
				for (int k = 0; k < oriListTable.Columns.Count; k++)
				{
					row[oriListTable.Columns[k].ColumnName] = oriListTable.Rows[i][k];
				}
				newTable.Rows.Add(row);
			}
			return newTable;
		}
		#region Cell

		/// <summary>
		/// 取得柜型
		/// </summary>
		/// <param name="strCodeCtn"></param>
		/// <returns></returns>
		public string GetCodeCtn(string strCodeCtn)
		{//取得柜名
			StringBuilder ssAppend = new StringBuilder();

			CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
			//柜名
			DataSet ds = T_ALL_DA.GetTCodeCtn();
			// The cell's text is the current value followed by option elements, one per container
			// type whose CTNID is not blank; each option uses CTN as both its value and its label.
			ssAppend.Append("<cell xmlcontent=\"1\">" + strCodeCtn);
			for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
			{
				if (!ds.Tables[0].Rows[i]["CTNID"].ToString().Trim().Equals(""))
				{
					ssAppend.Append("<option value=\"" + ds.Tables[0].Rows[i]["CTN"].ToString() + "\">" + ds.Tables[0].Rows[i]["CTN"].ToString() + "</option>");
				}

			}
			ssAppend.Append("</cell>");

			return ssAppend.ToString();
		}
		/// <summary>
		/// 取得包装类型
		/// </summary>
		/// <param name="strKINDPKGS"></param>
		/// <returns></returns>
		public string GetKINDPKGS(string strKINDPKGS)
		{//取得包装类型
			StringBuilder ssAppend = new StringBuilder();

			CalbeRo.EntityDA.T_ALL_DA T_ALL_DA = new CalbeRo.EntityDA.T_ALL_DA();
			//包装类型
			DataSet ds = T_ALL_DA.GetTCodePackage();
			ssAppend.Append("<cell xmlcontent=\"1\">" + strKINDPKGS);
			// Unlike GetCodeCtn, a null package data set is tolerated and yields a cell holding
			// only the current value.
			for (int i = 0; ds != null && i < ds.Tables[0].Rows.Count; i++)
			{
				if (!ds.Tables[0].Rows[i]["PKGS"].ToString().Trim().Equals(""))
				{
					ssAppend.Append("<option value=\"" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "\">" + ds.Tables[0].Rows[i]["PKGS"].ToString() + "</option>");
				}

			}
			ssAppend.Append("</cell>");

			return ssAppend.ToString();
		}
		#endregion
	}
}
