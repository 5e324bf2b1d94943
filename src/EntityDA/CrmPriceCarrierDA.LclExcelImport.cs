/*
 * Imports flagged LCL price rows from a spreadsheet DataSet into crm_price_carrier, one row at a
 * time. For each row marked Y, a lookup by destination, carrier, the LCL type and the company
 * picks the path. A match is updated in place with values from the sheet and zeroed container
 * rates. No match is inserted as a new entry with a fresh GID and the company's default loading
 * port. The loading port is read once before the loop and shared by every insert, count holds each
 * row's status, and ret keeps the first failing status; the method returns one status code rather
 * than a row total.
 */
using CalbeRo.DataAccess;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// CRM船公司运价DA类
    /// </summary>
    public partial class CrmPriceCarrierDA
    {
        /// <summary>
        /// Insert Info ExcelLCL
        /// </summary>
        /// <param name="dsexcel">Execl ds</param>
        /// <param name="strUserID">当前系统登录用户ID</param>
        public int InsertInfoExcelLCL(DataSet dsexcel, string strUserID, string strCORPID)
        {
            //调用T_ALL_DA，查询配置
            T_ALL_DA bllTAll = new T_ALL_DA();
            // count is rewritten for every row. It is 1 after a successful write, -6 or -7 when an
            // update or insert touches nothing, -1 when the lookup returns no DataSet, and -9 for
            // an unflagged row. Its last per-row value is thrown away at the end of the data
            // branch, where the summary built from ret replaces it.
            int count = 0;
            // ret is the running summary, and only flagged rows change it. It starts at 0, which
            // means no flagged row has been handled yet. For example, flagged results 1, -6, 1
            // move ret to 1, then to -6, and it then stays at -6. Results 1, 1 leave it at 1.
            int ret = 0;
            // The loading port comes from the default settings of the company linked to the
            // importing user. It is looked up once, before the loop, and only new entries use it.
            // Updated entries keep their existing PODLOAD. A null user ID becomes an empty string,
            // and single quotes are doubled before the ID is placed in the subquery text.
            string PODLOAD = bllTAll.GetStrSQL("PORTLOAD", @"select PORTLOAD from subcomp_seae_def where CORPID=(select GID from company where GID=(select COMPANYID from user_company where USERID='" + (strUserID ?? "").Replace("'", "''") + @"') and ISDELETED=0 and ISDISABLE=0)");

            //如果有数据
            if (dsexcel.Tables[0].Rows.Count > 0)
            {
                // Only the first table is checked for rows, but every table in the set is then
                // walked. Each table must carry the same column names.
                foreach (DataTable table in dsexcel.Tables)
                {
                    // Rows are taken table by table, then row by row. Each row is looked up and
                    // written before the next one starts, so a later row's lookup sees what
                    // earlier rows wrote. Unflagged rows set count to -9 but leave ret alone, so
                    // they never hide a failure or a success that came before them.
                    foreach (DataRow row in table.Rows)
                    {
                        // Only rows whose FLAG column is exactly "Y" after trimming are imported.
                        // The match is case-sensitive, so "y" or "Yes" counts as unflagged. This
                        // line also needs a FLAG column in every table, or the indexer throws.
                        if (row["FLAG"].ToString().Trim().Equals("Y"))
                        {
                            // The try block covers the lookup, the parameter setup and the write
                            // for one row. A throw anywhere inside leaves the loop, so rows after
                            // it in the sheet are not processed at all. Examples are a column
                            // missing from the table or a date the server cannot convert.
                            try
                            {
                                // The null check covers only a null reference. A DBNull cell turns
                                // into an empty string through ToString.
                                string stre = (row["DESTINATION"] == null ? "" : row["DESTINATION"].ToString().Trim());  //目的港
                                // The trimmed carrier is the second half of the lookup key. A
                                // blank cell gives CARRIER='', which matches stored entries with
                                // an empty carrier but not entries where the column is NULL. In
                                // that case the insert path is taken and a new entry with an empty
                                // carrier is written.
                                string strf = (row["CARRIER"] == null ? "" : row["CARRIER"].ToString().Trim());
                                // The lookup key is destination, carrier, TYPE='LCL' and company.
                                // The update's WHERE clause uses the same four conditions, so a
                                // change to one must be made to the other. Otherwise a row could
                                // be found here and then not updated, or the reverse. Single
                                // quotes are doubled so names like "XI'AN" stay inside the
                                // literal.
                                string strxx = "select GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,VALIDDATE,EFFECTIVEDATE,INPUTBY,INPUTTIME,MODIFYTIME,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,[20GP0],[20GP1],[20GP2],[20GP3],[40GP0],[40GP1],[40GP2],[40GP3],[40HQ0],[40HQ1],[40HQ2],[40HQ3],[45HQ0],[45HQ1],[45HQ2],[45HQ3],MODIFIEDUSER,ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,REMARK,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLCOST,LCLPRICE,CISF,REMARK2,CORPID,[40RH0],[40RH1],[40RH2],[40RH3],PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH,PIRICEVIAPORT,[20RS0],[20RS1],[20RS2],[20RS3],[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS],[40NOR0],[40NOR1],[40NOR2],[40NOR3],[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR] "
                                    + "from crm_price_carrier where DESTINATION='" + stre.Replace("'", "''") + "' and CARRIER='" + strf.Replace("'", "''") + "' and TYPE='LCL' and CORPID='" + strCORPID.Trim().Replace("'", "''") + "'";
                                // The lookup runs on the same connection string as the writes that
                                // follow, and its result alone picks the branch. A missing DataSet
                                // gives -1 with no write. An empty first table leads to the
                                // insert. One or more rows lead to the update.
                                DataSet dsx = SqlHelper.OpenSqlDataSet(SqlHelper.ConnectionStringLocalTransaction, strxx);
                                // A null DataSet from the lookup takes the -1 path, and neither an
                                // update nor an insert is attempted for this row.
                                if (dsx != null)
                                {
                                    // Any match, even more than one, takes the update path. The
                                    // update then applies to every matching entry.
                                    if (dsx.Tables[0].Rows.Count > 0)//修改
                                    {
                                        // The values below are assigned by array index, not by
                                        // parameter name. Adding, removing or reordering an entry
                                        // shifts every later index. Existing index: 0 port of
                                        // discharge, 1 carrier, 2 ETD, 3 TT, 4 VIA, 5-10 text
                                        // fields, 11-46 container decimals, 47 REMARK, 48
                                        // MODIFIEDUSER, 49-56 fee and LCL fields, 57 REMARK2, 58
                                        // DESTINATION, 59 CORPID, 60-75 40'RH decimals, 76
                                        // PIRICEVIAPORT, 77-108 the 20'RS and 40'NOR decimals.
                                        SqlParameter[] param = {
                                                       new SqlParameter(PARM_MODULE_PORTDISCHARGE,SqlDbType.VarChar,60),   //@目的港
                                                        new SqlParameter(PARM_MODULE_CARRIER,SqlDbType.VarChar,50),   //@船公司
                                                          new SqlParameter(PARM_MODULE_ETD,SqlDbType.VarChar,50),   //@截关
                                                           new SqlParameter(PARM_MODULE_TT,SqlDbType.VarChar,50),   //@内容描述
                                                            new SqlParameter("@VIA",SqlDbType.VarChar,60),   //@途径
                                                             new SqlParameter("@POC",SqlDbType.VarChar,100),   //@目的地附注
                                                              new SqlParameter("@SVC",SqlDbType.VarChar,50),   //@SVC
                                                               new SqlParameter("@LANE",SqlDbType.VarChar,50),   //@Lane
                                                                new SqlParameter("@CARRIERLANE",SqlDbType.VarChar,50),  //@CARRIERLANE 航线
                                                                 new SqlParameter("@OWS",SqlDbType.VarChar,200),  //@OWS 代理名称
                                                        new SqlParameter("@COMMODITY",SqlDbType.VarChar,1024),   //@内容
                                                        new SqlParameter("@D_20GP0",SqlDbType.Decimal),   //@20'普货基本运价
                                                        new SqlParameter("@D_20GP1",SqlDbType.Decimal),   //@20'普货销售价
                                                        new SqlParameter("@D_40GP0",SqlDbType.Decimal),   //@40'普货基本运价
                                                        new SqlParameter("@D_40GP1",SqlDbType.Decimal),   //@40'普货销售价                                                        
                                                        new SqlParameter("@D_40HQ0",SqlDbType.Decimal),   //@40'高柜基本运价
                                                        new SqlParameter("@D_40HQ1",SqlDbType.Decimal),   //@40'高柜销售价
                                                        new SqlParameter("@PROFIT20GP1",SqlDbType.Decimal),   //@20'普货预计毛利
                                                        new SqlParameter("@PROFIT40GP1",SqlDbType.Decimal),   //@40'普货预计毛利
                                                        new SqlParameter("@PROFIT40HQ1",SqlDbType.Decimal),   //@40'高柜预计毛利
                                                        new SqlParameter("@OF20GP",SqlDbType.Decimal),   //@20'普货销售OF
                                                        new SqlParameter("@BAF20GP",SqlDbType.Decimal),   //@20'普货销售BAF                                                        
                                                        new SqlParameter("@CAF20GP",SqlDbType.Decimal),   //@20'普货销售CAF
                                                        new SqlParameter("@PSS20GP",SqlDbType.Decimal),   //@20'普货销售PSS
                                                        new SqlParameter("@GRI20GP",SqlDbType.Decimal),   //@20'普货销售其他
                                                        new SqlParameter("@INLAND20GP",SqlDbType.Decimal),   //@20'普货销售Inland
                                                        new SqlParameter("@ISPS20GP",SqlDbType.Decimal),   //@20'普货销售ISPS
                                                        new SqlParameter("@SZ20GP",SqlDbType.Decimal),   //@20'普货销售THC-SZ
                                                        new SqlParameter("@AG20GP",SqlDbType.Decimal),   //@20'普货销售THC-AG
                                                        new SqlParameter("@OF40GP",SqlDbType.Decimal),   //@40'普货销售OF
                                                        new SqlParameter("@BAF40GP",SqlDbType.Decimal),   //@40'普货销售BAF
                                                        new SqlParameter("@CAF40GP",SqlDbType.Decimal),   //@40'普货销售CAF                                                        
                                                        new SqlParameter("@PSS40GP",SqlDbType.Decimal),   //@40'普货销售PSS
                                                        new SqlParameter("@GRI40GP",SqlDbType.Decimal),   //@40'普货销售其他
                                                        new SqlParameter("@INLAND40GP",SqlDbType.Decimal),   //@40'普货销售Inland
                                                        new SqlParameter("@ISPS40GP",SqlDbType.Decimal),   //@40'普货销售ISPS
                                                        new SqlParameter("@SZ40GP",SqlDbType.Decimal),   //@40'普货销售THC-SZ
                                                        new SqlParameter("@AG40GP",SqlDbType.Decimal),   //@40'普货销售THC-AG
                                                        
                                                        new SqlParameter("@OF40HQ",SqlDbType.Decimal),   //@40'高柜销售OF
                                                        new SqlParameter("@BAF40HQ",SqlDbType.Decimal),   //@40'高柜销售BAF                                                        
                                                        new SqlParameter("@CAF40HQ",SqlDbType.Decimal),   //@40'高柜销售CAF
                                                        new SqlParameter("@PSS40HQ",SqlDbType.Decimal),   //@40'高柜销售PSS
                                                        new SqlParameter("@GRI40HQ",SqlDbType.Decimal),   //@40'高柜销售其他
                                                        new SqlParameter("@INLAND40HQ",SqlDbType.Decimal),   //@40'高柜销售Inland
                                                        new SqlParameter("@ISPS40HQ",SqlDbType.Decimal),   //@40'高柜销售ISPS
                                                        new SqlParameter("@SZ40HQ",SqlDbType.Decimal),   //@40'高柜销售THC-SZ
                                                        new SqlParameter("@AG40HQ",SqlDbType.Decimal),   //@40'高柜销售THC-AG
                                                       
                                                        new SqlParameter("@REMARK",SqlDbType.VarChar,1024),//备注                                           
                                                        new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),   //@修改人员
                                                        //增加EXECL导入字段，用户操作
                                                        new SqlParameter("@CARRIERCN",SqlDbType.VarChar,100),//承运商全称
                                                        new SqlParameter("@BOOKINGFEE",SqlDbType.VarChar,50),//揽货费
                                                        new SqlParameter("@CTNFEE",SqlDbType.VarChar,50),//装柜费
                                                        new SqlParameter("@THCFEE",SqlDbType.VarChar,50),   //拼箱操作费
                                                        new SqlParameter("@FILEFEE",SqlDbType.VarChar,50),  //拆箱费
                                                        new SqlParameter("@LCLCOST",SqlDbType.VarChar,50),  //Rates/CBM
                                                        new SqlParameter("@LCLPRICE",SqlDbType.VarChar,50),  //IPI
                                                        new SqlParameter("@CISF",SqlDbType.VarChar,50),    //文件/柜                                               
                                                        new SqlParameter("@REMARK2",SqlDbType.VarChar,1024),//标准备注1"
                                                        new SqlParameter("@DESTINATION",SqlDbType.VarChar,60),   //目的港
                                                        new SqlParameter("@CORPID",SqlDbType.VarChar,36),   //@org_id
                                                    
                                                        new SqlParameter("@D_40RH0",SqlDbType.Decimal,9), //@40\'RH'高柜基本运价
                                                        new SqlParameter("@D_40RH1",SqlDbType.Decimal,9), //@40\'RH'高柜销售价
                                                        new SqlParameter("@D_40RH2",SqlDbType.Decimal,9), //@40\'RH'高柜整柜销售价
                                                        new SqlParameter("@D_40RH3",SqlDbType.Decimal,9), //@40\'RH'高柜拆零销售价
                                                        new SqlParameter("@PROFIT40RH1",SqlDbType.Decimal,9), //@40\'RH'高柜预计毛利
                                                        new SqlParameter("@PROFIT40RH2",SqlDbType.Decimal,9), //@40\'RH'高柜整柜预计毛利
                                                        new SqlParameter("@PROFIT40RH3",SqlDbType.Decimal,9), //@40\'RH'高柜拆零预计毛利
                                                        new SqlParameter("@OF40RH",SqlDbType.Decimal,9), //@40\'RH'销售OF
                                                        new SqlParameter("@BAF40RH",SqlDbType.Decimal,9), //@40\'RH'销售BAF
                                                        new SqlParameter("@CAF40RH",SqlDbType.Decimal,9), //@40\'RH'销售CAF
                                                        new SqlParameter("@PSS40RH",SqlDbType.Decimal,9), //@40\'RH'销售PSS
                                                        new SqlParameter("@GRI40RH",SqlDbType.Decimal,9), //@40\'RH'销售其他
                                                        new SqlParameter("@INLAND40RH",SqlDbType.Decimal,9), //@40\'RH'销售Inland
                                                        new SqlParameter("@ISPS40RH",SqlDbType.Decimal,9), //@40\'RH'销售ISPS
                                                        new SqlParameter("@SZ40RH",SqlDbType.Decimal,9), //@40\'RH'销售THC-SZ
                                                        new SqlParameter("@AG40RH",SqlDbType.Decimal,9), //@40\'RH'销售THC-AG
                                                        new SqlParameter("@PIRICEVIAPORT",SqlDbType.VarChar,60), //@指定船中转港                                      
                                                       //20'RS
                                                        new SqlParameter("@D_20RS0",SqlDbType.Decimal,9), //@20\'RS'普货基本运价
                                                        new SqlParameter("@D_20RS1",SqlDbType.Decimal,9), //@20\'RS'普货销售价
                                                        new SqlParameter("@D_20RS2",SqlDbType.Decimal,9), //@20\'RS'普货40\'整柜销售价
                                                        new SqlParameter("@D_20RS3",SqlDbType.Decimal,9), //@20\'RS'普货拆零销售价
                                                        new SqlParameter("@PROFIT20RS1",SqlDbType.Decimal,9), //@20\'RS'普货预计毛利
                                                        new SqlParameter("@PROFIT20RS2",SqlDbType.Decimal,9), //@20\'RS'普货40\'预计毛利
                                                        new SqlParameter("@PROFIT20RS3",SqlDbType.Decimal,9), //@20\'RS'普货拆零预计毛利
                                                        new SqlParameter("@OF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售OF
                                                        new SqlParameter("@BAF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售BAF
                                                        new SqlParameter("@CAF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售CAF
                                                        new SqlParameter("@PSS20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售PSS
                                                        new SqlParameter("@GRI20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售其他
                                                        new SqlParameter("@INLAND20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售Inland
                                                        new SqlParameter("@ISPS20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售ISPS
                                                        new SqlParameter("@SZ20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售THC-SZ
                                                        new SqlParameter("@AG20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售THC-AG
                                                        //40NOR
                                                        new SqlParameter("@D_40NOR0",SqlDbType.Decimal,9), //@40\'NOR'普货基本运价
                                                        new SqlParameter("@D_40NOR1",SqlDbType.Decimal,9), //@40\'NOR'普货销售价
                                                        new SqlParameter("@D_40NOR2",SqlDbType.Decimal,9), //@40\'NOR'普货40\'整柜销售价
                                                        new SqlParameter("@D_40NOR3",SqlDbType.Decimal,9), //@40\'NOR'普货拆零销售价
                                                        new SqlParameter("@PROFIT40NOR1",SqlDbType.Decimal,9), //@40\'NOR'普货预计毛利
                                                        new SqlParameter("@PROFIT40NOR2",SqlDbType.Decimal,9), //@40\'NOR'普货40\'预计毛利
                                                        new SqlParameter("@PROFIT40NOR3",SqlDbType.Decimal,9), //@40\'NOR'普货拆零预计毛利
                                                        new SqlParameter("@OF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售OF
                                                        new SqlParameter("@BAF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售BAF
                                                        new SqlParameter("@CAF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售CAF
                                                        new SqlParameter("@PSS40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售PSS
                                                        new SqlParameter("@GRI40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售其他
                                                        new SqlParameter("@INLAND40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售Inland
                                                        new SqlParameter("@ISPS40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售ISPS
                                                        new SqlParameter("@SZ40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售THC-SZ
                                                        new SqlParameter("@AG40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售THC-AG
                                                    };

                                        //备用字段 FORWARDER,POC，SC，NAMEAC,SICUT,CUSCLSG,CYCLSG,CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE
                                        //备用字段 PROFIT45HQ1，OF45HQ，BAF45HQ，CAF45HQ，PSS45HQ，GRI45HQ，INLAND45HQ，ISPS45HQ，SZ45HQ，AG45HQ
                                        param[0].Value = (row["DESTINATION"] == null ? "" : row["DESTINATION"].ToString().Trim());
                                        // Index 1 is both a SET value source and a WHERE
                                        // condition. If it differs from the carrier used in the
                                        // lookup query, the update matches nothing.
                                        param[1].Value = (row["CARRIER"] == null ? "" : row["CARRIER"].ToString().Trim());
                                        // ETD is copied from its cell as trimmed text, with no
                                        // date parsing or format check.
                                        param[2].Value = (row["ETD"] == null ? "" : row["ETD"].ToString().Trim());
                                        // TT follows the same rule as ETD: the trimmed cell text,
                                        // or an empty string when the cell is blank.
                                        param[3].Value = (row["TT"] == null ? "" : row["TT"].ToString().Trim());
                                        // VIA is assigned directly in the SET list, so the cell
                                        // text replaces the stored value. A blank VIA cell
                                        // therefore clears the stored route instead of keeping it.
                                        param[4].Value = (row["VIA"] == null ? "" : row["VIA"].ToString().Trim());
                                        // Index 5 is @POC. It is written as an empty string here,
                                        // so an update clears whatever POC the entry held before.
                                        param[5].Value = "";
                                        // Index 6 is @SVC. It is also set to an empty string on
                                        // every update.
                                        param[6].Value = "";
                                        // Index 7 is @LANE, the one text field between VIA and
                                        // COMMODITY that is taken from the sheet. As with VIA, a
                                        // blank cell clears the stored lane.
                                        param[7].Value = (row["LANE"] == null ? "" : row["LANE"].ToString().Trim());
                                        // Index 8 is @CARRIERLANE. It is cleared to an empty
                                        // string on update.
                                        param[8].Value = "";
                                        // Index 9 is @OWS. It is cleared on update, and it is the
                                        // last assignment before the EFFECTIVEDATE text is spliced
                                        // into the SET list.
                                        param[9].Value = "";
                                        // Index 10 is @COMMODITY. It is set to an empty string, so
                                        // any stored commodity text is replaced on update.
                                        param[10].Value = "";
                                        // Indices 11 to 46 are the 20GP, 40GP and 40HQ rates,
                                        // profits and surcharges. They are written as 0, so
                                        // updating an existing entry replaces any stored values
                                        // for them with zero.
                                        param[11].Value = 0;
                                        // Index 12 is @D_20GP1. Only the 0 and 1 columns of 20GP,
                                        // 40GP and 40HQ appear in the SET list. So [20GP2],
                                        // [20GP3] and the matching 40GP and 40HQ columns keep
                                        // their stored values on update, while these six are reset
                                        // to zero.
                                        param[12].Value = 0;
                                        // Index 13 is @D_40GP0 and index 14 is @D_40GP1.
                                        param[13].Value = 0;
                                        param[14].Value = 0;
                                        // Index 15 is @D_40HQ0 and index 16 is @D_40HQ1, the last
                                        // of the six base and sale rates in this array.
                                        param[15].Value = 0;
                                        param[16].Value = 0;
                                        // Indices 17 to 19 are the profit fields PROFIT20GP1,
                                        // PROFIT40GP1 and PROFIT40HQ1, in that order. There is no
                                        // PROFIT45HQ1 entry here, so that column is not touched by
                                        // the update.
                                        param[17].Value = 0;
                                        param[18].Value = 0;
                                        param[19].Value = 0;
                                        // Indices 20 to 28 are the nine 20GP surcharges in the
                                        // order OF, BAF, CAF, PSS, GRI, INLAND, ISPS, SZ, AG. The
                                        // 40GP and 40HQ groups below repeat that order, so each
                                        // group is nine entries long.
                                        param[20].Value = 0;
                                        param[21].Value = 0;
                                        param[22].Value = 0;
                                        param[23].Value = 0;
                                        param[24].Value = 0;
                                        param[25].Value = 0;
                                        param[26].Value = 0;
                                        param[27].Value = 0;
                                        param[28].Value = 0;
                                        // Index 29 starts the 40GP surcharges. @OF40GP is 29 and
                                        // @AG40GP is 37.
                                        param[29].Value = 0;
                                        param[30].Value = 0;
                                        param[31].Value = 0;
                                        param[32].Value = 0;
                                        param[33].Value = 0;
                                        param[34].Value = 0;
                                        param[35].Value = 0;
                                        param[36].Value = 0;
                                        param[37].Value = 0;
                                        // Index 38 starts the 40HQ surcharges, ending with @AG40HQ
                                        // at 46. The int 0 is stored as a decimal zero because
                                        // each of these parameters is typed Decimal.
                                        param[38].Value = 0;
                                        param[39].Value = 0;
                                        param[40].Value = 0;
                                        param[41].Value = 0;
                                        param[42].Value = 0;
                                        param[43].Value = 0;
                                        param[44].Value = 0;
                                        param[45].Value = 0;
                                        param[46].Value = 0;
                                        // REMARK is assigned directly in the SET list. A blank
                                        // REMARK cell therefore clears the stored remark rather
                                        // than leaving it in place.
                                        param[47].Value = (row["REMARK"] == null ? "" : row["REMARK"].ToString().Trim());
                                        // The importing user is recorded as the modifier. INPUTBY
                                        // is not in the SET list, so the original creator is kept.
                                        param[48].Value = strUserID;
                                        //用户操作区域字段
                                        param[49].Value = "";
                                        // Indices 49 to 53 are CARRIERCN, BOOKINGFEE, CTNFEE,
                                        // THCFEE and FILEFEE. All five are written as empty
                                        // strings, so an update clears any fee text the entry held
                                        // before, even though the sheet is not read for them.
                                        param[50].Value = "";
                                        param[51].Value = "";
                                        param[52].Value = "";
                                        param[53].Value = "";
                                        // LCLCOST, LCLPRICE and CISF are bound as VarChar, so the
                                        // cell text is stored as-is with no numeric parsing. A
                                        // numeric-looking cell is not validated.
                                        param[54].Value = (row["LCLCOST"].ToString().Trim() == null ? "" : row["LCLCOST"].ToString().Trim());
                                        // LCLPRICE is read the same way as LCLCOST and must also
                                        // exist in every table.
                                        param[55].Value = (row["LCLPRICE"].ToString().Trim() == null ? "" : row["LCLPRICE"].ToString().Trim());
                                        // CISF is the last of the three LCL text fields that come
                                        // from the sheet on both paths. The insert branch reads it
                                        // at index 86 instead of 56.
                                        param[56].Value = (row["CISF"].ToString().Trim() == null ? "" : row["CISF"].ToString().Trim());
                                        // REMARK2 from the sheet replaces the stored value. A
                                        // blank cell clears it.
                                        param[57].Value = (row["REMARK2"] == null ? "" : row["REMARK2"].ToString().Trim());
                                        // This is the WHERE value for DESTINATION. It is trimmed
                                        // the same way as the lookup key, so the row found above
                                        // is the row updated.
                                        param[58].Value = (row["DESTINATION"] == null ? "" : row["DESTINATION"].ToString().Trim());
                                        // CORPID is trimmed here exactly as in the lookup query. A
                                        // null strCORPID throws before any row is touched.
                                        param[59].Value = strCORPID.Trim();
                                        //40'RH
                                        param[60].Value = 0;
                                        // Index 61 is @D_40RH1. The 40RH group works differently
                                        // from the 20GP, 40GP and 40HQ groups: the SET list has
                                        // all four rate columns, 0 to 3. So [40RH2] and [40RH3]
                                        // are zeroed on update as well.
                                        param[61].Value = 0;
                                        param[62].Value = 0;
                                        param[63].Value = 0;
                                        // Index 64 is @PROFIT40RH1, followed by PROFIT40RH2 and
                                        // PROFIT40RH3 at 65 and 66. All three profit columns are
                                        // in the SET list.
                                        param[64].Value = 0;
                                        param[65].Value = 0;
                                        param[66].Value = 0;
                                        // Index 67 is @OF40RH, the first of nine surcharges. They
                                        // come in the same order as in the other groups and end
                                        // with @AG40RH at 75.
                                        param[67].Value = 0;
                                        param[68].Value = 0;
                                        param[69].Value = 0;
                                        param[70].Value = 0;
                                        param[71].Value = 0;
                                        param[72].Value = 0;
                                        param[73].Value = 0;
                                        param[74].Value = 0;
                                        // @AG40RH closes the 40RH block at index 75, and
                                        // PIRICEVIAPORT takes index 76. The loop below then zeroes
                                        // 77 to 108. For example, 77 is @D_20RS0, 93 is @D_40NOR0
                                        // and 108 is @AG40NOR, sixteen entries for each group.
                                        param[75].Value = 0;
                                        // PIRICEVIAPORT is read from the sheet on both paths, so
                                        // that column must exist in the spreadsheet.
                                        param[76].Value = (row["PIRICEVIAPORT"] == null ? "" : row["PIRICEVIAPORT"].ToString().Trim());  //指定船中转港
                                        //20'RS 40'NOR
                                        for (int i = 77; i <= 108; i++) param[i].Value = 0;
                                        // A blank EFFECTIVEDATE cell sets the column to NULL on
                                        // update. It does not keep the stored date. The trailing
                                        // comma is needed because this text is spliced in ahead of
                                        // COMMODITY in the SET list.
                                        string strejd = "EFFECTIVEDATE=null,";
                                        // ToString on a DBNull cell returns an empty string, so a
                                        // null date also takes the NULL path. The EFFECTIVEDATE
                                        // column must exist in every table, even when every cell
                                        // in it is blank.
                                        if (!row["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            // The spreadsheet text is placed into the statement as
                                            // a quoted literal, and SQL Server converts it to the
                                            // column's type. A cell that does not convert makes
                                            // the whole update throw for this row. For example,
                                            // "2024-03-01" becomes EFFECTIVEDATE='2024-03-01',.
                                            strejd = "EFFECTIVEDATE='" + row["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                        }
                                        //更新sql
                                        string strSql = "update crm_price_carrier set VIA=@VIA,POC=@POC,SVC=@SVC,LANE=@LANE,CARRIERLANE=@CARRIERLANE," +
                                             "OWS=@OWS,{0}" +
                                              "COMMODITY=@COMMODITY,[20GP0]=@D_20GP0,[20GP1]=@D_20GP1,[40GP0]=@D_40GP0,[40GP1]=@D_40GP1,[40HQ0]=@D_40HQ0,[40HQ1]=@D_40HQ1," +
                                              "MODIFYTIME=getdate(),PROFIT20GP1=@PROFIT20GP1,PROFIT40GP1=@PROFIT40GP1,PROFIT40HQ1=@PROFIT40HQ1," +
                                              "OF20GP=@OF20GP,BAF20GP=@BAF20GP,CAF20GP=@CAF20GP,PSS20GP=@PSS20GP,GRI20GP=@GRI20GP,INLAND20GP=@INLAND20GP,ISPS20GP=@ISPS20GP,SZ20GP=@SZ20GP,AG20GP=@AG20GP," +
                                              "OF40GP=@OF40GP,BAF40GP=@BAF40GP,CAF40GP=@CAF40GP,PSS40GP=@PSS40GP,GRI40GP=@GRI40GP,INLAND40GP=@INLAND40GP,ISPS40GP=@ISPS40GP,SZ40GP=@SZ40GP,AG40GP=@AG40GP," +
                                              "OF40HQ=@OF40HQ,BAF40HQ=@BAF40HQ,CAF40HQ=@CAF40HQ,PSS40HQ=@PSS40HQ,GRI40HQ=@GRI40HQ,INLAND40HQ=@INLAND40HQ,ISPS40HQ=@ISPS40HQ,SZ40HQ=@SZ40HQ,AG40HQ=@AG40HQ," +
                                              "REMARK=@REMARK, MODIFIEDUSER=@MODIFIEDUSER," +
                                             //增加EXECL导入字段，用户操作
                                             "CARRIERCN=@CARRIERCN,BOOKINGFEE=@BOOKINGFEE,CTNFEE=@CTNFEE," +
                                             "THCFEE=@THCFEE,FILEFEE=@FILEFEE,LCLCOST=@LCLCOST,LCLPRICE=@LCLPRICE,CISF=@CISF,REMARK2=@REMARK2,LOCKFLAG=0,ISISSUE=0," +
                                              //40'RH
                                              "[40RH0] = @D_40RH0,[40RH1] = @D_40RH1 ,[40RH2] = @D_40RH2 ,[40RH3] = @D_40RH3 ,PROFIT40RH1 = @PROFIT40RH1 ,PROFIT40RH2 = @PROFIT40RH2 ,PROFIT40RH3 = @PROFIT40RH3 ,OF40RH = @OF40RH ,BAF40RH = @BAF40RH ,CAF40RH = @CAF40RH ,PSS40RH = @PSS40RH ,GRI40RH = @GRI40RH ,INLAND40RH = @INLAND40RH ,ISPS40RH = @ISPS40RH ,SZ40RH = @SZ40RH ,AG40RH = @AG40RH," +
                                              //	20\'RS
                                              "PIRICEVIAPORT = @PIRICEVIAPORT,[20RS0] = @D_20RS0,[20RS1] = @D_20RS1,[20RS2] = @D_20RS2,[20RS3] = @D_20RS3,PROFIT20RS1 = @PROFIT20RS1,PROFIT20RS2 = @PROFIT20RS2,PROFIT20RS3 = @PROFIT20RS3,OF20RS = @OF20RS,BAF20RS = @BAF20RS,CAF20RS = @CAF20RS,PSS20RS = @PSS20RS,GRI20RS = @GRI20RS,INLAND20RS = @INLAND20RS,ISPS20RS = @ISPS20RS,SZ20RS = @SZ20RS,AG20RS = @AG20RS," +
                                              //	40\'NOR
                                              "[40NOR0] = @D_40NOR0,[40NOR1] = @D_40NOR1,[40NOR2] = @D_40NOR2,[40NOR3] = @D_40NOR3,PROFIT40NOR1 = @PROFIT40NOR1,PROFIT40NOR2 = @PROFIT40NOR2,PROFIT40NOR3 = @PROFIT40NOR3,OF40NOR = @OF40NOR,BAF40NOR = @BAF40NOR,CAF40NOR = @CAF40NOR,PSS40NOR = @PSS40NOR,GRI40NOR = @GRI40NOR,INLAND40NOR = @INLAND40NOR,ISPS40NOR = @ISPS40NOR,SZ40NOR = @SZ40NOR,AG40NOR = @AG40NOR " +
                                              "where DESTINATION=@DESTINATION and CARRIER=@CARRIER and TYPE='LCL' and CORPID=@CORPID";
                                        // {0} is the only placeholder in the update text. It takes
                                        // either the NULL assignment or the quoted date built
                                        // above.
                                        strSql = string.Format(strSql, strejd);
                                        // A separate connection is created for every flagged row
                                        // and closed right after its statement. Rows are not
                                        // grouped into a shared transaction, so rows that were
                                        // already written stay written if a later row throws.
                                        SqlConnection myConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        //执行修改操作
                                        count = SqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSql, param);
                                        // The affected-row count is already held in count before
                                        // the connection is closed, so closing here does not
                                        // change the check below.
                                        myConnection.Close();
                                        // The affected-row count is reduced to 1 for success. A
                                        // single import row can update several stored entries when
                                        // the table holds duplicates for the key.
                                        if (count > 0)
                                        {
                                            // 1 is the value ret compares against. Only a row
                                            // result of exactly 1 lets a ret of 1 stand, and any
                                            // other value replaces it.
                                            count = 1;
                                        }
                                        else
                                        {
                                            // -6 means the lookup found the entry but the update
                                            // affected no rows.
                                            count = -6;
                                        }
                                    }
                                    else
                                    {//不存在新增
                                        // This array is also filled by position, and its layout
                                        // differs from the update array. The offsets do not carry
                                        // over between the two branches: 0 GID, 1 PODLOAD, 2
                                        // PORTDISCHARGE, 3 DESTINATION, 4 CARRIER, 14 INPUTBY,
                                        // 21-76 container decimals, 77 REMARK, 78 MODIFIEDUSER,
                                        // 79-87 fee, LCL and remark fields, 88 CORPID, 89-104
                                        // 40'RH decimals, 105 PIRICEVIAPORT.
                                        SqlParameter[] param = {
                                                    new SqlParameter(PARM_MODULE_GID,SqlDbType.VarChar,36),
                                                   new SqlParameter("@PODLOAD",SqlDbType.VarChar,60),   //@起运港
                                                    new SqlParameter(PARM_MODULE_PORTDISCHARGE,SqlDbType.VarChar,60),   //@目的港
                                                    new SqlParameter("@DESTINATION",SqlDbType.VarChar,60),   //目的港
                                                    new SqlParameter(PARM_MODULE_CARRIER,SqlDbType.VarChar,50),   //@船公司
                                                    new SqlParameter("@FORWARDER",SqlDbType.VarChar,20),   //@货代代码
                                                    new SqlParameter(PARM_MODULE_ETD,SqlDbType.VarChar,50),   //@截关
                                                    new SqlParameter(PARM_MODULE_TT,SqlDbType.VarChar,50),   //@内容描述
                                                    new SqlParameter("@VIA",SqlDbType.VarChar,60),   //@途径
                                                    new SqlParameter("@POC",SqlDbType.VarChar,100),   //@目的地附注
                                                    new SqlParameter("@SVC",SqlDbType.VarChar,50),   //@SVC
                                                    new SqlParameter("@LANE",SqlDbType.VarChar,50),   //@Lane
                                                    new SqlParameter("@CARRIERLANE",SqlDbType.VarChar,50),  //@CARRIERLANE 航线
                                                    new SqlParameter("@OWS",SqlDbType.VarChar,200),  //@OWS 代理名称
                                                    new SqlParameter("@INPUTBY",SqlDbType.VarChar,36),   //@输入人员
                                                    new SqlParameter("@COMMODITY",SqlDbType.VarChar,1024),   //@内容
                                                    new SqlParameter("@SC",SqlDbType.VarChar,50),   //@推荐船公司
                                                    new SqlParameter("@NAMEAC",SqlDbType.VarChar,100),   //@全称
                                                    new SqlParameter("@SICUT",SqlDbType.VarChar,50),   //@开船时间
                                                    new SqlParameter("@CUSCLSG",SqlDbType.VarChar,50),   //@堆场
                                                    new SqlParameter("@CYCLSG",SqlDbType.VarChar,50),   //@截关
                                                    new SqlParameter("@D_20GP0",SqlDbType.Decimal),   //@20'普货基本运价
                                                    new SqlParameter("@D_20GP1",SqlDbType.Decimal),   //@20'普货销售价
                                                    new SqlParameter("@D_20GP2",SqlDbType.Decimal),   //F'普货COSCO运价
                                                    new SqlParameter("@D_20GP3",SqlDbType.Decimal),   //F'普货ONE运价
                                                    new SqlParameter("@D_40GP0",SqlDbType.Decimal),   //@40'普货基本运价
                                                    new SqlParameter("@D_40GP1",SqlDbType.Decimal),   //@40'普货销售价
                                                    new SqlParameter("@D_40GP2",SqlDbType.Decimal),   //F'普货COSCO运价
                                                    new SqlParameter("@D_40GP3",SqlDbType.Decimal),   //F'普货ONE运价
                                                    new SqlParameter("@D_40HQ0",SqlDbType.Decimal),   //@40'高柜基本运价
                                                    new SqlParameter("@D_40HQ1",SqlDbType.Decimal),   //@40'高柜销售价
                                                    new SqlParameter("@D_40HQ2",SqlDbType.Decimal),   //@F'高柜COSCO运价
                                                    new SqlParameter("@D_40HQ3",SqlDbType.Decimal),   //@F'高柜ONE运价
                                                    
                                                    new SqlParameter("@D_45HQ0",SqlDbType.Decimal),   //@F'高柜基本运价
                                                    new SqlParameter("@D_45HQ1",SqlDbType.Decimal),   //@F'高柜销售价
                                                    new SqlParameter("@D_45HQ2",SqlDbType.Decimal),   //F'高柜COSCO运价
                                                    new SqlParameter("@D_45HQ3",SqlDbType.Decimal),   //F'高柜ONE运价                                                    
                                                    new SqlParameter("@PROFIT20GP1",SqlDbType.Decimal),   //@20'普货预计毛利
                                                    new SqlParameter("@PROFIT40GP1",SqlDbType.Decimal),   //@40'普货预计毛利
                                                    new SqlParameter("@PROFIT40HQ1",SqlDbType.Decimal),   //@40'高柜预计毛利
                                                    new SqlParameter("@PROFIT45HQ1",SqlDbType.Decimal),   //@45'高柜预计毛利
                                                    new SqlParameter("@OF20GP",SqlDbType.Decimal),   //@20'普货销售OF
                                                    new SqlParameter("@BAF20GP",SqlDbType.Decimal),   //@20'普货销售BAF                                                        
                                                    new SqlParameter("@CAF20GP",SqlDbType.Decimal),   //@20'普货销售CAF
                                                    new SqlParameter("@PSS20GP",SqlDbType.Decimal),   //@20'普货销售PSS
                                                    new SqlParameter("@GRI20GP",SqlDbType.Decimal),   //@20'普货销售其他
                                                    new SqlParameter("@INLAND20GP",SqlDbType.Decimal),   //@20'普货销售Inland
                                                    new SqlParameter("@ISPS20GP",SqlDbType.Decimal),   //@20'普货销售ISPS
                                                    new SqlParameter("@SZ20GP",SqlDbType.Decimal),   //@20'普货销售THC-SZ
                                                    new SqlParameter("@AG20GP",SqlDbType.Decimal),   //@20'普货销售THC-AG
                                                    new SqlParameter("@OF40GP",SqlDbType.Decimal),   //@40'普货销售OF
                                                    new SqlParameter("@BAF40GP",SqlDbType.Decimal),   //@40'普货销售BAF
                                                    new SqlParameter("@CAF40GP",SqlDbType.Decimal),   //@40'普货销售CAF                                                        
                                                    new SqlParameter("@PSS40GP",SqlDbType.Decimal),   //@40'普货销售PSS
                                                    new SqlParameter("@GRI40GP",SqlDbType.Decimal),   //@40'普货销售其他
                                                    new SqlParameter("@INLAND40GP",SqlDbType.Decimal),   //@40'普货销售Inland
                                                    new SqlParameter("@ISPS40GP",SqlDbType.Decimal),   //@40'普货销售ISPS
                                                    new SqlParameter("@SZ40GP",SqlDbType.Decimal),   //@40'普货销售THC-SZ
                                                    new SqlParameter("@AG40GP",SqlDbType.Decimal),   //@40'普货销售THC-AG
                                                    
                                                    new SqlParameter("@OF40HQ",SqlDbType.Decimal),   //@40'高柜销售OF
                                                    new SqlParameter("@BAF40HQ",SqlDbType.Decimal),   //@40'高柜销售BAF                                                        
                                                    new SqlParameter("@CAF40HQ",SqlDbType.Decimal),   //@40'高柜销售CAF
                                                    new SqlParameter("@PSS40HQ",SqlDbType.Decimal),   //@40'高柜销售PSS
                                                    new SqlParameter("@GRI40HQ",SqlDbType.Decimal),   //@40'高柜销售其他
                                                    new SqlParameter("@INLAND40HQ",SqlDbType.Decimal),   //@40'高柜销售Inland
                                                    new SqlParameter("@ISPS40HQ",SqlDbType.Decimal),   //@40'高柜销售ISPS
                                                    new SqlParameter("@SZ40HQ",SqlDbType.Decimal),   //@40'高柜销售THC-SZ
                                                    new SqlParameter("@AG40HQ",SqlDbType.Decimal),   //@40'高柜销售THC-AG
                                                    
                                                   new SqlParameter("@OF45HQ",SqlDbType.Decimal),   //@45'高柜销售OF
                                                    new SqlParameter("@BAF45HQ",SqlDbType.Decimal),   //@45'高柜销售BAF                                                        
                                                    new SqlParameter("@CAF45HQ",SqlDbType.Decimal),   //@45'高柜销售CAF
                                                    new SqlParameter("@PSS45HQ",SqlDbType.Decimal),   //@45'高柜销售PSS
                                                    new SqlParameter("@GRI45HQ",SqlDbType.Decimal),   //@45'高柜销售其他
                                                    new SqlParameter("@INLAND45HQ",SqlDbType.Decimal),   //@45'高柜销售Inland
                                                    new SqlParameter("@ISPS45HQ",SqlDbType.Decimal),   //@45'高柜销售ISPS
                                                    new SqlParameter("@SZ45HQ",SqlDbType.Decimal),   //@45'高柜销售THC-SZ
                                                    new SqlParameter("@AG45HQ",SqlDbType.Decimal),   //@45'高柜销售THC-AG                                                   
                                                    new SqlParameter("@REMARK",SqlDbType.VarChar,1024),//备注                                           
                                                    new SqlParameter("@MODIFIEDUSER", SqlDbType.VarChar, 36),   //@修改人员
                                                    //增加EXECL导入字段，用户操作
                                                    new SqlParameter("@CARRIERCN",SqlDbType.VarChar,100),//承运商全称
                                                    new SqlParameter("@BOOKINGFEE",SqlDbType.VarChar,50),//揽货费
                                                    new SqlParameter("@CTNFEE",SqlDbType.VarChar,50),//装柜费
                                                    new SqlParameter("@THCFEE",SqlDbType.VarChar,50),   //拼箱操作费
                                                    new SqlParameter("@FILEFEE",SqlDbType.VarChar,50),  //拆箱费
                                                    new SqlParameter("@LCLCOST",SqlDbType.VarChar,50),  //Rates/CBM
                                                    new SqlParameter("@LCLPRICE",SqlDbType.VarChar,50),  //IPI
                                                    new SqlParameter("@CISF",SqlDbType.VarChar,50),    //文件/柜                                               
                                                    new SqlParameter("@REMARK2",SqlDbType.VarChar,1024),//标准备注1"
                                                    new SqlParameter("@CORPID",SqlDbType.VarChar,36),   //@org_id
                                                    
                                                     //40'RH 
                                                    new SqlParameter("@D_40RH0",SqlDbType.Decimal,9), //@40\'RH'高柜基本运价
                                                    new SqlParameter("@D_40RH1",SqlDbType.Decimal,9), //@40\'RH'高柜销售价
                                                    new SqlParameter("@D_40RH2",SqlDbType.Decimal,9), //@40\'RH'高柜整柜销售价
                                                    new SqlParameter("@D_40RH3",SqlDbType.Decimal,9), //@40\'RH'高柜拆零销售价
                                                    new SqlParameter("@PROFIT40RH1",SqlDbType.Decimal,9), //@40\'RH'高柜预计毛利
                                                    new SqlParameter("@PROFIT40RH2",SqlDbType.Decimal,9), //@40\'RH'高柜整柜预计毛利
                                                    new SqlParameter("@PROFIT40RH3",SqlDbType.Decimal,9), //@40\'RH'高柜拆零预计毛利
                                                    new SqlParameter("@OF40RH",SqlDbType.Decimal,9), //@40\'RH'销售OF
                                                    new SqlParameter("@BAF40RH",SqlDbType.Decimal,9), //@40\'RH'销售BAF
                                                    new SqlParameter("@CAF40RH",SqlDbType.Decimal,9), //@40\'RH'销售CAF
                                                    new SqlParameter("@PSS40RH",SqlDbType.Decimal,9), //@40\'RH'销售PSS
                                                    new SqlParameter("@GRI40RH",SqlDbType.Decimal,9), //@40\'RH'销售其他
                                                    new SqlParameter("@INLAND40RH",SqlDbType.Decimal,9), //@40\'RH'销售Inland
                                                    new SqlParameter("@ISPS40RH",SqlDbType.Decimal,9), //@40\'RH'销售ISPS
                                                    new SqlParameter("@SZ40RH",SqlDbType.Decimal,9), //@40\'RH'销售THC-SZ
                                                    new SqlParameter("@AG40RH",SqlDbType.Decimal,9), //@40\'RH'销售THC-AG
                                                    new SqlParameter("@PIRICEVIAPORT",SqlDbType.VarChar,60), //@指定船中转港  
                                                    //20'RS
                                                    new SqlParameter("@D_20RS0",SqlDbType.Decimal,9), //@20\'RS'普货基本运价
                                                    new SqlParameter("@D_20RS1",SqlDbType.Decimal,9), //@20\'RS'普货销售价
                                                    new SqlParameter("@D_20RS2",SqlDbType.Decimal,9), //@20\'RS'普货40\'整柜销售价
                                                    new SqlParameter("@D_20RS3",SqlDbType.Decimal,9), //@20\'RS'普货拆零销售价
                                                    new SqlParameter("@PROFIT20RS1",SqlDbType.Decimal,9), //@20\'RS'普货预计毛利
                                                    new SqlParameter("@PROFIT20RS2",SqlDbType.Decimal,9), //@20\'RS'普货40\'预计毛利
                                                    new SqlParameter("@PROFIT20RS3",SqlDbType.Decimal,9), //@20\'RS'普货拆零预计毛利
                                                    new SqlParameter("@OF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售OF
                                                    new SqlParameter("@BAF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售BAF
                                                    new SqlParameter("@CAF20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售CAF
                                                    new SqlParameter("@PSS20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售PSS
                                                    new SqlParameter("@GRI20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售其他
                                                    new SqlParameter("@INLAND20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售Inland
                                                    new SqlParameter("@ISPS20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售ISPS
                                                    new SqlParameter("@SZ20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售THC-SZ
                                                    new SqlParameter("@AG20RS",SqlDbType.Decimal,9), //@20\'RS'普货销售THC-AG
                                                    //	40\'NOR 
                                                    new SqlParameter("@D_40NOR0",SqlDbType.Decimal,9), //@40\'NOR'普货基本运价
                                                    new SqlParameter("@D_40NOR1",SqlDbType.Decimal,9), //@40\'NOR'普货销售价
                                                    new SqlParameter("@D_40NOR2",SqlDbType.Decimal,9), //@40\'NOR'普货40\'整柜销售价
                                                    new SqlParameter("@D_40NOR3",SqlDbType.Decimal,9), //@40\'NOR'普货拆零销售价
                                                    new SqlParameter("@PROFIT40NOR1",SqlDbType.Decimal,9), //@40\'NOR'普货预计毛利
                                                    new SqlParameter("@PROFIT40NOR2",SqlDbType.Decimal,9), //@40\'NOR'普货40\'预计毛利
                                                    new SqlParameter("@PROFIT40NOR3",SqlDbType.Decimal,9), //@40\'NOR'普货拆零预计毛利
                                                    new SqlParameter("@OF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售OF
                                                    new SqlParameter("@BAF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售BAF
                                                    new SqlParameter("@CAF40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售CAF
                                                    new SqlParameter("@PSS40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售PSS
                                                    new SqlParameter("@GRI40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售其他
                                                    new SqlParameter("@INLAND40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售Inland
                                                    new SqlParameter("@ISPS40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售ISPS
                                                    new SqlParameter("@SZ40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售THC-SZ
                                                    new SqlParameter("@AG40NOR",SqlDbType.Decimal,9), //@40\'NOR'普货销售THC-AG
                                                    };
                                        // Each new entry gets its GID from getBSNO, one call per
                                        // inserted row.
                                        param[0].Value = getBSNO();
                                        // Every row inserted in this call gets the same
                                        // company-default loading port that was read before the
                                        // loop.
                                        param[1].Value = PODLOAD;
                                        // The destination cell fills both PORTDISCHARGE and
                                        // DESTINATION on insert. Later lookups and updates match
                                        // on DESTINATION only.
                                        param[2].Value = (row["DESTINATION"] == null ? "" : row["DESTINATION"].ToString().Trim());   //目的港
                                        // Index 3 is @DESTINATION. It is trimmed the same way as
                                        // the lookup key, so later lookups in this same import can
                                        // find the new entry.
                                        param[3].Value = (row["DESTINATION"] == null ? "" : row["DESTINATION"].ToString().Trim());   //目的港
                                        // Together with DESTINATION, CORPID and the fixed TYPE
                                        // 'LCL', this carrier completes the key the lookup uses.
                                        // So if the sheet lists the same destination and carrier
                                        // twice, the first flagged row inserts. The second row's
                                        // lookup then finds that entry and takes the update path.
                                        param[4].Value = (row["CARRIER"] == null ? "" : row["CARRIER"].ToString().Trim());
                                        // Index 5 is @FORWARDER, stored as an empty string on
                                        // every insert.
                                        param[5].Value = "";
                                        // ETD at index 6 and TT at index 7 come from their cells
                                        // as trimmed text. This is two places later than in the
                                        // update array, where they sit at 2 and 3.
                                        param[6].Value = (row["ETD"] == null ? "" : row["ETD"].ToString().Trim());
                                        param[7].Value = (row["TT"] == null ? "" : row["TT"].ToString().Trim());
                                        // Index 8 is @VIA from the sheet. A blank cell stores an
                                        // empty string.
                                        param[8].Value = (row["VIA"] == null ? "" : row["VIA"].ToString().Trim());
                                        // Indices 9 and 10, @POC and @SVC, are stored as empty
                                        // strings.
                                        param[9].Value = "";
                                        param[10].Value = "";
                                        // Index 11 is @LANE from the sheet. The same field is
                                        // index 7 in the update array, which shows how the offsets
                                        // differ between the two branches.
                                        param[11].Value = (row["LANE"] == null ? "" : row["LANE"].ToString().Trim());
                                        // Indices 12 and 13, @CARRIERLANE and @OWS, start as empty
                                        // strings.
                                        param[12].Value = "";
                                        param[13].Value = "";
                                        // The importing user fills INPUTBY here and MODIFIEDUSER
                                        // at index 78.
                                        param[14].Value = strUserID;
                                        // Indices 15 to 20 are COMMODITY, SC, NAMEAC, SICUT,
                                        // CUSCLSG and CYCLSG. All of them start as empty strings,
                                        // not NULL.
                                        param[15].Value = "";
                                        param[16].Value = "";
                                        param[17].Value = "";
                                        param[18].Value = "";
                                        param[19].Value = "";
                                        param[20].Value = "";
                                        // On insert, every rate, profit and surcharge from index
                                        // 21 to 76 starts at 0. This covers all four container
                                        // sizes, including the 45HQ columns that the update leaves
                                        // alone.
                                        param[21].Value = 0;
                                        // Index 22 is @D_20GP1. On insert, all four rate columns
                                        // of each size, 0 to 3, are written. That is why this rate
                                        // block runs from 21 to 36, instead of the six rate
                                        // entries in the update array.
                                        param[22].Value = 0;
                                        param[23].Value = 0;
                                        param[24].Value = 0;
                                        // Index 25 starts the 40GP rates, @D_40GP0 to @D_40GP3.
                                        param[25].Value = 0;
                                        param[26].Value = 0;
                                        param[27].Value = 0;
                                        param[28].Value = 0;
                                        // Index 29 starts the 40HQ rates, @D_40HQ0 to @D_40HQ3.
                                        param[29].Value = 0;
                                        param[30].Value = 0;
                                        param[31].Value = 0;
                                        param[32].Value = 0;
                                        // Index 33 starts the 45HQ rates, @D_45HQ0 to @D_45HQ3.
                                        // The update array has no entries for this size.
                                        param[33].Value = 0;
                                        param[34].Value = 0;
                                        param[35].Value = 0;
                                        param[36].Value = 0;
                                        // Indices 37 to 40 are the profit fields for 20GP, 40GP,
                                        // 40HQ and 45HQ, in that order.
                                        param[37].Value = 0;
                                        param[38].Value = 0;
                                        param[39].Value = 0;
                                        param[40].Value = 0;
                                        // Index 41 starts the nine 20GP surcharges, in the order
                                        // OF, BAF, CAF, PSS, GRI, INLAND, ISPS, SZ, AG.
                                        param[41].Value = 0;
                                        param[42].Value = 0;
                                        param[43].Value = 0;
                                        param[44].Value = 0;
                                        param[45].Value = 0;
                                        param[46].Value = 0;
                                        param[47].Value = 0;
                                        param[48].Value = 0;
                                        param[49].Value = 0;
                                        // Index 50 starts the 40GP surcharges in the same order,
                                        // with @AG40GP at 58.
                                        param[50].Value = 0;
                                        param[51].Value = 0;
                                        param[52].Value = 0;
                                        param[53].Value = 0;
                                        param[54].Value = 0;
                                        param[55].Value = 0;
                                        param[56].Value = 0;
                                        param[57].Value = 0;
                                        param[58].Value = 0;
                                        // Index 59 starts the 40HQ surcharges, with @AG40HQ at 67.
                                        param[59].Value = 0;
                                        param[60].Value = 0;
                                        param[61].Value = 0;
                                        param[62].Value = 0;
                                        param[63].Value = 0;
                                        param[64].Value = 0;
                                        param[65].Value = 0;
                                        param[66].Value = 0;
                                        param[67].Value = 0;
                                        // Index 68 starts the 45HQ surcharges, which end at 76.
                                        param[68].Value = 0;
                                        param[69].Value = 0;
                                        param[70].Value = 0;
                                        param[71].Value = 0;
                                        param[72].Value = 0;
                                        param[73].Value = 0;
                                        param[74].Value = 0;
                                        param[75].Value = 0;
                                        // @AG45HQ is the last zeroed entry of this block. Index 77
                                        // then goes back to text fields.
                                        param[76].Value = 0;
                                        // Index 77 is @REMARK. A blank cell gives an empty string.
                                        param[77].Value = (row["REMARK"] == null ? "" : row["REMARK"].ToString().Trim());
                                        // Index 78, @MODIFIEDUSER, gets the same user ID as
                                        // INPUTBY. A new entry therefore shows the importer as
                                        // both its creator and its last modifier.
                                        param[78].Value = strUserID;
                                        // Indices 79 to 83 are the five fee text fields from
                                        // CARRIERCN to FILEFEE. They start as empty strings, just
                                        // as the update sets them.
                                        param[79].Value = "";
                                        param[80].Value = "";
                                        param[81].Value = "";
                                        param[82].Value = "";
                                        param[83].Value = "";
                                        // Index 84 is LCLCOST. It is read from the sheet exactly
                                        // as in the update branch, but at offset 84 instead of 54.
                                        param[84].Value = (row["LCLCOST"].ToString().Trim() == null ? "" : row["LCLCOST"].ToString().Trim());
                                        // Index 85 is LCLPRICE, read the same way, and the column
                                        // must exist in every table.
                                        param[85].Value = (row["LCLPRICE"].ToString().Trim() == null ? "" : row["LCLPRICE"].ToString().Trim());
                                        // Index 86 is CISF, the last LCL text field taken from the
                                        // sheet.
                                        param[86].Value = (row["CISF"].ToString().Trim() == null ? "" : row["CISF"].ToString().Trim());
                                        // Index 87 is REMARK2 from the sheet.
                                        param[87].Value = (row["REMARK2"] == null ? "" : row["REMARK2"].ToString().Trim());
                                        // CORPID is trimmed as in the lookup query. The new entry
                                        // is then found when the same company imports this
                                        // destination and carrier again.
                                        param[88].Value = strCORPID.Trim();
                                        //40'RH
                                        param[89].Value = 0;
                                        // Index 90 is @D_40RH1. The 40RH block runs from 89 to
                                        // 104, sixteen entries. That is the same length as in the
                                        // update array, where it runs from 60 to 75.
                                        param[90].Value = 0;
                                        param[91].Value = 0;
                                        param[92].Value = 0;
                                        // Index 93 is @PROFIT40RH1, followed by the 2 and 3 profit
                                        // fields.
                                        param[93].Value = 0;
                                        param[94].Value = 0;
                                        param[95].Value = 0;
                                        // Index 96 starts the nine 40RH surcharges, which end at
                                        // 104.
                                        param[96].Value = 0;
                                        param[97].Value = 0;
                                        param[98].Value = 0;
                                        param[99].Value = 0;
                                        param[100].Value = 0;
                                        param[101].Value = 0;
                                        param[102].Value = 0;
                                        param[103].Value = 0;
                                        param[104].Value = 0;
                                        // Index 105 is PIRICEVIAPORT, the same cell the update
                                        // writes at index 76. The loop below then zeroes 106 to
                                        // 137. For example, 106 is @D_20RS0, 122 is @D_40NOR0 and
                                        // 137 is @AG40NOR.
                                        param[105].Value = (row["PIRICEVIAPORT"] == null ? "" : row["PIRICEVIAPORT"].ToString().Trim());  //指定船中转港
                                        //20'RS 40'NOR
                                        for (int i = 106; i <= 137; i++) param[i].Value = 0;
                                        // When the date cell is blank, both strings stay empty.
                                        // The column is then left out of the insert entirely,
                                        // rather than being written as NULL.
                                        string strej = "", strejd = "";
                                        // The date test matches the update branch. A DBNull or
                                        // whitespace-only cell counts as blank, and the column
                                        // must exist in every table.
                                        if (!row["EFFECTIVEDATE"].ToString().Trim().Equals(""))
                                        {
                                            // The cell text goes into the VALUES list as a quoted
                                            // literal, with single quotes doubled and a trailing
                                            // comma. The server converts it to the column type.
                                            // Text it cannot convert makes the insert throw, and
                                            // the exception ends the import.
                                            strej = "'" + row["EFFECTIVEDATE"].ToString().Trim().Replace("'", "''") + "',";
                                            // The column name carries the same trailing comma as
                                            // the value. Both lists therefore gain exactly one
                                            // item or none.
                                            strejd = "EFFECTIVEDATE,";
                                        }
                                        // LOCKFLAG, ISISSUE and TYPE are fixed in the VALUES text
                                        // as 0, 0 and 'LCL' instead of being bound. TYPE 'LCL'
                                        // lets the lookup find this entry later, and the update
                                        // also resets LOCKFLAG and ISISSUE to 0. Columns and
                                        // values are matched by position, so a column added to one
                                        // list needs its value at the same place in the other.
                                        string strSql1 = "insert into crm_price_carrier(GID,LOCKFLAG,PODLOAD,PORTDISCHARGE,DESTINATION,CARRIER,FORWARDER,ETD,TT,VIA,POC,SVC,LANE,CARRIERLANE,OWS,{0}INPUTBY,COMMODITY,SC,NAMEAC,SICUT,CUSCLSG,CYCLSG,[20GP0],[20GP1],[20GP2],[20GP3],[40GP0],[40GP1],[40GP2],[40GP3],[40HQ0],[40HQ1],[40HQ2],[40HQ3],[45HQ0],[45HQ1],[45HQ2],[45HQ3],ISISSUE,PROFIT20GP1,PROFIT40GP1,PROFIT40HQ1,PROFIT45HQ1,OF20GP,BAF20GP,CAF20GP,PSS20GP,GRI20GP,INLAND20GP,ISPS20GP,SZ20GP,AG20GP,OF40GP,BAF40GP,CAF40GP,PSS40GP,GRI40GP,INLAND40GP,ISPS40GP,SZ40GP,AG40GP,OF40HQ,BAF40HQ,CAF40HQ,PSS40HQ,GRI40HQ,INLAND40HQ,ISPS40HQ,SZ40HQ,AG40HQ,OF45HQ,BAF45HQ,CAF45HQ,PSS45HQ,GRI45HQ,INLAND45HQ,ISPS45HQ,SZ45HQ,AG45HQ,REMARK,MODIFIEDUSER," +
                                            //增加EXECL导入字段，用户操作
                                           "CARRIERCN,BOOKINGFEE,CTNFEE,THCFEE,FILEFEE,LCLCOST,LCLPRICE,CISF,REMARK2,TYPE,CORPID," +

                                           //40'RH 
                                           "[40RH0],[40RH1],[40RH2],[40RH3],PROFIT40RH1,PROFIT40RH2,PROFIT40RH3,OF40RH,BAF40RH,CAF40RH,PSS40RH,GRI40RH,INLAND40RH,ISPS40RH,SZ40RH,AG40RH," +
                                           //20'RS
                                            "PIRICEVIAPORT,[20RS0],[20RS1],[20RS2],[20RS3],[PROFIT20RS1],[PROFIT20RS2],[PROFIT20RS3],[OF20RS],[BAF20RS],[CAF20RS],[PSS20RS],[GRI20RS],[INLAND20RS],[ISPS20RS],[SZ20RS],[AG20RS]," +
                                             //40'NOR
                                            "[40NOR0],[40NOR1],[40NOR2],[40NOR3],[PROFIT40NOR1],[PROFIT40NOR2],[PROFIT40NOR3],[OF40NOR],[BAF40NOR],[CAF40NOR],[PSS40NOR],[GRI40NOR],[INLAND40NOR],[ISPS40NOR],[SZ40NOR],[AG40NOR])" +
                                          "  values(@GID,0,@PODLOAD,@PORTDISCHARGE,@DESTINATION,@CARRIER,@FORWARDER,@ETD,@TT,@VIA,@POC,@SVC,@LANE,@CARRIERLANE,@OWS,{1}@INPUTBY,@COMMODITY,@SC,@NAMEAC,@SICUT,@CUSCLSG,@CYCLSG,@D_20GP0,@D_20GP1,@D_20GP2,@D_20GP3,@D_40GP0,@D_40GP1,@D_40GP2,@D_40GP3,@D_40HQ0,@D_40HQ1,@D_40HQ2,@D_40HQ3,@D_45HQ0,@D_45HQ1,@D_45HQ2,@D_45HQ3,0,@PROFIT20GP1,@PROFIT40GP1,@PROFIT40HQ1,@PROFIT45HQ1,@OF20GP,@BAF20GP,@CAF20GP,@PSS20GP,@GRI20GP,@INLAND20GP,@ISPS20GP,@SZ20GP,@AG20GP,@OF40GP,@BAF40GP,@CAF40GP,@PSS40GP,@GRI40GP,@INLAND40GP,@ISPS40GP,@SZ40GP,@AG40GP,@OF40HQ,@BAF40HQ,@CAF40HQ,@PSS40HQ,@GRI40HQ,@INLAND40HQ,@ISPS40HQ,@SZ40HQ,@AG40HQ,@OF45HQ,@BAF45HQ,@CAF45HQ,@PSS45HQ,@GRI45HQ,@INLAND45HQ,@ISPS45HQ,@SZ45HQ,@AG45HQ,@REMARK,@MODIFIEDUSER," +
                                            //增加EXECL导入字段，用户操作
                                            "@CARRIERCN,@BOOKINGFEE,@CTNFEE,@THCFEE,@FILEFEE,@LCLCOST,@LCLPRICE,@CISF,@REMARK2,'LCL',@CORPID," +
                                                                //40'RH 
                                            "@D_40RH0,@D_40RH1,@D_40RH2,@D_40RH3,@PROFIT40RH1,@PROFIT40RH2,@PROFIT40RH3,@OF40RH,@BAF40RH,@CAF40RH,@PSS40RH,@GRI40RH,@INLAND40RH,@ISPS40RH,@SZ40RH,@AG40RH," +
                                             //20'RS
                                            "@PIRICEVIAPORT,@D_20RS0,@D_20RS1,@D_20RS2,@D_20RS3,@PROFIT20RS1,@PROFIT20RS2,@PROFIT20RS3,@OF20RS,@BAF20RS,@CAF20RS,@PSS20RS,@GRI20RS,@INLAND20RS,@ISPS20RS,@SZ20RS,@AG20RS,"+
                                            //40'NOR
                                            "@D_40NOR0,@D_40NOR1,@D_40NOR2,@D_40NOR3,@PROFIT40NOR1,@PROFIT40NOR2,@PROFIT40NOR3,@OF40NOR,@BAF40NOR,@CAF40NOR,@PSS40NOR,@GRI40NOR,@INLAND40NOR,@ISPS40NOR,@SZ40NOR,@AG40NOR)";
                                        // {0} goes into the column list and {1} into the VALUES
                                        // list, and they must appear or vanish together. For
                                        // example, date "2024-03-01" gives
                                        // "...OWS,EFFECTIVEDATE,INPUTBY..." and
                                        // "...@OWS,'2024-03-01',@INPUTBY...". Blank gives
                                        // "...OWS,INPUTBY..." and "...@OWS,@INPUTBY...".
                                        strSql1 = string.Format(strSql1, strejd, strej);

                                        // This is the same per-row connection pattern as the
                                        // update branch. Earlier inserted rows are not rolled back
                                        // when a later row fails.
                                        SqlConnection myConnection = new SqlConnection(SqlHelper.ConnectionStringLocalTransaction);
                                        //执行新增操作
                                        count = SqlHelper.ExecuteNonQuery(myConnection, CommandType.Text, strSql1, param);
                                        // As in the update branch, the affected-row count is taken
                                        // before the connection is closed.
                                        myConnection.Close();
                                        // A one-row VALUES insert reports one affected row when it
                                        // succeeds, which becomes the success code below.
                                        if (count > 0)
                                        {
                                            // Setting 1 here makes ret treat a successful insert
                                            // the same way as a successful update.
                                            count = 1;
                                        }
                                        else
                                        {
                                            // -7 means the insert statement affected no rows.
                                            count = -7;
                                        }
                                    }
                                }
                                else
                                {
                                    // This -1 is the same code the method returns for an empty
                                    // first table. The caller cannot tell the two cases apart from
                                    // the result alone.
                                    count = -1;
                                }
                                // The first flagged row that failed decides the result; otherwise it is 1.
                                if (ret == 0 || (ret == 1 && count != 1))
                                {
                                    // ret takes count when ret is still 0, or when ret is 1 and
                                    // this row did not succeed. Once ret holds a failure code it
                                    // no longer changes. For example, results -7, 1, -6 leave ret
                                    // at -7.
                                    ret = count;
                                }
                            }
                            catch (Exception err)
                            {
                                count = -1;
                                count = -2;
                                // The exception goes to the caller, so no status code is returned
                                // for the import. Rows not yet reached are never read.
                                throw err;
                            }
                        }
                        else
                        {
                            // -9 marks an unflagged row; it is returned only when no row was flagged.
                            count = -9;
                        }
                    }
                }
                // A ret of 0 means no flagged row was seen. For example, a sheet whose rows all
                // have FLAG 'N' returns -9, and three flagged rows that all succeed return 1.
                count = ret == 0 ? -9 : ret;
            }
            else
            {
                // -1 is returned when the first table has no rows. The other tables are then not
                // examined.
                count = -1;
            }

            // The result is not a total across the sheet. A caller cannot tell from it how many
            // rows were imported.
            return count;
        }
    }
}
