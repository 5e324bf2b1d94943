/*
 * Holds a truck plate, driver code and mobile number as plain settable strings with no checks;
 * each stays null until assigned.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    public class ValreRelTruckRef
    {
        private string _tTruckNo;
        /// <summary>
        /// Shares its property name with ValreRelDriverRef.DrvCode, though nothing here connects
        /// the two objects.
        /// </summary>
        private string _tDrvCode;
        private string _sMobile;
        /// <summary>
        /// 车牌号
        /// </summary>
        public string TruckNo
        {
            get { return _tTruckNo; }
            set { _tTruckNo = value; }
        }
        /// <summary>
        /// 司机编码
        /// </summary>
        public string DrvCode
        {
            get { return _tDrvCode; }
            set { _tDrvCode = value; }
        }
        /// <summary>
        /// 手机号
        /// </summary>
        public string Mobile
        {
            get { return _sMobile; }
            set { _sMobile = value; }
        }
    }
}
