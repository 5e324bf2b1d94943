/*
 * Defines RPT_lymb, a ModelObjectBillHead subclass whose constructor sets TableName to vRPT_ly,
 * and whose seven string properties hold report values. None of its properties carries a ModelDB
 * mark. Every value is a string that starts empty.
 */
using Newtonsoft.Json;
using HcUtility.Core;

namespace CalbeRo.Areas.TruckMng.Models.RPT_ly
{
    /// <summary>
    /// Newtonsoft serializes every public property here, inherited ones included.
    /// </summary>
    [JsonObject]
    public class RPT_lymb : ModelObjectBillHead
    {

        private string _bstype = string.Empty;
        private string _C40 = string.Empty;
        private string _C20 = string.Empty;
        private string _CUSTOMERNAME = string.Empty;
        private string _zong = string.Empty;
        private string _lyf = string.Empty;
        private string _zf = string.Empty;

        /// <summary>
        /// RPT_ly 列表
        /// </summary>
        public RPT_lymb()
        {
            this.TableName = "vRPT_ly";
        }

        /// <summary>
        /// Property names keep the mixed casing of their fields, so with default Newtonsoft
        /// settings the JSON keys come out as bstype, C40, CUSTOMERNAME, zong and so on.
        /// </summary>
        public string bstype
        {
            get { return this._bstype; }
            set
            {
                this._bstype = value;

            }
        }

        public string C40
        {
            get { return this._C40; }
            set
            {
                this._C40 = value;

            }
        }

        public string C20
        {
            get { return this._C20; }
            set
            {
                this._C20 = value;

            }
        }

        public string CUSTOMERNAME
        {
            get { return this._CUSTOMERNAME; }
            set
            {
                this._CUSTOMERNAME = value;

            }
        }

        public string zong
        {
            get { return this._zong; }
            set
            {
                this._zong = value;

            }
        }

        public string lyf
        {
            get { return this._lyf; }
            set
            {
                this._lyf = value;

            }
        }

        public string zf
        {
            get { return this._zf; }
            set
            {
                this._zf = value;

            }
        }

       
    }
}
