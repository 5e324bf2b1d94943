/*
 * Holds one currency record as a mutable bag of values, where each public property reads and
 * writes its own private field with no checks, conversion or change tracking, so callers may set
 * them in any order. Nothing is filled in at construction, so strings start null, DefaultRate
 * starts at 0 and both timestamps start at DateTime.MinValue until assigned.
 */
using System;

namespace CalbeRo.Models
{
    #region CurrencyEntity
   public class CurrencyEntity
    {
       /// <summary>
       /// Leaves every field at its type default; no identifier, user or timestamp is generated
       /// here.
       /// </summary>
       public CurrencyEntity()
		{ 
		}

		#region Model
		private string _gid;
		private string _codename;
		private string _name;
        private string _description;
        /// <summary>
        /// Decimal keeps the rate exact in base ten; zero, negative or very large rates are stored
        /// as given because the setter does not check them.
        /// </summary>
        private decimal _default_rate;
        private string _createuser;
        private DateTime _create_time;
        private string _modifieduser;
        private DateTime _modified_time;
        private string _FINANCESOFTCODE;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string CodeName
        {
            set { _codename = value; }
            get { return _codename; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
    
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        public decimal DefaultRate
        {
            set { _default_rate = value; }
            get { return _default_rate; }
        }
      /// <summary>
      /// 创建人
      /// </summary>
        public string CreateUserID
        {
            set { _createuser = value; }
            get { return _createuser; }
        }
        
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public string ModifiedUserID
        {
            set { _modifieduser = value; }
            get { return _modifieduser; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }
        public string FINANCESOFTCODE
        {
            set { _FINANCESOFTCODE = value; }
            get { return _FINANCESOFTCODE; }
        }
		#endregion Model
    }
    #endregion
}
