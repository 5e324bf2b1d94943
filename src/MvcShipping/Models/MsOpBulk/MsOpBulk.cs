/*
 * Models one bulk-cargo business record of the op_bulk table as a bill head whose primary key is
 * BSNO. Field initializers set a new instance's starting state: BSNO is "*", both lock flags are
 * false with matching status text, the dates come from the clock, and most strings are empty.
 * Properties without ModelDBAttribute, such as TimeMark, the two status texts, OVERKGS, OVERPKGS
 * and ISPRINTPR, sit beside the attributed ones. Every setter stores its value as given, with no
 * checks and no linked updates.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsOpBulk
{
    #region 散杂货补料
    [JsonObject]
    public class MsOpBulk : ModelObjectBillHead
    {
        /// <summary>
        /// A new instance has BSNO set to the one-character placeholder "*" rather than empty, and
        /// BSNO keeps that value until a real number is assigned.
        /// </summary>
        private string _BSNO = "*";
        private decimal _timeMark = 0;
        /// <summary>
        /// Each lock flag and its text are separate fields. Setting BSSTATUS or FEESTATUS to true
        /// leaves BSSTATUSREF or FEESTATUSREF at its old text, so each pair must be updated
        /// together.
        /// </summary>
        private bool _BSSTATUS = false;
        private string _BSSTATUSREF = "未锁定";
        private bool _FEESTATUS = false;
        private string _FEESTATUSREF = "未锁定";
        private string _OPSTATUS = "新建";
        /// <summary>
        /// BSDATE keeps the full local time, ACCDATE keeps only year and month as yyyy-MM, and
        /// OPDATE keeps the day as yyyy-MM-dd. Each initializer calls DateTime.Now separately, so
        /// an instance created right at a day or month boundary can get strings that disagree with
        /// BSDATE.
        /// </summary>
        private DateTime _BSDATE = System.DateTime.Now;
        private string _ACCDATE = System.DateTime.Now.ToString("yyyy-MM");
        private string _OPDATE = System.DateTime.Now.ToString("yyyy-MM-dd");
        private string _CUSTNO = "";
        private string _ORDERNO = "";
        private string _CUSTOMERNAME = "";
        /// <summary>
        /// TRANSTYPE starts as a fixed transport-type text, so a new record already has that type
        /// unless the caller overwrites it.
        /// </summary>
        private string _TRANSTYPE = "铁路";
        /// <summary>
        /// ETD, LASTETD and ETA start as null, not empty like the other strings, so code that reads
        /// them must handle both null and empty.
        /// </summary>
        private string _ETD = null;
        private string _LASTETD = null;
        private string _ETA = null;
        private string _PORTLOAD = "";
        private string _PORTDISCHARGE = "";
        private string _INPUTBY = "";
        private string _OP = "";
        private string _SALE = "";
        private string _BSSOURCE = "";
        private string _BSSOURCEDETAIL = "";
        private string _GOODCODE = "";
        private string _GOODSNAME = "";
        private string _CORPID = "";
        private string _SALEDEPT = "";
        /// <summary>
        /// PKGS is an int, while OVERPKGS, KGS, OVERKGS and CBM are decimals, so combining PKGS
        /// with OVERPKGS yields a decimal.
        /// </summary>
        private int _PKGS = 0;
        private decimal _KGS = 0;
        private decimal _OVERKGS = 0;
        private decimal _OVERPKGS = 0;
        private decimal _CBM = 0;
        private string _REMARK = "";
        private string _stlname = "";
        /// <summary>
        /// _stldate has no initializer, so STLDATE reads null until it is assigned, while STLNAME
        /// starts empty.
        /// </summary>
        private string _stldate;
        private string _ISPRINTPR = "";

        /// <summary>
        /// The field initializers have already run when this body executes, so setting TableName is
        /// the only step left. Newtonsoft deserialization also goes through this constructor, so
        /// any property missing from the JSON keeps its default.
        /// </summary>
        public MsOpBulk()

            : base()
        {
            base.TableName = "op_bulk";
        }

        [ModelDBAttribute(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }
        /// <summary>
        /// TimeMark has no ModelDBAttribute and starts at zero; nothing in this class sets or reads
        /// it.
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }
        /// <summary>
        /// BSSTATUS, FEESTATUS, BSDATE and INPUTBY are the only properties here marked with the
        /// Related operation type rather than the plain attribute.
        /// </summary>
        [ModelDBAttribute(MDBType = ModelDBOprationType.Related)]
        public bool BSSTATUS
        {
            get { return _BSSTATUS; }
            set { _BSSTATUS = value; }
        }

        public string BSSTATUSREF
        {
            get { return _BSSTATUSREF; }
            set { _BSSTATUSREF = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Related)]
        public bool FEESTATUS
        {
            get { return _FEESTATUS; }
            set { _FEESTATUS = value; }
        }

        public string FEESTATUSREF
        {
            get { return _FEESTATUSREF; }
            set { _FEESTATUSREF = value; }
        }
        /// <summary>
        /// 操作员/操作主部接单操作状态
        /// </summary>
        [ModelDBAttribute()]
        public string OPSTATUS
        {
            get { return _OPSTATUS; }
            set { _OPSTATUS = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Related)]
        public DateTime BSDATE
        {
            get { return _BSDATE; }
            set { _BSDATE = value; }
        }
        [ModelDBAttribute()]
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }
        [ModelDBAttribute()]
        public string OPDATE
        {
            get { return _OPDATE; }
            set { _OPDATE = value; }
        }
        [ModelDBAttribute()]
        public string CUSTNO
        {
            get { return _CUSTNO; }
            set { _CUSTNO = value; }
        }
        [ModelDBAttribute()]
        public string ORDERNO
        {
            get { return _ORDERNO; }
            set { _ORDERNO = value; }
        }
        [ModelDBAttribute()]
        public string CUSTOMERNAME
        {
            get { return _CUSTOMERNAME; }
            set { _CUSTOMERNAME = value; }
        }
        [ModelDBAttribute()]
        public string TRANSTYPE
        {
            get { return _TRANSTYPE; }
            set { _TRANSTYPE = value; }
        }
        [ModelDBAttribute()]
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        [ModelDBAttribute()]
        public string LASTETD
        {
            get { return _LASTETD; }
            set { _LASTETD = value; }
        }
        [ModelDBAttribute()]
        public string ETA
        {
            get { return _ETA; }
            set { _ETA = value; }
        }
        [ModelDBAttribute()]
        public string PORTLOAD
        {
            get { return _PORTLOAD; }
            set { _PORTLOAD = value; }
        }
        [ModelDBAttribute()]
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        [ModelDBAttribute(MDBType = ModelDBOprationType.Related)]
        public string INPUTBY
        {
            get { return _INPUTBY; }
            set { _INPUTBY = value; }
        }
        [ModelDBAttribute()]
        public string OP
        {
            get { return _OP; }
            set { _OP = value; }
        }
        [ModelDBAttribute()]
        public string SALE
        {
            get { return _SALE; }
            set { _SALE = value; }
        }
        [ModelDBAttribute()]
        public string BSSOURCE
        {
            get { return _BSSOURCE; }
            set { _BSSOURCE = value; }
        }
        [ModelDBAttribute()]
        public string BSSOURCEDETAIL
        {
            get { return _BSSOURCEDETAIL; }
            set { _BSSOURCEDETAIL = value; }
        }
        [ModelDBAttribute()]
        public string GOODSNAME
        {
            get { return _GOODSNAME; }
            set { _GOODSNAME = value; }
        }
        [ModelDBAttribute()]
        public string GOODCODE
        {
            get { return _GOODCODE; }
            set { _GOODCODE = value; }
        }
        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _CORPID; }
            set { _CORPID = value; }
        }
        [ModelDBAttribute()]
        public string SALEDEPT
        {
            get { return _SALEDEPT; }
            set { _SALEDEPT = value; }
        }
        [ModelDBAttribute()]
        public int PKGS
        {
            get { return _PKGS; }
            set { _PKGS = value; }
        }
        [ModelDBAttribute()]
        public decimal KGS
        {
            get { return _KGS; }
            set { _KGS = value; }
        }
        public decimal OVERKGS
        {
            get { return _OVERKGS; }
            set { _OVERKGS = value; }
        }
        public decimal OVERPKGS
        {
            get { return _OVERPKGS; }
            set { _OVERPKGS = value; }
        }
        [ModelDBAttribute()]
        public decimal CBM
        {
            get { return _CBM; }
            set { _CBM = value; }
        }
        [ModelDBAttribute()]
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        [ModelDBAttribute()]
        public string STLNAME
        {
            get { return _stlname; }
            set { _stlname = value; }
        }
        [ModelDBAttribute()]
        public string STLDATE
        {
            get { return _stldate; }
            set { _stldate = value; }
        }
        public string ISPRINTPR
        {
            get { return _ISPRINTPR; }
            set { _ISPRINTPR = value; }
        }

        /// <summary>
        /// The name is returned as a fixed string, so it does not follow a rename of the BSNO
        /// property.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }



    }
    #endregion
}
