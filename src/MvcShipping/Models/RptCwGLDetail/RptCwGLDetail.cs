/*
 * Holds one report row made of voucher identifiers and a date as strings, DR, CR and BLC as
 * decimals, and descriptive text. The constructor is empty, so no table name is set, and no
 * property carries ModelDBAttribute. The class works as a data holder filled and serialized by
 * other code, with GetBillNoFieldName pointing at GID.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.MvcShipping.Models.RptCwGLDetail
{
    [JsonObject]
    public class RptCwGLDetail : ModelObjectBillHead
    {
        public RptCwGLDetail()
        {

        }

        public override string GetBillNoFieldName()
        {
            return "GID";
        }
        /// <summary>
        /// Each instance gets a new GUID string as GID, so rows built in code stay distinct even
        /// when all other fields match.
        /// </summary>
        private string _gid = System.Guid.NewGuid().ToString();
        public string GID
        {
            get { return _gid; }
            set { _gid = value; }
        }
        private string _VKNO = "";
        public string VKNO
        {
            get { return _VKNO; }
            set { _VKNO = value; }
        }
        private string _VOUNO = "";
        public string VOUNO
        {
            get { return _VOUNO; }
            set { _VOUNO = value; }
        }
        private string _VOUDATE = "";
        public string VOUDATE
        {
            get { return _VOUDATE; }
            set { _VOUDATE = value; }
        }
        private decimal _DR = 0;
        public decimal DR
        {
            get { return _DR; }
            set { _DR = value; }
        }
        private decimal _CR = 0;
        public decimal CR
        {
            get { return _CR; }
            set { _CR = value; }
        }
        /// <summary>
        /// BLC is stored, not derived: nothing here computes it from DR and CR, so DR 100 and CR 40
        /// leave BLC at 0 until it is set.
        /// </summary>
        private decimal _BLC = 0;
        public decimal BLC
        {
            get { return _BLC; }
            set { _BLC = value; }
        }
        private string _EXPLAN = "";
        public string EXPLAN
        {
            get { return _EXPLAN; }
            set { _EXPLAN = value; }
        }
        private string _DC = "";
        public string DC
        {
            get { return _DC; }
            set { _DC = value; }
        }
        private string _corpid = "";
        public string CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }
        private string _ORDNO = "";
        public string ORDNO
        {
            get { return _ORDNO; }
            set { _ORDNO = value; }
        }
    }


}
