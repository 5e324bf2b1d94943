using HcUtility.Core;
using System;

using Newtonsoft.Json; 
namespace CalbeRo.MvcShipping.Models.RptCtBankReconciliation
{
    /// <summary>
    /// ct_bank_reconciliation 的实体类
    /// </summary>
    [JsonObject]
    public class RptCtBankReconciliation : ModelObjectBillHead
    {
        /// <summary>
        /// Binds the entity to ct_bank_reconciliation; the base class uses TableName for every load
        /// and save of this record.
        /// </summary>
        public RptCtBankReconciliation()
        {
            base.TableName = "ct_bank_reconciliation";
        }

        /// <summary>
        /// The GuidInsert primary key GID doubles as the bill number field.
        /// </summary>
        public override String GetBillNoFieldName()
        {
            return "GID";
        }

        #region Model
        /// <summary>
        /// Each row carries two independent sides, suffix 1 and suffix 2, each with its own item
        /// text, amount, line number and row number, so one record shows two lines of the
        /// reconciliation next to each other.
        /// </summary>
        private String _gid = "";
        private String _item1 = "";
        private Decimal _amount1 = 0;
        private Int32 _linenum1 = 0;
        /// <summary>
        /// ROWNUM1 and ROWNUM2 are separate from LINENUM1 and LINENUM2, so display order and line
        /// layout can differ per side; zero means unset.
        /// </summary>
        private Int32 _ROWNUM1 = 0;
        private String _item2 = "";
        private Decimal _amount2 = 0;
        private Int32 _linenum2 = 0;
        private Int32 _ROWNUM2 = 0;
        /// <summary>
        /// STARTGID, CORPID, MODIFIEDUSER and MODIFIEDTIME are all marked None here, so unlike the
        /// cash-flow entity the audit fields are left out of the mapper's database operations.
        /// </summary>
        private String _startgid = "";
        private String _corpid = "";
        private String _modifieduser = "";
        /// <summary>
        /// Defaults to construction time; since the field is excluded from the mapper's operations,
        /// this value only appears in memory and in JSON output.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 GID(gid) 的属性
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.GuidInsert)]
        public String GID
        {
            get { return _gid; }
            set { _gid = value; }
        }


        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 Item1(item1) 的属性
        /// </summary>
        [ModelDB]
        public String ITEM1
        {
            get { return _item1; }
            set { _item1 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 Amount1(amount1) 的属性
        /// </summary>
        [ModelDB]
        public Decimal AMOUNT1
        {
            get { return _amount1; }
            set { _amount1 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 LineNum1(linenum1) 的属性
        /// </summary>
        [ModelDB]
        public Int32 LINENUM1
        {
            get { return _linenum1; }
            set { _linenum1 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 RowNum1(ROWNUM1) 的属性
        /// </summary>
        [ModelDB]
        public Int32 ROWNUM1
        {
            get { return _ROWNUM1; }
            set { _ROWNUM1 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 Item2(item2) 的属性
        /// </summary>
        [ModelDB]
        public String ITEM2
        {
            get { return _item2; }
            set { _item2 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 Amount2(amount2) 的属性
        /// </summary>
        [ModelDB]
        public Decimal AMOUNT2
        {
            get { return _amount2; }
            set { _amount2 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 LineNum2(linenum2) 的属性
        /// </summary>
        [ModelDB]
        public Int32 LINENUM2
        {
            get { return _linenum2; }
            set { _linenum2 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 RowNum2(ROWNUM2) 的属性
        /// </summary>
        [ModelDB]
        public Int32 ROWNUM2
        {
            get { return _ROWNUM2; }
            set { _ROWNUM2 = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 startgid 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public String STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 corpid 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public String CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 modifieduser 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public String MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// 表 ct_bank_reconciliation(ct_bank_reconciliation) 字段 modifiedtime 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }
        #endregion Model
    }
}
