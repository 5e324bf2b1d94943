/*
 * Holds one sea container record as plain serializable data: identifiers, bill number, container
 * code, size, type, count, TEU and a combined text value. Each property only reads or writes its
 * own backing field, with no checks or conversions.
 */
using System;

namespace CalbeRo.Models
{
    /// <summary>
    /// 实体类SeaContainerEntity。(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class SeaContainerEntity
    {
        /// <summary>
        /// Leaves every string field null and both counts 0 until the properties are set.
        /// </summary>
        public SeaContainerEntity()
        { }
        #region Model
        private string _ctn_id;
        private string _bsno;
        private string _ctn_code;
        private string _size;
        private string _ctn;
        /// <summary>
        /// Defaults to 0, and nothing here ties it to TEU or the other fields.
        /// </summary>
        private int _ctn_num;
        private int _teu;
        private string _ctn_all;
        /// <summary>
        /// 货箱ID
        /// </summary>
        public string CTNID
        {
            set { _ctn_id = value; }
            get { return _ctn_id; }
        }
        /// <summary>
        /// 提单号
        /// </summary>
        public string BSNO
        {
            set { _bsno = value; }
            get { return _bsno; }
        }
        /// <summary>
        /// 货箱编码
        /// </summary>
        public string CTNCode
        {
            set { _ctn_code = value; }
            get { return _ctn_code; }
        }
        /// <summary>
        /// 货箱尺寸
        /// </summary>
        public string Size
        {
            set { _size = value; }
            get { return _size; }
        }
        /// <summary>
        /// 货箱类型
        /// </summary>
        public string CTN
        {
            set { _ctn = value; }
            get { return _ctn; }
        }
        /// <summary>
        /// 货箱数量
        /// </summary>
        public int CTNNum
        {
            set { _ctn_num = value; }
            get { return _ctn_num; }
        }
        /// <summary>
        /// 标箱
        /// </summary>
        public int TEU
        {
            set { _teu = value; }
            get { return _teu; }
        }

        /// <summary>
        /// Nothing here builds this value from the other fields; it returns whatever was last
        /// assigned.
        /// </summary>
        public string CTNAll
        {
            get { return _ctn_all; }
            set { _ctn_all = value; }
        }
        #endregion Model

    }
}
