/*
 * Code-behind for a warehouse outbound fee page that loads an outbound order and its detail totals
 * into page fields, reads order values from a JSON-like string, saves receivable and payable fee
 * lists, and exports query results to Excel. getHJ reads the order and its totals by the gid in
 * h_outgid. DoWmsOutEdit fills the same hidden and text fields from a search string and then sets
 * h_IsSetRate. SaveFeeAction takes the receivable and payable fee JSON and hands it to FeeDA. The
 * export methods run the SQL held in hdSQL and use hdNAMES for the column headers.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Services;
using CalbeRo;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.IO;

namespace CalbeRo.ZenmerioFee
{
  public partial class WmsOutEditCBM : System.Web.UI.Page
  {
    #region 内部方法
    /// <summary>
    /// Runs only when h_outgid holds a gid. It first resolves the order's bsno, because the detail
    /// totals are keyed by OUTBSNO and not by gid; then it loads the header row. Both queries read
    /// only the first row returned.
    /// </summary>
    public void getHJ()
    {
      if (h_outgid.Value.Trim() != "")
      {
        h_outbsno.Value = T_ALL_DA.GetStrSQL("bsno", "select top 1 bsno from wms_out where gid='" + h_outgid.Value.Trim().Replace("'", "''") + "'");
        txt_outbsno.Value = h_outbsno.Value;
        h_wmsoutbsno.Value = h_outbsno.Value;

        //分项统计
        DataSet dsd = T_ALL_DA.GetAllSQL("select GOODSPACKPFSL=isnull(sum(GOODSPACKPFSL),0),GOODSPFSL=isnull(sum(GOODSPFSL),0),ARFEE=isnull(sum(ARFEE),0),APFEE=isnull(sum(APFEE),0),GOODSOUTFEE=isnull(sum(GOODSOUTFEE),0),GOODSOUTFEEAP=isnull(sum(GOODSOUTFEEAP),0) from wms_out_detail where OUTBSNO='" + h_outbsno.Value.Trim() + "'");
        if (dsd != null)
        {
          dvGOODSPACKVal.InnerText = dsd.Tables[0].Rows[0]["GOODSPACKPFSL"].ToString().Trim();
          h_packnum.Value = dsd.Tables[0].Rows[0]["GOODSPACKPFSL"].ToString().Trim();
          dvProfitTotalVal.InnerText = dsd.Tables[0].Rows[0]["GOODSPFSL"].ToString().Trim();
          h_outnum.Value = dsd.Tables[0].Rows[0]["GOODSPFSL"].ToString().Trim();
          h_goodspfsl.Value = h_outnum.Value.Trim();
          dvRecvTotalVal.InnerText = dsd.Tables[0].Rows[0]["ARFEE"].ToString().Trim();
          dvPaySumVal.InnerText = dsd.Tables[0].Rows[0]["APFEE"].ToString().Trim();
          dvRVal.InnerText = dsd.Tables[0].Rows[0]["GOODSOUTFEE"].ToString().Trim();
          h_outfee.Value = dsd.Tables[0].Rows[0]["GOODSOUTFEE"].ToString().Trim();
          dvPVal.InnerText = dsd.Tables[0].Rows[0]["GOODSOUTFEEAP"].ToString().Trim();
        }

        //初始化数据集
        dsd = T_ALL_DA.GetAllSQL("select *,convert(char(10),DODATE,20) as DODATE2,convert(char(10),OLDCUSTFEEDATE,20) as OLDCUSTFEEDATE2 from wms_out where gid='" + h_outgid.Value.Trim().Replace("'", "''") + "'");
        if (dsd != null)
        {
          h_customer.Value = dsd.Tables[0].Rows[0]["CUSTOMERNAME"].ToString().Trim();
          txt_customer.Value = h_customer.Value;
          // txt_outdate is assigned here and again from DODATE2 further down; the later text value
          // is what the page keeps.
          h_outdate.Value = DateTime.Parse(dsd.Tables[0].Rows[0]["DODATE"].ToString().Trim()).ToString("yyyy-MM-dd");
          txt_outdate.Value = h_outdate.Value;
          h_storage.Value = dsd.Tables[0].Rows[0]["STORAGENAME"].ToString().Trim();
          txt_storage.Value = h_storage.Value;
          h_goods.Value = dsd.Tables[0].Rows[0]["GOODSNAME"].ToString().Trim();
          txt_goods.Value = h_goods.Value;
          h_goodsmodel.Value = dsd.Tables[0].Rows[0]["GOODSMODEL"].ToString().Trim();
          txt_goodsmodel.Value = h_goodsmodel.Value;
          h_storage.Value = dsd.Tables[0].Rows[0]["STORAGENAME"].ToString().Trim();
          h_totalno.Value = dsd.Tables[0].Rows[0]["TOTALNO"].ToString().Trim();
          txt_totalno.Value = h_totalno.Value.Trim();
          h_remark.Value = dsd.Tables[0].Rows[0]["REMARK"].ToString().Trim();
          txt_remark.Value = h_remark.Value.Trim();

          h_bsno.Value = dsd.Tables[0].Rows[0]["ASSOCIATEDNO"].ToString().Trim();
          h_opseaibsno.Value = h_bsno.Value;
          // With no associated business number, the bill number comes from the inbound wms record
          // of the first matching detail line; otherwise it is the master bill number of the
          // settlement view row for that business number.
          if (h_opseaibsno.Value.Trim() == "")
          {
            txt_blno.Value = T_ALL_DA.GetStrSQL("BLNO", "select top 1 BLNO from wms where gid in (select inbsno from wms_out_detail where outbsno='" + dsd.Tables[0].Rows[0]["bsno"].ToString().Trim() + "')");
          }
          else
          {
            txt_blno.Value = T_ALL_DA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno='" + h_opseaibsno.Value.Trim() + "'");
          }
          
          h_outcustomer.Value = dsd.Tables[0].Rows[0]["CLIENTNAMEOLD"].ToString().Trim();
          h_newcust.Value = h_outcustomer.Value;
          sel_outcustomer.Value = h_newcust.Value.Trim();
          hd_comboARCLIENT.Value = dsd.Tables[0].Rows[0]["ARCLIENT"].ToString().Trim();
          hd_comboTRUCKNAME.Value = dsd.Tables[0].Rows[0]["TRUCKNAME"].ToString().Trim();
          txt_customno.Value = dsd.Tables[0].Rows[0]["CUSTOMNO"].ToString().Trim();
          txt_inspectionno.Value = dsd.Tables[0].Rows[0]["INSPECTIONNO"].ToString().Trim();
          txt_oldcustFeeDate.Value = dsd.Tables[0].Rows[0]["OLDCUSTFEEDATE2"].ToString().Trim();
          txt_outdate.Value = dsd.Tables[0].Rows[0]["DODATE2"].ToString().Trim();
        }
      }

    }

    protected void btExcel1_Click(object sender, EventArgs e)
    {
      setExcelReport2();
    }
    #endregion
    /// <summary>
    /// Runs the SQL stored in hdSQL, passes its first table and the hdNAMES headers to ExcelDA, and
    /// sends the result as report.xls. Nothing is sent when hdSQL is blank or the query returns no
    /// DataSet.
    /// </summary>
    protected void setExcelReport2()
    {
      if (hdSQL.Value.Trim() != "")
      {
        T_ALL_DA _tall = new T_ALL_DA();
        System.Data.DataSet allDataSet01 = _tall.GetAllSQL(hdSQL.Value.Trim());
        if (allDataSet01 != null)
        {
          CalbeRo.EntityDA.ExcelDA ed = new ExcelDA();
          MemoryStream ms01 = ExcelDA.RenderToExcel(allDataSet01.Tables[0], hdNAMES.Value.Trim());
          ExcelDA.RenderToBrowser(ms01, this.Context, "report.xls");
        }
      }
    }
    /// <summary>
    /// Builds a tab-separated text export that the browser opens as Excel. Every table in the
    /// DataSet is written, one line per row, below a header line taken from hdNAMES.
    /// </summary>
    protected void setExcelReport()
    {
      StringWriter sw = new StringWriter();
      string outString = "";
      sw.WriteLine(hdNAMES.Value.Trim());

      T_ALL_DA _tall = new T_ALL_DA();
      System.Data.DataSet allDataSet01 = _tall.GetAllSQL(hdSQL.Value.Trim());
      if (allDataSet01 != null)
      {
        foreach (DataTable table in allDataSet01.Tables)
        {
          foreach (DataRow dr in table.Rows)
          {
            outString = "";
            for (int i = 0; i < table.Columns.Count; i++)
            {
              // A tab goes before a column only after some non-blank text is already on the line.
              if (outString.Trim() != "")
              {
                outString += "\t";
              }

              // An empty cell adds a tab only while the line so far is blank, so leading empty
              // cells are kept as tabs.
              if (dr[i].ToString() == null || dr[i].ToString() == "")
              {
                outString = outString == null ? "" : outString;
                if (outString.Trim() == "")
                {
                  outString += "\t";
                }
              }
              else
              {
                string strOut1 = dr[i].ToString().Trim();
                // Column index 17 has its spaces replaced with full-width commas and CRLF with
                // full-width full stops, so its text stays on one line of the export.
                if (i == 17)
                {
                  strOut1 = strOut1.Replace(" ", "，");
                  strOut1 = strOut1.Replace("\r\n", "。");
                }
                outString += strOut1.Trim();

              }
            }
            sw.WriteLine(outString);
          }
        }
        sw.Close();

        // 客户端保存的文件名 
        Response.AddHeader("Content-Disposition", "attachment; filename=report.xls");
        // 指定输出文件类型为Excel 
        Response.ContentType = "application/ms-excel";
        // 设置输出字符集为gb2312 
        Response.ContentEncoding = System.Text.Encoding.GetEncoding("GB2312");
        // 输出 
        Response.Write(sw);
        // Response.End stops the rest of the page from running, so nothing is written after the
        // export.
        Response.End();
      }
    }

    #region 操作结果涉及函数集

    /// <summary>
    /// Reads a flat JSON-like string without a JSON parser. Braces and brackets are removed, and
    /// the text is split only at commas that start a new "key": pair, so commas inside values stay
    /// intact. For example, {"id":"A1","remark":"a,b"} gives "id":"A1" and "remark":"a,b". Each
    /// pair is split at its first colon so values may contain colons. Pairs with an empty value are
    /// skipped and leave the field unchanged.
    /// </summary>
    private void DoWmsOutEdit(string strSearch)
    {
      if (strSearch != null)
      {
        if (!strSearch.Trim().Equals(""))
        {
          string strJsonStr = strSearch;
          strJsonStr = strJsonStr.Replace("{", "");
          strJsonStr = strJsonStr.Replace("}", "");
          strJsonStr = strJsonStr.Replace("[", "");
          strJsonStr = strJsonStr.Replace("]", "");

          string[] words = System.Text.RegularExpressions.Regex.Split(strJsonStr, ",(?=\"[^\"]*\":)");
          for (int i = 0; i < words.Length; i++)
          {
            string[] words2 = words[i].Split(new char[] { ':' }, 2);
            if (words2.Length > 1 && !words2[1].Replace("\"", "").Trim().Equals(""))
            {
              switch (words2[0].Replace("\"", ""))
              {
                case "id":
                  h_outgid.Value = words2[1].ToString().Replace("\"", "");
                  break;
                case "bsno":
                  h_outbsno.Value = words2[1].ToString().Replace("\"", "");
                  txt_outbsno.Value = h_outbsno.Value;
                  h_wmsoutbsno.Value = h_outbsno.Value;
                  break;
                case "cust":
                  h_customer.Value = words2[1].ToString().Replace("\"", "");
                  h_outcustomer.Value = h_customer.Value;
                  break;
                case "outdate":
                  string strDate = words2[1].ToString().Replace("\"", "");
                  h_outdate.Value = strDate;
                  txt_outdate.Value = strDate;
                  break;
                case "storage":
                  h_storage.Value = words2[1].ToString().Replace("\"", "");
                  break;
                case "goodsname":
                  h_goods.Value = words2[1].ToString().Replace("\"", "").Trim();
                  break;
                case "goodsmodel":
                  h_goodsmodel.Value = words2[1].ToString().Replace("\"", "").Trim();
                  txt_goodsmodel.Value = h_goodsmodel.Value;
                  break;
                case "outnum":
                  h_outnum.Value = words2[1].ToString().Replace("\"", "");
                  break;
                case "outfee":
                  h_outfee.Value = words2[1].ToString().Replace("\"", "");
                  break;
                case "truckno":
                  string strhtruckno = words2[1].ToString().Replace("\"", "").Trim();
                  h_truckno.Value = strhtruckno;
                  break;
                case "totalno":
                  h_totalno.Value = words2[1].ToString().Replace("\"", "").Trim();
                  txt_totalno.Value = h_totalno.Value;
                  break;
                case "remark":
                  h_remark.Value = words2[1].ToString().Replace("\"", "").Trim();
                  txt_remark.Value = h_remark.Value;
                  break;
                case "opseaibsno":
                  h_bsno.Value = words2[1].ToString().Replace("\"", "").Trim();
                  h_opseaibsno.Value = h_bsno.Value;
                  // An opseaibsno value also looks up the matching master bill number straight
                  // away.
                  txt_blno.Value = T_ALL_DA.GetStrSQL("MBLNO", "select top 1 MBLNO from VW_Settlement where bsno='" + h_opseaibsno.Value.Trim().Replace("'", "''") + "'");
                  break;
                case "packnum":
                  h_packnum.Value = words2[1].ToString().Replace("\"", "").Trim();
                  break;
                case "newcust":
                  h_newcust.Value = words2[1].ToString().Replace("\"", "").Trim();
                  break;

              }

            }
          }
        }
      }
      //判断是否为货权转移的费用结算
      if (h_remark.Value.Equals("货权转移") && !h_newcust.Value.Equals(""))
      {
        h_IsSetRate.Value = "1";
      }
      else
      {
        h_IsSetRate.Value = "0";
      }

    }

    /// <summary>
    /// Both fee JSON strings add to one list, receivable first and then payable, and each container
    /// is cleared once it has been read. Text that is blank or the literal "null" is skipped.
    /// </summary>
    private void SaveFeeAction()
    {
      IList<FeeEntity> list = new List<FeeEntity>();
      //应收json
      if (!recvJSON.Trim().Equals("") && !recvJSON.Trim().Equals("null"))
      {
        list = ResolveFeeJSON(recvJSON.Trim(), list);
        recvContainer.Value = "";
      }

      if (!payJSON.Trim().Equals("") && !payJSON.Trim().Equals("null"))
      {
        list = ResolveFeeJSON(payJSON.Trim(), list);
        payContainer.Value = "";
      }


      FeeDA feeDA = new FeeDA();
      int rst;
      //对账号或者行政总监类的用户时，含利润处理
      if (!ValidateUserFeeAuthority(1) || !ValidateUserFeeAuthority(2))
      {
        rst = feeDA.DoFee(list, strSeaBSNO, strUserID);
        // Only a result of 1 clears gainContainer and removes the cached session entry named
        // strCacheName.
        if (rst == 1)
        {
          gainContainer.Value = "";
          if (Session[strCacheName] != null)
          {
            Session.Remove(strCacheName);
          }
        }
      }
      else
      {
        FeeProfitEntity fpe = new FeeProfitEntity();
        fpe = GetRequestProfit();
        rst = feeDA.DoFee(list, fpe, strSeaBSNO);
        if (rst == 1)
        {
          gainContainer.Value = "";
          if (Session[strCacheName] != null)
          {
            Session.Remove(strCacheName);
          }
        }
      }

      // h_post is cleared whatever DoFee returned.
      h_post.Value = "";
    }


    /// <summary>
    /// 四舍五入函数
    /// </summary>
    /// <param name="value"></param>
    /// <param name="decimals"></param>
    /// <param name="money"></param>
    /// <returns></returns>
    decimal Round(decimal value, int decimals, string money)
    {
      // Both branches round half away from zero, so Round(2.345m, 2, x) gives 2.35 and
      // Round(-2.345m, 2, x) gives -2.35. The money argument is not read.
      if (value < 0)
      {
        return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
      }
      else
      {
        return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
      }

    }

    /// <summary>
    /// 价格保留小数位数
    /// </summary>
    /// <param name="d"></param>
    /// <param name="i"></param>
    /// <returns></returns>
    private decimal Round(decimal d, int i)
    {
      if (d >= 0)
      {
        // Math.Pow works in double, so the half unit is cast to decimal before it is added.
        d += (decimal)(5 * Math.Pow(10, -(i + 1)));
      }
      else
      {
        d += (decimal)(-5 * Math.Pow(10, -(i + 1)));
      }
      string str = d.ToString();
      string[] strs = str.Split('.');
      int f = str.IndexOf('.');

      string strA = strs[0];
      string strB = strs[1];
      // A fraction already no longer than i digits is kept as it is, with no padding.
      if (strB.Length > i)
      {
        strB = str.Substring(f + 1, i);
      }
      string strD = strA + "." + strB;
      d = decimal.Parse(strD);
      return d;
    }


    #endregion


  }

}
