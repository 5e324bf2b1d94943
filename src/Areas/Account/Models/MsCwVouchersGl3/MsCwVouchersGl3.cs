/*
 * Holds five header values as plain get/set properties over private backing fields, on top of the
 * ModelObjectBillHead base, and is marked for Newtonsoft.Json object serialization. Four
 * properties carry the ModelDB attribute, but RATE does not. No setter checks or converts what it
 * is given.
 */
namespace CalbeRo.Areas.Account.Models.MsCwVouchersGl3
{
    using HcUtility.Core;
    using Newtonsoft.Json;

    [JsonObject]
    public class MsCwVouchersGl3 : ModelObjectBillHead
    {
        /// <summary>
        /// PREPARED starts as an empty string, while VOUDATE and RATE stay null until assigned.
        /// </summary>
        private string _PREPARED = "";
        private string _VOUDATE;
        /// <summary>
        /// Both flags default to false, so a new instance reads as unset for each of them.
        /// </summary>
        private bool _ButtSettlement = false;
        private bool _ISRATE = false;
        private string _RATE;

        public MsCwVouchersGl3()
        {           
        }


        [ModelDB]
        public string PREPARED
        {
            get
            {
                return this._PREPARED;
            }
            set
            {
                this._PREPARED = value;
            }
        }

        [ModelDB]
        public string VOUDATE
        {
            get
            {
                return this._VOUDATE;
            }
            set
            {
                this._VOUDATE = value;
            }
        }

        [ModelDB]
        public bool ButtSettlement
        {
            get
            {
                return this._ButtSettlement;
            }
            set
            {
                this._ButtSettlement = value;
            }
        }

        [ModelDB]
        public bool ISRATE
        {
            get
            {
                return this._ISRATE;
            }
            set
            {
                this._ISRATE = value;
            }
        }

        /// <summary>
        /// Unlike the other four properties, RATE has no ModelDB attribute.
        /// </summary>
        public string RATE
        {
            get
            {
                return this._RATE;
            }
            set
            {
                this._RATE = value;
            }
        }
    }
}
