/*
 * Holds one cheque book record as plain data: each private field backs a get/set property that
 * stores and returns the value unchanged, with no validation, conversion or cross-field checks. A
 * book can also carry its cheque items through a list property, so one object can hold the book
 * together with its items. Because the constructor sets nothing, every field keeps its type's
 * default until a caller assigns it.
 */
using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{   
    /// <summary>
    /// 支票簿档[dbo].[cheque_books]
    /// </summary>
    public class ChequeBooksEntity
    {
        /// <summary>
        /// Unset string fields stay null, so code reading these properties must handle null.
        /// </summary>
        private string _gid;
        private string _name;
        private string _description;
        private string _create_user;
        /// <summary>
        /// Unset DateTime fields hold DateTime.MinValue rather than null, so an unassigned time
        /// reads back as that minimum date.
        /// </summary>
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        private string _Cheque_code;
        /// <summary>
        /// The range bounds are kept as text, so a value such as "000120" keeps its leading zeros;
        /// nothing in this class parses or compares them.
        /// </summary>
        private string _Cheque_num_start;
        private string _Cheque_num_end;
        /// <summary>
        /// The count is stored as given and is not computed from the start and end numbers, so
        /// keeping the three in step is up to whoever sets them.
        /// </summary>
        private int _Cheque_total;
        private bool _is_lock;
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;
        private string _company_id;
        /// <summary>
        /// Any int is accepted; values other than the 1 and 0 named in the property comment pass
        /// through unchanged.
        /// </summary>
        private int _type;
        private string _CURRENCY;

        /// <summary>
        /// Null until assigned; the getter hands back the same list reference it holds, so changes
        /// made through it are seen by this object.
        /// </summary>
        private IList<ChequeItemsEntity> _ChequeItemsEntities;

        public ChequeBooksEntity()
        { 

        }

        #region Properties
        /// <summary>
        /// 支票薄主键
        /// </summary>
        public string GID
        {
            get { return _gid;}
            set { _gid=value;}
        }
        /// <summary>
        /// 支票簿名称
        /// </summary>
        public string Name
        {
            get { return _name;}
            set { _name=value;}
        }
        /// <summary>
        /// 描述
        /// </summary>
        public string Description
        {
            get { return _description;}
            set { _description=value;}
        }
        /// <summary>
        /// 创建人真实姓名
        /// </summary>
        public string CreateUser
        {
            get { return _create_user;}
            set { _create_user=value;}
        }
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _create_time;}
            set { _create_time=value;}
        }
        /// <summary>
        /// 更新人真实姓名
        /// </summary>
        public string ModifiedUser
        {
            get { return _modified_user;}
            set { _modified_user=value;}
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime ModifiedTime
        {
            get { return _modified_time;}
            set { _modified_time=value;}
        }
        
        /// <summary>
        /// 支票簿编号
        /// </summary>
        public string CHEQUECODE
        {
            get { return _Cheque_code;}
            set { _Cheque_code=value;}
        }
        /// <summary>
        /// 支票号码区间开始值
        /// </summary>
        public string CHEQUENUMSTART
        {
            get { return _Cheque_num_start;}
            set { _Cheque_num_start=value;}
        }
        /// <summary>
        /// 支票号码区间结束值
        /// </summary>
        public string CHEQUENUMEND
        {
            get { return _Cheque_num_end;}
            set { _Cheque_num_end=value;}
        }
        /// <summary>
        /// 支票数量
        /// </summary>
        public int CHEQUETOTAL
        {
            get { return _Cheque_total;}
            set { _Cheque_total=value;}
        }
        /// <summary>
        /// 支票簿锁定状态：启用、停用
        /// </summary>
        public bool IsLock
        {
            get { return _is_lock;}
            set { _is_lock=value;}
        }
        /// <summary>
        /// The delete flag, user and time are independent properties; setting IsDelete does not
        /// fill DeleteUser or DeleteTime.
        /// </summary>
        public bool IsDelete
        {
            get { return _is_delete; }
            set { _is_delete = value; }
        }
        public string DeleteUser
        {
            get { return _delete_user;}
            set { _delete_user=value;}
        }
        public DateTime DeleteTime
        {
            get { return _delete_time;}
            set { _delete_time=value;}
        }
        /// <summary>
        /// 公司ID
        /// </summary>
        public string CompanyID
        {
            get { return _company_id;}
            set { _company_id=value;}
        }
        /// <summary>
        /// 类型,1为中国式,0为国际式
        /// </summary>
        public int Type
        {
            get { return _type;}
            set { _type=value;}
        }
        
        /// <summary>
        /// 唯一标识产品币别
        /// </summary>
        public string CURRENCY
        {
            get { return _CURRENCY;}
            set { _CURRENCY=value;}
        }
        public IList<ChequeItemsEntity> ChequeItemsEntities
        {
            get { return _ChequeItemsEntities; }
            set { _ChequeItemsEntities = value; }
        }
        #endregion
    }
    
}
