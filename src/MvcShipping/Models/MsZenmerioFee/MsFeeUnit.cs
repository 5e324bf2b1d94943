/*
 * Holds a unit name and a quantity as a JSON-serializable bill-body model. UNIT reads and writes
 * _unitName, which starts null, and the bill-number column is reported as "BsNo".
 */
using HcUtility.Core;


namespace CalbeRo.MvcShipping.Models.MsZenmerioFee
{
    [global::Newtonsoft.Json.JsonObject]
    public class MsFeeUnit : HcUtility.Core.ModelObjectBillBody
    {




        string _unit = string.Empty;

        public string UNIT
        {
            get => _unitName;
            set => _unitName = value;
        }

        public decimal QUANTITY
        {
            get => _quantity;
            set => _quantity = value;
        }

        decimal _quantity;

        public MsFeeUnit()
        {

        }

        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }



        string _unitName;
    }
}
