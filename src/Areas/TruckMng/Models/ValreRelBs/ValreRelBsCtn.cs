/*
 * Holds one container line of a bill for the ModelObjectBillBody base, which gets its table name
 * from the constructor. ContainerType, ContainerQty, ContainerNo and SealNo are mapped columns,
 * while ContainerType_Ref has no attribute. Unlike TruckMonthmb, this class overrides neither
 * GetBillNoFieldName nor GetTimeMarkFieldName, so the base class's own versions apply.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs
{
    using HcUtility.Core;
    using Newtonsoft.Json;
    using System.Data.SqlClient;
    using System.Web;

    /// <summary>
    /// Container line of a shipment in tValreRelBsCtn. BillNo and SerialNo together form the key, so
    /// each bill numbers its lines separately.
    /// </summary>
    [JsonObject]
    public class ValreRelBsCtn : ModelObjectBillBody
    {
        /// <summary>
        /// Starts as "*" rather than empty, so a line built without a bill carries exactly that
        /// value in BillNo, and so in the composite key, until a bill number is assigned.
        /// </summary>
        private string _billNo = "*";
        private decimal _serialNo = 0M;
        private string _containerType = string.Empty;
        private string _containerType_Ref = string.Empty;
        /// <summary>
        /// A decimal starting at 0, so an unfilled quantity reads 0. No accessor rejects negative
        /// or fractional counts.
        /// </summary>
        private decimal _containerQty = 0M;
        private string _containerNo = string.Empty;
        private string _sealNo = string.Empty;

        public ValreRelBsCtn()
        {
            base.TableName = "tValreRelBsCtn";
        }

        [ModelDB(MDBType=ModelDBOprationType.Not, IsPrimary=true)]
        public string BillNo
        {
            get
            {
                return this._billNo;
            }
            set
            {
                this._billNo = value;
            }
        }

        [ModelDB(MDBType = ModelDBOprationType.Not, IsPrimary = true)]
        public decimal SerialNo
        {
            get
            {
                return this._serialNo;
            }
            set
            {
                this._serialNo = value;
            }
        }

        [ModelDB]
        public string ContainerType
        {
            get
            {
                return this._containerType;
            }
            set
            {
                this._containerType = value;
            }
        }

        /// <summary>
        /// Has no ModelDB attribute, so unlike ContainerType it is not a mapped column. It starts
        /// empty, and nothing here fills it from ContainerType.
        /// </summary>
        public string ContainerType_Ref
        {
            get
            {
                return this._containerType_Ref;
            }
            set
            {
                this._containerType_Ref = value;
            }
        }

        [ModelDB]
        public decimal ContainerQty
        {
            get
            {
                return this._containerQty;
            }
            set
            {
                this._containerQty = value;
            }
        }

        [ModelDB]
        public string ContainerNo
        {
            get
            {
                return this._containerNo;
            }
            set
            {
                this._containerNo = value;
            }
        }

        [ModelDB]
        public string SealNo
        {
            get
            {
                return this._sealNo;
            }
            set
            {
                this._sealNo = value;
            }
        }
    }
}
