using System.Collections.Generic;

namespace HcUtility.Core
{
    /// <summary>
    /// The head of a bill: saved first, then the body rows gathered in BodyList, in one
    /// transaction (see ModelObjectDBBill). LoginUserCode and LoginUserName name who saves it.
    /// </summary>
    public class ModelObjectBillHead : ModelObjectBase
    {
        private List<List<ModelObjectBase>> _BodyList = new List<List<ModelObjectBase>>();

        public string LoginUserCode { get; set; }

        public string LoginUserName { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public List<List<ModelObjectBase>> BodyList
        {
            get { return _BodyList; }
            set { _BodyList = value ?? new List<List<ModelObjectBase>>(); }
        }
    }
}
