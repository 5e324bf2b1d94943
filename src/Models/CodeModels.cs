/*
 * Plain data holders with no logic: each public property simply reads or writes its own private
 * field, with no validation, conversion or change tracking. JSTreeNodeEntity carries one node of
 * the tree shown on the client, and FeeCodeEntity carries one fee code record together with its
 * creation and modification details. Both have an empty constructor, so every field starts at its
 * language default until a caller assigns it.
 */
using System;
using System.Web;

namespace CalbeRo.Models
{
    /// <summary>
    /// 這是給客戶端顯示JsTree組件的資料格式
    /// </summary>
    public class JSTreeNodeEntity
    {
        /// <summary>
        /// Backs Gid; null until assigned, and no uniqueness or format is enforced here.
        /// </summary>
        private string _gid;
        private string _value;
        private string _text;
        /// <summary>
        /// Backs SetShowCheck; false unless a caller sets it.
        /// </summary>
        private bool _SetShowCheck;
        /// <summary>
        /// Backs CheckState; it is an int rather than a bool, so it can hold more than two states,
        /// and it starts at 0.
        /// </summary>
        private int _checkState;
        private bool _isExpand;
        /// <summary>
        /// Backs SetChildNode; an int that starts at 0, with no range check on what is stored.
        /// </summary>
        private int _setChildNode;
        /// <summary>
        /// Backs SetHasChild; it is set independently of ChildNodes, so nothing here keeps the two
        /// consistent.
        /// </summary>
        private bool _setHasChild;
        private string _classes;
        /// <summary>
        /// Backs ChildNodes; this is a single string rather than a collection, so any child data
        /// has to travel in text form, and it is null until set.
        /// </summary>
        private string _childnodes;

        /// <summary>
        /// 建構函數
        /// </summary>
        public JSTreeNodeEntity()
        { }

        /// <summary>
        /// 数据库记录ID（GID）
        /// </summary>
        public string Gid { get { return _gid; } set { _gid = value; } }

        /// <summary>
        /// 取得或設定 被设定的值
        /// </summary>
        public string Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// 取得或設定 要显示的文本
        /// </summary>
        public string Text { get { return _text; } set { _text = value; } }

        /// <summary>
        /// 取得或設定 在树形节点上绘制复选框
        /// </summary>
        public bool SetShowCheck { get { return _SetShowCheck; } set { _SetShowCheck = value; } }

        /// <summary>
        /// 取得或設定 复选状态
        /// </summary>
        public int CheckState { get { return _checkState; } set { _checkState = value; } }

        /// <summary>
        /// 取得或設定 展开状态
        /// </summary>
        public bool IsExpand { get { return _isExpand; } set { _isExpand = value; } }

        /// <summary>
        /// 取得或設定 节点的结构定义
        /// </summary>
        public int SetChildNode { get { return _setChildNode; } set { _setChildNode = value; } }

        /// <summary>
        /// 取得或設定 是否有子节点
        /// </summary>
        public bool SetHasChild { get { return _setHasChild; } set { _setHasChild = value; } }

        /// <summary>
        /// 取得或設定 class标记
        /// </summary>
        public string SetClasses { get { return _classes; } set { _classes = value; } }

        /// <summary>
        /// 取得或設定节的子节点
        /// </summary>
        public string ChildNodes { get { return _childnodes; } set { _childnodes = value; } }
    }


    /// <summary>
    /// Holds one fee code record: its code and name, its default currency, unit and accounts, sea
    /// and air flags, and who created and last modified it and when.
    /// </summary>
    public class FeeCodeEntity
    {
        private string _gid;
        private string _fee_code;
        private string _name;
        private string _description;
        private string _default_currency;
        /// <summary>
        /// IsSea and IsAir are separate flags, so a record can have both true, both false or just
        /// one.
        /// </summary>
        private System.Boolean _is_sea;
        private System.Boolean _is_air;
        /// <summary>
        /// DefaultUnit, DefaultDebit and DefaultCredit are stored as Int32 values and read 0 when
        /// never assigned.
        /// </summary>
        private System.Int32 _default_unit;
        private System.Int32 _default_debit;
        private System.Int32 _default_credit;
        /// <summary>
        /// Creator and modifier IDs are null until assigned; nothing here fills them in when other
        /// properties change.
        /// </summary>
        private string _create_user;
        /// <summary>
        /// DateTime is a value type, so an unassigned time reads as DateTime.MinValue rather than
        /// null, and a caller cannot tell it apart from a real value set to that date.
        /// </summary>
        private System.DateTime _create_time;
        private string _modified_user;
        private System.DateTime _modified_time;
		/// <summary>
        /// 建構函數
        /// </summary>
        public FeeCodeEntity()
        { }

        /// <summary>
        /// 主键
        /// </summary>
        public string GID { get { return _gid; } set { _gid = value; } }

        /// <summary>
        /// 费用代码
        /// </summary>
        public string FeeCode { get { return _fee_code; } set { _fee_code = value; } }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// 描述
        /// </summary>
        public string Description { get { return _description; } set { _description = value; } }

        /// <summary>
        /// 缺省币制
        /// </summary>
        public string DefaultCurrency { get { return _default_currency; } set { _default_currency = value; } }

        /// <summary>
        /// 有海运单
        /// </summary>
        public System.Boolean IsSea { get { return _is_sea; } set { _is_sea = value; } }

        /// <summary>
        /// 有空运单
        /// </summary>
        public System.Boolean IsAir { get { return _is_air; } set { _is_air = value; } }

        /// <summary>
        /// 单位
        /// </summary>
        public System.Int32 DefaultUnit { get { return _default_unit; } set { _default_unit = value; } }

        /// <summary>
        /// 缺省借科目
        /// </summary>
        public System.Int32 DefaultDebit { get { return _default_debit; } set { _default_debit = value; } }

        /// <summary>
        /// 缺省贷科目
        /// </summary>
        public System.Int32 DefaultCredit { get { return _default_credit; } set { _default_credit = value; } }


        /// <summary>
        /// 创建者ID
        /// </summary>
        public string CreateUser { get { return _create_user; } set { _create_user = value; } }

        /// <summary>
        /// 创建时间
        /// </summary>
        public System.DateTime CreateTime { get { return _create_time; } set { _create_time = value; } }

        /// <summary>
        /// 修改人ID
        /// </summary>
        public string ModifiedUser { get { return _modified_user; } set { _modified_user = value; } }

        /// <summary>
        /// 修改时间
        /// </summary>
        public System.DateTime ModifiedTime { get { return _modified_time; } set { _modified_time = value; } }
    }
}
