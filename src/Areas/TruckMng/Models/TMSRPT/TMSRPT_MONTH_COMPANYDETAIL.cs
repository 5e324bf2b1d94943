/*
 * Holds one row of a per-company monthly summary as a flat set of string properties, each backed
 * by a private field that starts as an empty string. It has no base class and no [ModelDB]
 * attributes, so nothing in it ties it to a table, a key or a save step. It only carries values.
 * With Newtonsoft's [JsonObject], the public properties serialize under their exact names, while
 * the private fields do not. Counts, amounts and mileages are all strings, so no parsing, rounding
 * or validation happens here, and any text assigned is returned unchanged.
 */
using System;
using Newtonsoft.Json;

namespace CalbeRo.Areas.TruckMng.Models.TMSRPT
{
    /// <summary>
    /// 车辆月度核算汇总（按公司）
    /// </summary>
    [JsonObject]
    public class TMSRPT_MONTH_COMPANYDETAIL
    {
        /// <summary>
        /// Every field defaults to string.Empty rather than null, so a freshly built row serializes
        /// "" for each value. The setters do not block null, and a property assigned null then
        /// serializes as null instead of "".
        /// </summary>
        private string _COMPANYNAME = string.Empty;
        private string _ACCDATE = string.Empty;
        private string _TRUCKCOUNT = string.Empty;
        private string _AMOUNT = string.Empty;
        private string _TRUCKCOST = string.Empty;
        private string _TRUCKPROFIT_M = string.Empty;
        private string _CARDAYS = string.Empty;
        private string _RATEDMIL = string.Empty;
        private string _OVERLOADMIL = string.Empty;
        private string _TEU = string.Empty;
        private string _TONS = string.Empty;
        private string _CTN_TEU = string.Empty;
        private string _CTN_AMOUNT = string.Empty;
        private string _WXP_TEU = string.Empty;
        private string _WXP_AMOUNT = string.Empty;
        private string _PORTCTN_TEU = string.Empty;
        private string _PORTCTN_AMOUNT = string.Empty;
        private string _DJ_TONS = string.Empty;
        private string _DJ_AMOUNT = string.Empty;
        private string _SH_TONS = string.Empty;
        private string _SH_AMOUNT = string.Empty;
        private string _WLTG_AMOUNT = string.Empty;
        private string _DSF_AMOUNT = string.Empty;
        private string _DSFDL_AMOUNT = string.Empty;
        private string _OTHER_AMOUNT = string.Empty;

        /// <summary>
        /// Several names here also appear in the per-truck detail class: COMPANYNAME, ACCDATE,
        /// AMOUNT, TRUCKCOST, TRUCKPROFIT_M, CARDAYS, RATEDMIL, OVERLOADMIL, TEU and TONS. Both
        /// classes therefore emit those values under identical JSON keys, and renaming one side
        /// breaks that match.
        /// </summary>
        public string COMPANYNAME
        {
            get { return _COMPANYNAME; }
            set { _COMPANYNAME = value; }
        }

        public string ACCDATE
        {
            get { return _ACCDATE; }
            set { _ACCDATE = value; }
        }

        public string TRUCKCOUNT
        {
            get { return _TRUCKCOUNT; }
            set { _TRUCKCOUNT = value; }
        }

        public string AMOUNT
        {
            get { return _AMOUNT; }
            set { _AMOUNT = value; }
        }

        public string TRUCKCOST
        {
            get { return _TRUCKCOST; }
            set { _TRUCKCOST = value; }
        }

        public string TRUCKPROFIT_M
        {
            get { return _TRUCKPROFIT_M; }
            set { _TRUCKPROFIT_M = value; }
        }

        public string CARDAYS
        {
            get { return _CARDAYS; }
            set { _CARDAYS = value; }
        }

        public string RATEDMIL
        {
            get { return _RATEDMIL; }
            set { _RATEDMIL = value; }
        }

        public string OVERLOADMIL
        {
            get { return _OVERLOADMIL; }
            set { _OVERLOADMIL = value; }
        }

        public string TEU
        {
            get { return _TEU; }
            set { _TEU = value; }
        }

        public string TONS
        {
            get { return _TONS; }
            set { _TONS = value; }
        }

        /// <summary>
        /// The CTN_, WXP_ and PORTCTN_ groups each pair a TEU string with an AMOUNT string, and DJ_
        /// and SH_ pair a TONS string with an AMOUNT string. Each pair is two independent values.
        /// Nothing here checks that both halves are filled, or that the parts add up to TEU, TONS
        /// or AMOUNT.
        /// </summary>
        public string CTN_TEU
        {
            get { return _CTN_TEU; }
            set { _CTN_TEU = value; }
        }

        public string CTN_AMOUNT
        {
            get { return _CTN_AMOUNT; }
            set { _CTN_AMOUNT = value; }
        }

        public string WXP_TEU
        {
            get { return _WXP_TEU; }
            set { _WXP_TEU = value; }
        }

        public string WXP_AMOUNT
        {
            get { return _WXP_AMOUNT; }
            set { _WXP_AMOUNT = value; }
        }

        public string PORTCTN_TEU
        {
            get { return _PORTCTN_TEU; }
            set { _PORTCTN_TEU = value; }
        }

        public string PORTCTN_AMOUNT
        {
            get { return _PORTCTN_AMOUNT; }
            set { _PORTCTN_AMOUNT = value; }
        }

        public string DJ_TONS
        {
            get { return _DJ_TONS; }
            set { _DJ_TONS = value; }
        }

        public string DJ_AMOUNT
        {
            get { return _DJ_AMOUNT; }
            set { _DJ_AMOUNT = value; }
        }

        public string SH_TONS
        {
            get { return _SH_TONS; }
            set { _SH_TONS = value; }
        }

        public string SH_AMOUNT
        {
            get { return _SH_AMOUNT; }
            set { _SH_AMOUNT = value; }
        }

        /// <summary>
        /// WLTG_AMOUNT, DSF_AMOUNT, DSFDL_AMOUNT and OTHER_AMOUNT stand alone with no matching
        /// quantity property. Totals across them are not computed here.
        /// </summary>
        public string WLTG_AMOUNT
        {
            get { return _WLTG_AMOUNT; }
            set { _WLTG_AMOUNT = value; }
        }

        public string DSF_AMOUNT
        {
            get { return _DSF_AMOUNT; }
            set { _DSF_AMOUNT = value; }
        }

        public string DSFDL_AMOUNT
        {
            get { return _DSFDL_AMOUNT; }
            set { _DSFDL_AMOUNT = value; }
        }

        public string OTHER_AMOUNT
        {
            get { return _OTHER_AMOUNT; }
            set { _OTHER_AMOUNT = value; }
        }
    }
}
