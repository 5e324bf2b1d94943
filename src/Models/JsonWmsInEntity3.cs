/*
 * Carries one goods stock record as public fields and exposes six of them through the positional
 * properties WmsIn1 to WmsIn6. Because the fields are public, a value written through a property
 * and one written straight to its field share the same storage; for example, setting WmsIn4 to 30
 * makes _ARFEE read 30. Fields without a property, such as _STORAGECODE or _GOODSSTOCK, can only
 * be reached by field name.
 */
using System;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    //货物实体类
    //JsonWmsInEntity3 .WmsIn1,JsonWmsInEntity3 .WmsIn2等和数据库中字段无关
    public class JsonWmsInEntity3
    {
        public string _GID;
        public string _ASSOCIATEDNO;
        public string _BLNO;
        public string _CONTRACTNO;
        public string _CNTRNO;
        public string _SEALNO;
        public string _BSNO;
        public string _CLIENTCODE;
        public string _CLIENTNAME;
        public string _CLIENTCODEOLD;
        public string _CLIENTNAMEOLD;
        public DateTime _DODATE;
        public string _STORAGECODE;
        public string _STORAGENAME;
        public string _AREACODE;
        public string _AREANAME;
        public string _GOODSCODE;
        public string _GOODSNAME;
        public string _GOODSTYPE;
        public string _GOODSMODEL;
        public string _GOODSSTANDARD;

        //件数
        public decimal _GOODSPACK;
        //在库件数
        public decimal _GOODSPACKSTOCK;
        //货物单位
        public string _CHARGEUNIT;
        //在库数量
        public decimal _GOODSSTOCK;

        /// <summary>
        /// Nothing is initialised in this class, so for a new instance the bool fields start false,
        /// the DateTime fields start at DateTime.MinValue and the decimal fields start at zero.
        /// </summary>
        public bool _ISLOCK;
        public DateTime _LOCKTIME;
        public string _LOCKUSER;
        public bool _ISDELETE;
        public DateTime _DELETETIME;
        public string _DELETEUSER;
        public string _CREATEUSER;
        public DateTime _CREATETIME;
        public string _MODIFIEDUSER;
        public DateTime _MODIFIEDTIME;
        public string _REMARK;
        //免堆期
        public int _FREESTORAGEPERIOD;
        //毛量
        public decimal _GOODSKGS;
        //包装类型
        public string _KINDPKGS;
        //竖收费
        public decimal _ARFEE;
        //堆收费
        public decimal _APFEE;
        //入库数量（速冻产成品）
        public decimal _GOODSRKSL;

        public JsonWmsInEntity3 () 
        {
        }
        
        
        /// <summary>
        /// The numbering jumps between field groups: WmsIn1 is the GID, WmsIn2 and WmsIn3 are the
        /// piece and inbound quantities, WmsIn4 and WmsIn5 are the two fee fields, and WmsIn6 is
        /// the remark.
        /// </summary>
        public string WmsIn1
        {
            set { _GID = value; }
            get { return _GID; }
        }
        public decimal WmsIn2
        {
            set { _GOODSPACK = value; }
            get { return _GOODSPACK; }
        }
        public decimal WmsIn3
        {
            set { _GOODSRKSL = value; }
            get { return _GOODSRKSL; }
        }
        public decimal WmsIn4
        {
            set { _ARFEE = value; }
            get { return _ARFEE; }
        }
        public decimal WmsIn5
        {
            set { _APFEE = value; }
            get { return _APFEE; }
        }
        public string WmsIn6
        {
            set { _REMARK = value; }
            get { return _REMARK; }
        }     
    }
}
