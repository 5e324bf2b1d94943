/*
 * Defines RPT_zb_lrbbmb, a ModelObjectBillHead subclass whose constructor sets TableName to
 * vRPT_ly, the same value RPT_lymb uses. Most properties carry a bare ModelDB mark, but
 * ContainerType, ContainerNo and VoyVeg carry none. Apart from the decimal id, every value is a
 * string, including custdate and ExpDate. Those two start as null while the other strings start
 * empty.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.RPT_zb_lrbb
{
     [JsonObject]
    public class RPT_zb_lrbbmb : ModelObjectBillHead
    {

        private decimal _id = 0;
        private string _mblno = string.Empty;
        /// <summary>
        /// custdate and ExpDate default to null, not empty, so a fresh instance serializes them as
        /// JSON null while the other strings serialize as empty text.
        /// </summary>
        private string _custdate = null;
        private string _ExpDate = null;
        private string _custname = string.Empty;
        private string _containerType = string.Empty;
        private string _containerNo = string.Empty;
        private string _username = string.Empty;
        private string _detination = string.Empty;
        private string _billno = string.Empty;
        private string _ys = string.Empty;
        private string _yf = string.Empty;
        private string _lr = string.Empty;
        private string _lrl = string.Empty;
        private string _VoyVeg = string.Empty;

        public RPT_zb_lrbbmb()
        {
            this.TableName = "vRPT_ly";
        }

       /// <summary>
       /// id has a bare ModelDB mark and no PRIMARY_KEY type, so unlike MsLsPluAcc and MsTruckPlu
       /// no property in this class is marked as a key.
       /// </summary>
       [ModelDB]
        public decimal id
        {
            get { return this._id; }
            set
            {
                this._id = value;

            }
        }

       [ModelDB]
        public string mblno
        {
            get { return this._mblno; }
            set
            {
                this._mblno = value;

            }
        }
        [ModelDB]
        public string custdate
        {
            get { return this._custdate; }
            set
            {
                this._custdate = value;

            }
        }

        [ModelDB]
        public string ExpDate
        {
            get { return this._ExpDate; }
            set
            {
                this._ExpDate = value;

            }
        }

       [ModelDB]
        public string custname
        {
            get { return this._custname; }
            set
            {
                this._custname = value;

            }
        }

        /// <summary>
        /// ContainerType and ContainerNo lack the ModelDB mark of the surrounding properties,
        /// though as public properties they are still serialized to JSON.
        /// </summary>
        public string ContainerType
        {
            get { return this._containerType; }
            set
            {
                this._containerType = value;

            }
        }

        public string ContainerNo
        {
            get { return this._containerNo; }
            set
            {
                this._containerNo = value;

            }
        }

       [ModelDB]
        public string username
        {
            get { return this._username; }
            set
            {
                this._username = value;

            }
        }

       [ModelDB]
        public string detination
        {
            get { return this._detination; }
            set
            {
                this._detination = value;

            }
        }

       [ModelDB]
        public string billno
        {
            get { return this._billno; }
            set
            {
                this._billno = value;

            }
        }

        public string VoyVeg
        {
            get { return this._VoyVeg; }
            set
            {
                this._VoyVeg = value;

            }
        }

       /// <summary>
       /// ys, yf, lr and lrl are strings, so any arithmetic on them needs parsing by the caller;
       /// nothing here converts or validates them.
       /// </summary>
       [ModelDB]
        public string ys
        {
            get { return this._ys; }
            set
            {
                this._ys = value;

            }
        }

       [ModelDB]
        public string yf
        {
            get { return this._yf; }
            set
            {
                this._yf = value;

            }
        }
       [ModelDB]
        public string lr
        {
            get { return this._lr; }
            set
            {
                this._lr = value;

            }
        }
       [ModelDB]
        public string lrl
        {
            get { return this._lrl; }
            set
            {
                this._lrl = value;

            }
        }
       
    }
}
