/*
 * Model for one trucking record in op_letter_truck, keyed by LE_ID and tied to a booking through
 * BSNO. It groups the yard, the factory where loading takes place, the return yard, and the truck,
 * fee and status details, each with its own contact and phone fields. Every time-like value
 * (warehouse entry, factory loading, dispatch, closing and cargo) is kept as a string, so nothing
 * is parsed or validated here. The constructor names the table, and GetBillNoFieldName reports
 * BsNo as the bill-number field.
 */
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.MvcShipping.Models.MsOpLetter
{
    /// <summary>
    /// MsOpLetter 的摘要说明
    /// </summary>/
    [JsonObject]
    public class MsOpLetterTruck : ModelObjectBillHead
    {
        #region Model
        /// <summary>
        /// LE_ID carries the only key flags (IsPrimary, Where and Delete). Every other column uses
        /// the bare attribute, except TRUCKSTATUS.
        /// </summary>
        private string _LE_ID = "";
        /// <summary>
        ///  对应OP_LETTER_TRUCK表LE_ID 
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Where | ModelDBOprationType.Delete), IsPrimary = true)]
        public string LE_ID
        {
            set { _LE_ID = value; }
            get { return _LE_ID; }
        }

        private string _TRUCK = "";
        /// <summary>
        /// 车号
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string TRUCK
        {
            set { _TRUCK = value; }
            get { return _TRUCK; }
        }

        /// <summary>
        /// BSNO is a plain string, and it is also the column named by GetBillNoFieldName.
        /// </summary>
        private string _BSNO = "";
        /// <summary>
        /// 订舱号
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string BSNO
        {
            set { _BSNO = value; }
            get { return _BSNO; }
        }
        /// <summary>
        /// CTNS is a single string, so any set of container numbers is held in one text value.
        /// </summary>
        private string _CTNS = "";
        /// <summary>
        /// 箱号
        /// </summary>        /// <returns></returns>
        [ModelDBAttribute]
        public string CTNS
        {
            set { _CTNS = value; }
            get { return _CTNS; }
        }

        /// <summary>
        /// YARD, YARDATTN and YARDTEL describe the yard side. They start empty and are separate
        /// from the return-yard fields further down.
        /// </summary>
        private string _YARD = "";
        /// <summary>
        /// YARD
        /// </summary>
        [ModelDBAttribute]
        public string YARD
        {
            set { _YARD = value; }
            get { return _YARD; }
        }

        private string _YARDATTN = "";
        /// <summary>
        /// YardAttn
        /// </summary>
        [ModelDBAttribute]
        public string YARDATTN
        {
            set { _YARDATTN = value; }
            get { return _YARDATTN; }
        }

        private string _YARDTEL = "";
        /// <summary>
        /// YardTel
        /// </summary>
        [ModelDBAttribute]
        public string YARDTEL
        {
            set { _YARDTEL = value; }
            get { return _YARDTEL; }
        }

        /// <summary>
        /// Stored as text, so the format is whatever the caller writes. Two such values compare as
        /// strings, so "9:00" sorts after "10:00".
        /// </summary>
        private string _INPUTTIME = "";
        /// <summary>
        /// 进仓时间
        /// </summary>
        [ModelDBAttribute]
        public string INPUTTIME
        {
            set { _INPUTTIME = value; }
            get { return _INPUTTIME; }
        }
        /// <summary>
        /// The FACTRY fields (name, time, contact, phone and address) describe the loading site and
        /// are spelled exactly as their column names.
        /// </summary>
        private string _FACTRYNAME = "";
        /// <summary>
        /// factryname
        /// </summary>
        [ModelDBAttribute]
        public string FACTRYNAME
        {
            set { _FACTRYNAME = value; }
            get { return _FACTRYNAME; }
        }
        private string _FACTRYTIME = "";
        /// <summary>
        /// 工厂装柜时间
        /// </summary>
        [ModelDBAttribute]
        public string FACTRYTIME
        {
            set { _FACTRYTIME = value; }
            get { return _FACTRYTIME; }
        }

        private string _FACTRYATTN = "";
        /// <summary>
        /// FactryAttn
        /// </summary>
        [ModelDBAttribute]
        public string FACTRYATTN
        {
            set { _FACTRYATTN = value; }
            get { return _FACTRYATTN; }
        }

        private string _FACTRYTEL = "";
        /// <summary>
        /// FactryTel
        /// </summary>
        [ModelDBAttribute]
        public string FACTRYTEL
        {
            set { _FACTRYTEL = value; }
            get { return _FACTRYTEL; }
        }
        private string _FACTRYADDR = "";
        /// <summary>
        /// FactryAddr
        /// </summary>
        [ModelDBAttribute]
        public string FACTRYADDR
        {
            set { _FACTRYADDR = value; }
            get { return _FACTRYADDR; }
        }
        /// <summary>
        /// The return fields mirror the yard fields, for the place where the container goes back.
        /// </summary>
        private string _RETURNYARD = "";
        /// <summary>
        /// ReturnYard
        /// </summary>
        [ModelDBAttribute]
        public string RETURNYARD
        {
            set { _RETURNYARD = value; }
            get { return _RETURNYARD; }
        }
        private string _RETURNATTN = "";
        /// <summary>
        /// ReturnAttn
        /// </summary>
        [ModelDBAttribute]
        public string RETURNATTN
        {
            set { _RETURNATTN = value; }
            get { return _RETURNATTN; }
        }

        private string _RETURNTEL = "";
        /// <summary>
        /// ReturnTel
        /// </summary>
        [ModelDBAttribute]
        public string RETURNTEL
        {
            set { _RETURNTEL = value; }
            get { return _RETURNTEL; }
        }

        /// <summary>
        /// Like the other times, TRUCKDATE is text, and no format is enforced here.
        /// </summary>
        private string _TRUCKDATE = "";
        /// <summary>
        /// 派车时间
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKDATE
        {
            set { _TRUCKDATE = value; }
            get { return _TRUCKDATE; }
        }

        /// <summary>
        /// TRUCKFEE is a string, not a number, so it has to be parsed before any arithmetic; it
        /// defaults to an empty string.
        /// </summary>
        private string _TRUCKFEE = "";
        /// <summary>
        /// TruckFee
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKFEE
        {
            set { _TRUCKFEE = value; }
            get { return _TRUCKFEE; }
        }


        /// <summary>
        /// PAYTYPE is free text with an empty default, and nothing here restricts its values.
        /// </summary>
        private string _PAYTYPE = "";
        /// <summary>
        /// PayType
        /// </summary>
        [ModelDBAttribute]
        public string PAYTYPE
        {
            set { _PAYTYPE = value; }
            get { return _PAYTYPE; }
        }

        private string _REMARK = "";
        /// <summary>
        /// Remark
        /// </summary>
        [ModelDBAttribute]
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }

        private string _TRUCKDETAIL = "";
        /// <summary>
        /// TruckDetail
        /// </summary>
        [ModelDBAttribute]
        public string TRUCKDETAIL
        {
            set { _TRUCKDETAIL = value; }
            get { return _TRUCKDETAIL; }
        }

        /// <summary>
        /// CLOSINGDATE is also text, and nothing here checks it against TRUCKDATE or FACTRYTIME.
        /// </summary>
        private string _CLOSINGDATE = "";
        /// <summary>
        /// 截关时间
        /// </summary>
        [ModelDBAttribute]
        public string CLOSINGDATE
        {
            set { _CLOSINGDATE = value; }
            get { return _CLOSINGDATE; }
        }

        /// <summary>
        /// TEAMTYPE is a free string with no fixed set of values in this class.
        /// </summary>
        private string _TEAMTYPE = "";
        /// <summary>
        /// 车队类型
        /// </summary>
        [ModelDBAttribute]
        public string TEAMTYPE
        {
            set { _TEAMTYPE = value; }
            get { return _TEAMTYPE; }
        }
        /// <summary>
        /// ISTEAMSTATUS is a string rather than a bool, so its yes/no value is whatever text the
        /// caller stores.
        /// </summary>
        private string _ISTEAMSTATUS = "";
        /// <summary>
        /// 是否外部车队
        /// </summary>
        [ModelDBAttribute]
        public string ISTEAMSTATUS
        {
            set { _ISTEAMSTATUS = value; }
            get { return _ISTEAMSTATUS; }
        }
        private string _INPUTBY = "";
        /// <summary>
        /// 录入人员姓名
        /// </summary>
        [ModelDBAttribute]
        public string INPUTBY
        {
            set { _INPUTBY = value; }
            get { return _INPUTBY; }
        }

        /// <summary>
        /// A new record starts in the status "待派车", and TRUCKSTATUS alone is tagged with the Insert
        /// operation type.
        /// </summary>
        private string _TRUCKSTATUS = "待派车";
        /// <summary>
        /// 派车状态
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute(MDBType = (ModelDBOprationType.Insert))]
        public string TRUCKSTATUS
        {
            set { _TRUCKSTATUS = value; }
            get { return _TRUCKSTATUS; }
        }

        /// <summary>
        /// CARGODATE is text, like the other dates.
        /// </summary>
        private string _CARGODATE = "";
        /// <summary>
        /// 落货时间
        /// </summary>
        /// <returns></returns>
        [ModelDBAttribute]
        public string CARGODATE
        {
            set { _CARGODATE = value; }
            get { return _CARGODATE; }
        }
        #endregion Model

        #region
        /// <summary>
        /// Fixes the table name for every instance at construction.
        /// </summary>
        public MsOpLetterTruck()
        {
            this.TableName = "op_letter_truck";
        }
        /// <summary>
        /// Returns "BsNo", the booking-number column, as the bill-number field instead of the LE_ID
        /// key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
        #endregion
    }
}
