/*
 * Describes one per-truck row of a monthly accounting detail and plugs into the bill framework
 * through its ModelObjectBillBody base. The constructor fixes TableName, and GetBillNoFieldName
 * names LINKGID as the bill-number field for the row. [ModelDB] marks the properties the base
 * class treats as columns, with GID as the primary key. Four properties have no attribute:
 * COMPANYNAME, ACCDATE, LoadCount and TruckSpec. They still serialize to JSON but sit outside
 * whatever the base does with attributed members. Every value, including money, rates and day
 * counts, is a string defaulting to empty, so no arithmetic or checks happen here.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.TMSRPT
{
    /// <summary>
    /// 车辆月度核算明细（按车）
    /// </summary>
    [JsonObject]
    public class TMSRPT_MONTH_TRUCKDETAIL : ModelObjectBillBody
    {
        private string _GID = string.Empty;
        private string _LINKGID = string.Empty;
        private string _COMPANYID = string.Empty;
        private string _COMPANYNAME = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _TRUCKNO = string.Empty;
        /// <summary>
        /// _loadCount and _truckSpec are the only camel-case fields, and their properties LoadCount
        /// and TruckSpec use mixed case too. Unlike the upper-case columns around them, they
        /// serialize as "LoadCount" and "TruckSpec", and any consumer of the output has to use
        /// those exact keys.
        /// </summary>
        private string _loadCount = string.Empty;
        private string _truckSpec = string.Empty;
        private string _AMOUNT = string.Empty;
        private string _ZJF = string.Empty;
        private string _BXF = string.Empty;
        private string _GZJZ = string.Empty;
        private string _SBF = string.Empty;
        private string _GJJ = string.Empty;
        private string _FUELPRICE = string.Empty;
        private string _FUELAMOUNT = string.Empty;
        private string _LQF = string.Empty;
        private string _REPAIRAMOUNT = string.Empty;
        private string _TYREAMOUNT = string.Empty;
        private string _OTHERAMOUNT = string.Empty;
        private string _TAX = string.Empty;
        private string _TRUCKCOST = string.Empty;
        private string _TRUCKPROFIT_M = string.Empty;
        private string _CARDAYS = string.Empty;
        private string _WORKDAYS = string.Empty;
        private string _USABLEDAYS = string.Empty;
        private string _USABLERATE = string.Empty;
        private string _WORKRATE = string.Empty;
        private string _REPAIRDAYS = string.Empty;
        private string _NOGOODDAYS = string.Empty;
        private string _NODRVDAYS = string.Empty;
        private string _RATEDMIL = string.Empty;
        private string _OVERLOADMIL = string.Empty;
        private string _TEU = string.Empty;
        private string _TONS = string.Empty;
        private string _MILPERDAY = string.Empty;
        private string _REALFUEL = string.Empty;
        private string _RATEDFUEL = string.Empty;
        private string _REMAINFUEL = string.Empty;
        private string _FUELAMOUNTRATE = string.Empty;
        private string _OTHERPAY = string.Empty;
        private string _OTHERPAYREMARK = string.Empty;

        /// <summary>
        /// The table name is a literal that is independent of the class name. Renaming the class
        /// leaves the table name unchanged, and changing the table means editing this string.
        /// </summary>
        public TMSRPT_MONTH_TRUCKDETAIL()
        {
            this.TableName = "TMSRPT_MONTH_TRUCKDETAIL";
        }

        /// <summary>
        /// The bill-number field is passed as a name, not a reference, so this string must match
        /// the LINKGID property exactly. If LINKGID is renamed without updating the literal, the
        /// literal names a property that no longer exists, and the compiler will not catch it.
        /// </summary>
        public override string GetBillNoFieldName() { return "LINKGID"; }

        /// <summary>
        /// GID is the only member flagged Primary with IsPrimary set, so it is the row key. It is
        /// separate from LINKGID, the bill-number field named above. Several rows can share one
        /// LINKGID, but each keeps its own GID.
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string GID
        {
            get { return _GID; }
            set { _GID = value; }
        }

        [ModelDB]
        public string LINKGID
        {
            get { return _LINKGID; }
            set { _LINKGID = value; }
        }

        [ModelDB]
        public string COMPANYID
        {
            get { return _COMPANYID; }
            set { _COMPANYID = value; }
        }

        /// <summary>
        /// COMPANYNAME has no [ModelDB] even though COMPANYID does. The name therefore travels only
        /// as a plain property next to the attributed ID, and setting it does not change COMPANYID.
        /// </summary>
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        /// <summary>
        /// ACCDATE is also unattributed and held as a string. Its format is whatever the caller
        /// assigns, and nothing here parses it or checks it against a period.
        /// </summary>
        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        [ModelDB]
        public string TRUCKNO
        {
            get { return _TRUCKNO; }
            set { _TRUCKNO = value; }
        }

        public string LoadCount
        {
            get { return _loadCount; }
            set { _loadCount = value; }
        }

        public string TruckSpec
        {
            get { return _truckSpec; }
            set { _truckSpec = value; }
        }

        /// <summary>
        /// From AMOUNT down to OTHERPAYREMARK, every property carries the plain [ModelDB]. Costs,
        /// rates, mileages and day counts are all text, so "12.5" for a price or "30" for days is
        /// kept and returned verbatim. Results such as TRUCKCOST or TRUCKPROFIT_M are not derived
        /// from the other fields in this class.
        /// </summary>
        [ModelDB]
        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        [ModelDB]
        public string ZJF
        {
            get { return _ZJF; }
            set { _ZJF = value; }
        }

        [ModelDB]
        public string BXF
        {
            get { return _BXF; }
            set { _BXF = value; }
        }

        [ModelDB]
        public string GZJZ
        {
            get { return _GZJZ; }
            set { _GZJZ = value; }
        }

        [ModelDB]
        public string SBF
        {
            get { return _SBF; }
            set { _SBF = value; }
        }

        [ModelDB]
        public string GJJ
        {
            get { return _GJJ; }
            set { _GJJ = value; }
        }

        [ModelDB]
        public string FUELPRICE
        {
            get { return _FUELPRICE; }
            set { _FUELPRICE = value; }
        }

        [ModelDB]
        public string FUELAMOUNT
        {
            get { return _FUELAMOUNT; }
            set { _FUELAMOUNT = value; }
        }

        [ModelDB]
        public string LQF
        {
            get { return _LQF; }
            set { _LQF = value; }
        }

        [ModelDB]
        public string REPAIRAMOUNT
        {
            get { return _REPAIRAMOUNT; }
            set { _REPAIRAMOUNT = value; }
        }

        [ModelDB]
        public string TYREAMOUNT
        {
            get { return _TYREAMOUNT; }
            set { _TYREAMOUNT = value; }
        }

        [ModelDB]
        public string OTHERAMOUNT
        {
            get { return _OTHERAMOUNT; }
            set { _OTHERAMOUNT = value; }
        }

        [ModelDB]
        public string TAX
        {
            get { return _TAX; }
            set { _TAX = value; }
        }

        [ModelDB]
        public string TRUCKCOST
        {
            get { return _TRUCKCOST; }
            set { _TRUCKCOST = value; }
        }

        [ModelDB]
        public string TRUCKPROFIT_M
        {
            get { return _TRUCKPROFIT_M; }
            set { _TRUCKPROFIT_M = value; }
        }

        [ModelDB]
        public string CARDAYS
        {
            get { return _CARDAYS; }
            set { _CARDAYS = value; }
        }

        [ModelDB]
        public string WORKDAYS
        {
            get { return _WORKDAYS; }
            set { _WORKDAYS = value; }
        }

        [ModelDB]
        public string USABLEDAYS
        {
            get { return _USABLEDAYS; }
            set { _USABLEDAYS = value; }
        }

        /// <summary>
        /// USABLERATE and WORKRATE are strings with no fixed scale here. Whether a value like "0.9"
        /// or "90" is meant depends entirely on what the caller stores.
        /// </summary>
        [ModelDB]
        public string USABLERATE
        {
            get { return _USABLERATE; }
            set { _USABLERATE = value; }
        }

        [ModelDB]
        public string WORKRATE
        {
            get { return _WORKRATE; }
            set { _WORKRATE = value; }
        }

        [ModelDB]
        public string REPAIRDAYS
        {
            get { return _REPAIRDAYS; }
            set { _REPAIRDAYS = value; }
        }

        [ModelDB]
        public string NOGOODDAYS
        {
            get { return _NOGOODDAYS; }
            set { _NOGOODDAYS = value; }
        }

        [ModelDB]
        public string NODRVDAYS
        {
            get { return _NODRVDAYS; }
            set { _NODRVDAYS = value; }
        }

        [ModelDB]
        public string RATEDMIL
        {
            get { return _RATEDMIL; }
            set { _RATEDMIL = value; }
        }

        [ModelDB]
        public string OVERLOADMIL
        {
            get { return _OVERLOADMIL; }
            set { _OVERLOADMIL = value; }
        }

        [ModelDB]
        public string TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }

        [ModelDB]
        public string TONS
        {
            get { return _TONS; }
            set { _TONS = value; }
        }

        [ModelDB]
        public string MILPERDAY
        {
            get { return _MILPERDAY; }
            set { _MILPERDAY = value; }
        }

        [ModelDB]
        public string REALFUEL
        {
            get { return _REALFUEL; }
            set { _REALFUEL = value; }
        }

        [ModelDB]
        public string RATEDFUEL
        {
            get { return _RATEDFUEL; }
            set { _RATEDFUEL = value; }
        }

        [ModelDB]
        public string REMAINFUEL
        {
            get { return _REMAINFUEL; }
            set { _REMAINFUEL = value; }
        }

        [ModelDB]
        public string FUELAMOUNTRATE
        {
            get { return _FUELAMOUNTRATE; }
            set { _FUELAMOUNTRATE = value; }
        }

        [ModelDB]
        public string OTHERPAY
        {
            get { return _OTHERPAY; }
            set { _OTHERPAY = value; }
        }

        /// <summary>
        /// OTHERPAYREMARK is the only free-text column in the block and sits beside OTHERPAY. The
        /// two are independent strings, with no check that a remark accompanies a payment or the
        /// reverse.
        /// </summary>
        [ModelDB]
        public string OTHERPAYREMARK
        {
            get { return _OTHERPAYREMARK; }
            set { _OTHERPAYREMARK = value; }
        }
    }
}
