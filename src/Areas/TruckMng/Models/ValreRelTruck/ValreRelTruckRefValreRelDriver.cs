/*
 * Plain holder for a driver code, a name and a CodeAndName string, shaped like MsLsKcRefMsTruckOrg
 * and with no table mapping. The fields have no initializers, so each property is null until
 * assigned, and nothing here builds CodeAndName from the other two.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruck
{
    public class ValreRelTruckRefValreRelDriver
    {
        private string _drvCode;
        private string _drvName;
        private string _codeAndName;

        public string DrvCode
        {
            get
            {
                return this._drvCode;
            }
            set
            {
                this._drvCode = value;
            }
        }

        public string DrvName
        {
            get
            {
                return this._drvName;
            }
            set
            {
                this._drvName = value;
            }
        }

        public string CodeAndName
        {
            get
            {
                return this._codeAndName;
            }
            set
            {
                this._codeAndName = value;
            }
        }
    }
}
