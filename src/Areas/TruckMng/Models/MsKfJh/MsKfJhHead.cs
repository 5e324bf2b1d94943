/*
 * Data model for one head row of a bill stored in table tMsKfJhHead, plus a small lookup-row class
 * for organisations. MsKfJhHead sets base.TableName in its constructor and otherwise only holds
 * values. Each property is a plain get/set over a private field with no checks, so any value,
 * including null, is accepted. ModelDB attributes tag properties with ModelDBOprationType flags:
 * BillNo is the IsPrimary one, several registration and organisation fields are Insert-only, and
 * the rest carry a bare ModelDB. TimeMark and the _Ref properties carry no attribute.
 * MsKfJhHeadRefMsTruckOrg has no attributes, base class or constructor.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.MsKfJh
{
    /// <summary>
    /// 类名:MsKfJhHead.cs
    /// 属性描述:配件进货(自动生成模型属性类) 
    /// 日期:2013-10-16 09:49:43
    /// 版本:V1.0
    /// </summary>	
    [JsonObject]
    public class MsKfJhHead : ModelObjectBillHead
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MsKfJhHead() { base.TableName = "tMsKfJhHead"; }


        /// <summary>
        /// Bill number and the only property flagged IsPrimary. Its flags are combined with bitwise
        /// OR, so it is tagged for insert, delete and update as well as their _Where variants. It
        /// starts as "*" rather than empty, so a head that is never given a number still holds a
        /// non-empty value.
        /// </summary>
        private string _billNo = "*";
        /// <summary>
        ///单号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public string BillNo
        {
            get { return _billNo; }
            set { _billNo = value; }
        }

        /// <summary>
        /// Nullable, so a new head has no registration date until one is set. It is tagged Insert
        /// only, unlike the string-typed JhDate further down.
        /// </summary>
        private DateTime? _lrDate = null;
        /// <summary>
        ///登记日期
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
        }

        /// <summary>
        /// Carries a bare ModelDB attribute, so its operation flags are the attribute's defaults
        /// rather than the explicit Insert used on LrDate.
        /// </summary>
        private DateTime? _jzDate = null;
        /// <summary>
        ///记账日期
        /// </summary>
        [ModelDB]
        public DateTime? JzDate
        {
            get { return _jzDate; }
            set { _jzDate = value; }
        }

        private string _userCode = String.Empty;
        /// <summary>
        ///业务操作工号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string UserCode
        {
            get { return _userCode; }
            set { _userCode = value; }
        }

        /// <summary>
        /// One of several _Ref properties with no ModelDB attribute. It is a separate field, so
        /// setting UserCode does not change it and the two can differ.
        /// </summary>
        private string _userCode_Ref = String.Empty;
        /// <summary>
        ///制单人
        /// </summary>
        public string UserCode_Ref
        {
            get { return _userCode_Ref; }
            set { _userCode_Ref = value; }
        }

        private string _userName = String.Empty;
        /// <summary>
        ///业务操作姓名
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// Has no ModelDB attribute and defaults to 0.
        /// </summary>
        private decimal _timeMark = 0;
        /// <summary>
        ///终端时间标识
        /// </summary>
        public decimal TimeMark
        {
            get { return _timeMark; }
            set { _timeMark = value; }
        }

        private string _orgCode = String.Empty;
        /// <summary>
        ///网点代码
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        private string _orgCode_Ref = String.Empty;
        /// <summary>
        ///网点代码
        /// </summary>
        public string OrgCode_Ref
        {
            get { return _orgCode_Ref; }
            set { _orgCode_Ref = value; }
        }

        private string _orgName = String.Empty;
        /// <summary>
        ///网点名称
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string OrgName
        {
            get { return _orgName; }
            set { _orgName = value; }
        }

        /// <summary>
        /// Defaults to the text "0", and BillType_Ref starts with the same value, so both read "0"
        /// until set. Only BillType is tagged, and only for Insert.
        /// </summary>
        private string _billType = "0";
        /// <summary>
        ///单据类型
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string BillType
        {
            get { return _billType; }
            set { _billType = value; }
        }

        private string _billType_Ref = "0";
        /// <summary>
        ///单据类型
        /// </summary>
        public string BillType_Ref
        {
            get { return _billType_Ref; }
            set { _billType_Ref = value; }
        }

        /// <summary>
        /// CkCode and CkCode_Ref both start as "*", like BillNo. CkName starts empty and carries a
        /// bare ModelDB attribute.
        /// </summary>
        private string _ckCode = "*";
        /// <summary>
        ///仓库代码
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string CkCode
        {
            get { return _ckCode; }
            set { _ckCode = value; }
        }

        private string _ckCode_Ref = "*";
        /// <summary>
        ///仓库代码
        /// </summary>
        public string CkCode_Ref
        {
            get { return _ckCode_Ref; }
            set { _ckCode_Ref = value; }
        }

        private string _ckName = String.Empty;
        /// <summary>
        ///仓库名称
        /// </summary>
        [ModelDB]
        public string CkName
        {
            get { return _ckName; }
            set { _ckName = value; }
        }

        /// <summary>
        /// Held as a string, not DateTime?, so no date format is checked on assignment and any text
        /// is stored as given.
        /// </summary>
        private string _jhDate = String.Empty;
        /// <summary>
        ///进货日期
        /// </summary>
        [ModelDB]
        public string JhDate
        {
            get { return _jhDate; }
            set { _jhDate = value; }
        }

        private string _jhrCode = String.Empty;
        /// <summary>
        ///进货人代码
        /// </summary>
        [ModelDB]
        public string JhrCode
        {
            get { return _jhrCode; }
            set { _jhrCode = value; }
        }

        private string _jhrCode_Ref = String.Empty;
        /// <summary>
        ///进货人代码
        /// </summary>
        public string JhrCode_Ref
        {
            get { return _jhrCode_Ref; }
            set { _jhrCode_Ref = value; }
        }

        private string _jhrName = String.Empty;
        /// <summary>
        ///进货人
        /// </summary>
        [ModelDB]
        public string JhrName
        {
            get { return _jhrName; }
            set { _jhrName = value; }
        }

        /// <summary>
        /// JhCount and JhTotal are independent decimals starting at 0. Nothing here keeps JhTotal
        /// in step with JhCount or with any price.
        /// </summary>
        private decimal _jhCount = 0;
        /// <summary>
        ///进货数量
        /// </summary>
        [ModelDB]
        public decimal JhCount
        {
            get { return _jhCount; }
            set { _jhCount = value; }
        }

        private decimal _jhTotal = 0;
        /// <summary>
        ///进货总价
        /// </summary>
        [ModelDB]
        public decimal JhTotal
        {
            get { return _jhTotal; }
            set { _jhTotal = value; }
        }

        private string _remark = String.Empty;
        /// <summary>
        ///备注
        /// </summary>
        [ModelDB]
        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Same pattern as BillType: PluType and PluType_Ref both default to "0", and only PluType
        /// is tagged for Insert.
        /// </summary>
        private string _pluType = "0";
        /// <summary>
        ///配件类型
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string PluType
        {
            get { return _pluType; }
            set { _pluType = value; }
        }

        private string _pluType_Ref = "0";
        /// <summary>
        ///配件类型
        /// </summary>
        public string PluType_Ref
        {
            get { return _pluType_Ref; }
            set { _pluType_Ref = value; }
        }

        /// <summary>
        /// Supplier has a bare ModelDB attribute while Supplier_Ref is untagged; both start empty.
        /// </summary>
        private string _supplier = String.Empty;
        /// <summary>
        ///供应商
        /// </summary>
        [ModelDB]
        public string Supplier
        {
            get { return _supplier; }
            set { _supplier = value; }
        }

        private string _supplier_Ref = String.Empty;
        /// <summary>
        ///供应商
        /// </summary>
        public string Supplier_Ref
        {
            get { return _supplier_Ref; }
            set { _supplier_Ref = value; }
        }
    }



    /// <summary>
    /// 类名:MsKfJhHeadRefMsTruckOrg.cs
    /// 功能:MsKfJhHead-参照实体类(MsTruckOrg)
    /// 日期:2013-10-16 09:49:43
    /// 版本:V1.0
    /// </summary>	
    public class MsKfJhHeadRefMsTruckOrg
    {
        /// <summary>
        /// Plain lookup row whose fields have no initializer. All three properties are therefore
        /// null until assigned, unlike the empty-string defaults on MsKfJhHead.
        /// </summary>
        private string _orgcode;
        /// <summary>
        ///主键
        /// </summary>
        public string OrgCode
        {
            get { return _orgcode; }
            set { _orgcode = value; }
        }

        private string _orgname;
        /// <summary>
        ///网点名称
        /// </summary>
        public string OrgName
        {
            get { return _orgname; }
            set { _orgname = value; }
        }

        /// <summary>
        /// Stored in its own field and not built from OrgCode and OrgName, so it has to be set
        /// separately.
        /// </summary>
        private string _CodeAndName;
        /// <summary>
        ///codeandname
        /// </summary>
        public string CodeAndName
        {
            get { return _CodeAndName; }
            set { _CodeAndName = value; }
        }
    }
}
