/*
 * Holds one goods type record as four plain string properties (ID, type code, type name,
 * description), each a get/set pair over its own private field with no added logic.
 */
using System.Data.SqlClient;

namespace CalbeRo.Models
{
  public  class GoodsTypeEntity
    {
        /// <summary>
        /// ID
        /// </summary>		
		private string _GID;
        public string GID
        {
            get { return _GID; }
            // The setter stores any value as given, null or empty included, with no checks or
            // trimming; the other three properties behave the same.
            set { _GID = value; }
        }
        /// <summary>
        /// 商品类型编码
        /// </summary>		
		private string _GoodsTypeCode;
        public string GoodsTypeCode
        {
            get { return _GoodsTypeCode; }
            set { _GoodsTypeCode = value; }
        }
        /// <summary>
        /// 商品类型名字
        /// </summary>		
		private string _GoodsTypeNmae;
        public string GoodsTypeNmae
        {
            get { return _GoodsTypeNmae; }
            set { _GoodsTypeNmae = value; }
        }
        /// <summary>
        /// 描述
        /// </summary>		
		private string _Description;
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
    }
}
