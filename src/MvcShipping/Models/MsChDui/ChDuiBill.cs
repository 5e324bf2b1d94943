/*
 * Links one DUINO to one BSNO as a bill-body row. Both values are marked as primary key, so the
 * pair together identifies a row.
 */
using System.Web;
using HcUtility.Core;
using Newtonsoft.Json;

namespace CalbeRo.MvcShipping.Models.MsChDui
{
    [JsonObject]
    public class ChDuiBill : ModelObjectBillBody
    {
        private string _DUINO = "*";
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string DUINO
        {
            get { return _DUINO; }
            set { _DUINO = value; }
        }

        private string _BSNO = "*";
        [ModelDB(MDBType = ModelDBOprationType.Primary, IsPrimary = true)]
        public string BSNO
        {
            get { return _BSNO; }
            set { _BSNO = value; }
        }

        /// <summary>
        /// Returns the fixed text "BsNo", whose letter case differs from the BSNO property name;
        /// callers get this string, not the property value.
        /// </summary>
        public override string GetBillNoFieldName()
        {
            return "BsNo";
        }
    }
}
