/*
 * Stores one row that fills ten numbered container slots, CTN1 to CTN10, with string values, plus
 * an ID and a CORPID. Each slot's doc comment names a container size or type, so the property a
 * value sits in, not the value itself, decides which kind of container it is read as. Every
 * property is a plain get/set over its own field, with no validation.
 */
namespace CalbeRo.Models
{
    /// <summary>
    /// CODE_CTNDISP:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class CodeCtnDispEntity
    {
        #region Model
        /// <summary>
        /// All twelve fields are strings and start as null. A slot that was never set reads null
        /// rather than an empty string, so readers can see either.
        /// </summary>
        private string _ID;
        /// <summary>
        /// The container kind is fixed by the slot name; for example, CTN8 is documented as 40'HC.
        /// A value placed in the wrong slot is taken as the wrong kind, and nothing in this class
        /// detects it.
        /// </summary>
        private string _CTN1;
        private string _CTN2;
        private string _CTN3;
        private string _CTN4;
        private string _CTN5;
        private string _CTN6;
        private string _CTN7;
        private string _CTN8;
        private string _CTN9;
        private string _CTN10;
        /// <summary>
        /// CORPID is a free string. This class neither checks it nor links it to ID.
        /// </summary>
        private string _CORPID;
        public string ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        /// <summary>
        /// 20'
        /// </summary>
        public string CTN1
        {
            set { _CTN1 = value; }
            get { return _CTN1; }
        }
        /// <summary>
        /// 40'
        /// </summary>
        public string CTN2
        {
            set { _CTN2 = value; }
            get { return _CTN2; }
        }
        /// <summary>
        /// 45'
        /// </summary>
        public string CTN3
        {
            set { _CTN3 = value; }
            get { return _CTN3; }
        }
        /// <summary>
        /// 20'TK
        /// </summary>
        public string CTN4
        {
            set { _CTN4 = value; }
            get { return _CTN4; }
        }
        /// <summary>
        /// 20’F
        /// </summary>
        public string CTN5
        {
            set { _CTN5 = value; }
            get { return _CTN5; }
        }
        /// <summary>
        /// 20'DRY
        /// </summary>
        public string CTN6
        {
            set { _CTN6 = value; }
            get { return _CTN6; }
        }
        /// <summary>
        /// 40’F
        /// </summary>
        public string CTN7
        {
            set { _CTN7 = value; }
            get { return _CTN7; }
        }
        /// <summary>
        /// 40'HC
        /// </summary>
        public string CTN8
        {
            set { _CTN8 = value; }
            get { return _CTN8; }
        }
        /// <summary>
        /// 40'DRY
        /// </summary>
        public string CTN9
        {
            set { _CTN9 = value; }
            get { return _CTN9; }
        }
        /// <summary>
        /// 40’TK
        /// </summary>
        public string CTN10
        {
            set { _CTN10 = value; }
            get { return _CTN10; }
        }
        public string CORPID
        {
            set { _CORPID = value; }
            get { return _CORPID; }
        }
        #endregion Model
    }
}
