/*
 * Carries one row of the logistics tracking cost statistics report as a flat, JSON-serializable
 * object derived from ModelObjectBillHead. Every member is a private field behind a plain get/set
 * property with no checks, conversions or side effects, so what a caller assigns is exactly what
 * is read back and serialized. It sets no TableName and marks no property with ModelDBAttribute.
 * String fields read as null and decimal fields as 0 until assigned. The cost figures are
 * independent values, and none is derived from another here.
 */
using System.Web;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using HcUtility.Core;

namespace CalbeRo.Areas.RptMng.Models
{
    /// <summary>
    /// 物流跟踪费用统计报表
    /// </summary>
    [Newtonsoft.Json.JsonObject]
    public class MsRptWlTrans : ModelObjectBillHead
    {
        /// <summary>
        /// BillNo and the other string fields have no initializer, so they read as null until set,
        /// and any code that formats or compares them must allow for that.
        /// </summary>
        private string _BillNo;
        public string BillNo
        {
            get { return _BillNo; }
            set { _BillNo = value; }
        }
        private string _TruckNo;
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }
        private string _DrvName;
        public string DrvName
        {
            get { return _DrvName; }
            set { _DrvName = value; }
        }
        private string _CustomerName;
        public string CustomerName
        {
            get { return _CustomerName; }
            set { _CustomerName = value; }
        }
        /// <summary>
        /// The expiry date is kept as a string, so its format is whatever the caller supplied;
        /// nothing here parses or validates it.
        /// </summary>
        private string _ExpDate;
        public string ExpDate
        {
            get { return _ExpDate; }
            set { _ExpDate = value; }
        }
        private string _YardName;
        public string YardName
        {
            get { return _YardName; }
            set { _YardName = value; }
        }

        private string _DstArea;
        public string DstArea
        {
            get { return _DstArea; }
            set { _DstArea = value; }
        }
        private string _RtnYardName;
        public string RtnYardName
        {
            get { return _RtnYardName; }
            set { _RtnYardName = value; }
        }
        /// <summary>
        /// The mileage and fuel figures are decimals starting at 0, so an unset value cannot be
        /// told apart from a real zero reading.
        /// </summary>
        private decimal _RealMil;
        /// <summary>
        /// 实际里程
        /// </summary>
        public decimal RealMil
        {
            get { return _RealMil; }
            set { _RealMil = value; }
        }

        private decimal _OverLoadMil;
        /// <summary>
        /// 重车公里
        /// </summary>
        public decimal OverLoadMil
        {
            get { return _OverLoadMil; }
            set { _OverLoadMil = value; }
        }

        private decimal _NoLoadMil;
        /// <summary>
        /// 空车公里
        /// </summary>
        public decimal NoLoadMil
        {
            get { return _NoLoadMil; }
            set { _NoLoadMil = value; }
        }

        private decimal _RatedFuel;
        /// <summary>
        /// 额定油
        /// </summary>
        public decimal RatedFuel
        {
            get { return _RatedFuel; }
            set { _RatedFuel = value; }
        }

        private decimal _FuelQty;
        /// <summary>
        /// 实际油耗
        /// </summary>
        public decimal FuelQty
        {
            get { return _FuelQty; }
            set { _FuelQty = value; }
        }
        private string _ContainerType;
        /// <summary>
        /// 车型
        /// </summary>
        public string ContainerType
        {
            get { return _ContainerType; }
            set { _ContainerType = value; }
        }
        private decimal _FixFsTotal;
        /// <summary>
        /// 固定费用
        /// </summary>
        public decimal FixFsTotal
        {
            get { return _FixFsTotal; }
            set { _FixFsTotal = value; }
        }

        private decimal _Freight;
        /// <summary>
        /// 车费
        /// </summary>
        public decimal Freight
        {
            get { return _Freight; }
            set { _Freight = value; }
        }

        private decimal _ExtrasFee;
        /// <summary>
        /// 额外费用
        /// </summary>
        public decimal ExtrasFee
        {
            get { return _ExtrasFee; }
            set { _ExtrasFee = value; }
        }

        /// <summary>
        /// Charge is stored on its own and nothing here adds the parts: with FixFsTotal 100,
        /// Freight 50 and ExtrasFee 10, Charge still reads 0 until something assigns it.
        /// </summary>
        private decimal _Charge;
        /// <summary>
        /// 费用合计
        /// </summary>
        public decimal Charge
        {
            get { return _Charge; }
            set { _Charge = value; }
        }

        private string _RefBillNo;
        /// <summary>
        /// 进场编号
        /// </summary>
        public string RefBillNo
        {
            get { return _RefBillNo; }
            set { _RefBillNo = value; }
        }

        private string _GId;
        /// <summary>
        /// 公司别
        /// </summary>
        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }
    }
}
