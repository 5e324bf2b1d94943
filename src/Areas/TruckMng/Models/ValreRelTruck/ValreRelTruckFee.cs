/*
 * Defines two views of tValreRelTruckFee for the ModelObjectBillHead base. ValreRelTruckFee
 * returns GID as the bill-number field, so each fee row is its own bill. ValreRelTruckFee_edit
 * inherits every column but returns TruckNo instead. Neither names a time-mark field, and all
 * columns, Amount included, are strings starting empty.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    using CalbeRo.Areas.TruckMng.Models;
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Vehicle fee entry in tValreRelTruckFee, keyed by GID and tied to a vehicle through TruckNo.
    /// </summary>
    [JsonObject]
    public class ValreRelTruckFee : ModelObjectBillHead
    {
        private string _GID = string.Empty;
        private string _TruckNo = string.Empty;
        private string _FeeDate = string.Empty;
        private string _FeeName = string.Empty;
        /// <summary>
        /// Amount is a string, so the setter does no numeric parsing or range check, and summing
        /// fees needs a conversion first.
        /// </summary>
        private string _Amount = string.Empty;
        private string _Remark = string.Empty;
        /// <summary>
        /// Inserted is an ordinary mapped string. Nothing in this class fills it when a row is
        /// created.
        /// </summary>
        private string _Inserted = string.Empty;

        public ValreRelTruckFee()
        {
            base.TableName = "tValreRelTruckFee";
        }

        /// <summary>
        /// Returns "GID", the same field as the key, so a fee row's bill number equals its key.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "GID";
        }

        public override string GetTimeMarkFieldName()
        {
            return string.Empty;
        }

        [ModelDB(MDBType = ModelDBOprationType.Not, IsPrimary = true)]
        public string GID
        {
            get
            {
                return this._GID;
            }
            set
            {
                this._GID = value;
            }
        }

        [ModelDB]
        public string TruckNo
        {
            get
            {
                return this._TruckNo;
            }
            set
            {
                this._TruckNo = value;
            }
        }

        [ModelDB]
        public string FeeDate
        {
            get
            {
                return this._FeeDate;
            }
            set
            {
                this._FeeDate = value;
            }
        }

        [ModelDB]
        public string FeeName
        {
            get
            {
                return this._FeeName;
            }
            set
            {
                this._FeeName = value;
            }
        }

        [ModelDB]
        public string Amount
        {
            get
            {
                return this._Amount;
            }
            set
            {
                this._Amount = value;
            }
        }

        [ModelDB]
        public string Remark
        {
            get
            {
                return this._Remark;
            }
            set
            {
                this._Remark = value;
            }
        }

        [ModelDB]
        public string Inserted
        {
            get
            {
                return this._Inserted;
            }
            set
            {
                this._Inserted = value;
            }
        }
    }

    /// <summary>
    /// Same table and columns as ValreRelTruckFee, but it uses TruckNo as the bill number, so
    /// base-class actions keyed on the bill number act on a vehicle rather than on one fee row.
    /// </summary>
    [JsonObject]
    public class ValreRelTruckFee_edit : ValreRelTruckFee
    {
        /// <summary>
        /// The base constructor runs first and sets the same table name, so both constructors leave
        /// TableName at tValreRelTruckFee.
        /// </summary>
        public ValreRelTruckFee_edit()
        {
            base.TableName = "tValreRelTruckFee";
        }

        /// <summary>
        /// Because this overrides a virtual method, base-class code that holds an edit instance
        /// through a ValreRelTruckFee reference still gets "TruckNo".
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "TruckNo";
        }

        public override string GetTimeMarkFieldName()
        {
            return string.Empty;
        }
    }
}
