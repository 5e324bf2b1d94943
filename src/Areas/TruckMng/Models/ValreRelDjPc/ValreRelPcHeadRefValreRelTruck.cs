/*
 * Holds TruckNo, DrvCode and Mobile as plain string properties over private fields, with no
 * validation; each is null until assigned.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelDjPc
{
    public class ValreRelPcHeadRefValreRelTruck
    {
        private string _TruckNo;
        public string TruckNo
        {
            get { return _TruckNo; }
            set { _TruckNo = value; }
        }

        /// <summary>
        /// A bare string: nothing here links it to another object or checks that the value exists.
        /// </summary>
        private string _DrvCode;
        public string DrvCode
        {
            get { return _DrvCode; }
            set { _DrvCode = value; }
        }

        private string _Mobile;
        public string Mobile
        {
            get { return _Mobile; }
            set { _Mobile = value; }
        }
    }
}
