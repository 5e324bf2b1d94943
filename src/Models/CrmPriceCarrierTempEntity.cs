/*
 * Holds one flat row of carrier price data for a port of discharge. It has route strings, a
 * validity date, and decimal amounts laid out as three parallel groups for the 20GP, 40GP and 40HQ
 * columns. Every property is a plain get/set over its own private field, with no validation,
 * conversion or computed value, so the object keeps exactly what the caller assigns. Nothing in
 * the class sums the per-size charges into the D_ or PROFIT members; any such relation has to be
 * kept by the code that fills the object.
 */
using System;

namespace CalbeRo.Models
{
    #region
    /// <summary>
    /// Unset members keep the language defaults: strings are null, decimals are 0 and the two
    /// DateTime members are DateTime.MinValue. A reader therefore cannot tell an unset amount from
    /// a real zero.
    /// </summary>
    public class CrmPriceCarrierTempEntity
    {
        /// <summary>
        /// The empty constructor leaves every field at its default, so callers need no setup step
        /// before using the object.
        /// </summary>
        public CrmPriceCarrierTempEntity()
        { }

        /// <summary>
        /// FLAG and the route strings after it accept any text, including null and empty; no
        /// length, format or allowed-value check is made here.
        /// </summary>
        private string _FLAG;
        public string FLAG
        {
            get { return _FLAG; }
            set { _FLAG = value; }
        }
        private string _COUNTRY;
        public string COUNTRY
        {
            get { return _COUNTRY; }
            set { _COUNTRY = value; }
        }
        private string _PORTDISCHARGE;
        public string PORTDISCHARGE
        {
            get { return _PORTDISCHARGE; }
            set { _PORTDISCHARGE = value; }
        }
        private string _CARRIER;
        public string CARRIER
        {
            get { return _CARRIER; }
            set { _CARRIER = value; }
        }
        private string _ETD;
        public string ETD
        {
            get { return _ETD; }
            set { _ETD = value; }
        }
        private string _TT;
        public string TT
        {
            get { return _TT; }
            set { _TT = value; }
        }
        private string _VIA;
        public string VIA
        {
            get { return _VIA; }
            set { _VIA = value; }
        }
        private string _POC;
        public string POC
        {
            get { return _POC; }
            set { _POC = value; }
        }
        private string _SVC;
        public string SVC
        {
            get { return _SVC; }
            set { _SVC = value; }
        }
        private string _LANE;
        public string LANE
        {
            get { return _LANE; }
            set { _LANE = value; }
        }
        /// <summary>
        /// CARRIERLANE is stored on its own and is not built from CARRIER and LANE by this class,
        /// so setting one leaves the other unchanged.
        /// </summary>
        private string _CARRIERLANE;
        public string CARRIERLANE
        {
            get { return _CARRIERLANE; }
            set { _CARRIERLANE = value; }
        }

        private string _OWS;
        public string OWS
        {
            get { return _OWS; }
            set { _OWS = value; }
        }
        private DateTime _VALIDDATE;         // 有效期至
        /// <summary>
        /// Being a non-nullable DateTime, a missing validity date reads back as DateTime.MinValue
        /// rather than null, so a test for "no date" has to compare against that value.
        /// </summary>
        public DateTime VALIDDATE
        {
            get { return _VALIDDATE; }
            set { _VALIDDATE = value; }
        }
        private string _COMMODITY;
        public string COMMODITY
        {
            get { return _COMMODITY; }
            set { _COMMODITY = value; }
        }
        /// <summary>
        /// A C# identifier cannot start with a digit, so the property is named D_20GP0 while its
        /// field is _20GP0; every size-coded property below uses the same D_ prefix. Each size has
        /// a 0 and a 1 variant kept in separate fields.
        /// </summary>
        private decimal _20GP0;
        public decimal D_20GP0
        {
            get { return _20GP0; }
            set { _20GP0 = value; }
        }
        /// <summary>
        /// D_20GP1 is independent of D_20GP0; neither is derived from the other or from the charge
        /// fields.
        /// </summary>
        private decimal _20GP1;
        public decimal D_20GP1
        {
            get { return _20GP1; }
            set { _20GP1 = value; }
        }

        private decimal _40GP0;
        public decimal D_40GP0
        {
            get { return _40GP0; }
            set { _40GP0 = value; }
        }
        private decimal _40GP1;
        public decimal D_40GP1
        {
            get { return _40GP1; }
            set { _40GP1 = value; }
        }
        private decimal _40HQ0;
        public decimal D_40HQ0
        {
            get { return _40HQ0; }
            set { _40HQ0 = value; }
        }
        private decimal _40HQ1;
        public decimal D_40HQ1
        {
            get { return _40HQ1; }
            set { _40HQ1 = value; }
        }
        /// <summary>
        /// The three PROFIT members are plain stored values, one per container size, and are not
        /// computed from the D_ amounts or from the charge groups.
        /// </summary>
        private decimal _PROFIT20GP;
        public decimal PROFIT20GP
        {
            get { return _PROFIT20GP; }
            set { _PROFIT20GP = value; }
        }
        private decimal _PROFIT40GP;
        public decimal PROFIT40GP
        {
            get { return _PROFIT40GP; }
            set { _PROFIT40GP = value; }
        }
        private decimal _PROFIT40HQ;
        public decimal PROFIT40HQ
        {
            get { return _PROFIT40HQ; }
            set { _PROFIT40HQ = value; }
        }
        /// <summary>
        /// Charges come in one block per container size, with the same nine prefixes in the same
        /// order (OF, BAF, CAF, PSS, GRI, INLAND, ISPS, SZ, AG), so the 20GP, 40GP and 40HQ blocks
        /// line up one to one. Adding a charge means adding it to all three blocks to keep that
        /// shape.
        /// </summary>
        private decimal _OF20GP;
        public decimal OF20GP
        {
            get { return _OF20GP; }
            set { _OF20GP = value; }
        }
        private decimal _BAF20GP;
        public decimal BAF20GP
        {
            get { return _BAF20GP; }
            set { _BAF20GP = value; }
        }
        private decimal _CAF20GP;
        public decimal CAF20GP
        {
            get { return _CAF20GP; }
            set { _CAF20GP = value; }
        }
        private decimal _PSS20GP;
        public decimal PSS20GP
        {
            get { return _PSS20GP; }
            set { _PSS20GP = value; }
        }
        private decimal _GRI20GP;
        public decimal GRI20GP
        {
            get { return _GRI20GP; }
            set { _GRI20GP = value; }
        }
        private decimal _INLAND20GP;
        public decimal INLAND20GP
        {
            get { return _INLAND20GP; }
            set { _INLAND20GP = value; }
        }
        private decimal _ISPS20GP;
        public decimal ISPS20GP
        {
            get { return _ISPS20GP; }
            set { _ISPS20GP = value; }
        }
        private decimal _SZ20GP;
        public decimal SZ20GP
        {
            get { return _SZ20GP; }
            set { _SZ20GP = value; }
        }
        private decimal _AG20GP;
        public decimal AG20GP
        {
            get { return _AG20GP; }
            set { _AG20GP = value; }
        }
        /// <summary>
        /// The 40GP block mirrors the 20GP block field for field.
        /// </summary>
        private decimal _OF40GP;
        public decimal OF40GP
        {
            get { return _OF40GP; }
            set { _OF40GP = value; }
        }
        private decimal _BAF40GP;
        public decimal BAF40GP
        {
            get { return _BAF40GP; }
            set { _BAF40GP = value; }
        }
        private decimal _CAF40GP;
        public decimal CAF40GP
        {
            get { return _CAF40GP; }
            set { _CAF40GP = value; }
        }
        private decimal _PSS40GP;
        public decimal PSS40GP
        {
            get { return _PSS40GP; }
            set { _PSS40GP = value; }
        }
        private decimal _GRI40GP;
        public decimal GRI40GP
        {
            get { return _GRI40GP; }
            set { _GRI40GP = value; }
        }
        private decimal _INLAND40GP;
        public decimal INLAND40GP
        {
            get { return _INLAND40GP; }
            set { _INLAND40GP = value; }
        }
        private decimal _ISPS40GP;
        public decimal ISPS40GP
        {
            get { return _ISPS40GP; }
            set { _ISPS40GP = value; }
        }
        private decimal _SZ40GP;
        public decimal SZ40GP
        {
            get { return _SZ40GP; }
            set { _SZ40GP = value; }
        }
        private decimal _AG40GP;
        public decimal AG40GP
        {
            get { return _AG40GP; }
            set { _AG40GP = value; }
        }
        /// <summary>
        /// The 40HQ block completes the set with the same nine prefixes as 20GP and 40GP.
        /// </summary>
        private decimal _OF40HQ;
        public decimal OF40HQ
        {
            get { return _OF40HQ; }
            set { _OF40HQ = value; }
        }
        private decimal _BAF40HQ;
        public decimal BAF40HQ
        {
            get { return _BAF40HQ; }
            set { _BAF40HQ = value; }
        }
        private decimal _CAF40HQ;
        public decimal CAF40HQ
        {
            get { return _CAF40HQ; }
            set { _CAF40HQ = value; }
        }
        private decimal _PSS40HQ;
        public decimal PSS40HQ
        {
            get { return _PSS40HQ; }
            set { _PSS40HQ = value; }
        }
        private decimal _GRI40HQ;
        public decimal GRI40HQ
        {
            get { return _GRI40HQ; }
            set { _GRI40HQ = value; }
        }
        private decimal _INLAND40HQ;
        public decimal INLAND40HQ
        {
            get { return _INLAND40HQ; }
            set { _INLAND40HQ = value; }
        }
        private decimal _ISPS40HQ;
        public decimal ISPS40HQ
        {
            get { return _ISPS40HQ; }
            set { _ISPS40HQ = value; }
        }
        private decimal _SZ40HQ;
        public decimal SZ40HQ
        {
            get { return _SZ40HQ; }
            set { _SZ40HQ = value; }
        }
        private decimal _AG40HQ;
        public decimal AG40HQ
        {
            get { return _AG40HQ; }
            set { _AG40HQ = value; }
        }
        /// <summary>
        /// REMARK is free text with no length limit enforced here.
        /// </summary>
        private string _REMARK;
        public string REMARK
        {
            get { return _REMARK; }
            set { _REMARK = value; }
        }
        /// <summary>
        /// MODIFYTIME is not stamped when other properties change; it holds only what the caller
        /// assigns, or DateTime.MinValue if it is never set.
        /// </summary>
        private DateTime _MODIFYTIME;
        public DateTime MODIFYTIME
        {
            get { return _MODIFYTIME; }
            set { _MODIFYTIME = value; }
        }
    }
    #endregion
}
