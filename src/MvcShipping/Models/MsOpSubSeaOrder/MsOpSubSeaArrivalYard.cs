/*
 * Models one row of the op_sub_seaorder_arrival_yard table as a ModelObjectBillHead subclass. It
 * has three attributed string columns, with GID as the IsPrimary member. The constructor sets
 * TableName.
 */
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsOpSubSeaOrder
{
    // table:op_sub_seaorder_arrival_yard
    // class:MsOpSubSeaArrivalYard
    [JsonObject]
    public class MsOpSubSeaArrivalYard : ModelObjectBillHead
    {

        public MsOpSubSeaArrivalYard()
        {

            this.TableName = "op_sub_seaorder_arrival_yard";


        }

        /// <summary>
        /// GID starts as "*", while YARDCODE and DESCRIP start as "".
        /// </summary>
        private string _gid = "*";
        private string _yardcode = "";
        private string _DESCRIP = "";

        [ModelDBAttribute(MDBType = ModelDBOprationType.All, IsPrimary = true)]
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

        [ModelDBAttribute()]
        public string YARDCODE
        {
            get { return _yardcode; }
            set { _yardcode = value; }
        }

        [ModelDBAttribute()]
        public string DESCRIP
        {
            get { return _DESCRIP; }
            set { _DESCRIP = value; }
        }
    }
}
