/*
 * Two plain result holders with no table binding. ZouMonthDataSet carries one month's name, number
 * and amount, and MsOpZenmerioDetailRefMsOpZenmerio carries only a BSNO value. Neither derives
 * from ModelObjectBillHead.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;


/// <summary>
/// ZouMonthDataSet 走舱利润查询
/// </summary>
namespace CalbeRo.MvcShipping.Models.MsRptOpProfitZou
{
    [JsonObject]
    public  class ZouMonthDataSet
    {
        #region

        /// <summary>
        /// MONTHNAME 月份名称
        /// </summary>
        public string MONTHNAME
       {
           get { return _MONTHNAME; }
           set { _MONTHNAME = value; }
       }
        private string _MONTHNAME = string.Empty;


        /// <summary>
        /// MONTHNO 月序号
        /// </summary>
       public int MONTHNO
       {
           get { return _MONTHNO; }
           set { _MONTHNO = value; }
       }
        private int _MONTHNO = 0;

        /// <summary>
        /// MONTHNUM 金额
        /// </summary>
        public decimal MONTHNUM
       {
           get { return _MONTHNUM; }
           set { _MONTHNUM = value; }
       }
        /// <summary>
        /// MONTHNUM is a decimal that defaults to 0, so a month with no amount reads as 0 rather
        /// than null.
        /// </summary>
        private decimal _MONTHNUM = 0;
        #endregion
        public ZouMonthDataSet()
    {

    }
}


        /// <summary>
/// MsOpZenmerioDetailRefMsOpZenmerio 走舱利润查询
/// </summary>
public   class MsOpZenmerioDetailRefMsOpZenmerio
{
   /// <summary>
   /// hy is the only field and backs BSNO; it starts null.
   /// </summary>
   private string hy;
   /// <summary>
    /// 订舱号
    /// </summary>
    public string BSNO
   {
       get { return hy; }
       set { hy = value; }
   }
}
}
