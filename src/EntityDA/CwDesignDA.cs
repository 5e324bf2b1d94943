/*
 * Maps rows of the cw_design table to and from CwDesignEntity objects through text commands run by
 * the shared SqlHelper. Add and Update bind the same 62 values. Add inserts a new row carrying the
 * entity's GID, and Update rewrites every column except GID on the row with that GID; both stamp
 * MODIFIEDTIME from the server clock. Delete removes one row by GID inside a helper-created
 * transaction, while DeleteList and GetList splice caller-supplied SQL fragments into their
 * statements. GetModel reads one row by column position into an entity, and GetList returns
 * matching rows as a DataSet or null. No state is kept between calls, so the methods can be called
 * in any order and on any instance.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Cw_Design
    /// </summary>
    public class CwDesignDA
    {
        /// <summary>
        /// Holds no fields. Every method builds its own command and gets its connection from
        /// SqlHelper.ConnectionStringLocalTransaction, so one instance can serve any number of
        /// calls.
        /// </summary>
        public CwDesignDA()
        { }

        /// <summary>
        /// Inserts the entity as a new cw_design row. Returns 1 when the server reports at least
        /// one affected row and -1 otherwise. Exceptions raised by SqlHelper.ExecuteNonQuery are
        /// not caught here and reach the caller unchanged.
        /// </summary>
        public int Add(CalbeRo.Models.CwDesignEntity model)
        {
            #region sql
            // The statement text is fixed for every call; only the values vary, and they travel as
            // parameters.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("insert into cw_design(");
            // The column list names 63 columns but only 62 parameters exist, because MODIFIEDTIME
            // is filled by getdate() in the values list. INSERT pairs columns and values by
            // position, so a column added here needs its placeholder at the same position below.
            strSql.Append("GID,FSOFTCODE,TVW,CPVW,CRTW,BPVW,BRTW,ISTCOIIED,ISUAPGE,AMCODE,CANAME,SANAME,DANAME,PANAEM,AFFIXNO,ISATTNOTCVVGV,ISATBGV,ISMGSC,ISVBM,ISCLIENTNAME,ISCOTCODE,ISCUSTNO,ISMBLNO,ISVESSEL,ISVOYNO,ISETD,ISRPCLIENTNAME,ISRPCOTCODE,ISRPMBLNO,ISRPCUSTNO,ISRPVESSEL,ISRPVOYNO,ISRPETD,AR,ARFC,AP,APFC,MBINCOME,MBSPENDING,TMFCI,TMSFC,AABWI,AMBS,AMFCI,AMSFC,OTHERR,OTHERP,EGOL,MODIFIEDUSER,MODIFIEDTIME,ISAPMBSPENDING,APMBSPENDING,ISAPTMSFC,APTMSFC,ISSETTLEMENTS,ISSETTLEMENTSOPEN,DR,DRFC,CR,CRFC,ISBILLNO,ISRPBILLNO,ISFILLSERIALNO)");
            strSql.Append(" values (");
            // getdate() takes the database server's clock, so MODIFIEDTIME on a new row never
            // comes from the entity, even if the caller set it.
            strSql.Append("@GID,@FSOFTCODE,@TVW,@CPVW,@CRTW,@BPVW,@BRTW,@ISTCOIIED,@ISUAPGE,@AMCODE,@CANAME,@SANAME,@DANAME,@PANAEM,@AFFIXNO,@ISATTNOTCVVGV,@ISATBGV,@ISMGSC,@ISVBM,@ISCLIENTNAME,@ISCOTCODE,@ISCUSTNO,@ISMBLNO,@ISVESSEL,@ISVOYNO,@ISETD,@ISRPCLIENTNAME,@ISRPCOTCODE,@ISRPMBLNO,@ISRPCUSTNO,@ISRPVESSEL,@ISRPVOYNO,@ISRPETD,@AR,@ARFC,@AP,@APFC,@MBINCOME,@MBSPENDING,@TMFCI,@TMSFC,@AABWI,@AMBS,@AMFCI,@AMSFC,@OTHERR,@OTHERP,@EGOL,@MODIFIEDUSER,getdate(),@ISAPMBSPENDING,@APMBSPENDING,@ISAPTMSFC,@APTMSFC,@ISSETTLEMENTS,@ISSETTLEMENTSOPEN,@DR,@DRFC,@CR,@CRFC,@ISBILLNO,@ISRPBILLNO,@ISFILLSERIALNO)");
            // The declared sizes limit what is sent. SqlClient cuts strings longer than 20
            // characters, or 36 for GID and MODIFIEDUSER, to that length before they reach the
            // server, instead of rejecting them. The Bit parameters take the entity's boolean
            // flags and the Int parameters take its integer codes.
            SqlParameter[] parameters = {
	            new SqlParameter("@GID", SqlDbType.VarChar,36),
	            new SqlParameter("@FSOFTCODE", SqlDbType.Int,4),
	            new SqlParameter("@TVW", SqlDbType.VarChar,20),
	            new SqlParameter("@CPVW", SqlDbType.VarChar,20),
	            new SqlParameter("@CRTW", SqlDbType.VarChar,20),
	            new SqlParameter("@BPVW", SqlDbType.VarChar,20),
	            new SqlParameter("@BRTW", SqlDbType.VarChar,20),
	            new SqlParameter("@ISTCOIIED", SqlDbType.Bit,1),
	            new SqlParameter("@ISUAPGE", SqlDbType.Bit,1),
	            new SqlParameter("@AMCODE", SqlDbType.Int,4),
	            new SqlParameter("@CANAME", SqlDbType.VarChar,20),
	            new SqlParameter("@SANAME", SqlDbType.VarChar,20),
	            new SqlParameter("@DANAME", SqlDbType.VarChar,20),
	            new SqlParameter("@PANAEM", SqlDbType.VarChar,20),
	            new SqlParameter("@AFFIXNO", SqlDbType.Int,4),
	            new SqlParameter("@ISATTNOTCVVGV", SqlDbType.Bit,1),
	            new SqlParameter("@ISATBGV", SqlDbType.Bit,1),
	            new SqlParameter("@ISMGSC", SqlDbType.Bit,1),
	            new SqlParameter("@ISVBM", SqlDbType.Bit,1),
	            new SqlParameter("@ISCLIENTNAME", SqlDbType.Bit,1),
	            new SqlParameter("@ISCOTCODE", SqlDbType.Bit,1),
	            new SqlParameter("@ISCUSTNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISMBLNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISVESSEL", SqlDbType.Bit,1),
	            new SqlParameter("@ISVOYNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISETD", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPCLIENTNAME", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPCOTCODE", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPMBLNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPCUSTNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPVESSEL", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPVOYNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPETD", SqlDbType.Bit,1),
	            new SqlParameter("@AR", SqlDbType.VarChar,20),
	            new SqlParameter("@ARFC", SqlDbType.VarChar,20),
	            new SqlParameter("@AP", SqlDbType.VarChar,20),
	            new SqlParameter("@APFC", SqlDbType.VarChar,20),
	            new SqlParameter("@MBINCOME", SqlDbType.VarChar,20),
	            new SqlParameter("@MBSPENDING", SqlDbType.VarChar,20),
	            new SqlParameter("@TMFCI", SqlDbType.VarChar,20),
	            new SqlParameter("@TMSFC", SqlDbType.VarChar,20),
	            new SqlParameter("@AABWI", SqlDbType.VarChar,20),
	            new SqlParameter("@AMBS", SqlDbType.VarChar,20),
	            new SqlParameter("@AMFCI", SqlDbType.VarChar,20),
	            new SqlParameter("@AMSFC", SqlDbType.VarChar,20),
	            new SqlParameter("@OTHERR", SqlDbType.VarChar,20),
	            new SqlParameter("@OTHERP", SqlDbType.VarChar,20),
	            new SqlParameter("@EGOL", SqlDbType.VarChar,20),
	            new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
	            new SqlParameter("@ISAPMBSPENDING", SqlDbType.Bit,1),
	            new SqlParameter("@APMBSPENDING", SqlDbType.VarChar,20),
	            new SqlParameter("@ISAPTMSFC", SqlDbType.Bit,1),
	            new SqlParameter("@APTMSFC", SqlDbType.VarChar,20),
	            new SqlParameter("@ISSETTLEMENTS", SqlDbType.Bit,1),
	            new SqlParameter("@ISSETTLEMENTSOPEN", SqlDbType.Bit,1),
	            new SqlParameter("@DR", SqlDbType.VarChar,20),
	            new SqlParameter("@DRFC", SqlDbType.VarChar,20),
	            new SqlParameter("@CR", SqlDbType.VarChar,20),
	            new SqlParameter("@CRFC", SqlDbType.VarChar,20),
	            new SqlParameter("@ISBILLNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISRPBILLNO", SqlDbType.Bit,1),
	            new SqlParameter("@ISFILLSERIALNO", SqlDbType.Bit,1)};
            // Values are assigned by array index, not by name, so each index must match the
            // declaration order above: index 0 is @GID, 48 is @MODIFIEDUSER and 61 is
            // @ISFILLSERIALNO. Inserting a parameter in the middle of the array shifts every later
            // index. A property that is null is assigned as null, because this method does no
            // conversion to DBNull.Value.
            parameters[0].Value = model.GID;
            parameters[1].Value = model.FSOFTCODE;
            parameters[2].Value = model.TVW;
            parameters[3].Value = model.CPVW;
            parameters[4].Value = model.CRTW;
            parameters[5].Value = model.BPVW;
            parameters[6].Value = model.BRTW;
            parameters[7].Value = model.ISTCOIIED;
            parameters[8].Value = model.ISUAPGE;
            parameters[9].Value = model.AMCODE;
            parameters[10].Value = model.CANAME;
            parameters[11].Value = model.SANAME;
            parameters[12].Value = model.DANAME;
            parameters[13].Value = model.PANAEM;
            parameters[14].Value = model.AFFIXNO;
            parameters[15].Value = model.ISATTNOTCVVGV;
            parameters[16].Value = model.ISATBGV;
            parameters[17].Value = model.ISMGSC;
            parameters[18].Value = model.ISVBM;
            parameters[19].Value = model.ISCLIENTNAME;
            parameters[20].Value = model.ISCOTCODE;
            parameters[21].Value = model.ISCUSTNO;
            parameters[22].Value = model.ISMBLNO;
            parameters[23].Value = model.ISVESSEL;
            parameters[24].Value = model.ISVOYNO;
            parameters[25].Value = model.ISETD;
            parameters[26].Value = model.ISRPCLIENTNAME;
            parameters[27].Value = model.ISRPCOTCODE;
            parameters[28].Value = model.ISRPMBLNO;
            parameters[29].Value = model.ISRPCUSTNO;
            parameters[30].Value = model.ISRPVESSEL;
            parameters[31].Value = model.ISRPVOYNO;
            parameters[32].Value = model.ISRPETD;
            parameters[33].Value = model.AR;
            parameters[34].Value = model.ARFC;
            parameters[35].Value = model.AP;
            parameters[36].Value = model.APFC;
            parameters[37].Value = model.MBINCOME;
            parameters[38].Value = model.MBSPENDING;
            parameters[39].Value = model.TMFCI;
            parameters[40].Value = model.TMSFC;
            parameters[41].Value = model.AABWI;
            parameters[42].Value = model.AMBS;
            parameters[43].Value = model.AMFCI;
            parameters[44].Value = model.AMSFC;
            parameters[45].Value = model.OTHERR;
            parameters[46].Value = model.OTHERP;
            parameters[47].Value = model.EGOL;
            parameters[48].Value = model.MODIFIEDUSER;
            parameters[49].Value = model.ISAPMBSPENDING;
            parameters[50].Value = model.APMBSPENDING;
            parameters[51].Value = model.ISAPTMSFC;
            parameters[52].Value = model.APTMSFC;
            parameters[53].Value = model.ISSETTLEMENTS;
            parameters[54].Value = model.ISSETTLEMENTSOPEN;
            parameters[55].Value = model.DR;
            parameters[56].Value = model.DRFC;
            parameters[57].Value = model.CR;
            parameters[58].Value = model.CRFC;
            parameters[59].Value = model.ISBILLNO;
            parameters[60].Value = model.ISRPBILLNO;
            parameters[61].Value = model.ISFILLSERIALNO;
            #endregion sql

            // The result codes are 1 when the insert affected a row and -1 when the reported count
            // is zero or less.
            int iResult = 0;
            // The connection object is created here and handed to SqlHelper. The using block
            // disposes it after the command, whether the command returns or throws.
            using (SqlConnection conn = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                // The helper runs the INSERT on conn with the parameter array and returns the
                // affected-row count, which is 1 when a single-row insert succeeds.
                int rows = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                // A count of 0 or less is treated as failure. This includes -1, which ADO.NET
                // reports when the server returns no rows-affected count.
                if (rows > 0)
                {
                    iResult = 1;
                }
                else
                {
                    iResult = -1;
                }
            }

            return iResult;
        }
        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(CalbeRo.Models.CwDesignEntity model)
        {
            #region sql
            // Rewrites every stored column of the row whose GID equals model.GID. GID is used only
            // as the key and is never changed. Returns 1 when at least one row matched and -1 when
            // none did, so a GID that is not in cw_design gives -1 rather than an exception.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("update cw_design set ");
            strSql.Append("FSOFTCODE=@FSOFTCODE,");
            strSql.Append("TVW=@TVW,");
            strSql.Append("CPVW=@CPVW,");
            strSql.Append("CRTW=@CRTW,");
            strSql.Append("BPVW=@BPVW,");
            strSql.Append("BRTW=@BRTW,");
            strSql.Append("ISTCOIIED=@ISTCOIIED,");
            strSql.Append("ISUAPGE=@ISUAPGE,");
            strSql.Append("AMCODE=@AMCODE,");
            strSql.Append("CANAME=@CANAME,");
            strSql.Append("SANAME=@SANAME,");
            strSql.Append("DANAME=@DANAME,");
            strSql.Append("PANAEM=@PANAEM,");
            strSql.Append("AFFIXNO=@AFFIXNO,");
            strSql.Append("ISATTNOTCVVGV=@ISATTNOTCVVGV,");
            strSql.Append("ISATBGV=@ISATBGV,");
            strSql.Append("ISMGSC=@ISMGSC,");
            strSql.Append("ISVBM=@ISVBM,");
            strSql.Append("ISCLIENTNAME=@ISCLIENTNAME,");
            strSql.Append("ISCOTCODE=@ISCOTCODE,");
            strSql.Append("ISCUSTNO=@ISCUSTNO,");
            strSql.Append("ISMBLNO=@ISMBLNO,");
            strSql.Append("ISVESSEL=@ISVESSEL,");
            strSql.Append("ISVOYNO=@ISVOYNO,");
            strSql.Append("ISETD=@ISETD,");
            strSql.Append("ISRPCLIENTNAME=@ISRPCLIENTNAME,");
            strSql.Append("ISRPCOTCODE=@ISRPCOTCODE,");
            strSql.Append("ISRPMBLNO=@ISRPMBLNO,");
            strSql.Append("ISRPCUSTNO=@ISRPCUSTNO,");
            strSql.Append("ISRPVESSEL=@ISRPVESSEL,");
            strSql.Append("ISRPVOYNO=@ISRPVOYNO,");
            strSql.Append("ISRPETD=@ISRPETD,");
            strSql.Append("AR=@AR,");
            strSql.Append("ARFC=@ARFC,");
            strSql.Append("AP=@AP,");
            strSql.Append("APFC=@APFC,");
            strSql.Append("MBINCOME=@MBINCOME,");
            strSql.Append("MBSPENDING=@MBSPENDING,");
            strSql.Append("TMFCI=@TMFCI,");
            strSql.Append("TMSFC=@TMSFC,");
            strSql.Append("AABWI=@AABWI,");
            strSql.Append("AMBS=@AMBS,");
            strSql.Append("AMFCI=@AMFCI,");
            strSql.Append("AMSFC=@AMSFC,");
            strSql.Append("OTHERR=@OTHERR,");
            strSql.Append("OTHERP=@OTHERP,");
            strSql.Append("EGOL=@EGOL,");
            strSql.Append("MODIFIEDUSER=@MODIFIEDUSER,");
            // MODIFIEDTIME is reset from the server clock on every update, replacing the stored
            // value, and has no parameter of its own.
            strSql.Append("MODIFIEDTIME=getdate(),");
            strSql.Append("ISAPMBSPENDING=@ISAPMBSPENDING,");
            strSql.Append("APMBSPENDING=@APMBSPENDING,");
            strSql.Append("ISAPTMSFC=@ISAPTMSFC,");
            strSql.Append("APTMSFC=@APTMSFC,");
            strSql.Append("ISSETTLEMENTS=@ISSETTLEMENTS, ");
            strSql.Append("ISSETTLEMENTSOPEN=@ISSETTLEMENTSOPEN, ");
            strSql.Append(" DR = @DR , ");
            strSql.Append(" DRFC = @DRFC , ");
            strSql.Append(" CR = @CR , ");
            strSql.Append(" CRFC = @CRFC, ");
            strSql.Append(" ISBILLNO = @ISBILLNO , ");
            strSql.Append(" ISRPBILLNO = @ISRPBILLNO , ");
            // The last assignment has no trailing comma, so the WHERE clause appended next follows
            // it directly. A column added after it needs a comma placed here.
            strSql.Append(" ISFILLSERIALNO = @ISFILLSERIALNO  ");

            // This clause limits the update to rows whose GID equals the 36-character @GID.
            // Without it, every row of cw_design would receive the same values.
            strSql.Append(" where GID = @GID ");
            // Unlike Add, this array starts with @FSOFTCODE, and @GID sits at index 48 between
            // @MODIFIEDUSER and @ISAPMBSPENDING. The server binds placeholders by name, so this
            // order does not change the statement. The index-based assignments below must still
            // follow it exactly.
            SqlParameter[] parameters = {
					
					new SqlParameter("@FSOFTCODE", SqlDbType.Int,4),
					new SqlParameter("@TVW", SqlDbType.VarChar,20),
					new SqlParameter("@CPVW", SqlDbType.VarChar,20),
					new SqlParameter("@CRTW", SqlDbType.VarChar,20),
					new SqlParameter("@BPVW", SqlDbType.VarChar,20),
					new SqlParameter("@BRTW", SqlDbType.VarChar,20),
					new SqlParameter("@ISTCOIIED", SqlDbType.Bit,1),
					new SqlParameter("@ISUAPGE", SqlDbType.Bit,1),
					new SqlParameter("@AMCODE", SqlDbType.Int,4),
					new SqlParameter("@CANAME", SqlDbType.VarChar,20),
					new SqlParameter("@SANAME", SqlDbType.VarChar,20),
					new SqlParameter("@DANAME", SqlDbType.VarChar,20),
					new SqlParameter("@PANAEM", SqlDbType.VarChar,20),
					new SqlParameter("@AFFIXNO", SqlDbType.Int,4),
					new SqlParameter("@ISATTNOTCVVGV", SqlDbType.Bit,1),
					new SqlParameter("@ISATBGV", SqlDbType.Bit,1),
					new SqlParameter("@ISMGSC", SqlDbType.Bit,1),
					new SqlParameter("@ISVBM", SqlDbType.Bit,1),
					new SqlParameter("@ISCLIENTNAME", SqlDbType.Bit,1),
					new SqlParameter("@ISCOTCODE", SqlDbType.Bit,1),
					new SqlParameter("@ISCUSTNO", SqlDbType.Bit,1),
					new SqlParameter("@ISMBLNO", SqlDbType.Bit,1),
					new SqlParameter("@ISVESSEL", SqlDbType.Bit,1),
					new SqlParameter("@ISVOYNO", SqlDbType.Bit,1),
					new SqlParameter("@ISETD", SqlDbType.Bit,1),
					new SqlParameter("@ISRPCLIENTNAME", SqlDbType.Bit,1),
					new SqlParameter("@ISRPCOTCODE", SqlDbType.Bit,1),
					new SqlParameter("@ISRPMBLNO", SqlDbType.Bit,1),
					new SqlParameter("@ISRPCUSTNO", SqlDbType.Bit,1),
					new SqlParameter("@ISRPVESSEL", SqlDbType.Bit,1),
					new SqlParameter("@ISRPVOYNO", SqlDbType.Bit,1),
					new SqlParameter("@ISRPETD", SqlDbType.Bit,1),
					new SqlParameter("@AR", SqlDbType.VarChar,20),
					new SqlParameter("@ARFC", SqlDbType.VarChar,20),
					new SqlParameter("@AP", SqlDbType.VarChar,20),
					new SqlParameter("@APFC", SqlDbType.VarChar,20),
					new SqlParameter("@MBINCOME", SqlDbType.VarChar,20),
					new SqlParameter("@MBSPENDING", SqlDbType.VarChar,20),
					new SqlParameter("@TMFCI", SqlDbType.VarChar,20),
					new SqlParameter("@TMSFC", SqlDbType.VarChar,20),
					new SqlParameter("@AABWI", SqlDbType.VarChar,20),
					new SqlParameter("@AMBS", SqlDbType.VarChar,20),
					new SqlParameter("@AMFCI", SqlDbType.VarChar,20),
					new SqlParameter("@AMSFC", SqlDbType.VarChar,20),
					new SqlParameter("@OTHERR", SqlDbType.VarChar,20),
					new SqlParameter("@OTHERP", SqlDbType.VarChar,20),
					new SqlParameter("@EGOL", SqlDbType.VarChar,20),
					new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar,36),
					new SqlParameter("@GID", SqlDbType.VarChar,36),
					new SqlParameter("@ISAPMBSPENDING", SqlDbType.Bit,1),
					new SqlParameter("@APMBSPENDING", SqlDbType.VarChar,20),
					new SqlParameter("@ISAPTMSFC", SqlDbType.Bit,1),
					new SqlParameter("@APTMSFC", SqlDbType.VarChar,20),
					new SqlParameter("@ISSETTLEMENTS", SqlDbType.Bit,1),
					new SqlParameter("@ISSETTLEMENTSOPEN", SqlDbType.Bit,1),
					new SqlParameter("@DR", SqlDbType.VarChar,20),
					new SqlParameter("@DRFC", SqlDbType.VarChar,20),
					new SqlParameter("@CR", SqlDbType.VarChar,20),
					new SqlParameter("@CRFC", SqlDbType.VarChar,20),
					new SqlParameter("@ISBILLNO", SqlDbType.Bit,1),
					new SqlParameter("@ISRPBILLNO", SqlDbType.Bit,1),
					new SqlParameter("@ISFILLSERIALNO", SqlDbType.Bit,1)};
            // Each index here mirrors the array above, not the one in Add. For example, index 47
            // is MODIFIEDUSER, 48 is GID and 49 is ISAPMBSPENDING, whereas in Add index 48 holds
            // MODIFIEDUSER. Copying an assignment between the two methods without changing its
            // index sends the value under the wrong parameter name, or fails on a type mismatch.
            parameters[0].Value = model.FSOFTCODE;
            parameters[1].Value = model.TVW;
            parameters[2].Value = model.CPVW;
            parameters[3].Value = model.CRTW;
            parameters[4].Value = model.BPVW;
            parameters[5].Value = model.BRTW;
            parameters[6].Value = model.ISTCOIIED;
            parameters[7].Value = model.ISUAPGE;
            parameters[8].Value = model.AMCODE;
            parameters[9].Value = model.CANAME;
            parameters[10].Value = model.SANAME;
            parameters[11].Value = model.DANAME;
            parameters[12].Value = model.PANAEM;
            parameters[13].Value = model.AFFIXNO;
            parameters[14].Value = model.ISATTNOTCVVGV;
            parameters[15].Value = model.ISATBGV;
            parameters[16].Value = model.ISMGSC;
            parameters[17].Value = model.ISVBM;
            parameters[18].Value = model.ISCLIENTNAME;
            parameters[19].Value = model.ISCOTCODE;
            parameters[20].Value = model.ISCUSTNO;
            parameters[21].Value = model.ISMBLNO;
            parameters[22].Value = model.ISVESSEL;
            parameters[23].Value = model.ISVOYNO;
            parameters[24].Value = model.ISETD;
            parameters[25].Value = model.ISRPCLIENTNAME;
            parameters[26].Value = model.ISRPCOTCODE;
            parameters[27].Value = model.ISRPMBLNO;
            parameters[28].Value = model.ISRPCUSTNO;
            parameters[29].Value = model.ISRPVESSEL;
            parameters[30].Value = model.ISRPVOYNO;
            parameters[31].Value = model.ISRPETD;
            parameters[32].Value = model.AR;
            parameters[33].Value = model.ARFC;
            parameters[34].Value = model.AP;
            parameters[35].Value = model.APFC;
            parameters[36].Value = model.MBINCOME;
            parameters[37].Value = model.MBSPENDING;
            parameters[38].Value = model.TMFCI;
            parameters[39].Value = model.TMSFC;
            parameters[40].Value = model.AABWI;
            parameters[41].Value = model.AMBS;
            parameters[42].Value = model.AMFCI;
            parameters[43].Value = model.AMSFC;
            parameters[44].Value = model.OTHERR;
            parameters[45].Value = model.OTHERP;
            parameters[46].Value = model.EGOL;
            parameters[47].Value = model.MODIFIEDUSER;
            // GID appears only in the WHERE clause. A model.GID that matches no stored key makes
            // the update affect zero rows.
            parameters[48].Value = model.GID;
            parameters[49].Value = model.ISAPMBSPENDING;
            parameters[50].Value = model.APMBSPENDING;
            parameters[51].Value = model.ISAPTMSFC;
            parameters[52].Value = model.APTMSFC;
            parameters[53].Value = model.ISSETTLEMENTS;
            parameters[54].Value = model.ISSETTLEMENTSOPEN;
            parameters[55].Value = model.DR;
            parameters[56].Value = model.DRFC;
            parameters[57].Value = model.CR;
            parameters[58].Value = model.CRFC;
            parameters[59].Value = model.ISBILLNO;
            parameters[60].Value = model.ISRPBILLNO;
            parameters[61].Value = model.ISFILLSERIALNO;
            #endregion sql

            int iResult = 0;
            // As in Add, the using block disposes the connection object once the helper returns or
            // throws.
            using (SqlConnection conn = new SqlConnection(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                // rows counts the rows matched by GID. When the GID identifies one row the count
                // is 1; when it is missing the count is 0, which leads to -1 below.
                int rows = CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(conn, CommandType.Text, strSql.ToString(), parameters);
                if (rows > 0)
                {
                    iResult = 1;
                }
                else
                {
                    // This branch is reached when no row has model.GID, and the table is left
                    // unchanged.
                    iResult = -1;
                }
            }
            return iResult;
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        public int Delete(string GID)
        {
            #region sql
            // Removes the row whose GID matches. Returns 1 whenever the command runs without
            // throwing, including when no row had that GID, because the affected-row count is not
            // read.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from cw_design ");
            strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            // GID is bound by value as VarChar(36); a longer string is cut to 36 characters before
            // the comparison.
            parameters[0].Value = GID;
            #endregion sql

            int iResult = 0;
            // SqlHelper.BeginTransaction creates a transaction from the same connection string.
            // The using block disposes the transaction object after commit, after rollback, or
            // while an exception propagates.
            using (SqlTransaction sqlTran = CalbeRo.DataAccess.SqlHelper.BeginTransaction(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction))
            {
                try
                {
                    CalbeRo.DataAccess.SqlHelper.ExecuteNonQuery(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters);
                    // iResult is set before Commit. If Commit itself throws, control still goes to
                    // the catch block below.
                    iResult = 1;
                    sqlTran.Commit();
                }
                catch (Exception ex)
                {
                    // On any exception the transaction is rolled back and the exception is
                    // rethrown, so a failed delete reaches the caller as an exception rather than
                    // as a numeric result.
                    iResult = -1;
                    sqlTran.Rollback();
                    iResult = -2;
                    throw ex;
                }
                finally
                {
                    // Runs on the commit path and on the rollback path, including while an
                    // exception is propagating, so SqlHelper.CloseConnection is called once per
                    // Delete call.
                    CalbeRo.DataAccess.SqlHelper.CloseConnection();
                }
            }

            return iResult;
        }
        /// <summary>
        /// 批量删除数据
        /// </summary>
        public bool DeleteList(string selGID)
        {
            #region sql
            // Deletes the rows selected by a fragment the caller builds. It returns the bool that
            // SqlHelper.ExecuteSqlCommand reports.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("delete from cw_design ");
            // The base condition 1<0 is always false, so an empty or null selGID deletes nothing.
            // Rows are removed only when selGID extends the clause. For example, " or GID='x' or
            // GID='y'" gives "where 1<0 or GID='x' or GID='y'", while a fragment starting with
            // "and" matches no row. selGID is appended as raw SQL text, so the caller supplies the
            // quoting of each GID.
            strSql.Append(" where 1<0 " + selGID);

            // No row count is examined here; the meaning of true and false is whatever
            // SqlHelper.ExecuteSqlCommand defines.
            bool iResult = CalbeRo.DataAccess.SqlHelper.ExecuteSqlCommand(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            #endregion sql

            return iResult;
        }

        /// <summary>
        /// Looks up one row by GID and copies it into a new CwDesignEntity. The entity is created
        /// before the first Read, so a GID with no row yields an entity with default property
        /// values rather than null. Callers that need to detect a missing row must look at its
        /// properties, not at the reference.
        /// </summary>
        public CalbeRo.Models.CwDesignEntity GetModel(string GID)
        {
            CalbeRo.Models.CwDesignEntity model = null;

            #region sql
            StringBuilder strSql = new StringBuilder();
            // The order of this column list fixes the ordinals read below: GID is ordinal 0,
            // MODIFIEDTIME is 49 and ISFILLSERIALNO is 62. Because of top 1, the loop runs at most
            // once even if several rows share a GID.
            strSql.Append("select top 1 GID,FSOFTCODE,TVW,CPVW,CRTW,BPVW,BRTW,ISTCOIIED,ISUAPGE,AMCODE,CANAME,SANAME,DANAME,PANAEM,AFFIXNO,ISATTNOTCVVGV,ISATBGV,ISMGSC,ISVBM,ISCLIENTNAME,ISCOTCODE,ISCUSTNO,ISMBLNO,ISVESSEL,ISVOYNO,ISETD,ISRPCLIENTNAME,ISRPCOTCODE,ISRPMBLNO,ISRPCUSTNO,ISRPVESSEL,ISRPVOYNO,ISRPETD,AR,ARFC,AP,APFC,MBINCOME,MBSPENDING,TMFCI,TMSFC,AABWI,AMBS,AMFCI,AMSFC,OTHERR,OTHERP,EGOL,MODIFIEDUSER,MODIFIEDTIME,ISAPMBSPENDING,APMBSPENDING,ISAPTMSFC,APTMSFC,ISSETTLEMENTS,ISSETTLEMENTSOPEN,DR,DRFC,CR,CRFC,ISBILLNO,ISRPBILLNO,ISFILLSERIALNO from cw_design ");
            strSql.Append(" where GID=@GID ");
            SqlParameter[] parameters = {
					new SqlParameter("@GID", SqlDbType.VarChar,36)			};
            parameters[0].Value = GID;
            #endregion sql

            // The using block disposes the reader after mapping, or when an exception leaves the
            // block.
            using (SqlDataReader reader = CalbeRo.DataAccess.SqlHelper.ExecuteReader(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, CommandType.Text, strSql.ToString(), parameters))
            {
                try
                {
                    // The entity exists before any row is read, which is why the method returns an
                    // object even when the query finds nothing.
                    model = new CalbeRo.Models.CwDesignEntity();
                    // Each column is checked with IsDBNull before its typed getter, because
                    // GetString, GetInt32, GetBoolean and GetDateTime throw on a database NULL. A
                    // NULL column leaves the property at whatever value the entity's constructor
                    // gave it.
                    while (reader.Read())
                    {

                        if (!reader.IsDBNull(0))
                        {
                            model.GID = reader.GetString(0);
                        }

                        if (!reader.IsDBNull(1))
                        {
                            // GetInt32 requires the column at ordinal 1 to be an int column. A
                            // type mismatch here throws InvalidCastException, which reaches the
                            // caller through the catch block.
                            model.FSOFTCODE = reader.GetInt32(1);
                        }

                        if (!reader.IsDBNull(2))
                        {
                            model.TVW = reader.GetString(2);
                        }

                        if (!reader.IsDBNull(3))
                        {
                            model.CPVW = reader.GetString(3);
                        }

                        if (!reader.IsDBNull(4))
                        {
                            model.CRTW = reader.GetString(4);
                        }

                        if (!reader.IsDBNull(5))
                        {
                            model.BPVW = reader.GetString(5);
                        }

                        if (!reader.IsDBNull(6))
                        {
                            model.BRTW = reader.GetString(6);
                        }

                        if (!reader.IsDBNull(7))
                        {
                            // Ordinals 7 and 8 are bit columns read with GetBoolean. The other
                            // flag columns, such as ISATTNOTCVVGV at 15 and ISRPETD at 32, follow
                            // the same pattern.
                            model.ISTCOIIED = reader.GetBoolean(7);
                        }

                        if (!reader.IsDBNull(8))
                        {
                            model.ISUAPGE = reader.GetBoolean(8);
                        }

                        if (!reader.IsDBNull(9))
                        {
                            model.AMCODE = reader.GetInt32(9);
                        }

                        if (!reader.IsDBNull(10))
                        {
                            model.CANAME = reader.GetString(10);
                        }

                        if (!reader.IsDBNull(11))
                        {
                            model.SANAME = reader.GetString(11);
                        }

                        if (!reader.IsDBNull(12))
                        {
                            model.DANAME = reader.GetString(12);
                        }

                        if (!reader.IsDBNull(13))
                        {
                            model.PANAEM = reader.GetString(13);
                        }

                        if (!reader.IsDBNull(14))
                        {
                            model.AFFIXNO = reader.GetInt32(14);
                        }

                        if (!reader.IsDBNull(15))
                        {
                            model.ISATTNOTCVVGV = reader.GetBoolean(15);
                        }

                        if (!reader.IsDBNull(16))
                        {
                            model.ISATBGV = reader.GetBoolean(16);
                        }

                        if (!reader.IsDBNull(17))
                        {
                            model.ISMGSC = reader.GetBoolean(17);
                        }

                        if (!reader.IsDBNull(18))
                        {
                            model.ISVBM = reader.GetBoolean(18);
                        }

                        if (!reader.IsDBNull(19))
                        {
                            model.ISCLIENTNAME = reader.GetBoolean(19);
                        }

                        if (!reader.IsDBNull(20))
                        {
                            model.ISCOTCODE = reader.GetBoolean(20);
                        }

                        if (!reader.IsDBNull(21))
                        {
                            model.ISCUSTNO = reader.GetBoolean(21);
                        }

                        if (!reader.IsDBNull(22))
                        {
                            model.ISMBLNO = reader.GetBoolean(22);
                        }

                        if (!reader.IsDBNull(23))
                        {
                            model.ISVESSEL = reader.GetBoolean(23);
                        }

                        if (!reader.IsDBNull(24))
                        {
                            model.ISVOYNO = reader.GetBoolean(24);
                        }

                        if (!reader.IsDBNull(25))
                        {
                            model.ISETD = reader.GetBoolean(25);
                        }

                        if (!reader.IsDBNull(26))
                        {
                            model.ISRPCLIENTNAME = reader.GetBoolean(26);
                        }

                        if (!reader.IsDBNull(27))
                        {
                            model.ISRPCOTCODE = reader.GetBoolean(27);
                        }

                        if (!reader.IsDBNull(28))
                        {
                            model.ISRPMBLNO = reader.GetBoolean(28);
                        }

                        if (!reader.IsDBNull(29))
                        {
                            model.ISRPCUSTNO = reader.GetBoolean(29);
                        }

                        if (!reader.IsDBNull(30))
                        {
                            model.ISRPVESSEL = reader.GetBoolean(30);
                        }

                        if (!reader.IsDBNull(31))
                        {
                            model.ISRPVOYNO = reader.GetBoolean(31);
                        }

                        if (!reader.IsDBNull(32))
                        {
                            model.ISRPETD = reader.GetBoolean(32);
                        }

                        if (!reader.IsDBNull(33))
                        {
                            // Ordinals 33 to 48 are the character columns from AR to MODIFIEDUSER,
                            // in the same order as the select list above.
                            model.AR = reader.GetString(33);
                        }

                        if (!reader.IsDBNull(34))
                        {
                            model.ARFC = reader.GetString(34);
                        }

                        if (!reader.IsDBNull(35))
                        {
                            model.AP = reader.GetString(35);
                        }

                        if (!reader.IsDBNull(36))
                        {
                            model.APFC = reader.GetString(36);
                        }

                        if (!reader.IsDBNull(37))
                        {
                            model.MBINCOME = reader.GetString(37);
                        }

                        if (!reader.IsDBNull(38))
                        {
                            model.MBSPENDING = reader.GetString(38);
                        }

                        if (!reader.IsDBNull(39))
                        {
                            model.TMFCI = reader.GetString(39);
                        }

                        if (!reader.IsDBNull(40))
                        {
                            model.TMSFC = reader.GetString(40);
                        }

                        if (!reader.IsDBNull(41))
                        {
                            model.AABWI = reader.GetString(41);
                        }

                        if (!reader.IsDBNull(42))
                        {
                            model.AMBS = reader.GetString(42);
                        }

                        if (!reader.IsDBNull(43))
                        {
                            model.AMFCI = reader.GetString(43);
                        }

                        if (!reader.IsDBNull(44))
                        {
                            model.AMSFC = reader.GetString(44);
                        }

                        if (!reader.IsDBNull(45))
                        {
                            model.OTHERR = reader.GetString(45);
                        }

                        if (!reader.IsDBNull(46))
                        {
                            model.OTHERP = reader.GetString(46);
                        }

                        if (!reader.IsDBNull(47))
                        {
                            model.EGOL = reader.GetString(47);
                        }

                        if (!reader.IsDBNull(48))
                        {
                            model.MODIFIEDUSER = reader.GetString(48);
                        }

                        if (!reader.IsDBNull(49))
                        {
                            // MODIFIEDTIME, at ordinal 49, is the only datetime column read. Add
                            // and Update only ever write it through getdate().
                            model.MODIFIEDTIME = reader.GetDateTime(49);
                        }

                        if (!reader.IsDBNull(50))
                        {
                            // Ordinal 50 comes right after MODIFIEDTIME. Inserting a column into
                            // the select list before this point shifts every later ordinal by one,
                            // so a getter would then read the wrong column or throw on a type
                            // mismatch.
                            model.ISAPMBSPENDING = reader.GetBoolean(50);
                        }

                        if (!reader.IsDBNull(51))
                        {
                            model.APMBSPENDING = reader.GetString(51);
                        }

                        if (!reader.IsDBNull(52))
                        {
                            model.ISAPTMSFC = reader.GetBoolean(52);
                        }

                        if (!reader.IsDBNull(53))
                        {
                            model.APTMSFC = reader.GetString(53);
                        }

                        if (!reader.IsDBNull(54))
                        {
                            model.ISSETTLEMENTS = reader.GetBoolean(54);
                        }

                        if (!reader.IsDBNull(55))
                        {
                            model.ISSETTLEMENTSOPEN = reader.GetBoolean(55);
                        }

                        if (!reader.IsDBNull(56))
                        {
                            model.DR = reader.GetString(56);
                        }

                        if (!reader.IsDBNull(57))
                        {
                            model.DRFC = reader.GetString(57);
                        }

                        if (!reader.IsDBNull(58))
                        {
                            model.CR = reader.GetString(58);
                        }

                        if (!reader.IsDBNull(59))
                        {
                            model.CRFC = reader.GetString(59);
                        }

                        if (!reader.IsDBNull(60))
                        {
                            model.ISBILLNO = reader.GetBoolean(60);
                        }

                        if (!reader.IsDBNull(61))
                        {
                            model.ISRPBILLNO = reader.GetBoolean(61);
                        }

                        if (!reader.IsDBNull(62))
                        {
                            // ISFILLSERIALNO, at ordinal 62, is the last of the 63 selected
                            // columns. A column added to the select list needs its own IsDBNull
                            // check and getter here.
                            model.ISFILLSERIALNO = reader.GetBoolean(62);
                        }

                    }
                }
                catch (System.Exception ex)
                {
                    // Any read or cast failure propagates to the caller, so no partly filled
                    // entity is returned on error.
                    throw ex;
                }
            }
            // The result is never null when the method returns normally; it is either the mapped
            // row or an entity with default values.
            return model;
        }
        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            #region sql
            // Returns every cw_design column for the rows matching a condition written by the
            // caller, or null when nothing matches.
            StringBuilder strSql = new StringBuilder();
            strSql.Append("select GID,FSOFTCODE,TVW,CPVW,CRTW,BPVW,BRTW,ISTCOIIED,ISUAPGE,AMCODE,CANAME,SANAME,DANAME,PANAEM,AFFIXNO,ISATTNOTCVVGV,ISATBGV,ISMGSC,ISVBM,ISCLIENTNAME,ISCOTCODE,ISCUSTNO,ISMBLNO,ISVESSEL,ISVOYNO,ISETD,ISRPCLIENTNAME,ISRPCOTCODE,ISRPMBLNO,ISRPCUSTNO,ISRPVESSEL,ISRPVOYNO,ISRPETD,AR,ARFC,AP,APFC,MBINCOME,MBSPENDING,TMFCI,TMSFC,AABWI,AMBS,AMFCI,AMSFC,OTHERR,OTHERP,EGOL,MODIFIEDUSER,MODIFIEDTIME,ISAPMBSPENDING,APMBSPENDING,ISAPTMSFC,APTMSFC,ISSETTLEMENTS,ISSETTLEMENTSOPEN,DR,DRFC,CR,CRFC,ISBILLNO,ISRPBILLNO,ISFILLSERIALNO ");
            strSql.Append(" FROM cw_design ");
            // strWhere must not be null, because Trim is called on it. An empty or all-whitespace
            // string drops the WHERE clause, so the whole table is returned. A non-empty value is
            // inserted as raw SQL; for example, "ISSETTLEMENTS=1" produces "... FROM cw_design
            // where ISSETTLEMENTS=1".
            if (strWhere.Trim() != "")
            {
                strSql.Append(" where " + strWhere);
            }
            #endregion sql

            // OpenSqlDataSet runs the built statement without parameters; filling the DataSet is
            // left to the helper.
            DataSet ds = CalbeRo.DataAccess.SqlHelper.OpenSqlDataSet(CalbeRo.DataAccess.SqlHelper.ConnectionStringLocalTransaction, strSql.ToString());
            try
            {
                // A DataSet whose first table is empty is turned into null, so callers receive
                // null for no rows, never an empty table.
                if (!(ds.Tables[0].Rows.Count > 0))
                {
                    ds = null;
                }
            }
            catch
            {
                // This also covers a null DataSet, or one without tables, coming from the helper.
                // Reading Tables[0] then throws, and the result becomes null as well.
                ds = null;
            }

            // The result is either a DataSet whose first table has at least one row, or null.
            return ds;
        }
    }
}
