/*
 * Reads and writes container data in container_info and container_business. Deletions take
 * comma-separated keys and turn them into a quoted IN list through ToQuotedInList. ImportBoxNO
 * upserts container_info rows from a table by box number. The Excel and pasted-text business
 * imports both reduce their input to [box number, bill number] pairs and hand them to
 * ImportBusiness. ImportBusiness records one business row per registered box and moves that box's
 * position and vessel/voyage onto the new business.
 */
using System;
using System.Data;
using System.Data.Common;
using CalbeRo.DataAccess;
using BaseClass = WebSqlHelper.BaseClass;
using Common = WebSqlHelper.Common;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// 集装箱信息数据访问类
    /// </summary>
    public class BoxDA
    {
        #region SQL语句
        /// <summary>
        /// 查询所有集装箱信息SQL语句
        /// </summary>
        private const string SQL_SELECT_BOX_ALL = "select * from container_info";
        #endregion


        /// <summary>
        /// 删除集装箱
        /// </summary>
        /// <param name="strGid">主键ID</param>
        /// <returns>返回错误信息</returns>
        public string GetBoxDel(string strGid, string strUserID)
        {
            // Returns an empty string on success and an error message when the delete command
            // reports failure; strUserID is not used.
            string strMessage = "";

            // Deletes every container whose Cntrid appears in the comma-separated list.
            string strSql = "delete  from container_info where Cntrid in (" + ToQuotedInList(strGid) + ")";

            bool bRet = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (!bRet)
            {
                strMessage = "删除操作出错！";
                return strMessage;
            }

            return strMessage;
        }

        /// <summary>
        /// 删除集装箱
        /// </summary>
        /// <param name="strGid">主键ID</param>
        /// <returns>返回错误信息</returns>
        public string GetBoxBusinessDel(string strGid, string strUserID)
        {
            string strMessage = "";

            string strSql = "delete  from container_business where b_id in (" + ToQuotedInList(strGid) + ")";

            bool bRet = SqlHelper.ExecuteSqlCommand(SqlHelper.ConnectionStringLocalTransaction, strSql);
            if (!bRet)
            {
                strMessage = "删除操作出错！";
                return strMessage;
            }

            return strMessage;
        }

        #region 导入
        /// <summary>
        /// 导入集装箱：Excel表的每一行是一个箱子，列名与 container_info 的列同名（不分大小写）；
        /// 箱号(cntrno)为空或不合格式的行跳过，已有的箱号更新，其余新增
        /// </summary>
        /// <returns>导入结果信息</returns>
        public string ImportBoxNO(DataTable dt)
        {
            // The always-false condition returns no rows, only the container_info columns, which
            // decide what the sheet may write.
            DataTable columns = BaseClass.db.GetSqlStrTable("select * from container_info where 1>2");
            int iAdd = 0, iUpdate = 0, iSkip = 0;
            foreach (DataRow row in dt.Rows)
            {
                // The box number comes from a "cntrno" column if the sheet has one, otherwise from
                // the first column.
                string cntrno = dt.Columns.Contains("cntrno") ? row["cntrno"].ToString().Trim() : row[0].ToString().Trim();
                // Rows that Common.isCntrNO rejects, including blank box numbers, are counted as
                // skipped and write nothing.
                if (!Common.isCntrNO(cntrno))
                {
                    iSkip++;
                    continue;
                }
                string names = "", values = "", sets = "";
                System.Collections.Generic.List<DbParameter> pers = new System.Collections.Generic.List<DbParameter>();
                foreach (DataColumn col in columns.Columns)
                {
                    string name = col.ColumnName;
                    // cntrno is written separately as the key, cntrid is never taken from the
                    // sheet, and table columns missing from the sheet are left untouched.
                    if (name.Equals("cntrno", StringComparison.OrdinalIgnoreCase) || name.Equals("cntrid", StringComparison.OrdinalIgnoreCase) || !dt.Columns.Contains(name))
                        continue;
                    string value = row[name].ToString().Trim();
                    names += name + ",";
                    values += "@" + name + ",";
                    sets += name + "=@" + name + ",";
                    // Empty cells are stored as NULL rather than as empty strings.
                    pers.Add(BaseClass.db.GetParameter(name, value == "" ? (object)DBNull.Value : value));
                }
                // The cntrno parameter serves as the WHERE key of the update and as the last value
                // of the insert.
                pers.Add(BaseClass.db.GetParameter("cntrno", cntrno));
                if (BaseClass.db.GetSqlStrRow("select cntrno from container_info where cntrno=@cntrno", BaseClass.db.GetParameter("cntrno", cntrno)) != null)
                {
                    // A sheet holding only the box-number column changes nothing for an existing
                    // box but still counts it as updated.
                    if (sets != "")
                        BaseClass.db.SetSqlStrNonQuery("update container_info set " + sets.TrimEnd(',') + " where cntrno=@cntrno", pers.ToArray());
                    iUpdate++;
                }
                else
                {
                    // names and values already end in a comma, so cntrno closes the lists; e.g. a
                    // sheet with cntrno and vessel gives insert (vessel,cntrno) values
                    // (@vessel,@cntrno).
                    BaseClass.db.SetSqlStrNonQuery("insert into container_info (" + names + "cntrno) values (" + values
                        + "@cntrno)", pers.ToArray());
                    iAdd++;
                }
            }
            return "导入完成：新增" + iAdd + "个，更新" + iUpdate + "个，跳过" + iSkip + "行";
        }

        /// <summary>
        /// 箱子业务导入（Excel）：每行一个箱号（box_no 列或第一列），提单号取 blno 列
        /// </summary>
        public string importBoxBusiness(DataTable dt, string vessel, string voyage, string etd, string position, string positionname, string reachtime, string fobport, string operman)
        {
            System.Collections.Generic.List<string[]> boxes = new System.Collections.Generic.List<string[]>();
            foreach (DataRow row in dt.Rows)
            {
                // The box number comes from the box_no column or the first column; blno is
                // optional and empty when the column is absent.
                string boxno = dt.Columns.Contains("box_no") ? row["box_no"].ToString().Trim() : row[0].ToString().Trim();
                string blno = dt.Columns.Contains("blno") ? row["blno"].ToString().Trim() : "";
                boxes.Add(new string[] { boxno, blno });
            }
            return ImportBusiness(boxes, vessel, voyage, etd, position, positionname, reachtime, fobport, operman);
        }

        /// <summary>
        /// 箱子业务导入（粘贴）：content 每行（或逗号、空格分隔）一个箱号
        /// </summary>
        public string importBox(string vessel, string voyage, string etd, string position, string positionname, string reachtime, string fobport, string content, string operman)
        {
            System.Collections.Generic.List<string[]> boxes = new System.Collections.Generic.List<string[]>();
            // Separators include line breaks, ASCII and full-width commas, spaces, tabs and
            // semicolons; empty pieces are dropped, so "A1, B2\nC3" yields three boxes.
            foreach (string item in content.Split(new char[] { '\r', '\n', ',', '，', ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries))
                boxes.Add(new string[] { item.Trim(), "" });
            return ImportBusiness(boxes, vessel, voyage, etd, position, positionname, reachtime, fobport, operman);
        }

        /// <summary>
        /// 每个已登记的箱号记一条箱子业务(container_business)，并把箱子的位置和船名航次改为这次业务的
        /// </summary>
        private string ImportBusiness(System.Collections.Generic.List<string[]> boxes, string vessel, string voyage, string etd, string position, string positionname, string reachtime, string fobport, string operman)
        {
            int iCount = 0;
            string strMissing = "";
            foreach (string[] box in boxes)
            {
                // Blank box numbers are skipped silently and are neither counted nor reported as
                // missing.
                if (box[0] == "")
                    continue;
                // Boxes not registered in container_info get no business row and are listed in the
                // result message instead.
                if (BaseClass.db.GetSqlStrRow("select cntrno from container_info where cntrno=@cntrno", BaseClass.db.GetParameter("cntrno", box[0])) == null)
                {
                    strMissing += box[0] + " ";
                    continue;
                }
                // Each business row starts with state 0 and the database's current time as
                // opertime; repeated box numbers in the input produce repeated rows.
                BaseClass.db.SetSqlStrNonQuery("insert into container_business (box_no,blno,vessel,voyage,etd,reachtime,opertime,state,position,positionname,operman,fobport)"
                    + " values (@box_no,@blno,@vessel,@voyage,@etd,@reachtime,getdate(),0,@position,@positionname,@operman,@fobport)",
                    BaseClass.db.GetParameter("box_no", box[0]), BaseClass.db.GetParameter("blno", box[1]),
                    BaseClass.db.GetParameter("vessel", vessel), BaseClass.db.GetParameter("voyage", voyage),
                    BaseClass.db.GetParameter("etd", ToDate(etd)), BaseClass.db.GetParameter("reachtime", ToDate(reachtime)),
                    BaseClass.db.GetParameter("position", position), BaseClass.db.GetParameter("positionname", positionname),
                    BaseClass.db.GetParameter("operman", operman), BaseClass.db.GetParameter("fobport", fobport));
                // Moves the container to the business's position and vessel/voyage and records the
                // fob port in beginpostion.
                BaseClass.db.SetSqlStrNonQuery("update container_info set vessel=@vessel,voyage=@voyage,beginpostion=@fobport,position=@position,positionname=@positionname where cntrno=@cntrno",
                    BaseClass.db.GetParameter("vessel", vessel), BaseClass.db.GetParameter("voyage", voyage),
                    BaseClass.db.GetParameter("fobport", fobport), BaseClass.db.GetParameter("position", position),
                    BaseClass.db.GetParameter("positionname", positionname), BaseClass.db.GetParameter("cntrno", box[0]));
                iCount++;
            }
            // Reports the count of recorded boxes and, if any, the space-separated unregistered
            // box numbers.
            return "导入成功" + iCount + "个箱子" + (strMissing == "" ? "" : "，以下箱号未登记：" + strMissing.Trim());
        }

        private static object ToDate(string text)
        {
            DateTime value;
            // Text that does not parse as a date, including an empty string, is stored as NULL.
            return DateTime.TryParse(text, out value) ? (object)value : DBNull.Value;
        }
        #endregion

        /// <summary>
        /// 将逗号分隔的主键ID转换为带引号的IN列表
        /// </summary>
        private static string ToQuotedInList(string strGid)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(strGid))
            {
                return strGid;
            }
            string[] items = strGid.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string s = items[i].Trim();
                // Surrounding single quotes are stripped before re-quoting, so already-quoted keys
                // are not wrapped twice; e.g. "12, 'ab',c'd" becomes "'12','ab','c''d'".
                if (s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'"))
                {
                    s = s.Substring(1, s.Length - 2);
                }
                items[i] = "'" + s.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }
    }
}
