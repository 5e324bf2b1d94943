using Newtonsoft.Json;

using HcUtility.Core;

namespace CalbeRo.Areas.Import.Models.Comm
{
    /// <summary>
    /// SALESNO and DELIVERYNO are marked for saving here; AMOUNTRMB and SETTLEBILLNO travel with
    /// the model but are not mapped to columns by this class.
    /// </summary>
    [Newtonsoft.Json.JsonObjectAttribute]
    public class MsChFee_Sales : MsChFee
    {
        private string _AMOUNTRMB = string.Empty;
        private string _SALESNO = string.Empty;
        [ModelDB]
        public string SALESNO
        {
            get { return _SALESNO; }
            set { _SALESNO = value; }
        }

        private string _DELIVERYNO = string.Empty;
        [ModelDB]
        public string DELIVERYNO
        {
            get { return _DELIVERYNO; }
            set { _DELIVERYNO = value; }
        }

        public string AMOUNTRMB {
            get => _AMOUNTRMB;
            set => _AMOUNTRMB = value;
        }

        private string _SETTLEBILLNO = string.Empty;
        public string SETTLEBILLNO
        {
            get { return _SETTLEBILLNO; }
            set { _SETTLEBILLNO = value; }
        }

    }
}
