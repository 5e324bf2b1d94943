/*
 * Reads and writes rows of the cw_vouitems table and exports selected voucher lines to a dBASE
 * table, all through the SqlHelper class and its shared connection string. The single-row methods
 * build parameterized SQL, bind model properties to a parameter array by index, and turn the
 * affected-row count into 1 or -1. The batch methods run inside a SqlHelper transaction and
 * rethrow any failure after rolling back. The export methods splice caller-supplied lists and
 * names into SQL text, so they pass them through the private quoting helpers at the end of the
 * class first. No state is kept between calls.
 */
using System;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using System.Collections.Generic; 
using CalbeRo.DataAccess;
using CalbeRo.Models;
namespace CalbeRo.EntityDA
{
    /// <summary>
	/// 数据访问类:CwVouitemsDA
	/// </summary>
	public class CwVouitemsDA
	{
		/// <summary>
		/// The class has no fields. Each method opens its own connection, reader or transaction
		/// through SqlHelper, so no order of calls is required between methods.
		/// </summary>
		public CwVouitemsDA()
		{}
		#region  BasicMethod
		/// <summary>
		/// 增加一条数据
		/// </summary>
        public int Add(CalbeRo.Models.CwVouitemsEntity model)
		{
			// Inserts one row and returns 1 when at least one row was affected and -1 otherwise.
			// Exceptions from SqlHelper reach the caller without being caught.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into cw_vouitems(");
            // The column list is matched to the VALUES list by position, so a column added here
            // needs a value at the same position on the line two below.
            strSql.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO");
			strSql.Append(") values (");
            // GID comes from newid() and MODIFIEDTIME from getdate() on the server, so model.GID
            // and model.MODIFIEDTIME are ignored, and this method never tells the caller which key
            // the new row received.
            strSql.Append("newid(),@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO");
			strSql.Append(") ");
			// Parameters are bound by name in the SQL but filled by array index below. Adding or
			// removing an entry shifts every later index, and the assignment block must be shifted
			// to match.
			SqlParameter[] parameters = {
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@FCYNO", SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE", SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR", SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR", SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN", SqlDbType.VarChar,60),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@DEPTID", SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID", SqlDbType.VarChar,18),
					new SqlParameter("@CORPID", SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID", SqlDbType.Int,4),
					new SqlParameter("@ITEMID", SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO", SqlDbType.Int,4),
					new SqlParameter("@FIELD10", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD9", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD8", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD7", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD6", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD5", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD4", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD3", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD2", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD1", SqlDbType.VarChar,50),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ISSYS", SqlDbType.Bit,1),
					new SqlParameter("@FSETTLCODE", SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO", SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@PACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY", SqlDbType.Int,4),
					new SqlParameter("@GRADE", SqlDbType.Int,4),
					new SqlParameter("@DC", SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,10),
					new SqlParameter("@BLNO", SqlDbType.VarChar,30)};
			// Index i here must be the i-th entry of the array above, so parameters[41] is @DC and
			// parameters[44] is @BLNO. A property left as a C# null is treated by SqlClient as a
			// missing parameter, so the insert is rejected rather than storing NULL.
			parameters[0].Value = model.AMTDR;
			parameters[1].Value = model.AMTCR;
			parameters[2].Value = model.ISFCY;
			parameters[3].Value = model.FCYNO;
			parameters[4].Value = model.FCYEXRATE;
			parameters[5].Value = model.FCYDR;
			parameters[6].Value = model.FCYCR;
			parameters[7].Value = model.QTYUNIT;
			parameters[8].Value = model.QTYDR;
			parameters[9].Value = model.QTYCR;
			parameters[10].Value = model.ORDNO;
			parameters[11].Value = model.EXPLAN;
			parameters[12].Value = model.ISDEPTACC;
			parameters[13].Value = model.ISEMPLACC;
			parameters[14].Value = model.ISCORPACC;
			parameters[15].Value = model.ISITEMACC;
			parameters[16].Value = model.DEPTID;
			parameters[17].Value = model.EMPLID;
			parameters[18].Value = model.CORPID;
			parameters[19].Value = model.PITEMID;
			parameters[20].Value = model.ITEMID;
			parameters[21].Value = model.ITEMNO;
			parameters[22].Value = model.FIELD10;
			parameters[23].Value = model.FIELD9;
			parameters[24].Value = model.FIELD8;
			parameters[25].Value = model.FIELD7;
			parameters[26].Value = model.FIELD6;
			parameters[27].Value = model.FIELD5;
			parameters[28].Value = model.FIELD4;
			parameters[29].Value = model.FIELD3;
			parameters[30].Value = model.FIELD2;
			parameters[31].Value = model.FIELD1;
			parameters[32].Value = model.ACCID;
			parameters[33].Value = model.ISSYS;
			parameters[34].Value = model.FSETTLCODE;
			parameters[35].Value = model.FSETTLENO;
			parameters[36].Value = model.MODIFIEDUSER;
			parameters[37].Value = model.PACCID;
			parameters[38].Value = model.ACCNAME;
			parameters[39].Value = model.PROPERTY;
			parameters[40].Value = model.GRADE;
			parameters[41].Value = model.DC;
			parameters[42].Value = model.CUSTOMERNAME;
			parameters[43].Value = model.SALE;
			parameters[44].Value = model.BLNO;
            // Example: one inserted row gives rows = 1 and result = 1. A statement that affects no
            // rows gives -1. The starting value 0 is never returned, because both branches
            // overwrite it.
            int result = 0;
			using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
			{
				int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
				if (rows > 0)
				{
					result = 1;
				}
				else
				{
					result = -1;
				}
			}

			return result;
		}
		/// <summary>
		/// 增加一条数据
		/// </summary>
		public int AddAll(CalbeRo.Models.CwVouitemsEntity model)
		{
			// Same insert as Add, except that the caller supplies GID. A duplicate GID is
			// therefore possible here, and whether it is refused depends on the table's
			// constraints.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("insert into cw_vouitems(");
			strSql.Append("GID,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,ORDNO,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,ITEMNO,FIELD10,FIELD9,FIELD8,FIELD7,FIELD6,FIELD5,FIELD4,FIELD3,FIELD2,FIELD1,ACCID,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,PACCID,ACCNAME,PROPERTY,GRADE,DC,CUSTOMERNAME,SALE,BLNO");
			strSql.Append(") values (");
			strSql.Append("@GID,@AMTDR,@AMTCR,@ISFCY,@FCYNO,@FCYEXRATE,@FCYDR,@FCYCR,@QTYUNIT,@QTYDR,@QTYCR,@ORDNO,@EXPLAN,@ISDEPTACC,@ISEMPLACC,@ISCORPACC,@ISITEMACC,@DEPTID,@EMPLID,@CORPID,@PITEMID,@ITEMID,@ITEMNO,@FIELD10,@FIELD9,@FIELD8,@FIELD7,@FIELD6,@FIELD5,@FIELD4,@FIELD3,@FIELD2,@FIELD1,@ACCID,@ISSYS,@FSETTLCODE,@FSETTLENO,@MODIFIEDUSER,getdate(),@PACCID,@ACCNAME,@PROPERTY,@GRADE,@DC,@CUSTOMERNAME,@SALE,@BLNO");
			strSql.Append(") ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@FCYNO", SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE", SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR", SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR", SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN", SqlDbType.VarChar,60),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@DEPTID", SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID", SqlDbType.VarChar,18),
					new SqlParameter("@CORPID", SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID", SqlDbType.Int,4),
					new SqlParameter("@ITEMID", SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO", SqlDbType.Int,4),
					new SqlParameter("@FIELD10", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD9", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD8", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD7", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD6", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD5", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD4", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD3", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD2", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD1", SqlDbType.VarChar,50),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ISSYS", SqlDbType.Bit,1),
					new SqlParameter("@FSETTLCODE", SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO", SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@PACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY", SqlDbType.Int,4),
					new SqlParameter("@GRADE", SqlDbType.Int,4),
					new SqlParameter("@DC", SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,10),
					new SqlParameter("@BLNO", SqlDbType.VarChar,30)};
			// The array starts with @GID, so every index is one higher than in Add. For example,
			// @DC is parameters[42] and @BLNO is parameters[45].
			parameters[0].Value = model.GID;
			parameters[1].Value = model.AMTDR;
			parameters[2].Value = model.AMTCR;
			parameters[3].Value = model.ISFCY;
			parameters[4].Value = model.FCYNO;
			parameters[5].Value = model.FCYEXRATE;
			parameters[6].Value = model.FCYDR;
			parameters[7].Value = model.FCYCR;
			parameters[8].Value = model.QTYUNIT;
			parameters[9].Value = model.QTYDR;
			parameters[10].Value = model.QTYCR;
			parameters[11].Value = model.ORDNO;
			parameters[12].Value = model.EXPLAN;
			parameters[13].Value = model.ISDEPTACC;
			parameters[14].Value = model.ISEMPLACC;
			parameters[15].Value = model.ISCORPACC;
			parameters[16].Value = model.ISITEMACC;
			parameters[17].Value = model.DEPTID;
			parameters[18].Value = model.EMPLID;
			parameters[19].Value = model.CORPID;
			parameters[20].Value = model.PITEMID;
			parameters[21].Value = model.ITEMID;
			parameters[22].Value = model.ITEMNO;
			parameters[23].Value = model.FIELD10;
			parameters[24].Value = model.FIELD9;
			parameters[25].Value = model.FIELD8;
			parameters[26].Value = model.FIELD7;
			parameters[27].Value = model.FIELD6;
			parameters[28].Value = model.FIELD5;
			parameters[29].Value = model.FIELD4;
			parameters[30].Value = model.FIELD3;
			parameters[31].Value = model.FIELD2;
			parameters[32].Value = model.FIELD1;
			parameters[33].Value = model.ACCID;
			parameters[34].Value = model.ISSYS;
			parameters[35].Value = model.FSETTLCODE;
			parameters[36].Value = model.FSETTLENO;
			parameters[37].Value = model.MODIFIEDUSER;
			parameters[38].Value = model.PACCID;
			parameters[39].Value = model.ACCNAME;
			parameters[40].Value = model.PROPERTY;
			parameters[41].Value = model.GRADE;
			parameters[42].Value = model.DC;
			parameters[43].Value = model.CUSTOMERNAME;
			parameters[44].Value = model.SALE;
			parameters[45].Value = model.BLNO;
            // Uses the same result mapping as Add: any affected row gives 1, no affected rows
            // gives -1, and exceptions propagate.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
			{
				int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
				if (rows > 0)
				{
					result = 1;
				}
				else
				{
					result = -1;
				}
			}

			return result;
		}
		/// <summary>
		/// 更新一条数据
		/// </summary>
		public int Update(CalbeRo.Models.CwVouitemsEntity model)
		{
			// Overwrites every listed column of the row whose GID matches model.GID, including
			// columns whose model property is unset. ISSYS is not in the SET list and keeps its
			// stored value. MODIFIEDTIME is always reset to the server time.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("update cw_vouitems set ");
			// GID is assigned the same @GID value that the WHERE clause matches, so the key of the
			// row never changes.
			strSql.Append(" GID = @GID , ");
			strSql.Append(" AMTDR = @AMTDR , ");
			strSql.Append(" AMTCR = @AMTCR , ");
			strSql.Append(" ISFCY = @ISFCY , ");
			strSql.Append(" FCYNO = @FCYNO , ");
			strSql.Append(" FCYEXRATE = @FCYEXRATE , ");
			strSql.Append(" FCYDR = @FCYDR , ");
			strSql.Append(" FCYCR = @FCYCR , ");
			strSql.Append(" QTYUNIT = @QTYUNIT , ");
			strSql.Append(" QTYDR = @QTYDR , ");
			strSql.Append(" QTYCR = @QTYCR , ");
			strSql.Append(" ORDNO = @ORDNO , ");
			strSql.Append(" EXPLAN = @EXPLAN , ");
			strSql.Append(" ISDEPTACC = @ISDEPTACC , ");
			strSql.Append(" ISEMPLACC = @ISEMPLACC , ");
			strSql.Append(" ISCORPACC = @ISCORPACC , ");
			strSql.Append(" ISITEMACC = @ISITEMACC , ");
			strSql.Append(" DEPTID = @DEPTID , ");
			strSql.Append(" EMPLID = @EMPLID , ");
			strSql.Append(" CORPID = @CORPID , ");
			strSql.Append(" PITEMID = @PITEMID , ");
			strSql.Append(" ITEMID = @ITEMID , ");
			strSql.Append(" ITEMNO = @ITEMNO , ");
			strSql.Append(" FIELD10 = @FIELD10 , ");
			strSql.Append(" FIELD9 = @FIELD9 , ");
			strSql.Append(" FIELD8 = @FIELD8 , ");
			strSql.Append(" FIELD7 = @FIELD7 , ");
			strSql.Append(" FIELD6 = @FIELD6 , ");
			strSql.Append(" FIELD5 = @FIELD5 , ");
			strSql.Append(" FIELD4 = @FIELD4 , ");
			strSql.Append(" FIELD3 = @FIELD3 , ");
			strSql.Append(" FIELD2 = @FIELD2 , ");
			strSql.Append(" FIELD1 = @FIELD1 , ");
			strSql.Append(" ACCID = @ACCID , ");
			strSql.Append(" FSETTLCODE = @FSETTLCODE , ");
			strSql.Append(" FSETTLENO = @FSETTLENO , ");
			strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
			strSql.Append(" MODIFIEDTIME = getdate() , ");
			strSql.Append(" PACCID = @PACCID , ");
			strSql.Append(" ACCNAME = @ACCNAME , ");
			strSql.Append(" PROPERTY = @PROPERTY , ");
			strSql.Append(" GRADE = @GRADE , ");
			strSql.Append(" DC = @DC , ");
			strSql.Append(" CUSTOMERNAME = @CUSTOMERNAME , ");
			strSql.Append(" SALE = @SALE , ");
			strSql.Append(" BLNO = @BLNO ");
            // A GID that matches no row affects 0 rows, and the method returns -1.
            strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					new SqlParameter("@FCYNO", SqlDbType.VarChar,8),
					new SqlParameter("@FCYEXRATE", SqlDbType.Decimal,9),
					new SqlParameter("@FCYDR", SqlDbType.Decimal,9),
					new SqlParameter("@FCYCR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYUNIT", SqlDbType.VarChar,10),
					new SqlParameter("@QTYDR", SqlDbType.Decimal,9),
					new SqlParameter("@QTYCR", SqlDbType.Decimal,9),
					new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					new SqlParameter("@EXPLAN", SqlDbType.VarChar,60),
					new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					new SqlParameter("@ISCORPACC", SqlDbType.Bit,1),
					new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					new SqlParameter("@DEPTID", SqlDbType.VarChar,18),
					new SqlParameter("@EMPLID", SqlDbType.VarChar,18),
					new SqlParameter("@CORPID", SqlDbType.VarChar,18),
					new SqlParameter("@PITEMID", SqlDbType.Int,4),
					new SqlParameter("@ITEMID", SqlDbType.VarChar,50),
					new SqlParameter("@ITEMNO", SqlDbType.Int,4),
					new SqlParameter("@FIELD10", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD9", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD8", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD7", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD6", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD5", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD4", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD3", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD2", SqlDbType.VarChar,50),
					new SqlParameter("@FIELD1", SqlDbType.VarChar,50),
					new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					new SqlParameter("@FSETTLCODE", SqlDbType.VarChar,20),
					new SqlParameter("@FSETTLENO", SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@PACCID", SqlDbType.VarChar,16),
					new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					new SqlParameter("@PROPERTY", SqlDbType.Int,4),
					new SqlParameter("@GRADE", SqlDbType.Int,4),
					new SqlParameter("@DC", SqlDbType.VarChar,1),
					new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					new SqlParameter("@SALE", SqlDbType.VarChar,10),
					new SqlParameter("@BLNO", SqlDbType.VarChar,30)};
			// This array has no @ISSYS, so from index 34 onward the positions differ from AddAll.
			// For example, @FSETTLCODE is index 34 here but 35 in AddAll, so blocks cannot be
			// copied between the two methods unchanged.
			parameters[0].Value = model.GID;
			parameters[1].Value = model.AMTDR;
			parameters[2].Value = model.AMTCR;
			parameters[3].Value = model.ISFCY;
			parameters[4].Value = model.FCYNO;
			parameters[5].Value = model.FCYEXRATE;
			parameters[6].Value = model.FCYDR;
			parameters[7].Value = model.FCYCR;
			parameters[8].Value = model.QTYUNIT;
			parameters[9].Value = model.QTYDR;
			parameters[10].Value = model.QTYCR;
			parameters[11].Value = model.ORDNO;
			parameters[12].Value = model.EXPLAN;
			parameters[13].Value = model.ISDEPTACC;
			parameters[14].Value = model.ISEMPLACC;
			parameters[15].Value = model.ISCORPACC;
			parameters[16].Value = model.ISITEMACC;
			parameters[17].Value = model.DEPTID;
			parameters[18].Value = model.EMPLID;
			parameters[19].Value = model.CORPID;
			parameters[20].Value = model.PITEMID;
			parameters[21].Value = model.ITEMID;
			parameters[22].Value = model.ITEMNO;
			parameters[23].Value = model.FIELD10;
			parameters[24].Value = model.FIELD9;
			parameters[25].Value = model.FIELD8;
			parameters[26].Value = model.FIELD7;
			parameters[27].Value = model.FIELD6;
			parameters[28].Value = model.FIELD5;
			parameters[29].Value = model.FIELD4;
			parameters[30].Value = model.FIELD3;
			parameters[31].Value = model.FIELD2;
			parameters[32].Value = model.FIELD1;
			parameters[33].Value = model.ACCID;
			parameters[34].Value = model.FSETTLCODE;
			parameters[35].Value = model.FSETTLENO;
			parameters[36].Value = model.MODIFIEDUSER;
			parameters[37].Value = model.PACCID;
			parameters[38].Value = model.ACCNAME;
			parameters[39].Value = model.PROPERTY;
			parameters[40].Value = model.GRADE;
			parameters[41].Value = model.DC;
			parameters[42].Value = model.CUSTOMERNAME;
			parameters[43].Value = model.SALE;
			parameters[44].Value = model.BLNO;
            // 1 if the matching row was updated, -1 if no row had that GID.
            int result = 0;
            using (SqlConnection conn = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction))
			{
				int rows = SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
				if (rows > 0)
				{
					result = 1;
				}
				else
				{
					result = -1;
				}
			}

			return result;
		}

		/// <summary>
		/// 删除一条数据
		/// </summary>
		public int Delete(string GID)
		{
			
			// Deletes the row with the given GID inside a try block that commits, or rolls back
			// and rethrows.
			StringBuilder strSql=new StringBuilder();
			strSql.Append("delete from cw_vouitems ");
            strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)};
			parameters[0].Value = GID;

            int result = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
			{
				try
				{
					// The affected-row count is not read, so a GID that matches nothing still
					// reaches the commit and returns 1.
					SqlHelper.ExecuteNonQuery(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
					result = 1;
					tran.Commit();
				}
				catch (Exception E)
				{
					// result is set to -1 and then to -2, but the exception is rethrown right
					// after. A failing call therefore surfaces as an exception, and the caller
					// never receives either code.
					result = -1;
					tran.Rollback();
					result = -2;
					throw E;
				}
				finally
				{
					// Runs after both the success path and the rethrow.
					SqlHelper.CloseConnection();
				}
			}

			return result;
			
		}

		/// <summary>
		/// 得到一个对象实体
		/// </summary>
		public CalbeRo.Models.CwVouitemsEntity GetModel(string GID)
		{
			
			// Loads one row by GID into a new CwVouitemsEntity, leaving a property at its default
			// when its column is NULL.
			StringBuilder strSql=new StringBuilder();
			// The reader is read by ordinal, so this column order fixes every index below. For
			// example, ordinal 2 is ITEMNO and ordinal 46 is BLNO, and inserting a column here
			// shifts all later GetXxx indexes.
			strSql.Append("select GID, ORDNO,ITEMNO,ACCID,PACCID,ACCNAME,PROPERTY,GRADE,DC,AMTDR,AMTCR,ISFCY,FCYNO,FCYEXRATE,FCYDR,FCYCR,QTYUNIT,QTYDR,QTYCR,EXPLAN,ISDEPTACC,ISEMPLACC,ISCORPACC,ISITEMACC,DEPTID,EMPLID,CORPID,PITEMID,ITEMID,FIELD1,FIELD2,FIELD3,FIELD4,FIELD5,FIELD6,FIELD7,FIELD8,FIELD9,FIELD10,ISSYS,FSETTLCODE,FSETTLENO,MODIFIEDUSER,MODIFIEDTIME,CUSTOMERNAME,SALE,BLNO from cw_vouitems ");
            strSql.Append(" where GID=@GID ");
			SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)};
			parameters[0].Value = GID;

            CalbeRo.Models.CwVouitemsEntity model = null;
            using (SqlDataReader dr = SqlHelper.ExecuteReader(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters))
			{
				try
				{

                    // The entity is created before any row is read, so the method never returns
                    // null. A GID with no matching row yields an entity whose properties are all
                    // at their defaults.
                    model = new CalbeRo.Models.CwVouitemsEntity();

					// If more than one row shares the GID, each row overwrites the fields of the
					// previous one. A column that is NULL in a later row keeps the earlier row's
					// value.
					while (dr.Read())
					{
						if (!dr.IsDBNull(0))
						{
							model.GID = dr.GetString(0);
						}
						if (!dr.IsDBNull(1))
						{
							model.ORDNO = dr.GetString(1);
						}
						if (!dr.IsDBNull(2))
						{
							// The typed getters throw InvalidCastException when the stored column
							// type differs, so ITEMNO, PROPERTY, GRADE and PITEMID must be int
							// columns.
							model.ITEMNO = dr.GetInt32(2);
						}
						if (!dr.IsDBNull(3))
						{
							model.ACCID = dr.GetString(3);
						}
						if (!dr.IsDBNull(4))
						{
							model.PACCID = dr.GetString(4);
						}
						if (!dr.IsDBNull(5))
						{
							model.ACCNAME = dr.GetString(5);
						}
						if (!dr.IsDBNull(6))
						{
							model.PROPERTY = dr.GetInt32(6);
						}
						if (!dr.IsDBNull(7))
						{
							model.GRADE = dr.GetInt32(7);
						}
						if (!dr.IsDBNull(8))
						{
							model.DC = dr.GetString(8);
						}
						if (!dr.IsDBNull(9))
						{
							model.AMTDR = dr.GetDecimal(9);
						}
						if (!dr.IsDBNull(10))
						{
							model.AMTCR = dr.GetDecimal(10);
						}
						if (!dr.IsDBNull(11))
						{
							model.ISFCY = dr.GetBoolean(11);
						}
						if (!dr.IsDBNull(12))
						{
							model.FCYNO = dr.GetString(12);
						}
						if (!dr.IsDBNull(13))
						{
							model.FCYEXRATE = dr.GetDecimal(13);
						}
						if (!dr.IsDBNull(14))
						{
							model.FCYDR = dr.GetDecimal(14);
						}
						if (!dr.IsDBNull(15))
						{
							model.FCYCR = dr.GetDecimal(15);
						}
						if (!dr.IsDBNull(16))
						{
							model.QTYUNIT = dr.GetString(16);
						}
						if (!dr.IsDBNull(17))
						{
							model.QTYDR = dr.GetDecimal(17);
						}
						if (!dr.IsDBNull(18))
						{
							model.QTYCR = dr.GetDecimal(18);
						}
						if (!dr.IsDBNull(19))
						{
							model.EXPLAN = dr.GetString(19);
						}
						if (!dr.IsDBNull(20))
						{
							model.ISDEPTACC = dr.GetBoolean(20);
						}
						if (!dr.IsDBNull(21))
						{
							model.ISEMPLACC = dr.GetBoolean(21);
						}
						if (!dr.IsDBNull(22))
						{
							model.ISCORPACC = dr.GetBoolean(22);
						}
						if (!dr.IsDBNull(23))
						{
							model.ISITEMACC = dr.GetBoolean(23);
						}
						if (!dr.IsDBNull(24))
						{
							model.DEPTID = dr.GetString(24);
						}
						if (!dr.IsDBNull(25))
						{
							model.EMPLID = dr.GetString(25);
						}
						if (!dr.IsDBNull(26))
						{
							model.CORPID = dr.GetString(26);
						}
						if (!dr.IsDBNull(27))
						{
							model.PITEMID = dr.GetInt32(27);
						}
						if (!dr.IsDBNull(28))
						{
							model.ITEMID = dr.GetString(28);
						}
						if (!dr.IsDBNull(29))
						{
							model.FIELD1 = dr.GetString(29);
						}
						if (!dr.IsDBNull(30))
						{
							model.FIELD2 = dr.GetString(30);
						}
						if (!dr.IsDBNull(31))
						{
							model.FIELD3 = dr.GetString(31);
						}
						if (!dr.IsDBNull(32))
						{
							model.FIELD4 = dr.GetString(32);
						}
						if (!dr.IsDBNull(33))
						{
							model.FIELD5 = dr.GetString(33);
						}
						if (!dr.IsDBNull(34))
						{
							model.FIELD6 = dr.GetString(34);
						}
						if (!dr.IsDBNull(35))
						{
							model.FIELD7 = dr.GetString(35);
						}
						if (!dr.IsDBNull(36))
						{
							model.FIELD8 = dr.GetString(36);
						}
						if (!dr.IsDBNull(37))
						{
							model.FIELD9 = dr.GetString(37);
						}
						if (!dr.IsDBNull(38))
						{
							model.FIELD10 = dr.GetString(38);
						}
						if (!dr.IsDBNull(39))
						{
							model.ISSYS = dr.GetBoolean(39);
						}
						if (!dr.IsDBNull(40))
						{
							model.FSETTLCODE = dr.GetString(40);
						}
						if (!dr.IsDBNull(41))
						{
							model.FSETTLENO = dr.GetString(41);
						}
						if (!dr.IsDBNull(42))
						{
							model.MODIFIEDUSER = dr.GetString(42);
						}
						if (!dr.IsDBNull(43))
						{
							// MODIFIEDTIME holds the server time written by getdate() in Add,
							// AddAll, Update and UpdateFromGrid.
							model.MODIFIEDTIME = dr.GetDateTime(43);
						}
						if (!dr.IsDBNull(44))
						{
							model.CUSTOMERNAME = dr.GetString(44);
						}
						if (!dr.IsDBNull(45))
						{
							model.SALE = dr.GetString(45);
						}
						if (!dr.IsDBNull(46))
						{
							model.BLNO = dr.GetString(46);
						}
                    }
				}
				catch (Exception E)
				{
					// Reader errors are passed on to the caller, so the loop never returns a
					// partly filled entity.
					throw E;
				}
			}

			return model;
		}
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            // Returns every column of cw_vouitems, optionally filtered by a raw WHERE fragment
            // supplied by the caller.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select * FROM cw_vouitems ");
            // A null strWhere throws here because Trim is called on it. An empty or all-whitespace
            // string adds no WHERE clause and selects the whole table.
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());

            try
            {
                // An empty result is returned as null, so callers must test for null rather than
                // for zero rows.
                if (!(ds.Tables[0].Rows.Count > 0))
                {
                    ds = null;
                }
            }
            catch
            {
                // This also covers a null DataSet or one with no tables, since Tables[0] then
                // throws. Every failure of that kind comes back as null.
                ds = null;
            }
            return ds;
        }

        /// <summary>
        /// 通过字段名获取下拉列表框所选内容
        /// </summary>
        /// <param name="strfield">字段名</param>
        /// <param name="strSQL">查询语句</param>
        /// <returns>选中项</returns>
        public string GetStrSQL(string strfield, string strSQL)
        {
            // Runs an arbitrary query and returns the value of column strfield in the first row as
            // a string, or an empty string when there are no rows.
            string SelectedValue = "";

            DataSet ds = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strSQL);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Only the first row is read. A null strfield looks up a column named by the
                    // empty string, and a column name missing from the result makes the DataRow
                    // indexer throw ArgumentException. A DBNull cell converts to an empty string.
                    SelectedValue = ds.Tables[0].Rows[0][strfield ?? ""].ToString();
                }
            }
            return SelectedValue;
        }

        /// <summary>
        /// 执行SQL并返回DataSet
        /// </summary>
        /// <param name="strSql">strSql</param>
        /// <returns>DataSet</returns>
        public DataSet GetExcuteSql(string strSql)
        {
            // The DataSet created here is replaced on the next line, so the method returns exactly
            // what SqlHelper.ExecuteDataset gives back.
            DataSet dt = new DataSet();

            dt = SqlHelper.ExecuteDataset(SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql);

            return dt;
        }

        /// <summary>
        /// 删除多条记录
        /// </summary>
        /// <param name="strGids">GID</param>
        /// <returns>返回执行条数</returns>
        public int DeleteAll(string strGids)
        {
            // Deletes every row whose GID is in the comma-separated list, as one statement run on
            // a transaction.
            int result = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    StringBuilder strSql = new StringBuilder();
                    // QuoteIdList rebuilds the list as quoted literals. For example, the input
                    // "a1, 'b2' ,c3" becomes 'a1','b2','c3', so bare and already quoted ids give
                    // the same SQL.
                    strSql.Append("delete from cw_vouitems where GID in (" + QuoteIdList(strGids) + ") ");
                    // result holds -2 while the delete and commit run, and becomes 1 only after
                    // the commit. On the normal path the method returns 1 whatever the number of
                    // rows deleted.
                    result = -2;
                    SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString());
                    tran.Commit();
                    result = 1;
                }
                catch (Exception E)
                {
                    // As in Delete, the codes set here are overwritten and then the exception is
                    // rethrown, so failures reach the caller only as exceptions.
                    result = -1;
                    tran.Rollback();
                    result = -2;
                    throw E;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }

            return result;
        }

        /// <summary>
        /// 导出凭证语句
        /// </summary>
        /// <param name="strGids">strGids</param>
        /// <param name="sPath">sPath</param>
        /// <param name="sName">sName</param>
        /// <returns>返回执行条数</returns>
        public int setExcelReport1(string strGids, string sPath, string sName)
        {
            // Exports the lines of the given vouchers to a dBASE table through the Jet OLE DB
            // provider in three steps: empty the target table, insert the lines, then flag the
            // vouchers as exported.
            int result = 0;

            try
            {
                // sPath is the provider's Data Source, which for dBASE is the folder, and sName is
                // the table. EscapeLiteral keeps a quote in the path inside the string literal,
                // and BracketName keeps the table name a single identifier. The DELETE has no
                // WHERE, so every row already in the table is removed.
                string strSql = @"delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName);
                bool bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);


                // If the delete reports failure, nothing is inserted and -1 is returned.
                if (bo)
                {
                    // Target columns are filled by position from the SELECT list, so the two lists
                    // must stay the same length and order. FFCYAMT uses local amounts for RMB
                    // lines and foreign amounts otherwise. For example, RMB with AMTDR 250 and
                    // AMTCR 0 gives 250, and USD with FCYDR 0 and FCYCR 40 gives 40. Rows are sent
                    // ordered by voucher and line number.
                    strSql = @"insert into OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName) + "( FDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FTRANSDATE,FCASHFLOW,FUNITNAME,FREFERENCE) " +
                        @"select  VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CUSTOMERNAME,CORPACC,CorpID,CUSTOMERNAME,null,null,null,null,null,null,'',FCYNO,FCYEXRATE,DC,(case FCYNO when 'RMB' then AMTDR+AMTCR else FCYDR+FCYCR end) as FFCYAMT,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null,null " +
                        @" from VW_cw_vouchers_vouitems where ORDNO in(" + QuoteOrdList(strGids) + ") order by ORDNO,ITEMNO";

                    // The three statements are separate ExecuteSql calls with no shared
                    // transaction, so a failed insert leaves the target table already emptied.
                    bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);

                    if (bo)
                    {
                        // result is 1 as soon as the insert succeeds. The outcome of the flag
                        // update below is stored in bo but never changes the returned value.
                        result = 1;

                        // QuoteOrdList expects the numbers joined by ',' without outer quotes. For
                        // example, V001','V002 becomes 'V001','V002'.
                        strSql = @" update cw_vouchers set ISEXPORT=1 where ORDNO in(" + QuoteOrdList(strGids) + ")";
                        bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);
                    }
                    else
                    {
                        result = -1;
                    }


                }
                else
                {
                    // The delete step did not succeed, so neither the insert nor the flag update
                    // was attempted.
                    result = -1;
                }
            }
            catch (Exception E)
            {
                // The exception is rethrown, so this -1 is never returned.
                result = -1;
                throw E;
            }
            finally
            {
                // Runs on success, on a -1 result and on a rethrown exception alike.
                SqlHelper.CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// 导出凭证语句
        /// </summary>
        /// <param name="strGids">strGids</param>
        /// <param name="sPath">sPath</param>
        /// <param name="sName">sName</param>
        /// <returns>返回执行条数</returns>
        public int setExcelReport2(string strGids, string sPath, string sName)
        {
            // Same three steps as setExcelReport1, but through the ACE OLE DB 12.0 provider
            // instead of Jet.
            int result = 0;

            try
            {
                string strSql = @"delete from OpenDataSource('Microsoft.ACE.OLEDB.12.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName);
                bool bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);


                if (bo)
                {
                    // The only difference from setExcelReport1's column mapping is that FTRANSID
                    // receives BLNO instead of an empty string.
                    strSql = @"insert into OpenDataSource('Microsoft.ACE.OLEDB.12.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName) + "( FDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FTRANSDATE,FCASHFLOW,FUNITNAME,FREFERENCE) " +
                        @"select  VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CUSTOMERNAME,CORPACC,CorpID,CUSTOMERNAME,null,null,null,null,null,null,BLNO,FCYNO,FCYEXRATE,DC,(case FCYNO when 'RMB' then AMTDR+AMTCR else FCYDR+FCYCR end) as FFCYAMT,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null,null " +
                        @" from VW_cw_vouchers_vouitems where ORDNO in(" + QuoteOrdList(strGids) + ") order by ORDNO,ITEMNO";

                    bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);

                    if (bo)
                    {
                        result = 1;

                        // As in setExcelReport1, the result of the flag update is not checked, and
                        // the return value stays 1.
                        strSql = @" update cw_vouchers set ISEXPORT=1 where ORDNO in(" + QuoteOrdList(strGids) + ")";
                        bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);
                    }
                    else
                    {
                        result = -1;
                    }


                }
                else
                {
                    result = -1;
                }
            }
            catch (Exception E)
            {
                result = -1;
                throw E;
            }
            finally
            {
                SqlHelper.CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// 导出凭证语句
        /// </summary>
        /// <param name="strGids">strGids</param>
        /// <param name="sPath">sPath</param>
        /// <param name="sName">sName</param>
        /// <returns>返回执行条数</returns>
        public int setExcelReport3(string strGids, string sPath, string sName)
        {
            // Empties the target table and inserts the voucher lines through the Jet provider, but
            // uses a wider column layout and never sets ISEXPORT.
            int result = 0;

            try
            {
                string strSql = @"delete from OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName);
                bool bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);


                if (bo)
                {
                    // The layout carries fifteen FCLSNAME, FOBJID and FOBJNAME groups, mostly
                    // NULL, and fills FDATE and FTRANSDATE from VouDate. FFCYAMT is always AMTDR
                    // plus AMTCR whatever the currency. Columns still pair with the SELECT by
                    // position, including the FOBJNAME9, FOBJID9, FCLSNAME9 order as written.
                    strSql = @"insert into OpenDataSource('Microsoft.Jet.OLEDB.4.0','Data Source=" + EscapeLiteral(sPath) + ";Extended Properties=dBASE IV;User ID=Admin;Password=')..." + BracketName(sName) + "( FDATE,FTRANSDATE,FPERIOD,FGROUP,FNUM,FENTRYID,FEXP,FACCTID,FCLSNAME1,FOBJID1,FOBJNAME1,FCLSNAME2,FOBJID2,FOBJNAME2,FCLSNAME3,FOBJID3,FOBJNAME3,FCLSNAME4,FOBJID4,FOBJNAME4,FCLSNAME5,FOBJID5,FOBJNAME5,FCLSNAME6,FOBJID6,FOBJNAME6,FCLSNAME7,FOBJID7,FOBJNAME7,FCLSNAME8,FOBJID8,FOBJNAME8,FOBJNAME9,FOBJID9,FCLSNAME9,FCLSNAME10,FOBJID10,FOBJNAME10,FCLSNAME11,FOBJID11,FOBJNAME11,FCLSNAME12,FOBJID12,FOBJNAME12,FCLSNAME13,FOBJID13,FOBJNAME13,FCLSNAME14,FOBJID14,FOBJNAME14,FCLSNAME15,FOBJID15,FOBJNAME15,FTRANSID,FCYID,FEXCHRATE,FDC,FFCYAMT,FQTY,FPRICE,FDEBIT,FCREDIT,FSETTLCODE,FSETTLENO,FPREPARE,FPAY,FCASH,FPOSTER,FCHECKER,FATTCHMENT,FPOSTED,FMODULE,FDELETED,FSERIALNO,FUNITNAME,FREFERENCE,FCASHFLOW) " +
                        @"select  VouDate,VouDate,AccMonth,VKNO,VOUNO,ITEMNO,ExPlan,ACCID,CORPACC,CorpID,CorpID,null,CorpID,CorpID,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,null,BLNO,FCYNO,FCYEXRATE,DC,AMTDR+AMTCR,null,0,AMTDR,AMTCR,FSETTLCODE,FSETTLENO,PREPARED,null,null,null,null,ATTACHS,'False',null,'False',VOUNO,null,null,null " +
                        @" from VW_cw_vouchers_vouitems where ORDNO in(" + QuoteOrdList(strGids) + ") order by ORDNO,ITEMNO";

                    bo = SqlHelper.ExecuteSql(SqlHelper.ConnectionStringLocalTransaction, strSql);

                    if (bo)
                    {
                        // Success here means only that the insert ran. The vouchers stay
                        // unflagged, so they can be exported again.
                        result = 1;
                    }
                    else
                    {
                        result = -1;
                    }
                }
                else
                {
                    result = -1;
                }
            }
            catch (Exception E)
            {
                result = -1;
                throw E;
            }
            finally
            {
                SqlHelper.CloseConnection();
            }

            return result;
        }

        /// <summary>
        /// 更新多条数据
        /// </summary>
        public int UpdateFromGrid(List<CwVouitemsEntity> CwVouitemsEntities)
        {
           
            // Writes a list of edited entities back to cw_vouitems on one transaction, so either
            // every update is committed or all are rolled back.
            int result = 0;
            using (SqlTransaction tran = SqlHelper.BeginTransaction(SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    // An empty list commits nothing and returns 1. A null list throws when the
                    // loop starts, and that exception is caught, rolled back and rethrown.
                    foreach (var model in CwVouitemsEntities)
                    {
                        // Uses the same SET list as Update: GID and ISSYS are never written, and
                        // MODIFIEDTIME is set to the server time for every row.
                        StringBuilder strSql = new StringBuilder();
                        strSql.Append("update cw_vouitems set ");
                        strSql.Append(" AMTDR = @AMTDR , ");
                        strSql.Append(" AMTCR = @AMTCR , ");
                        strSql.Append(" ISFCY = @ISFCY , ");
                        strSql.Append(" FCYNO = @FCYNO , ");
                        strSql.Append(" FCYEXRATE = @FCYEXRATE , ");
                        strSql.Append(" FCYDR = @FCYDR , ");
                        strSql.Append(" FCYCR = @FCYCR , ");
                        strSql.Append(" QTYUNIT = @QTYUNIT , ");
                        strSql.Append(" QTYDR = @QTYDR , ");
                        strSql.Append(" QTYCR = @QTYCR , ");
                        strSql.Append(" ORDNO = @ORDNO , ");
                        strSql.Append(" EXPLAN = @EXPLAN , ");
                        strSql.Append(" ISDEPTACC = @ISDEPTACC , ");
                        strSql.Append(" ISEMPLACC = @ISEMPLACC , ");
                        strSql.Append(" ISCORPACC = @ISCORPACC , ");
                        strSql.Append(" ISITEMACC = @ISITEMACC , ");
                        strSql.Append(" DEPTID = @DEPTID , ");
                        strSql.Append(" EMPLID = @EMPLID , ");
                        strSql.Append(" CORPID = @CORPID , ");
                        strSql.Append(" PITEMID = @PITEMID , ");
                        strSql.Append(" ITEMID = @ITEMID , ");
                        strSql.Append(" ITEMNO = @ITEMNO , ");
                        strSql.Append(" FIELD10 = @FIELD10 , ");
                        strSql.Append(" FIELD9 = @FIELD9 , ");
                        strSql.Append(" FIELD8 = @FIELD8 , ");
                        strSql.Append(" FIELD7 = @FIELD7 , ");
                        strSql.Append(" FIELD6 = @FIELD6 , ");
                        strSql.Append(" FIELD5 = @FIELD5 , ");
                        strSql.Append(" FIELD4 = @FIELD4 , ");
                        strSql.Append(" FIELD3 = @FIELD3 , ");
                        strSql.Append(" FIELD2 = @FIELD2 , ");
                        strSql.Append(" FIELD1 = @FIELD1 , ");
                        strSql.Append(" ACCID = @ACCID , ");
                        strSql.Append(" FSETTLCODE = @FSETTLCODE , ");
                        strSql.Append(" FSETTLENO = @FSETTLENO , ");
                        strSql.Append(" MODIFIEDUSER = @MODIFIEDUSER , ");
                        strSql.Append(" MODIFIEDTIME = getdate() , ");
                        strSql.Append(" PACCID = @PACCID , ");
                        strSql.Append(" ACCNAME = @ACCNAME , ");
                        strSql.Append(" PROPERTY = @PROPERTY , ");
                        strSql.Append(" GRADE = @GRADE , ");
                        strSql.Append(" DC = @DC , ");
                        strSql.Append(" CUSTOMERNAME = @CUSTOMERNAME , ");
                        strSql.Append(" SALE = @SALE , ");
                        strSql.Append(" BLNO = @BLNO ");
                        strSql.Append(" where GID=@GID ");
                        // A new parameter array is built for every entity, so each command gets
                        // its own parameter objects and values. Its index layout matches Update's,
                        // with no @ISSYS.
                        SqlParameter[] parameters = {
					        new SqlParameter("@GID", SqlDbType.VarChar,36),
					        new SqlParameter("@AMTDR", SqlDbType.Decimal,9),
					        new SqlParameter("@AMTCR", SqlDbType.Decimal,9),
					        new SqlParameter("@ISFCY", SqlDbType.Bit,1),
					        new SqlParameter("@FCYNO", SqlDbType.VarChar,8),
					        new SqlParameter("@FCYEXRATE", SqlDbType.Decimal,9),
					        new SqlParameter("@FCYDR", SqlDbType.Decimal,9),
					        new SqlParameter("@FCYCR", SqlDbType.Decimal,9),
					        new SqlParameter("@QTYUNIT", SqlDbType.VarChar,10),
					        new SqlParameter("@QTYDR", SqlDbType.Decimal,9),
					        new SqlParameter("@QTYCR", SqlDbType.Decimal,9),
					        new SqlParameter("@ORDNO", SqlDbType.VarChar,36),
					        new SqlParameter("@EXPLAN", SqlDbType.VarChar,60),
					        new SqlParameter("@ISDEPTACC", SqlDbType.Bit,1),
					        new SqlParameter("@ISEMPLACC", SqlDbType.Bit,1),
					        new SqlParameter("@ISCORPACC", SqlDbType.Bit,1),
					        new SqlParameter("@ISITEMACC", SqlDbType.Bit,1),
					        new SqlParameter("@DEPTID", SqlDbType.VarChar,18),
					        new SqlParameter("@EMPLID", SqlDbType.VarChar,18),
					        new SqlParameter("@CORPID", SqlDbType.VarChar,18),
					        new SqlParameter("@PITEMID", SqlDbType.Int,4),
					        new SqlParameter("@ITEMID", SqlDbType.VarChar,50),
					        new SqlParameter("@ITEMNO", SqlDbType.Int,4),
					        new SqlParameter("@FIELD10", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD9", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD8", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD7", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD6", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD5", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD4", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD3", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD2", SqlDbType.VarChar,50),
					        new SqlParameter("@FIELD1", SqlDbType.VarChar,50),
					        new SqlParameter("@ACCID", SqlDbType.VarChar,16),
					        new SqlParameter("@FSETTLCODE", SqlDbType.VarChar,20),
					        new SqlParameter("@FSETTLENO", SqlDbType.VarChar,20),
					        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					        new SqlParameter("@PACCID", SqlDbType.VarChar,16),
					        new SqlParameter("@ACCNAME", SqlDbType.VarChar,60),
					        new SqlParameter("@PROPERTY", SqlDbType.Int,4),
					        new SqlParameter("@GRADE", SqlDbType.Int,4),
					        new SqlParameter("@DC", SqlDbType.VarChar,1),
					        new SqlParameter("@CUSTOMERNAME", SqlDbType.VarChar,20),
					        new SqlParameter("@SALE", SqlDbType.VarChar,10),
					        new SqlParameter("@BLNO", SqlDbType.VarChar,30)};
                        parameters[0].Value = model.GID;
                        parameters[1].Value = model.AMTDR;
                        parameters[2].Value = model.AMTCR;
                        parameters[3].Value = model.ISFCY;
                        parameters[4].Value = model.FCYNO;
                        parameters[5].Value = model.FCYEXRATE;
                        parameters[6].Value = model.FCYDR;
                        parameters[7].Value = model.FCYCR;
                        parameters[8].Value = model.QTYUNIT;
                        parameters[9].Value = model.QTYDR;
                        parameters[10].Value = model.QTYCR;
                        parameters[11].Value = model.ORDNO;
                        parameters[12].Value = model.EXPLAN;
                        parameters[13].Value = model.ISDEPTACC;
                        parameters[14].Value = model.ISEMPLACC;
                        parameters[15].Value = model.ISCORPACC;
                        parameters[16].Value = model.ISITEMACC;
                        parameters[17].Value = model.DEPTID;
                        parameters[18].Value = model.EMPLID;
                        parameters[19].Value = model.CORPID;
                        parameters[20].Value = model.PITEMID;
                        parameters[21].Value = model.ITEMID;
                        parameters[22].Value = model.ITEMNO;
                        parameters[23].Value = model.FIELD10;
                        parameters[24].Value = model.FIELD9;
                        parameters[25].Value = model.FIELD8;
                        parameters[26].Value = model.FIELD7;
                        parameters[27].Value = model.FIELD6;
                        parameters[28].Value = model.FIELD5;
                        parameters[29].Value = model.FIELD4;
                        parameters[30].Value = model.FIELD3;
                        parameters[31].Value = model.FIELD2;
                        parameters[32].Value = model.FIELD1;
                        parameters[33].Value = model.ACCID;
                        parameters[34].Value = model.FSETTLCODE;
                        parameters[35].Value = model.FSETTLENO;
                        parameters[36].Value = model.MODIFIEDUSER;
                        parameters[37].Value = model.PACCID;
                        parameters[38].Value = model.ACCNAME;
                        parameters[39].Value = model.PROPERTY;
                        parameters[40].Value = model.GRADE;
                        parameters[41].Value = model.DC;
                        parameters[42].Value = model.CUSTOMERNAME;
                        parameters[43].Value = model.SALE;
                        parameters[44].Value = model.BLNO;
                        // The row count is not checked, so an entity whose GID matches no row is
                        // skipped silently and does not stop the batch.
                        int rows = SqlHelper.ExecuteNonQuery(tran, CommandType.Text, strSql.ToString(), parameters);
                    }
                    
                    // The commit happens only after every entity has been written. An exception on
                    // any row jumps to the catch before this line.
                    tran.Commit();
                    result = 1;
                }
                catch (Exception E)
                {
                    // The rollback undoes the updates already run for earlier entities in the
                    // list. The exception is then rethrown, so neither code is returned.
                    result = -1;
                    tran.Rollback();
                    result = -2;
                    throw E;
                }
                finally
                {
                    SqlHelper.CloseConnection();
                }
            }
            return result;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a T-SQL string literal. For example,
        /// C:\O'Brien becomes C:\O''Brien, and null becomes an empty string.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return (value ?? "").Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in square brackets and doubles any closing bracket, so a]b becomes [a]]b].
        /// This keeps the table name a single quoted identifier.
        /// </summary>
        private static string BracketName(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Turns a list of values joined by the three-character separator ',' into a list of T-SQL
        /// string literals for an IN clause.
        /// </summary>
        private static string QuoteOrdList(string values)
        {
            // Splits only on the full ',' sequence, so the input must not carry outer quotes.
            // 'V1','V2' would split into 'V1 and V2', and the stray quotes would become part of
            // the values.
            string[] items = (values ?? "").Split(new string[] { "','" }, StringSplitOptions.None);
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                if (i > 0) sb.Append(',');
                // Each value has its own quotes doubled before being wrapped. For example, O'K
                // becomes 'O''K', and the items are joined with plain commas.
                sb.Append('\'').Append(items[i].Replace("'", "''")).Append('\'');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Splits on commas, trims each part, and accepts values either bare or already wrapped in
        /// single quotes. It always returns each one as a single escaped literal, so a value that
        /// itself contains a comma is split in two.
        /// </summary>
        private static string QuoteIdList(string values)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string part in (values ?? "").Split(','))
            {
                string item = part.Trim();
                // Only a part that both starts and ends with a quote and has at least two
                // characters is treated as already quoted. A lone ' is kept as a value.
                if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                {
                    // The outer quotes are removed and doubled quotes are collapsed, so that the
                    // next step does not escape them twice. For example, 'o''k' becomes o'k here
                    // and then 'o''k' again below.
                    item = item.Substring(1, item.Length - 2).Replace("''", "'");
                }
                if (sb.Length > 0) sb.Append(',');
                // The length check adds a comma before every item except the first, since every
                // item appends at least its two quotes.
                sb.Append('\'').Append(item.Replace("'", "''")).Append('\'');
            }
            return sb.ToString();
        }
		#endregion  BasicMethod
	}
}
