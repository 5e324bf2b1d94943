/*
 * Holds foreign-currency fields for a voucher item: currency number, name and two exchange rates,
 * on a ModelObjectBillHead with the inherited TableName set to cw_vouitems_gl. Its per-instance
 * GUID also serves as the bill-number field.
 */
using System;
using System.Security.Cryptography;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsCwCarryOver
{
    /// <summary>
    /// 实体类
    /// 
    /// </summary>
    [JsonObject]
    public class MsCwVouitemsGl2 : ModelObjectBillHead
    {
        private string _gid = Guid.NewGuid().ToString();
        /// <summary>
        /// Tagged with a plain ModelDB, without IsPrimary, and filled with a fresh GUID at
        /// construction.
        /// </summary>
        [ModelDB]
        public string GID
        {
            get { return this._gid; }
            set { this._gid = value; }
        }
        
        private string _FCYNO = "";
        [ModelDB]
        public string FCYNO
        {
            get { return _FCYNO; }
            set { _FCYNO = value; }
        }

        private string _FCYNAME = "";
        [ModelDB]
        public string FCYNAME
        {
            get { return _FCYNAME; }
            set { _FCYNAME = value; }
        }

        private decimal _FCYEXRATE = 0;
        [ModelDB]
        public decimal FCYEXRATE
        {
            get { return _FCYEXRATE; }
            set { _FCYEXRATE = value; }
        }

        /// <summary>
        /// FCYEXRATE and FCYEXRATE2 are independent decimals, both 0 by default, so dividing by an
        /// unset rate throws a DivideByZeroException.
        /// </summary>
        private decimal _FCYEXRATE2 = 0;
        [ModelDB]
        public decimal FCYEXRATE2
        {
            get { return _FCYEXRATE2; }
            set { _FCYEXRATE2 = value; }
        }

        public MsCwVouitemsGl2()
        {
            this.TableName = "cw_vouitems_gl";
        }

        /// <summary> 
        /// 获取单据单号字段名称
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }
    }
}
