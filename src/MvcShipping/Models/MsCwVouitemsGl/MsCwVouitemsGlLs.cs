/*
 * Holds one voucher line for table cw_vouitems_gl, with fields for an order number, item number,
 * account, local debit and credit, currency, rate, foreign debit and descriptive codes. GID gets a
 * fresh Guid per instance and is the key reported by GetBillNoFieldName. Every other property
 * carries the default ModelDBAttribute, and each accessor only stores its value.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.MsCwVouitemsGl
{
    /// <summary>
    /// JsonObject lets Newtonsoft.Json write each public property here under its exact upper-case
    /// name.
    /// </summary>
    [JsonObject]
    public class MsCwVouitemsGlLs : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// The base constructor runs first, so the TableName set in this body replaces any value
        /// the base assigned.
        /// </summary>
        public MsCwVouitemsGlLs()
            : base()
        {
            TableName = "cw_vouitems_gl";
        }

        /// <summary>
        /// Each new instance gets a distinct 36-character Guid string as GID, so a line's identity
        /// does not depend on ORDNO or ITEMNO.
        /// </summary>
        private string _gid = Guid.NewGuid().ToString();
        //分录码
        [ModelDBAttribute(MDBType = ModelDBOprationType.Both, IsPrimary = true)]
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }

        private string _ordno = "";
        //分录单号
        [ModelDBAttribute()]
        public string ORDNO
        {
            get { return _ordno; }
            set { _ordno = value; }
        }

        /// <summary>
        /// ITEMNO defaults to 0 and nothing here numbers lines or rejects duplicates within the
        /// same ORDNO.
        /// </summary>
        private int _itemno = 0;
        //项号
        [ModelDBAttribute()]
        public int ITEMNO
        {
            get { return _itemno; }
            set { _itemno = value; }
        }

        private string _accid = "";
        //科目码
        [ModelDBAttribute()]
        public string ACCID
        {
            get { return _accid; }
            set { _accid = value; }
        }

        private string _accname = "";
        //科目名称
        [ModelDBAttribute()]
        public string ACCNAME
        {
            get { return _accname; }
            set { _accname = value; }
        }

        /// <summary>
        /// AMTDR and AMTCR are independent decimals starting at 0; the class does not enforce that
        /// only one side is nonzero.
        /// </summary>
        private decimal _amtdr = 0;
        //本位币借方
        [ModelDBAttribute()]
        public decimal AMTDR
        {
            get { return _amtdr; }
            set { _amtdr = value; }
        }

        private decimal _amtcr = 0;
        //本位币贷方
        [ModelDBAttribute()]
        public decimal AMTCR
        {
            get { return _amtcr; }
            set { _amtcr = value; }
        }

        /// <summary>
        /// FCYNO defaults to "RMB" rather than empty, so a line whose currency is never set still
        /// reports that code.
        /// </summary>
        private string _fcyno = "RMB";
        //币别码
        [ModelDBAttribute()]
        public string FCYNO
        {
            get { return _fcyno; }
            set { _fcyno = value; }
        }

        /// <summary>
        /// FCYEXRATE starts at 0 and is not applied here: with FCYDR 100 and rate 7, AMTDR stays 0
        /// until the caller assigns 700.
        /// </summary>
        private decimal _fcyexrate = 0;
        //汇率
        [ModelDBAttribute()]
        public decimal FCYEXRATE
        {
            get { return _fcyexrate; }
            set { _fcyexrate = value; }
        }

        private decimal _fcydr = 0;
        //本币借方
        [ModelDBAttribute()]
        public decimal FCYDR
        {
            get { return _fcydr; }
            set { _fcydr = value; }
        }

        private string _explan = "";
        //摘要
        [ModelDBAttribute()]
        public string EXPLAN
        {
            get { return _explan; }
            set { _explan = value; }
        }

        private string _deptid = "";
        //业务码
        [ModelDBAttribute()]
        public string DEPTID
        {
            get { return _deptid; }
            set { _deptid = value; }
        }

        private string _emplid = "";
        //员工码
        [ModelDBAttribute()]
        public string EMPLID
        {
            get { return _emplid; }
            set { _emplid = value; }
        }

        private string _corpid = "";
        //往来单位码
        [ModelDBAttribute()]
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        private string _itemid = "";
        //项目码
        [ModelDBAttribute()]
        public string ITEMID
        {
            get { return _itemid; }
            set { _itemid = value; }
        }

        private string _customername = "";
        //客户名称
        [ModelDBAttribute()]
        public string CUSTOMERNAME
        {
            get { return _customername; }
            set { _customername = value; }
        }

        private string _sale = "";
        //业务员
        [ModelDBAttribute()]
        public string SALE
        {
            get { return _sale; }
            set { _sale = value; }
        }

        private string _blno = "";
        //提单号
        [ModelDBAttribute()]
        public string BLNO
        {
            get { return _blno; }
            set { _blno = value; }
        }

        /// <summary>
        /// Returns the literal "GID", matching the property flagged IsPrimary; the two must change
        /// together.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }


    }
}
