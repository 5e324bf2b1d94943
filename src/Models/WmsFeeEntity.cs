/*
 * Holds one fee row keyed by FEEYEAR and FEEMONTH, with client, storage and area names, UNITPRICE,
 * ACREAGE, ARFEE, APFEE, a unit, a lock state with its user and time, and audit stamps. Most
 * fields get initializers, so a new object already has empty strings, zero numbers, ISLOCK false
 * and the current time in its date fields.
 */
using System;

namespace CalbeRo.Models
{   
    /// <summary> 
    /// Description:WmsFeeEntity
    /// </summary> 
    public class WmsFeeEntity
    {
        #region fields
        /// <summary>
        /// _clientname has no initializer, so CLIENTNAME is null on a new object while every other
        /// string starts as "". Code that concatenates or compares it must allow for null.
        /// </summary>
        private string _clientname;
        private string _gid=""; 
		/// <summary>
		/// FEEYEAR and FEEMONTH default to 0 and have no range check, so month 13 or year 0 is
		/// stored as given.
		/// </summary>
		private int _feeyear=0; 
		private int _feemonth=0; 
		private string _storagename=""; 
		private string _areaname=""; 
		/// <summary>
		/// UNITPRICE and ACREAGE are not multiplied into ARFEE or APFEE here. With UNITPRICE at 2.5
		/// and ACREAGE at 40, ARFEE stays 0 until it is set.
		/// </summary>
		private decimal _unitprice=0m; 
		private decimal _acreage=0m; 
		private decimal _arfee=0m; 
		private decimal _apfee=0m; 
		private string _unit=""; 
		private string _remark=""; 
		/// <summary>
		/// ISLOCK is only a flag, and setting it does not refresh LOCKTIME or LOCKUSER, which must
		/// be set alongside it.
		/// </summary>
		private bool _islock=false; 
		/// <summary>
		/// Field initializers run on every construction, so _locktime, _createtime and
		/// _modifiedtime each take the local DateTime.Now at the moment the object is built, even
		/// while _islock is false.
		/// </summary>
		private DateTime _locktime=DateTime.Now; 
		private string _lockuser=""; 
		private string _createuser=""; 
		private DateTime _createtime=DateTime.Now; 
		private string _modifieduser=""; 
		private DateTime _modifiedtime=DateTime.Now; 
        #endregion

        #region construct functions

        /// <summary>
        /// The constructor body is empty; the defaults come from the field initializers above,
        /// which run before it.
        /// </summary>
        public WmsFeeEntity()
        {
        }

        #endregion

        #region Properties

        public string GID
        {
            get
            {
                return this._gid;
            }
            set
            {
                this._gid = value;
            }
        }

        public int FEEYEAR
        {
            get
            {
                return this._feeyear;
            }
            set
            {
                this._feeyear = value;
            }
        }

        public int FEEMONTH
        {
            get
            {
                return this._feemonth;
            }
            set
            {
                this._feemonth = value;
            }
        }

        /// <summary>
        /// Written with compact accessors but behaves like the others, with no check and no null
        /// replacement.
        /// </summary>
        public string CLIENTNAME
        {
            get { return _clientname; }
            set { _clientname = value; }
        }

        public string STORAGENAME
        {
            get
            {
                return this._storagename;
            }
            set
            {
                this._storagename = value;
            }
        }

        public string AREANAME
        {
            get
            {
                return this._areaname;
            }
            set
            {
                this._areaname = value;
            }
        }

        public decimal UNITPRICE
        {
            get
            {
                return this._unitprice;
            }
            set
            {
                this._unitprice = value;
            }
        }

        public decimal ACREAGE
        {
            get
            {
                return this._acreage;
            }
            set
            {
                this._acreage = value;
            }
        }

        public decimal ARFEE
        {
            get
            {
                return this._arfee;
            }
            set
            {
                this._arfee = value;
            }
        }

        public decimal APFEE
        {
            get
            {
                return this._apfee;
            }
            set
            {
                this._apfee = value;
            }
        }

        public string UNIT
        {
            get
            {
                return this._unit;
            }
            set
            {
                this._unit = value;
            }
        }

        public string REMARK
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

        public bool ISLOCK
        {
            get
            {
                return this._islock;
            }
            set
            {
                this._islock = value;
            }
        }

        public DateTime LOCKTIME
        {
            get
            {
                return this._locktime;
            }
            set
            {
                this._locktime = value;
            }
        }

        public string LOCKUSER
        {
            get
            {
                return this._lockuser;
            }
            set
            {
                this._lockuser = value;
            }
        }

        public string CREATEUSER
        {
            get
            {
                return this._createuser;
            }
            set
            {
                this._createuser = value;
            }
        }

        /// <summary>
        /// CREATETIME already holds the construction time, so a caller that leaves it alone records
        /// when the object was built, not when a row was stored.
        /// </summary>
        public DateTime CREATETIME
        {
            get
            {
                return this._createtime;
            }
            set
            {
                this._createtime = value;
            }
        }

        public string MODIFIEDUSER
        {
            get
            {
                return this._modifieduser;
            }
            set
            {
                this._modifieduser = value;
            }
        }

        public DateTime MODIFIEDTIME
        {
            get
            {
                return this._modifiedtime;
            }
            set
            {
                this._modifiedtime = value;
            }
        }

        #endregion


    }
}
