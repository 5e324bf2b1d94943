/*
 * Holds one driver's reference strings as plain settable properties, with no validation or
 * conversion, and every value is null until assigned.
 */
namespace CalbeRo.Areas.TruckMng.Models.ValreRelPc
{
    public class ValreRelDriverRef
    {
        private string _sDrvCode;
        private string _sDrvName;
        /// <summary>
        /// Stored on its own rather than built from _sDrvCode and _sDrvName, so changing either of
        /// those leaves this value unchanged until it is set as well.
        /// </summary>
        private string _sCodeAndName;
        private string _sMobile;

        /// <summary>
        /// 司机编码
        /// </summary>
        public string DrvCode 
        { 
            get { return _sDrvCode; } 
            set { _sDrvCode = value; } 
        }
        /// <summary>
        /// 司机名称
        /// </summary>
        public string DrvName
        {
            get { return _sDrvName; }
            set { _sDrvName = value; }
        }
        /// <summary>
        /// 编码+名称
        /// </summary>
        public string CodeAndName
        {
            get { return _sCodeAndName; }
            set { _sCodeAndName = value; }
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
