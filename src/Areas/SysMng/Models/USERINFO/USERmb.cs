/*
 * Describes one user record for the table [USER], built on the framework's bill-head model. GID
 * serves as the bill-number field, and GID, SHOWNAME and PASSWORD carry ModelDB attributes.
 * PASSWORD2 and OLDPASSWORD have no such attribute. Every backing field starts as an empty string,
 * so a getter returns null only after null is assigned.
 */
using HcUtility.Core;


namespace CalbeRo.Areas.SysMng.Models.USERINFO
{
	[Newtonsoft.Json.JsonObject]
	public class USERmb : ModelObjectBillHead
	{
		private string _GID = string.Empty;

		private string _SHOWNAME = string.Empty;

		private string _PASSWORD = string.Empty;

        private string _PASSWORD2 = string.Empty;

        private string _OLDPASSWORD = string.Empty;

		/// <summary>
		/// 初始化单据表头模型
		/// </summary>
		public USERmb()
		{
            // Square brackets quote the name, since USER is a reserved word in T-SQL.
            base.TableName = "[USER]";
		}

		/// <summary>
		/// 取单据号字段
		/// </summary>
		public override string GetBillNoFieldName()
		{
			return "GID";
		}

		/// <summary>
		/// 取单据时间戳字段.
		/// </summary>
		/// <returns></returns>
		public override string GetTimeMarkFieldName()
		{
			// An empty string gives no timestamp field name for this record.
			return "";
		}

        /// <summary>
        /// 单据号
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.PrimaryAndReserveAndNoSetValue, IsPrimary = true)]
        public string GID
        {
            // The attribute marks GID as the primary key, with the option
            // PrimaryAndReserveAndNoSetValue.
            get { return _GID; }
            set { _GID = value; }
        }

		/// <summary>
		/// 姓名
		/// </summary>
		[ModelDB]
		public string SHOWNAME
		{
			get { return _SHOWNAME; }
			set { _SHOWNAME = value; }
		}

		/// <summary>
		/// 密码
		/// </summary>
		[ModelDB]
		public string PASSWORD
		{
			get { return _PASSWORD; }
			set { _PASSWORD = value; }
		}

        /// <summary>
        /// 密码2
        /// </summary>
        public string PASSWORD2
        {
            // Unlike PASSWORD, this property and OLDPASSWORD have no ModelDB attribute.
            get { return _PASSWORD2; }
            set { _PASSWORD2 = value; }
        }

        /// <summary>
        /// 原密码
        /// </summary>
        public string OLDPASSWORD
        {
            get { return _OLDPASSWORD; }
            set { _OLDPASSWORD = value; }
        }

	}
}
