/*
 * Holds one row of the view named in the class summary as a plain Newtonsoft [JsonObject]. It has
 * no base class and no [ModelDB] attributes, so it has no table name, key or save behaviour of its
 * own. Every value is a string defaulting to empty except FuelQty, which is a decimal starting at
 * 0. BillType records which kind of bill a row came from, and the rest of the fields are carried
 * as given.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBsAudit
{
    /// <summary>
    /// 业务单据（委托单、派车单）费用审核视图 vValreRelBizBill
    /// </summary>
    [JsonObject]
    public class ValreRelBizBill
    {
        /// <summary>
        /// BillType, BsType, BillStatus, FeeStatus and FeeOpStatus each have a _Ref companion. Each
        /// code and its _Ref are independent strings, so either can be set without the other.
        /// </summary>
        private string _billType = string.Empty;
        private string _billType_Ref = string.Empty;
        private string _bsType = string.Empty;
        private string _bsType_Ref = string.Empty;
        private string _billNo = string.Empty;
        private string _billStatus = string.Empty;
        private string _billStatus_Ref = string.Empty;
        private string _feeStatus = string.Empty;
        private string _feeStatus_Ref = string.Empty;
        /// <summary>
        /// GId is an ordinary property here, not a key, because nothing in this class is marked
        /// primary.
        /// </summary>
        private string _GId = string.Empty;
        private string _custName = string.Empty;
        private string _dispatchName = string.Empty;
        private string _mblNo = string.Empty;
        private string _etDate = string.Empty;
        private string _custDate = string.Empty;
        private string _truckNo = string.Empty;
        private string _drvName = string.Empty;
        /// <summary>
        /// ContainerNos is a single string despite its plural name. Several numbers arrive in
        /// whatever joined form the source gives, and this class does not split them.
        /// </summary>
        private string _containerNos = string.Empty;
        private string _remark = string.Empty;
        /// <summary>
        /// _fuelQty is the only numeric field and starts at 0. A row without fuel therefore
        /// serializes as the number 0, while every other unset value serializes as "".
        /// </summary>
        private decimal _fuelQty = 0;
        /// <summary>
        /// BsBillNo is a separate value from BillNo, so each row carries two bill numbers; nothing
        /// here links them or checks that they match.
        /// </summary>
        private string _bsBillNo = string.Empty;
        private string _dstArea = string.Empty;
        private string _yardName = string.Empty;
        private string _feeOpStatus = string.Empty;
        private string _feeOpStatus_Ref = string.Empty;

        public string BillType
        {
            get { return _billType; }
            set { _billType = value; }
        }

        public string BillType_Ref
        {
            get { return _billType_Ref; }
            set { _billType_Ref = value; }
        }

        public string BsType
        {
            get { return _bsType; }
            set { _bsType = value; }
        }

        public string BsType_Ref
        {
            get { return _bsType_Ref; }
            set { _bsType_Ref = value; }
        }

        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        public string BillStatus
        {
            get { return _billStatus; }
            set { _billStatus = value; }
        }

        public string BillStatus_Ref
        {
            get { return _billStatus_Ref; }
            set { _billStatus_Ref = value; }
        }

        public string FeeStatus
        {
            get { return _feeStatus; }
            set { _feeStatus = value; }
        }

        public string FeeStatus_Ref
        {
            get { return _feeStatus_Ref; }
            set { _feeStatus_Ref = value; }
        }

        public string GId
        {
            get { return _GId; }
            set { _GId = value; }
        }

        public string CustName
        {
            get { return _custName; }
            set { _custName = value; }
        }

        public string DispatchName
        {
            get { return _dispatchName; }
            set { _dispatchName = value; }
        }

        public string MblNo
        {
            get { return _mblNo; }
            set { _mblNo = value; }
        }

        public string EtDate
        {
            get { return _etDate; }
            set { _etDate = value; }
        }

        public string CustDate
        {
            get { return _custDate; }
            set { _custDate = value; }
        }

        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        public string DrvName
        {
            get { return _drvName; }
            set { _drvName = value; }
        }

        public string ContainerNos
        {
            get { return _containerNos; }
            set { _containerNos = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public decimal FuelQty
        {
            get { return _fuelQty; }
            set { _fuelQty = value; }
        }

        public string BsBillNo
        {
            get { return _bsBillNo; }
            set { _bsBillNo = value; }
        }

        public string DstArea
        {
            get { return _dstArea; }
            set { _dstArea = value; }
        }

        public string YardName
        {
            get { return _yardName; }
            set { _yardName = value; }
        }

        public string FeeOpStatus
        {
            get { return _feeOpStatus; }
            set { _feeOpStatus = value; }
        }

        public string FeeOpStatus_Ref
        {
            get { return _feeOpStatus_Ref; }
            set { _feeOpStatus_Ref = value; }
        }
    }
}
