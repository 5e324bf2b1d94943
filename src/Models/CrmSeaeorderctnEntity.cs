/*
 * Describes one container line of an order: the order number it belongs to, a container
 * description, a count, and the container and seal numbers. The properties are plain accessors
 * over private fields, with no checks between them, so for example CTNNUM is not compared with
 * CTNALL.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// CRM_SEAEORDERCTN:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CrmSeaeorderctnEntity
    {
        #region Model
        /// <summary>
        /// String fields start as null.
        /// </summary>
        private string _CTN_ID;
        private string _ORDNO;
        private string _CTNALL;
        /// <summary>
        /// CTNNUM is an int and defaults to 0, so an unset value cannot be told apart from a real
        /// 0.
        /// </summary>
        private int _CTNNUM;
        private string _REMARK;
        private string _CNTRNO;
        private string _SEALNO;
        public string CTN_ID
        {
            set { _CTN_ID = value; }
            get { return _CTN_ID; }
        }
        /// <summary>
        /// 整单备份编号，可做外键检索
        /// </summary>
        public string ORDNO
        {
            set { _ORDNO = value; }
            get { return _ORDNO; }
        }
        /// <summary>
        /// 集装箱信息
        /// </summary>
        public string CTNALL
        {
            set { _CTNALL = value; }
            get { return _CTNALL; }
        }
        /// <summary>
        /// 集装箱编号
        /// </summary>
        public int CTNNUM
        {
            set { _CTNNUM = value; }
            get { return _CTNNUM; }
        }
        /// <summary>
        /// CNTRNO and SEALNO use expanded get/set blocks but behave like the compact properties:
        /// each only returns or replaces its field.
        /// </summary>
        public string CNTRNO
        {
            get
            {
                return _CNTRNO;
            }
            set
            {
                _CNTRNO = value;
            }
        }
        public string SEALNO
        {
            get
            {
                return _SEALNO;
            }
            set
            {
                _SEALNO = value;
            }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string REMARK
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }
        #endregion Model

    }
}
