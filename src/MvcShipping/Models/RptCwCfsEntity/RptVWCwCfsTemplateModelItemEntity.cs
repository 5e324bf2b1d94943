using HcUtility.Core;
using System;

using Newtonsoft.Json; 
namespace CalbeRo.MvcShipping.Models.RptCwCfsEntity
{
    /// <summary>
    /// 表 CwCfsTemplate 的实体类
    /// </summary>
    [JsonObject]
    public class RptVWCwCfsTemplateModelItemEntity : ModelObjectBillHead
    {
        /// <summary>
        /// Each instance targets the VW_CwCfsTemplate_ModelItem view; the base class reads
        /// TableName to pick the source, so it is set before any load or save.
        /// </summary>
        public RptVWCwCfsTemplateModelItemEntity()
        {
            base.TableName = "VW_CwCfsTemplate_ModelItem";
        }

        /// <summary>
        /// GID is the primary key marked for GuidInsert, so it also serves as the bill number field
        /// for lookups by this entity.
        /// </summary>
        public override String GetBillNoFieldName()
        {
            return "GID";
        }

        #region Model
        /// <summary>
        /// Strings start as empty rather than null, so a row built in code and serialized before
        /// loading gives "" for unset text fields.
        /// </summary>
        private String _gid = "";
        private String _modelgid = "";
        private String _itemgid = "";
        private String _accdate = "";
        /// <summary>
        /// Each amount pair is a previous-period value and a current value; the _S and _H pairs
        /// carry the same split for two further columns, and all start at zero so an item with no
        /// postings reports 0.
        /// </summary>
        private Decimal _qtylastblc = 0;
        private Decimal _qtyblc = 0;
        private Decimal _qtylastblc_s = 0;
        private Decimal _qtyblc_s = 0;
        private Decimal _qtylastblc_h = 0;
        private Decimal _qtyblc_h = 0;
        /// <summary>
        /// STARTGID and CORPID are marked ModelDBOprationType.None, so they can be filled and
        /// serialized but are left out of the mapper's database operations.
        /// </summary>
        private String _startgid = "";
        private String _corpid = "";
        private String _modifieduser = "";
        /// <summary>
        /// MODIFIEDTIME defaults to the construction time of the object, so a new row carries that
        /// moment unless it is set explicitly.
        /// </summary>
        private DateTime _modifiedtime = DateTime.Now;
        /// <summary>
        /// MODELNAME and ISDEFAULT come from the template table and ITEMNAME onward from the
        /// template item table, yet they are marked [ModelDB] the same as the view's own columns.
        /// </summary>
        private String _modelname = "";
        private Boolean _isdefault = false;
        private String _itemname = "";
        /// <summary>
        /// LINENUM is the layout position of the item in the statement; zero means it was never
        /// assigned.
        /// </summary>
        private Int32 _linenum = 0;
        private Boolean _detailed = false;
        private Boolean _isalter = false;
        private String _paccgid = "";
        private String _itemtype = "";

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 GID 的属性
        /// </summary>
        [ModelDB(IsPrimary = true, MDBType = ModelDBOprationType.GuidInsert)]
        public String GID
        {
            get { return _gid; }
            set { _gid = value; }
        }


        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 modelgid 的属性
        /// </summary>
        [ModelDB]
        public String MODELGID
        {
            get { return _modelgid; }
            set { _modelgid = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 itemgid 的属性
        /// </summary>
        [ModelDB]
        public String ITEMGID
        {
            get { return _itemgid; }
            set { _itemgid = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 accdate 的属性
        /// </summary>
        [ModelDB]
        public String ACCDATE
        {
            // ACCDATE is held as text rather than DateTime, so the period format is whatever the
            // view supplies.
            get { return _accdate; }
            set { _accdate = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtylastblc 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYLASTBLC
        {
            get { return _qtylastblc; }
            set { _qtylastblc = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtyblc 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYBLC
        {
            get { return _qtyblc; }
            set { _qtyblc = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtylastblc_s 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYLASTBLC_S
        {
            get { return _qtylastblc_s; }
            set { _qtylastblc_s = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtyblc_s 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYBLC_S
        {
            get { return _qtyblc_s; }
            set { _qtyblc_s = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtylastblc_h 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYLASTBLC_H
        {
            get { return _qtylastblc_h; }
            set { _qtylastblc_h = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 qtyblc_h 的属性
        /// </summary>
        [ModelDB]
        public Decimal QTYBLC_H
        {
            get { return _qtyblc_h; }
            set { _qtyblc_h = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 startgid 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public String STARTGID
        {
            get { return _startgid; }
            set { _startgid = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 corpid 的属性
        /// </summary>
        [ModelDB(MDBType = ModelDBOprationType.None)]
        public String CORPID
        {
            get { return _corpid; }
            set { _corpid = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 modifieduser 的属性
        /// </summary>
        [ModelDB]
        public String MODIFIEDUSER
        {
            get { return _modifieduser; }
            set { _modifieduser = value; }
        }

        /// <summary>
        /// 表 VW_CwCfsTemplate_ModelItem 字段 modifiedtime 的属性
        /// </summary>
        [ModelDB]
        public DateTime MODIFIEDTIME
        {
            get { return _modifiedtime; }
            set { _modifiedtime = value; }
        }

        /// <summary>
        /// 表 ct_cwcfstemplate (ct_cwcfstemplate)  modelname的属性
        /// </summary>
        [ModelDB]
        public String MODELNAME
        {
            get { return _modelname; }
            set { _modelname = value; }
        }

        /// <summary>
        /// 表 ct_cwcfstemplate (ct_cwcfstemplate)  is_default的属性
        /// </summary>
        [ModelDB]
        public Boolean ISDEFAULT
        {
            get { return _isdefault; }
            set { _isdefault = value; }
        }


        /// <summary>
        /// 表 ct_cwcfstemplate_item (ct_cwcfstemplate_item)  itemname的属性
        /// </summary>
        [ModelDB]
        public String ITEMNAME
        {
            get { return _itemname; }
            set { _itemname = value; }
        }
        /// <summary>
        /// 表 ct_cwcfstemplate_item (ct_cwcfstemplate_item)  linenum的属性
        /// </summary>
        [ModelDB]
        public Int32 LINENUM
        {
            get { return _linenum; }
            set { _linenum = value; }
        }
        /// <summary>
        /// 表 ct_cwcfstemplate_item (ct_cwcfstemplate_item)  detailed的属性
        /// </summary>
        [ModelDB]
        public Boolean DETAILED
        {
            get { return _detailed; }
            set { _detailed = value; }
        }

        /// <summary>
        /// 表 ct_cwcfstemplate_item (ct_cwcfstemplate_item)  isalter的属性
        /// </summary>
        [ModelDB]
        public Boolean ISALTER
        {
            get { return _isalter; }
            set { _isalter = value; }
        }

        /// <summary>
        /// 表 ct_cwcfstemplate_item (ct_cwcfstemplate_item)  paccgid的属性
        /// </summary>
        [ModelDB]
        public String PACCGID
        {
            get { return _paccgid; }
            set { _paccgid = value; }
        }

        /// <summary>
        /// 表 ct_cwcfstemplate_item（ct_cwcfstemplate_item）  itemtype的属性
        /// </summary>
        [ModelDB]
        public String ITEMTYPE
        {
            get { return _itemtype; }
            set { _itemtype = value; }
        }
        #endregion Model
    }
}
