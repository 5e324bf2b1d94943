/*
 * Serves small text and XML answers to requests about warehouse inbound (wms_in) lines that belong
 * to a parent record. Page_Load copies session identity and query-string values into fields, and
 * every helper reads those fields, so the helpers only work after Page_Load has filled them. The
 * "read" value then picks one action. Delete and recover go through WmsInDA. Rate calculation, an
 * outbound-usage count and several lookups return short comma-separated strings. Anything else
 * falls through to GetCells, which builds XML grid rows whose editable cells carry dropdown option
 * lists.
 */
using System;
using System.Data;
using CalbeRo.EntityDA;
using CalbeRo.Models;
namespace CalbeRo.ZenmerioInfo
    
{ public class WmsInfoCBMGridSource : System.Web.UI.Page
   {
       #region 查询变量
       /// <summary>
       /// Written as the response when a delete or recover request lacks its "gid" or "read" value.
       /// </summary>
       private const int iResult = -99;//保存失败返回-99
       private int iShowCount;
       private string strReadXmlType = "";//返回xml类型
       private string strPriteVikInfoGid; //主键
       private string strHandle; //查询参数
       public string strUserID;
       public string strParentGID; 
       public string strassociatedno; 
       public string strGIDS;
       public string strgoodspack;
       public string strgoodname;
       public string strgoodsrksl;
       public string strcntrno;
       public string strCompanyID;
       public string strShowName;
       public string strDeptName;
       /// <summary>
       /// A page-wide data-access instance used by getfpk and getCTNNUM; the other helpers create
       /// their own local instance with the same name, which hides this field inside them.
       /// </summary>
       EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
       /// <summary>
       /// Appended verbatim to the grid query after the ASSOCIATEDNO filter; with its initial empty
       /// value it adds no condition.
       /// </summary>
       private string strRange = string.Empty;

       EntityDA.RangeDA RangeDA = new RangeDA();

       #endregion

       protected void Page_Load(object sender, EventArgs e)
       {

           if(Session["USERID"]!=null)
           {
               // Passed as the operator to WmsInDA.GetWmsInDel when a line is deleted.
               strUserID=Session["USERID"].ToString().Trim();


           }


           if(Session["SHOWNAME"]!=null)
           {
               strShowName=Session["SHOWNAME"].ToString();


           }

           if(Session["COMPANYID"]!=null)
           {
               strCompanyID=Session["COMPANYID"].ToString();


           }


           if(Session["DEPTNAME"]!=null)
           {
               strDeptName=Session["DEPTNAME"].ToString();


           }

           if(Request.QueryString["read"]!=null)
           {
               // Selects the action below; when this parameter is missing the value stays "", and
               // the page answers "-2".
               strReadXmlType=Request.QueryString["read"].ToString().Trim();
               
           }


           //获取需要显示的的单据数量
           if(Request.QueryString["showcount"]!=null)
           {
               // int.Parse throws on a non-numeric value; the count is handed to GetCells.
               iShowCount=int.Parse(Request.QueryString["showcount"].ToString());
           }

           //获取组合锁查询条件
           if(Request.QueryString["id"]!=null)
           {
               // Parent record key used by getfpk, getCTNNUM and the grid query; GetCells calls
               // Trim on it, so grid requests need this parameter.
               strParentGID=Request.QueryString["id"].ToString();
           }


           //获取组合锁查询条件
           if(Request.QueryString["associatedno"]!=null)
           {
               strassociatedno=Request.QueryString["associatedno"].ToString();
           }


           //获取group by 条件
           if(Request.QueryString["gids"]!=null)
           {
               // Expected as several keys already joined with "','", for example A','B, so that it
               // fits inside IN ('...') in Doisout.
               strGIDS=Request.QueryString["gids"].ToString();
           }


           //获取箱量
           if(Request.QueryString["goodspack"]!=null)
           {
               strgoodspack=Request.QueryString["goodspack"].ToString();
           }

           //获取重量
           if(Request.QueryString["goodsrksl"]!=null)
           {
               strgoodsrksl=Request.QueryString["goodsrksl"].ToString();
           }

           //获取品名
           if(Request.QueryString["goodname"]!=null)
           {
               System.Text.UnicodeEncoding unicode=new System.Text.UnicodeEncoding();
               // Unescaped the same way as cntrno below. GetGOODSMODEL and DoGoodspack both call
               // Trim on this field, so requests that reach them must send goodname.
               strgoodname=unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["goodname"].ToString().Trim())));
           }

           //获取箱号
           if(Request.QueryString["cntrno"]!=null)
           {
               System.Text.UnicodeEncoding unicode=new System.Text.UnicodeEncoding();
               strcntrno=unicode.GetString(unicode.GetBytes(System.Text.RegularExpressions.Regex.Unescape(Request.QueryString["cntrno"].ToString().Trim())));
           }



           if (!strReadXmlType.Equals(""))
           {
               // Both actions read the target key from "gid"; DoExcute tells them apart by the
               // "read" value itself.
               if (strReadXmlType.Equals("delete") || strReadXmlType.Equals("recover"))
               {
                   //获取删除或者恢复 该仓单的主键        
                   strPriteVikInfoGid = Request.QueryString["gid"];
                   //获取查询参数 (区分是删除还是恢复对应的xml的return)
                   strHandle = Request.QueryString["read"];

                   // Either value missing ends the request with -99 before any database call.
                   if (strPriteVikInfoGid == null || strHandle == null)
                   {
                       Response.Write(iResult);
                       return;
                   }
                   else
                   {
                       // Delete yields "1", "0" or "-3"; recover yields either a comma-separated
                       // field list or "-3".
                       string tempResult = DoExcute(strPriteVikInfoGid, strHandle);
                       Response.Write(tempResult);
                       return;
                   }
               }
               else if (strReadXmlType.Equals("goodsrksl"))
               {
                   Response.Write(DoGoodspack(strgoodsrksl, strgoodname));
                   return;
               }
               else if (strReadXmlType.Equals("isout"))
               {
                   Response.Write(Doisout(strGIDS));
                   return;
               }
               else if (strReadXmlType.Equals("getadd"))
               {
                   Response.Write(getadd());
                   return;
               }
               else if (strReadXmlType.Equals("getsealno"))
               {
                   Response.Write(getsealno());
                   return;
               }
               else if (strReadXmlType.Equals("getCTNNUM"))
               {
                   // Unlike the branches above, this branch and the next one do not return; they
                   // fall through to the final return with the same effect.
                   Response.Write(getCTNNUM());

               }
               else if (strReadXmlType.Equals("getfpk"))
               {
                   Response.Write(getfpk());

               }
               else
               {
                       string tempString = "";
                       // Reached for every "read" value not handled above, including "exist" and
                       // "add", which GetCells treats specially.
                       tempString = GetCells(iShowCount, strReadXmlType);
                       Response.ContentType = "text/xml";
                       // Only & is escaped because GetCells concatenates database text into the
                       // XML; < and > must stay as they are because the row and cell tags
                       // themselves are built from them.
                       tempString = tempString.Replace("&", "&amp;");//替换返回的xml中可能出现的&  附注：不能替换 <  和 >

                       Response.Write(tempString);
               }
           }
           else
           {
               Response.ContentType = "text/xml";
               // An empty "read" value is answered with "-2" under an XML content type.
               Response.Write("-2");
           }
           
           return;
       }
        private string getfpk()
        {
            // Produces the four totals of the wms_in lines attached to the parent, in the order
            // GOODSPACK, GOODSRKSL, ARFEE, APFEE, joined with full-width commas (for example
            // "10，2.5，300，120"). The result is empty when the id is missing or blank, or when no
            // wms row has that gid.
            string strTemp = "";
            if (strParentGID != null)
            {
                if (strParentGID.ToString().Trim() != "")
                {
                    DataSet ds;
                    string sSQL = "";
                    // Each subquery sums the child lines whose ASSOCIATEDNO equals the parent's
                    // gid. When there are no child lines the sums are NULL and become empty
                    // strings, giving "，，，". Single quotes in the key are doubled before it is
                    // embedded.
                    sSQL = "select top 1 GOODSPACK=(select sum(GOODSPACK) from wms_in where ASSOCIATEDNO=wms.gid),GOODSRKSL=(select sum(GOODSRKSL) from wms_in where ASSOCIATEDNO=wms.gid),ARFEE=(select sum(ARFEE) from wms_in where ASSOCIATEDNO=wms.gid),APFEE=(select sum(APFEE) from wms_in where ASSOCIATEDNO=wms.gid) from wms where gid='" + strParentGID.Trim().Replace("'", "''") + "'";

                    ds = T_ALL_DA.GetAllSQL(sSQL);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            strTemp = strTemp + ds.Tables[0].Rows[0]["GOODSPACK"].ToString().Trim();
                            strTemp = strTemp + "，" + ds.Tables[0].Rows[0]["GOODSRKSL"].ToString().Trim();
                            strTemp = strTemp + "，" + ds.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
                            strTemp = strTemp + "，" + ds.Tables[0].Rows[0]["APFEE"].ToString().Trim();
                        }
                    }
                }
            }
            return strTemp;
        }


        private string getCTNNUM()
        {
            // Summarises the parent's lines by container type as "type*count" pairs, for example
            // rows (20GP,3) and (40HQ,1) produce "20GP*3，40HQ*1".
            string strTemp = "";
            if (strParentGID != null)
            {
                if (strParentGID.ToString().Trim() != "")
                {
                    string sSQL = "";
                    // An empty CTNALL is reported under a fixed label instead of a blank.
                    // count(CTNALL) counts only non-null values, so a group of NULL types reports
                    // 0.
                    sSQL = "select (case when CTNALL='' then '为空' else CTNALL end) CTNALL,count(CTNALL) as CTNNUM from wms_in where ASSOCIATEDNO='" + strParentGID.Trim().Replace("'", "''") + "' group by CTNALL order by CTNALL";
    	            DataSet ds = T_ALL_DA.GetAllSQL(sSQL);
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                            {
                                strTemp = strTemp + "，" + ds.Tables[0].Rows[i]["CTNALL"].ToString().Trim() + "*" + ds.Tables[0].Rows[i]["CTNNUM"].ToString().Trim();
                            }
                            if (strTemp.Trim() != "")
                            {
                                // Every pair is prefixed with a full-width comma. Trim does not
                                // remove that comma because it is not whitespace, so Substring(1)
                                // drops the single leading separator.
                                strTemp = strTemp.Trim().Substring(1);
                            }
                        }
                    }
                }
            }
            return strTemp;
        }

        private string getsealno()
        {
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            string sSQL = "";
            string strTemp = "";            
            // Looks up the first op_ctn row whose container number is among cntrno (passed through
            // ToSqlInList) and whose bsno equals associatedno. A missing associatedno becomes "",
            // but cntrno is trimmed, so it must be present.
            sSQL = "select top 1 isnull(SEALNO,'') SEALNO,isnull(PKGS,0) PKGS,isnull(KGS,0) KGS from op_ctn where cntrno in ('" + ToSqlInList(strcntrno.Trim()) + "') and bsno='" + (strassociatedno ?? "").Replace("'", "''") + "'";
            DataSet ds;
            ds = T_ALL_DA.GetAllSQL(sSQL);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // Returns SEALNO，PKGS，KGS; the isnull defaults in the query turn NULLs into
                    // "", 0 and 0 rather than DBNull.
                    strTemp = ds.Tables[0].Rows[0]["SEALNO"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["PKGS"].ToString().Trim() + "，" + ds.Tables[0].Rows[0]["KGS"].ToString().Trim();
                }
            }    

            return strTemp;
        }


        private string getadd()
        {
            SeaImportInfoDA SeaImportInfoDA = new SeaImportInfoDA();
            TopZenmerioEntity TopZenmerioEntity = new TopZenmerioEntity();
            // Returns GOODSNAME，GOODSTYPENAME，UNITOFWEIGHT of the record SeaImportInfoDA finds for
            // associatedno. A non-null BSNO is taken to mean a record was found. Otherwise, or for
            // a blank key, the result is empty; a missing associatedno makes Trim throw.
            string strTemp = "";
            if (strassociatedno.Trim() != "")
            {
                TopZenmerioEntity = SeaImportInfoDA.GetID(strassociatedno.Trim());
                if (TopZenmerioEntity.BSNO != null)
                {
                    strTemp = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                    strTemp = strTemp + "，" + TopZenmerioEntity.GOODSTYPENAME.ToString().Trim();
                    strTemp = strTemp + "，" + TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                }
            }
            return strTemp;
        }


        private string Doisout(string sGIDS)
        {
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            // Counts wms_out_detail rows whose INBSNO is any of the given inbound keys, so a
            // non-zero answer means those lines already appear on an outbound document.
            string sSQL = "select count(*) num from wms_out_detail where INBSNO in ('" + ToSqlInList(sGIDS.Trim()) + "')";
            // The response is whatever GetStrSQL returns for the "num" column of that count query.
            sSQL = T_ALL_DA.GetStrSQL("num", sSQL);
            return sSQL;
        }

        private static string ToSqlInList(string value)
        {
            // Splits on the "','" separator, doubles every remaining quote inside each item, and
            // joins the items again. The caller adds the outer quotes. Example: A','B'C becomes
            // A','B''C, giving IN ('A','B''C').
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = items[i].Replace("'", "''");
            }
            return string.Join("','", items);
        }


        private string DoGoodspack(string sGoodsrksl,string strgoodname)
        {
            // Computes receivable and payable amounts as the goods' ARRATE and APRATE from
            // code_goods multiplied by the quantity, returned as "AR,AP" with an ASCII comma.
            // Example: rate 1.5 × quantity 3.333 = 4.9995, which "#.##" rounds to "5", and F2 then
            // prints "5.00".
            string sTemp = "";
            decimal darrate = 0;
            decimal daprate = 0;
            decimal drksl = 0;
            // A blank quantity keeps drksl at 0, so both amounts end up "0.00"; a missing
            // goodsrksl parameter makes Trim throw.
            if(sGoodsrksl.Trim().Length > 0)
            {
                drksl = decimal.Parse(sGoodsrksl);
            }
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            DataSet ds;
            string sGridSQL = "";
            // Only the first matching goods row is used; when no row matches, both rates stay 0.
            sGridSQL = "select * from code_goods where goodname='" + strgoodname.Trim().Replace("'", "''") + "'";
            ds = T_ALL_DA.GetAllSQL(sGridSQL);
            if (ds != null)
            {
                if (ds.Tables[0].Rows.Count > 0)
                {
                    if (ds.Tables[0].Rows[0]["ARRATE"].ToString().Trim() != "")
                    {
                        darrate = decimal.Parse(ds.Tables[0].Rows[0]["ARRATE"].ToString().Trim());
                    }
                    if (ds.Tables[0].Rows[0]["APRATE"].ToString().Trim() != "")
                    {
                        daprate = decimal.Parse(ds.Tables[0].Rows[0]["APRATE"].ToString().Trim());
                    }
                    darrate = darrate * drksl;
                    if (darrate != 0)
                    {
                        // Rounds to two decimals by formatting and parsing back. The zero check
                        // matters because "#.##" formats 0 as an empty string, which decimal.Parse
                        // cannot read.
                        darrate = decimal.Parse(darrate.ToString("#.##"));
                    }
                    daprate = daprate * drksl;
                    if (daprate != 0)
                    {
                        daprate = decimal.Parse(daprate.ToString("#.##"));
                    }
                }
            }
            // Zero amounts are reported as the literal "0.00" instead of being formatted.
            string sarrate = "0.00";
            string saprate = "0.00";

            if (darrate != 0)
            {
                sarrate = darrate.ToString("F2").Trim();
            }
            if (daprate != 0)
            {
                saprate = daprate.ToString("F2").Trim();
            }
            
            
            
            

            sTemp = sarrate + "," + saprate;
            return sTemp;
        }


        /// <summary>
        ///  删除或者恢复 某张OP时 进行数据库的操作
        /// </summary>
        /// <param name="tempGid">单证主健</param>
        /// <param name="tempHandle">查询条件</param>
        /// <returns></returns>
        private string DoExcute(string tempGid, string tempHandle)
        {
            // For delete, the answer is "1" on success and "-3" when the line is not found or
            // GetWmsInDel returns a non-empty message. A blank gid leaves the initial 0. For
            // recover, the answer is the line's fields joined by commas, or "-3".
            string sReturnXml = "";
            
            EntityDA.WmsInDA WmsInDA = new EntityDA.WmsInDA();
            if (tempHandle == "delete")
            {
                int iReturn = 0;                
                #region 删除
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity wmsinEntity = new WmsInEntity();

                    wmsinEntity = WmsInDA.GetID(tempGid);
                    if (wmsinEntity.GID != null)
                    {
                        string sResult = "";
                        sResult = WmsInDA.GetWmsInDel(wmsinEntity.GID.ToString().Trim(), strUserID);
                        // GetWmsInDel signals success with an empty (after Trim) string; any text
                        // counts as failure.
                        if (sResult.Trim() == "")
                        {
                            iReturn = 1;//1
                        }
                        else
                        {
                            iReturn = -3;
                        }    
                    }
                    else
                    {
                        iReturn = -3;
                    }     
                }
                #endregion


                sReturnXml = iReturn.ToString();
            }

            if (tempHandle == "recover")
            {
                #region 恢复                
                if (!tempGid.Trim().Equals(""))
                {
                    WmsInEntity wmsinEntity = new WmsInEntity();
                    wmsinEntity = WmsInDA.GetID(tempGid);
                    if (wmsinEntity != null)
                    {
                        System.Text.StringBuilder strb = new System.Text.StringBuilder();
                        // Fields follow the grid's column order, with the constant 0 in second
                        // place matching the leading <cell>0</cell> of every grid row. Values are
                        // not escaped, so a comma inside a field shifts every later position.
                        strb.Append(wmsinEntity.GID + ",");
                        strb.Append("0" + ",");
                        strb.Append(wmsinEntity.CTNALL + ",");
                        strb.Append(wmsinEntity.CNTRNO + ",");
                        strb.Append(wmsinEntity.SEALNO + ",");
                        strb.Append(wmsinEntity.GOODSGRADE + ",");
                        strb.Append(wmsinEntity.GOODSMODEL + ",");
                        strb.Append(wmsinEntity.GOODSSTANDARD + ",");
                        strb.Append(wmsinEntity.GOODSTHICKNESS + ",");
                        strb.Append(wmsinEntity.GOODSWIDTH + ",");
                        strb.Append(wmsinEntity.GOODSLENGTH + ",");
                        strb.Append(wmsinEntity.GOODSSLICE + ",");
                        strb.Append(wmsinEntity.GOODSPACK + ",");
                        strb.Append(wmsinEntity.GOODSRKSL + ",");
                        strb.Append(wmsinEntity.ARFEE + ",");
                        strb.Append(wmsinEntity.APFEE + ",");
                        strb.Append(wmsinEntity.STACKLOCATION + ",");
                        strb.Append(wmsinEntity.REMARK);
                        sReturnXml = strb.ToString();
                    }
                    else
                    {
                        sReturnXml = "-3";
                    }
                }
                else
                {
                    sReturnXml = "-3";
                }                
                #endregion
            }
            return sReturnXml;
        }

        /// <summary>
        /// 返回Cell部分
        /// </summary>
        /// <param name="iShowCount">限制显示数量</param>
        /// <param name="readXmlType">读状态</param>
        /// <returns>保存xml节点元素的xml字符串</returns>
        private string GetCells(int iShowCount, string readXmlType)
        {
            // Branches on the field strReadXmlType, which Page_Load fills with the same value it
            // passes as readXmlType. "exist" answers "1", "add" answers a single blank template
            // row, and any other value lists the parent's wms_in lines as XML rows.
            WmsInDA WmsInDATemp = new WmsInDA();
            WmsInDA WmsInDA = new WmsInDA();

            //条件查询类型
            if (strReadXmlType.Equals("exist"))
            {

                return "1";
            }
            else
            {

                if (strReadXmlType.Equals("add"))
                {
                    SeaImportInfoDA SeaImportInfoDA = new SeaImportInfoDA();
                    TopZenmerioEntity TopZenmerioEntity = new TopZenmerioEntity();
                    string strGOODSTYPENAME = "";
                    string strGOODSNAME = "";
                    string strUNITOFWEIGHT = "";
                    // Goods name, type and unit are looked up here for the template row;
                    // associatedno must be present because it is trimmed.
                    if (strassociatedno.Trim() != "")
                    {
                        TopZenmerioEntity = SeaImportInfoDA.GetID(strassociatedno.Trim());
                        if (TopZenmerioEntity.BSNO != null)
                        {
                            strGOODSTYPENAME = TopZenmerioEntity.GOODSTYPENAME.ToString().Trim();
                            strGOODSNAME = TopZenmerioEntity.GOODSNAME.ToString().Trim();
                            strUNITOFWEIGHT = TopZenmerioEntity.UNITOFWEIGHT.ToString().Trim();
                        }
                    }

                    System.Text.StringBuilder showStr = new System.Text.StringBuilder();
                    showStr.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                    showStr.Append("<rows>");
                    // A fresh GUID gives the blank row an id that cannot clash with any stored
                    // GID.
                    showStr.Append("<row id=\"" + System.Guid.NewGuid().ToString() + "\">");
                    // The cells below follow the same column order as the listing branch: the
                    // leading 0, container type, two empty cells, grade, model, an empty cell,
                    // then zeroed measurements, counts, weight and fees, stack location and
                    // remark.
                    showStr.Append("<cell>0</cell>");
                    string strReturn = "";
                    strReturn = GetCTNALL("");//种类规格
                    if (strReturn.Trim() == "")
                    {
                        showStr.Append("<cell></cell>");
                    }
                    else
                    {
                        showStr.Append(strReturn);
                    }
                    showStr.Append("<cell></cell>");
                    showStr.Append("<cell></cell>");
                    strReturn = GetGOODSGRADE("");//牌号
                    if (strReturn.Trim() == "")
                    {
                        showStr.Append("<cell></cell>");
                    }
                    else
                    {
                        showStr.Append(strReturn);
                    }
                    strReturn = GetGOODSMODEL("");//型号
                    if (strReturn.Trim() == "")
                    {
                        showStr.Append("<cell></cell>");
                    }
                    else
                    {
                        showStr.Append(strReturn);
                    }
                    showStr.Append("<cell></cell>");
                    showStr.Append("<cell>0.0000</cell>");
                    showStr.Append("<cell>0.0000</cell>");
                    showStr.Append("<cell>0.0000</cell>");
                    showStr.Append("<cell>0</cell>");
                    showStr.Append("<cell>0</cell>");
                    showStr.Append("<cell>0.0000</cell>");
                    showStr.Append("<cell>0.00</cell>");
                    showStr.Append("<cell>0.00</cell>");
                    strReturn = GetSTACKLOCATION("");//堆存情况
                    if (strReturn.Trim() == "")
                    {
                        showStr.Append("<cell></cell>");
                    }
                    else
                    {
                        showStr.Append(strReturn);
                    }
                    showStr.Append("<cell></cell>");                
                    showStr.Append("</row>");
                    showStr.Append("</rows>");
                    return showStr.ToString();
                }
                else
                {
                    if (strReadXmlType.Equals("exist"))//判断规则编码是否重复
                    {
                        return "-3";
                    }
                    else
                    {
                        //查询语句
                        System.Data.DataTable db = new System.Data.DataTable();
                        string strSql = "";
                        // A blank parent id uses WHERE 1<0, which returns no rows but still
                        // returns the column schema, so the result is an empty <rows></rows>
                        // document. A missing id parameter makes ToString throw here.
                        if (strParentGID.ToString().Trim() == "")
                        {
                            strSql = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSGRADE,GOODSMODEL,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSPACK,GOODSRKSL,ARFEE,APFEE,STACKLOCATION,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1<0";
                    
                        }
                        else
                        {
                            strSql = " SELECT GID,CTNALL,CNTRNO,SEALNO,GOODSGRADE,GOODSMODEL,GOODSSTANDARD,GOODSTHICKNESS,GOODSWIDTH,GOODSLENGTH,GOODSSLICE,GOODSPACK,GOODSRKSL,ARFEE,APFEE,STACKLOCATION,REMARK,GOODSPACKSTOCK,GOODSSTOCK,ASSOCIATEDNO,MODIFIEDTIME FROM wms_in WHERE 1=1" + " and ASSOCIATEDNO='" + strParentGID.ToString().Trim().Replace("'", "''") + "'" + strRange + " ORDER BY MODIFIEDTIME desc";
                    
                        }
                        // The rows are copied into a new table by getStatusNameTable before they
                        // are rendered.
                        db = getStatusNameTable(WmsInDA.GetExcuteSql(strSql).Tables[0]);
                        #region 循环添加该表数据

                        System.Text.StringBuilder showStr = new System.Text.StringBuilder();
                        showStr.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                        showStr.Append("<rows>");
                        int iRow = db.Rows.Count;
                        int x = 0;
                        for (int i = 0; i < iRow; i++)
                        {
                            int columnsnum = db.Columns.Count;
                            // The row id is the line's GID. Column 0 (GID) is then replaced by the
                            // constant cell 0, which is why the inner loop starts at 1.
                            showStr.Append("<row id=\"" + db.Rows[i]["GID"] + "\">");
                            
                            showStr.Append("<cell>0</cell>");

                            #region 循环添加每行数据
                            // x follows the SELECT column order: 1 CTNALL through 16 REMARK, 17
                            // GOODSPACKSTOCK and 18 GOODSSTOCK. Columns 19 and 20 (ASSOCIATEDNO,
                            // MODIFIEDTIME) match no case and are left out of the row.
                            for (x = 1; x < columnsnum; x++)
                            {
                                string returnstr = ""; 
                                switch (x)
                                {
                                    
                                    case 1:
                                        // The dropdown markup replaces the plain cell; the
                                        // fallback is used only if the helper returns an empty
                                        // string.
                                        returnstr = GetCTNALL(db.Rows[i][x].ToString().Trim());//种类规格

                                        if (returnstr != "")
                                        {
                                            showStr.Append(returnstr);

                                        }
                                        else
                                        {
                                            showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        }
                                        break;
                                    case 2://箱号
                                        // Database values are inserted without escaping; only & is
                                        // escaped afterwards, in Page_Load.
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 3:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 4:
                                        returnstr = GetGOODSGRADE(db.Rows[i][x].ToString().Trim());//牌号
                                        
                                        if (returnstr != "")
                                        {
                                            showStr.Append(returnstr);

                                        }
                                        else
                                        {
                                            showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        }
                                        break;
                                    case 5:
                                        returnstr = GetGOODSMODEL(db.Rows[i][x].ToString().Trim());//型号
                                        
                                        if (returnstr != "")
                                        {
                                            showStr.Append(returnstr);

                                        }
                                        else
                                        {
                                            showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        }
                                        break;
                                    case 6:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 7:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 8://厚
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 9://宽
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 10://长
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 11://片
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 12://件
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 13://重量
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 14:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 15:
                                        returnstr = GetSTACKLOCATION(db.Rows[i][x].ToString().Trim());//堆存情况
                                        if (returnstr != "")
                                        {
                                            showStr.Append(returnstr);
                                        }
                                        else
                                        {
                                            showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        }
                                        break;
                                    case 16:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 17:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                    case 18:
                                        showStr.Append("<cell>" + db.Rows[i][x] + "</cell>");
                                        break;
                                        
                                }
                            }
                            #endregion

                            showStr.Append("</row>");
                        }
                        #endregion
                        showStr.Append("</rows>");
                        return showStr.ToString();
                    }
                }
            }
        }
        //型号
        public string GetGOODSMODEL(string strGOODSMODEL)
        {
            // Builds an editable dropdown cell whose text is the current value, followed by one
            // option per non-blank detail name of the goods named by goodname. The names are
            // upper-cased and sorted by name, and an empty option at the end lets the user clear
            // the cell.
            System.Text.StringBuilder showStr = new System.Text.StringBuilder();

            showStr.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strGOODSMODEL);
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            DataSet ds;
            string sGridSQL = "";
            // The filter uses the page-level goodname, not anything from the row, so every row in
            // one response gets the same option list.
            sGridSQL = "select * from code_goods_detail where linkgid in(select gid from code_goods where GOODNAME='" + strgoodname.Trim().Replace("'", "''") + "') order by GOODSDETAILNAME";
            ds = T_ALL_DA.GetAllSQL(sGridSQL);

            if (ds != null)
            {
                DataTable tempCodeGoodsDetailDataTable = ds.Tables[0];
                if (tempCodeGoodsDetailDataTable != null)
                {
                    for (int i = 0; i < tempCodeGoodsDetailDataTable.Rows.Count; i++)
                    {
                        if (!tempCodeGoodsDetailDataTable.Rows[i]["GOODSDETAILNAME"].ToString().Trim().Equals(""))
                        {
                            showStr.Append("<option value=\"" + tempCodeGoodsDetailDataTable.Rows[i]["GOODSDETAILNAME"].ToString().ToUpper() + "\">" + tempCodeGoodsDetailDataTable.Rows[i]["GOODSDETAILNAME"].ToString().ToUpper() + "</option>");
                        }
                    }
                }
            }

            showStr.Append("<option value=\"\"></option>");
            showStr.Append("</cell>");
            return showStr.ToString();
        }
        //种类规格
        public string GetCTNALL(string strCTNALL)
        {
            // Same cell layout as GetGOODSMODEL, with options taken from every non-blank CTN in
            // code_ctn, upper-cased and sorted.
            System.Text.StringBuilder showStr = new System.Text.StringBuilder();

            showStr.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTNALL);
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            DataSet ds;
            string sGridSQL = "";
            sGridSQL = "select * from code_ctn order by CTN";
            ds = T_ALL_DA.GetAllSQL(sGridSQL);

            if (ds != null)
            {
                DataTable tempCodeGoodsDetailDataTable = ds.Tables[0];
                if (tempCodeGoodsDetailDataTable != null)
                {
                    for (int i = 0; i < tempCodeGoodsDetailDataTable.Rows.Count; i++)
                    {
                        if (!tempCodeGoodsDetailDataTable.Rows[i]["CTN"].ToString().Trim().Equals(""))
                        {
                            showStr.Append("<option value=\"" + tempCodeGoodsDetailDataTable.Rows[i]["CTN"].ToString().ToUpper() + "\">" + tempCodeGoodsDetailDataTable.Rows[i]["CTN"].ToString().ToUpper() + "</option>");
                        }
                    }
                }
            }

            showStr.Append("<option value=\"\"></option>");
            showStr.Append("</cell>");
            return showStr.ToString();
        }
        //牌号
        public string GetGOODSGRADE(string strGOODSGRADE)
        {
            // The current grade is followed by four fixed options and an empty option; nothing is
            // read from the database.
            System.Text.StringBuilder showStr = new System.Text.StringBuilder();

            showStr.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strGOODSGRADE);


            showStr.Append("<option value=\"#1\">#1</option>");
            showStr.Append("<option value=\"#2\">#2</option>");
            showStr.Append("<option value=\"#3\">#3</option>");
            showStr.Append("<option value=\"#4\">#4</option>");
            showStr.Append("<option value=\"\"></option>");
            showStr.Append("</cell>");
            return showStr.ToString();
        }
        //堆存情况
        public string GetSTACKLOCATION(string strSTACKLOCATION)
        {
            // The current location is followed by two fixed options and an empty option.
            System.Text.StringBuilder showStr = new System.Text.StringBuilder();

            showStr.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strSTACKLOCATION);


            showStr.Append("<option value=\"室内\">室内</option>");
            showStr.Append("<option value=\"室外\">室外</option>");
            showStr.Append("<option value=\"\"></option>");
            showStr.Append("</cell>");
            return showStr.ToString();
        }
        //箱号
        public string GetCTN(string strCTN)
        {
            // Same cell layout, with options from the CNTRNO values of op_ctn rows whose bsno
            // equals associatedno; a missing associatedno is treated as "", which matches rows
            // with an empty bsno.
            System.Text.StringBuilder showStr = new System.Text.StringBuilder();

            showStr.Append("<cell xmlcontent=\"1\" editable=\"1\">" + strCTN);
            EntityDA.T_ALL_DA T_ALL_DA = new EntityDA.T_ALL_DA();
            DataSet ds;
            string sGridSQL = "";
            sGridSQL = "select * from op_ctn where bsno in ('" + (strassociatedno ?? "").Replace("'", "''") + "') order by CNTRNO";
            ds = T_ALL_DA.GetAllSQL(sGridSQL);

            if (ds != null)
            {
                DataTable tempCodeGoodsDetailDataTable = ds.Tables[0];
                if (tempCodeGoodsDetailDataTable != null)
                {
                    for (int i = 0; i < tempCodeGoodsDetailDataTable.Rows.Count; i++)
                    {
                        if (!tempCodeGoodsDetailDataTable.Rows[i]["CNTRNO"].ToString().Trim().Equals(""))
                        {
                            showStr.Append("<option value=\"" + tempCodeGoodsDetailDataTable.Rows[i]["CNTRNO"].ToString().ToUpper() + "\">" + tempCodeGoodsDetailDataTable.Rows[i]["CNTRNO"].ToString().ToUpper() + "</option>");
                        }
                    }
                }
            }

            showStr.Append("<option value=\"\"></option>");
            showStr.Append("</cell>");
            return showStr.ToString();
        }

        private System.Data.DataTable getStatusNameTable(System.Data.DataTable tempTable)
        {
            // Copies tempTable into a new table with the same column names and types, row by row
            // and column by column.
            System.Data.DataTable dbChange = tempTable;
            System.Data.DataTable returnTable = new System.Data.DataTable();
            int count = 0;
            for (int i = 0; i < dbChange.Rows.Count; i++)
            {
                // Columns are created only while the first row is being copied, so an input with
                // no rows returns a table with no columns at all. GetCells still works in that
                // case because it loops over zero rows.
                if (count == 0)
                {
                    for (int j = 0; j < dbChange.Columns.Count; j++)
                    {
                        System.Data.DataColumn TempCol1 = new System.Data.DataColumn();
                        TempCol1.ColumnName = dbChange.Columns[j].ColumnName;
                        TempCol1.DataType = dbChange.Columns[j].DataType;
                        returnTable.Columns.Add(TempCol1);
                    }

                    count = 1;
                }

                System.Data.DataRow TempCopyRow1 = returnTable.NewRow();

                for (int k = 0; k < dbChange.Columns.Count; k++)
                {
                    // Values are assigned by column name, and the name exists because the columns
                    // were copied from the same source.
                    TempCopyRow1[dbChange.Columns[k].ColumnName] = dbChange.Rows[i][k];
                }
                returnTable.Rows.Add(TempCopyRow1);
            }
            return returnTable;
        }
    }

}
