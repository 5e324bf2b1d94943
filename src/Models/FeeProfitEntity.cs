/*
 * Holds the profit summary for one BSNO. It has debit and credit sums for three buckets (RMB, USD
 * and the one the properties call OTHER), their totals, settled counterparts of each, per-bucket
 * and total profit, a profit rate kept as text, and creation and change stamps. Every property is
 * a plain get/set over one backing field, so no total or profit is computed here. The code that
 * fills the object must keep the sums and differences consistent.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary> 
    /// Description:FeeProfitEntity
    /// </summary> 
    public class FeeProfitEntity
    {
        #region fields

        /// <summary>
        /// With no initializers, every decimal starts at 0, each string at null and each DateTime
        /// at DateTime.MinValue.
        /// </summary>
        private string _gid;
        private string _bsno;
        /// <summary>
        /// The three debit buckets are separate from _dr_ttl. Setting RMBDR to 100 and USDDR to 10
        /// leaves DRTTL at 0 until it is assigned, and nothing here applies a rate to add RMB and
        /// USD together.
        /// </summary>
        private decimal _rmb_dr;
        private decimal _usd_dr;
        private decimal _ot_dr;
        /// <summary>
        /// The credit buckets mirror the debit ones and pair with _cr_ttl in the same way.
        /// </summary>
        private decimal _rmb_cr;
        private decimal _usd_cr;
        private decimal _ot_cr;
        private decimal _dr_ttl;
        private decimal _cr_ttl;
        /// <summary>
        /// The STL fields repeat the debit and credit layout of the six fields above, but they are
        /// stored separately and are not copied from them here.
        /// </summary>
        private decimal _stl_dr_rmb;
        private decimal _stl_dr_usd;
        private decimal _stl_dr_ot;
        private decimal _stl_cr_rmb;
        private decimal _stl_cr_usd;
        private decimal _stl_cr_ot;
        private decimal _stl_dr_ttl;
        private decimal _stl_cr_ttl;
        /// <summary>
        /// Profit fields are not computed from debit and credit within this class. For example,
        /// RMBDR 100 and RMBCR 60 still leave RMBProfit at 0 until a value is set.
        /// </summary>
        private decimal _rmb_profit;
        private decimal _usd_profit;
        private decimal _ot_profit;
        private decimal _ttl_profit;
        /// <summary>
        /// ProfitRate is a string, so any number formatting or percent sign is whatever the setter
        /// passed, and it cannot be used in arithmetic without parsing.
        /// </summary>
        private string _profit_rate;
        private string _create_user;
        /// <summary>
        /// CreateTime and ModifiedTime are not stamped automatically and stay DateTime.MinValue
        /// unless they are set.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;

        #endregion

        #region construct functions

        /// <summary>
        /// Empty constructor; all values come in through the setters.
        /// </summary>
        public FeeProfitEntity()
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

        public string BSNO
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

        public decimal RMBDR
        {
            get
            {
                return this._rmb_dr;
            }
            set
            {
                this._rmb_dr = value;
            }
        }

        public decimal USDDR
        {
            get
            {
                return this._usd_dr;
            }
            set
            {
                this._usd_dr = value;
            }
        }

        /// <summary>
        /// OTHERDR reads and writes _ot_dr. The OTHER prefix in property names matches the _ot_
        /// prefix in field names for the third bucket.
        /// </summary>
        public decimal OTHERDR
        {
            get
            {
                return this._ot_dr;
            }
            set
            {
                this._ot_dr = value;
            }
        }

        public decimal RMBCR
        {
            get
            {
                return this._rmb_cr;
            }
            set
            {
                this._rmb_cr = value;
            }
        }

        public decimal USDCR
        {
            get
            {
                return this._usd_cr;
            }
            set
            {
                this._usd_cr = value;
            }
        }

        public decimal OTHERCR
        {
            get
            {
                return this._ot_cr;
            }
            set
            {
                this._ot_cr = value;
            }
        }

        /// <summary>
        /// DRTTL is stored, not summed, so it can disagree with RMBDR + USDDR + OTHERDR if only
        /// some of those fields are updated.
        /// </summary>
        public decimal DRTTL
        {
            get
            {
                return this._dr_ttl;
            }
            set
            {
                this._dr_ttl = value;
            }
        }

        public decimal CRTTL
        {
            get
            {
                return this._cr_ttl;
            }
            set
            {
                this._cr_ttl = value;
            }
        }

        public decimal STLDRRMB
        {
            get
            {
                return this._stl_dr_rmb;
            }
            set
            {
                this._stl_dr_rmb = value;
            }
        }

        public decimal STLDRUSD
        {
            get
            {
                return this._stl_dr_usd;
            }
            set
            {
                this._stl_dr_usd = value;
            }
        }

        public decimal STLDROTHER
        {
            get
            {
                return this._stl_dr_ot;
            }
            set
            {
                this._stl_dr_ot = value;
            }
        }

        public decimal STLCRRMB
        {
            get
            {
                return this._stl_cr_rmb;
            }
            set
            {
                this._stl_cr_rmb = value;
            }
        }

        public decimal STLCRUSD
        {
            get
            {
                return this._stl_cr_usd;
            }
            set
            {
                this._stl_cr_usd = value;
            }
        }

        public decimal STLCROTHER
        {
            get
            {
                return this._stl_cr_ot;
            }
            set
            {
                this._stl_cr_ot = value;
            }
        }

        /// <summary>
        /// STLDRTTL and STLCRTTL follow the same stored-not-summed rule as DRTTL and CRTTL.
        /// </summary>
        public decimal STLDRTTL
        {
            get
            {
                return this._stl_dr_ttl;
            }
            set
            {
                this._stl_dr_ttl = value;
            }
        }

        public decimal STLCRTTL
        {
            get
            {
                return this._stl_cr_ttl;
            }
            set
            {
                this._stl_cr_ttl = value;
            }
        }

        public decimal RMBProfit
        {
            get
            {
                return this._rmb_profit;
            }
            set
            {
                this._rmb_profit = value;
            }
        }

        public decimal USDProfit
        {
            get
            {
                return this._usd_profit;
            }
            set
            {
                this._usd_profit = value;
            }
        }

        public decimal OTHERProfit
        {
            get
            {
                return this._ot_profit;
            }
            set
            {
                this._ot_profit = value;
            }
        }

        /// <summary>
        /// TTLProfit is independent of the three bucket profits, so changing RMBProfit does not
        /// move it.
        /// </summary>
        public decimal TTLProfit
        {
            get
            {
                return this._ttl_profit;
            }
            set
            {
                this._ttl_profit = value;
            }
        }

        public string ProfitRate
        {
            get
            {
                return this._profit_rate;
            }
            set
            {
                this._profit_rate = value;
            }
        }

        public string CreateUser
        {
            get
            {
                return this._create_user;
            }
            set
            {
                this._create_user = value;
            }
        }

        public DateTime CreateTime
        {
            get
            {
                return this._create_time;
            }
            set
            {
                this._create_time = value;
            }
        }

        public string ModifiedUser
        {
            get
            {
                return this._modified_user;
            }
            set
            {
                this._modified_user = value;
            }
        }

        public DateTime ModifiedTime
        {
            get
            {
                return this._modified_time;
            }
            set
            {
                this._modified_time = value;
            }
        }

        #endregion
    }
}
