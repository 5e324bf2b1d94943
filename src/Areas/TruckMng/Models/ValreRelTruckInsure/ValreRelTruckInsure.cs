/*
 * Data model for one insurance row stored in table tValreRelTruckInsure, derived from
 * ModelObjectBillBody. The constructor only sets base.TableName, and every property is a plain
 * accessor with no validation. The IsPrimary pair is TruckNo and SerialNo, so rows are keyed per
 * truck. OrgCode, LrDate, UserCode and UserName are Insert-only, and most policy fields carry a
 * bare ModelDB. OpUserCode_Ref, OpUserName and InsureType_Ref carry no attribute.
 */
using System;
using Newtonsoft.Json;
using HcUtility.Core;
namespace CalbeRo.Areas.TruckMng.Models.ValreRelTruckInsure
{
    /// <summary>
    /// 类名:ValreRelTruckInsure.cs
    /// 属性描述:保险记录表(自动生成模型属性类) 
    /// 日期:2013-08-30 07:38:45
    /// 版本:V1.0
    /// </summary>	
    [JsonObject]
    public class ValreRelTruckInsure : ModelObjectBillBody
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ValreRelTruckInsure() { base.TableName = "tValreRelTruckInsure"; }


        /// <summary>
        /// First half of the key, with flags ORed across every insert, delete and update type. It
        /// starts empty, so a row has no truck until TruckNo is set.
        /// </summary>
        private string _truckNo = String.Empty;
        /// <summary>
        ///车牌号码
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public string TruckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        /// <summary>
        /// Second half of the key, starting at 0. Nothing here assigns it, so each new row for a
        /// truck begins with the same pair until SerialNo is set.
        /// </summary>
        private decimal _serialNo = 0;
        /// <summary>
        ///序号
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert|ModelDBOprationType.Insert_Where|ModelDBOprationType.Delete|ModelDBOprationType.Update|ModelDBOprationType.Update_Where,IsPrimary=true)]
        public decimal SerialNo
        {
            get { return _serialNo; }
            set { _serialNo = value; }
        }

        private string _orgCode = String.Empty;
        /// <summary>
        ///网点
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public string OrgCode
        {
            get { return _orgCode; }
            set { _orgCode = value; }
        }

        private DateTime? _lrDate = null;
        /// <summary>
        ///创建开单日期
        /// </summary>
        [ModelDB(MDBType =  ModelDBOprationType.Insert)]
        public DateTime? LrDate
        {
            get { return _lrDate; }
            set { _lrDate = value; }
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

        private string _opUserCode = String.Empty;
        /// <summary>
        ///驾驶码
        /// </summary>
        [ModelDB]
        public string OpUserCode
        {
            get { return _opUserCode; }
            set { _opUserCode = value; }
        }

        private string _opUserCode_Ref = String.Empty;
        /// <summary>
        ///驾驶码参照
        /// </summary>
        public string OpUserCode_Ref
        {
            get { return _opUserCode_Ref; }
            set { _opUserCode_Ref = value; }
        }

        /// <summary>
        /// Untagged here, whereas ValreRelInsureHead tags its OpUserName with ModelDB.
        /// </summary>
        private string _opUserName = String.Empty;
        /// <summary>
        ///驾驶姓名
        /// </summary>
        public string OpUserName
        {
            get { return _opUserName; }
            set { _opUserName = value; }
        }

        /// <summary>
        /// InsureType and InsureType_Ref both start as the text "0"; only InsureType is tagged.
        /// </summary>
        private string _insureType = "0";
        /// <summary>
        ///保险类型
        /// </summary>
        [ModelDB]
        public string InsureType
        {
            get { return _insureType; }
            set { _insureType = value; }
        }

        private string _insureType_Ref = "0";
        /// <summary>
        ///保险类型参照
        /// </summary>
        public string InsureType_Ref
        {
            get { return _insureType_Ref; }
            set { _insureType_Ref = value; }
        }

        private string _insureBillNo = String.Empty;
        /// <summary>
        ///保险单号
        /// </summary>
        [ModelDB]
        public string InsureBillNo
        {
            get { return _insureBillNo; }
            set { _insureBillNo = value; }
        }

        private string _insureDate = String.Empty;
        /// <summary>
        ///投保日期
        /// </summary>
        [ModelDB]
        public string InsureDate
        {
            get { return _insureDate; }
            set { _insureDate = value; }
        }

        private string _insureComp = String.Empty;
        /// <summary>
        ///投保公司
        /// </summary>
        [ModelDB]
        public string InsureComp
        {
            get { return _insureComp; }
            set { _insureComp = value; }
        }

        /// <summary>
        /// Decimal starting at 0, unlike the string InsureTotal on ValreRelInsureHead.
        /// </summary>
        private decimal _insureTotal = 0;
        /// <summary>
        ///保险金额
        /// </summary>
        [ModelDB]
        public decimal InsureTotal
        {
            get { return _insureTotal; }
            set { _insureTotal = value; }
        }

        /// <summary>
        /// Stored as a string, so NextDate is not derived from InsureDate, and NoticeDays is not
        /// applied to either date here.
        /// </summary>
        private string _nextDate = String.Empty;
        /// <summary>
        ///预计下次投保日期
        /// </summary>
        [ModelDB]
        public string NextDate
        {
            get { return _nextDate; }
            set { _nextDate = value; }
        }

        private decimal _noticeDays = 0;
        /// <summary>
        ///提前通知天数
        /// </summary>
        [ModelDB]
        public decimal NoticeDays
        {
            get { return _noticeDays; }
            set { _noticeDays = value; }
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
    }
}
