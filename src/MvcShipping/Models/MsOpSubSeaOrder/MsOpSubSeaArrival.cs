/*
 * Models one row of the op_sub_seaorder_arrival table as a ModelObjectBillHead subclass. Most
 * properties map one-to-one to private fields, but GID reads _bsno and MESSRS reads _consignee, so
 * property names and field names differ there. Persisted columns carry ModelDBAttribute, with GID
 * flagged IsPrimary and ORDNO and BSDATE using the Insert operation type, while AMOUNTUSD and
 * AMOUNTJPY have no attribute. Quantities are mostly strings with fixed defaults, and
 * GetBillNoFieldName reports GID as the bill-number field.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    // table:op_sub_seaorder_arrival
    // class:MsOpSubSeaArrival
    [JsonObject]
    public class MsOpSubSeaArrival : ModelObjectBillHead
    {

        /// <summary>
        /// Only sets TableName. Every other default comes from the field initializers.
        /// </summary>
        public MsOpSubSeaArrival()
        {

            this.TableName = "op_sub_seaorder_arrival";


        }

        /// <summary>
        /// _bsno backs the GID property and starts as "*", so a new object's key is "*" rather than
        /// empty.
        /// </summary>
        private string _bsno = "*";//后台//订舱号
        private string _ordno = "";//前台//订单号
        /// <summary>
        /// BSDATE defaults to DateTime.Now, captured when the instance is constructed.
        /// </summary>
        private DateTime _bsdate = DateTime.Now;//后台//订舱日期
        private string _mblno = "";//前台//提单号
        private string _hblno = "";//前台//分提单号
        private string _refno = "";//前台//参考号
        private string _consignee = "";//前台//收货人
        private string _vessel = "";//前台//船名
        private string _voyno = "";//前台//航次
        /// <summary>
        /// ETD, ETA and FREETIME are strings with no initializer. They start as null, unlike the ""
        /// defaults around them.
        /// </summary>
        private string _etd;//前台//开航日期
        private string _eta;//前台//预计到达日期
        private string _freetime;//前台//免费时间
        private string _placereceipt = "";//后台//收货地
        private string _portloadid = "";//前台//启运地id
        private string _portload = "";//前台//启运地
        private string _portdischargeid = "";//前台//卸货港id
        private string _portdischarge = "";//前台//卸货港
        private string _placedeliveryid = "";//前台//目的地id
        private string _placedelivery = "";//前台//目的地
        private string _officeaddr = "";//前台//发货代理信息
        private string _doaddr = "";//前台//提货地信息
        private string _issuetype = "";//后台//签单类型
        /// <summary>
        /// BLFRT and SERVICE start with fixed text ("FREIGHT PREPAID" and "CY-CY"), so a new record
        /// already has these values unless callers overwrite them.
        /// </summary>
        private string _blfrt = "FREIGHT PREPAID";//后台//运费条款
        private string _service = "CY-CY";//后台//服务模式
        private string _marks = "";//前台//唛头
        private string _nopkgs = "";//后台//件数
        private string _description = "";//前台//货物描述品名
        private string _grossweight = "";//后台//个数毛重
        private string _measurement = "";//后台//个数体积
        /// <summary>
        /// PKGS is the only integer count among the cargo quantities. NOPKGS, TOTALNO, GROSSWEIGHT
        /// and MEASUREMENT are strings starting as "".
        /// </summary>
        private int _pkgs = 0;//前台//总件数
        private string _kindpkgs = "";//前台//件数单位
        /// <summary>
        /// CBM and KGS are strings starting as "0", not decimals. Any arithmetic on them needs
        /// parsing, for example turning "0" into 0m.
        /// </summary>
        private string _cbm = "0";//前台//总尺码
        private string _kgs = "0";//前台//总毛重
        private string _totalno = "";//后台//件数总量
        private string _cntrtotal = "";//前台//柜量
        private string _inputby = "";//后台//订舱输入ID
        private string _remark = "";//后台//备注
        /// <summary>
        /// AMOUNTUSD and AMOUNTJPY are decimals starting at zero.
        /// </summary>
        private decimal _amountusd = new decimal(0);//后台//AMOUNTUSD
        private decimal _amountjpy = new decimal(0);//后台//AMOUNTJPY
        private int _markcount = 0;//前台//卡头数


        /// <summary>
        /// GID is the only IsPrimary member and is stored in _bsno. Its initial value is therefore
        /// "*".
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)] //后台
        public string GID
        {
            get
            {
                return this._bsno;
            }
            set
            {
                this._bsno = value;
            }
        }

        /// <summary>
        /// ORDNO and BSDATE use the Insert operation type, unlike the default attribute on the
        /// other columns.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)] //后台
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        [ModelDBAttribute(MDBType = ModelDBOprationType.Insert)] //后台
        public DateTime BSDATE
        {
            get { return _bsdate; }
            set { _bsdate = value; }
        }

        [ModelDBAttribute()] //前台
        public string MBLNO
        {
            get { return _mblno; }
            set { _mblno = value; }
        }

        [ModelDBAttribute()] //前台
        public string HBLNO
        {
            get { return _hblno; }
            set { _hblno = value; }
        }

        [ModelDBAttribute()] //前台
        public string REFNO
        {
            get { return _refno; }
            set { _refno = value; }
        }

        /// <summary>
        /// MESSRS reads and writes _consignee. No property here is named CONSIGNEE, so serialized
        /// data and callers see MESSRS.
        /// </summary>
        [ModelDBAttribute()] //前台
        public string MESSRS
        {
            get { return _consignee; }
            set { _consignee = value; }
        }

        [ModelDBAttribute()] //前台
        public string VESSEL
        {
            get { return _vessel; }
            set { _vessel = value; }
        }

        [ModelDBAttribute()] //前台
        public string VOYNO
        {
            get { return _voyno; }
            set { _voyno = value; }
        }

        [ModelDBAttribute()] //前台
        public string ETD
        {
            get { return _etd; }
            set { _etd = value; }
        }

        [ModelDBAttribute()] //前台
        public string ETA
        {
            get { return _eta; }
            set { _eta = value; }
        }

        [ModelDBAttribute()] //前台
        public string FREETIME
        {
            get { return _freetime; }
            set { _freetime = value; }
        }

        /// <summary>
        /// The property name uses mixed case, PlACERECEIPT. Callers and JSON use that exact
        /// spelling, so renaming it changes the serialized name.
        /// </summary>
        [ModelDBAttribute()] //后台
        public string PlACERECEIPT
        {
            get { return _placereceipt; }
            set { _placereceipt = value; }
        }

        [ModelDBAttribute()] //前台
        public string PORTLOADID
        {
            get { return _portloadid; }
            set { _portloadid = value; }
        }

        [ModelDBAttribute()] //前台
        public string PORTLOAD
        {
            get { return _portload; }
            set { _portload = value; }
        }

        [ModelDBAttribute()] //前台
        public string PORTDISCHARGEID
        {
            get { return _portdischargeid; }
            set { _portdischargeid = value; }
        }

        [ModelDBAttribute()] //前台
        public string PORTDISCHARGE
        {
            get { return _portdischarge; }
            set { _portdischarge = value; }
        }

        [ModelDBAttribute()] //前台
        public string PLACEDELIVERYID
        {
            get { return _placedeliveryid; }
            set { _placedeliveryid = value; }
        }

        [ModelDBAttribute()] //前台
        public string PLACEDELIVERY
        {
            get { return _placedelivery; }
            set { _placedelivery = value; }
        }

        [ModelDBAttribute()] //前台
        public string OFFICEADDR
        {
            get { return _officeaddr; }
            set { _officeaddr = value; }
        }

        [ModelDBAttribute()]//前台
        public string DOADDR
        {
            get { return _doaddr; }
            set { _doaddr = value; }
        }

        [ModelDBAttribute()]//后台
        public string ISSUETYPE
        {
            get { return _issuetype; }
            set { _issuetype = value; }
        }

        [ModelDBAttribute()]//后台
        public string BLFRT
        {
            get { return _blfrt; }
            set { _blfrt = value; }
        }

        [ModelDBAttribute()]//后台
        public string SERVICE
        {
            get { return _service; }
            set { _service = value; }
        }

        [ModelDBAttribute()]//后台
        public string MARKS
        {
            get { return _marks; }
            set { _marks = value; }
        }

        [ModelDBAttribute()]//后台
        public string NOPKGS
        {
            get { return _nopkgs; }
            set { _nopkgs = value; }
        }

        [ModelDBAttribute()] //后台
        public string DESCRIPTION
        {
            get { return _description; }
            set { _description = value; }
        }

        [ModelDBAttribute()] //后台
        public string GROSSWEIGHT
        {
            get { return _grossweight; }
            set { _grossweight = value; }
        }

        [ModelDBAttribute()]//后台
        public string MEASUREMENT
        {
            get { return _measurement; }
            set { _measurement = value; }
        }

        /// <summary>
        /// PKGS is attributed as an int column starting at 0. It is not derived from the string
        /// NOPKGS.
        /// </summary>
        [ModelDBAttribute()] //前台
        public int PKGS
        {
            get { return _pkgs; }
            set { _pkgs = value; }
        }

        [ModelDBAttribute()] //前台
        public string KINDPKGS
        {
            get { return _kindpkgs; }
            set { _kindpkgs = value; }
        }

        /// <summary>
        /// CBM is text beginning as "0". It is not computed from MEASUREMENT.
        /// </summary>
        [ModelDBAttribute()] //前台
        public string CBM
        {
            get { return _cbm; }
            set { _cbm = value; }
        }

        [ModelDBAttribute()] //前台
        public string KGS
        {
            get { return _kgs; }
            set { _kgs = value; }
        }

        [ModelDBAttribute()]//后台
        public string TOTALNO
        {
            get { return _totalno; }
            set { _totalno = value; }
        }

        [ModelDBAttribute()] //前台
        public string CNTRTOTAL
        {
            get { return _cntrtotal; }
            set { _cntrtotal = value; }
        }

        [ModelDBAttribute()] //后台
        public string INPUTBY
        {
            get { return _inputby; }
            set { _inputby = value; }
        }

        [ModelDBAttribute()] //后台
        public string REMARK
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// AMOUNTUSD and AMOUNTJPY have no ModelDBAttribute. They are object-only values that
        /// callers fill.
        /// </summary>
        public decimal AMOUNTUSD
        {
            get { return _amountusd; }
            set { _amountusd = value; }
        }

        public decimal AMOUNTJPY
        {
            get { return _amountjpy; }
            set { _amountjpy = value; }
        }

        /// <summary>
        /// MARKCOUNT is an int column starting at 0. It is independent of the MARKS text.
        /// </summary>
        [ModelDBAttribute()] //后台
        public int MARKCOUNT
        {
            get { return _markcount; }
            set { _markcount = value; }
        }

        /// <summary>
        /// 查询单号字段名(理解为:)
        /// </summary>
        /// <returns>查询单号字段名(理解为:)</returns>
        public override string GetBillNoFieldName()
        {
            // Names GID, the property backed by _bsno, as the bill-number field.
            return "GID";
        }
    }
}
