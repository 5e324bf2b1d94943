/*
 * Maps one driver row of tValreRelDriver through ModelObjectBase. The constructor sets the table
 * name, and each property's ModelDB attribute decides its role in the mapping. GID is the key,
 * OrgCode alone uses operation type Insert, and the other attributed properties are ordinary
 * columns. RowNumber, DrvClass_Ref and TruckType_Ref carry no attribute and stay outside the
 * mapping. Dates are held as strings and counts of days or years as decimals, and no accessor
 * computes one value from another.
 */
namespace CalbeRo.Areas.TruckMng.Models
{
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Driver record in tValreRelDriver, keyed by GID rather than by driver code, so nothing here stops
    /// two rows from sharing a DrvCode.
    /// </summary>
    [JsonObject]
    public class ValreRelDriver : ModelObjectBase
    {
        private string _RowNumber = string.Empty;
        private string _GID = string.Empty;
        private string _orgCode = string.Empty;
        private string _drvCode = string.Empty;
        private string _drvName = string.Empty;
        /// <summary>
        /// DrvClass and DrvClass_Ref both start as the string "0", not empty, so a new driver reads
        /// "0" in both until either is set.
        /// </summary>
        private string _drvClass = "0";
        private string _drvClass_Ref = "0";
        private string _jzNo = string.Empty;
        /// <summary>
        /// LzDate, like YearCheckDate and NextCheckDate below, is a plain string, so any text is
        /// kept as given and no date check happens in this class.
        /// </summary>
        private string _lzDate = string.Empty;
        /// <summary>
        /// LimitDays, DriverYears and NoticeDays are decimals starting at 0. With no setter logic,
        /// negative or fractional values are stored unchanged.
        /// </summary>
        private decimal _limitDays = 0M;
        private decimal _driverYears = 0M;
        /// <summary>
        /// TruckType and TruckType_Ref follow the same "0" default as the driver class pair, so
        /// both read "0" on a fresh instance.
        /// </summary>
        private string _truckType = "0";
        private string _truckType_Ref = "0";
        private string _licence = string.Empty;
        private string _yearCheckDate = string.Empty;
        private string _nextCheckDate = string.Empty;
        private decimal _noticeDays = 0M;
        private string _mobile = string.Empty;
        private string _offTel = string.Empty;
        private string _remark = string.Empty;
        private string _certificateNo = string.Empty;
        private string _addr = string.Empty;

        public ValreRelDriver()
        {
            base.TableName = "tValreRelDriver";
        }

        /// <summary>
        /// Has no ModelDB attribute, so RowNumber is not a column of tValreRelDriver. It starts
        /// empty and holds only what a caller assigns.
        /// </summary>
        public string RowNumber
        {
            get
            {
                return this._RowNumber;
            }
            set
            {
                this._RowNumber = value;
            }
        }

        /// <summary>
        /// GID starts empty and nothing in this class generates it, so the key holds whatever value
        /// is assigned before the object is used against a row.
        /// </summary>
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

        /// <summary>
        /// OrgCode is the only property here marked with operation type Insert, which sets it apart
        /// from the default-attributed columns. ValreRelTruck marks its own OrgCode ReadOnly
        /// instead.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get
            {
                return this._orgCode;
            }
            set
            {
                this._orgCode = value;
            }
        }

        [ModelDB]
        public string DrvCode
        {
            get
            {
                return this._drvCode;
            }
            set
            {
                this._drvCode = value;
            }
        }

        [ModelDB]
        public string DrvName
        {
            get
            {
                return this._drvName;
            }
            set
            {
                this._drvName = value;
            }
        }

        [ModelDB]
        public string DrvClass
        {
            get
            {
                return this._drvClass;
            }
            set
            {
                this._drvClass = value;
            }
        }

        /// <summary>
        /// Not attributed, so not mapped. It starts at "0" like DrvClass, but nothing here updates
        /// it when DrvClass changes.
        /// </summary>
        public string DrvClass_Ref
        {
            get
            {
                return this._drvClass_Ref;
            }
            set
            {
                this._drvClass_Ref = value;
            }
        }

        [ModelDB]
        public string JzNo
        {
            get
            {
                return this._jzNo;
            }
            set
            {
                this._jzNo = value;
            }
        }

        [ModelDB]
        public string LzDate
        {
            get
            {
                return this._lzDate;
            }
            set
            {
                this._lzDate = value;
            }
        }

        [ModelDB]
        public decimal LimitDays
        {
            get
            {
                return this._limitDays;
            }
            set
            {
                this._limitDays = value;
            }
        }

        [ModelDB]
        public decimal DriverYears
        {
            get
            {
                return this._driverYears;
            }
            set
            {
                this._driverYears = value;
            }
        }

        [ModelDB]
        public string TruckType
        {
            get
            {
                return this._truckType;
            }
            set
            {
                this._truckType = value;
            }
        }

        public string TruckType_Ref
        {
            get
            {
                return this._truckType_Ref;
            }
            set
            {
                this._truckType_Ref = value;
            }
        }

        [ModelDB]
        public string Licence
        {
            get
            {
                return this._licence;
            }
            set
            {
                this._licence = value;
            }
        }

        [ModelDB]
        public string YearCheckDate
        {
            get
            {
                return this._yearCheckDate;
            }
            set
            {
                this._yearCheckDate = value;
            }
        }

        [ModelDB]
        public string NextCheckDate
        {
            get
            {
                return this._nextCheckDate;
            }
            set
            {
                this._nextCheckDate = value;
            }
        }

        /// <summary>
        /// NoticeDays is stored exactly as given. No accessor compares it with NextCheckDate or
        /// with today's date.
        /// </summary>
        [ModelDB]
        public decimal NoticeDays
        {
            get
            {
                return this._noticeDays;
            }
            set
            {
                this._noticeDays = value;
            }
        }

        /// <summary>
        /// Mobile and OffTel are free strings with no format check, so any text, including an empty
        /// string, is kept as assigned.
        /// </summary>
        [ModelDB]
        public string Mobile
        {
            get
            {
                return this._mobile;
            }
            set
            {
                this._mobile = value;
            }
        }

        [ModelDB]
        public string OffTel
        {
            get
            {
                return this._offTel;
            }
            set
            {
                this._offTel = value;
            }
        }

        [ModelDB]
        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                this._remark = value;
            }
        }

        [ModelDB]
        public string CertificateNo
        {
            get
            {
                return this._certificateNo;
            }
            set
            {
                this._certificateNo = value;
            }
        }

        [ModelDB]
        public string Addr
        {
            get
            {
                return this._addr;
            }
            set
            {
                this._addr = value;
            }
        }
    }
}
