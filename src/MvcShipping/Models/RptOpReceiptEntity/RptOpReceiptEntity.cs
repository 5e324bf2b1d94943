/*
 * Holds one document receipt and dispatch record of a booking, mapped to the op_receipt table,
 * with every column kept as a string. The text fields start as empty strings, so a new object
 * serializes "" rather than null. CREATETIME and MODIFIEDTIME start as the server's local time
 * formatted by DateTime.ToString under the current culture. The constructor sets the inherited
 * TableName, and the GetBillNoFieldName override returns BSNO as the bill-number field name. The
 * JsonObject attribute marks the class for Newtonsoft.Json serialization.
 */
using System;
using HcUtility.Core;
using Newtonsoft.Json;


namespace CalbeRo.MvcShipping.Models.RptOpReceiptEntity
{
	///<summary>
	///实体对象:RptOpReceiptEntity
	///</summary>
    [JsonObject]
	public class RptOpReceiptEntity : ModelObjectBillHead
	{
		#region Model
		/// <summary>
		/// Every backing field has a non-null default, so a property returns null only if a caller
		/// assigns null. The setters store any value without checking it.
		/// </summary>
		private string _gid="";
		private string _bsno="";
		private string _receiptno="";
		private string _receipttype="";
		private string _receive_man="";
		private string _receive_date="";
		private string _send_man="";
		private string _send_date="";
		private string _trancer="";
		private string _trancno="";
		private string _isrepeat="";
		private string _repeat_man="";
		private string _repeat_date="";
		private string _isreceive="";
		private string _return_man="";
		private string _return_date="";
		private string _return_trancer="";
		private string _return_trancno="";
		private string _remark="";
		private string _corpid_name="";
		private string _corpid="";
		private string _createuser_name="";
		private string _createuser="";
		/// <summary>
		/// Captured once at construction as culture-dependent text, not a DateTime, so its format
		/// varies with the server culture; any value assigned later replaces it as-is.
		/// </summary>
		private string _createtime=System.DateTime.Now.ToString();
		private string _modifieduser_name="";
		private string _modifieduser="";
		/// <summary>
		/// Taken by a separate DateTime.Now call from _createtime, so on a new object the two
		/// usually match but can differ by a clock tick.
		/// </summary>
		private string _modifiedtime=System.DateTime.Now.ToString();
		private string _oplb="";
		private string _oplbname="";
		private string _customername="";
		private string _custno="";
		private string _mblno="";
		private string _hblno="";
		private string _etd="";
		private string _vessel="";
		private string _voyno="";
		private string _inputby="";
		private string _bsstatus="";
		private string _sale="";
		private string _op="";
		private string _doc="";
		private string _custservice="";
		private string _portload="";
		private string _portdischarge="";
		private string _customno="";
		private string _customno2="";
		private string _accdate="";
		/// <summary>
		/// 数据库唯一主键
		/// </summary>
		public string GID
		{
			set{ _gid=value;}
			get{return _gid;}
		}
		/// <summary>
		/// 提单号
		/// </summary>
		public string BSNO
		{
			// This is the field GetBillNoFieldName names; its string "BSNO" has no compile-time
			// link to this property.
			set{ _bsno=value;}
			get{return _bsno;}
		}
		/// <summary>
		/// 订舱单号
		/// </summary>
		public string RECEIPTNO
		{
			set{ _receiptno=value;}
			get{return _receiptno;}
		}
		/// <summary>
		/// 收排单类型：1拆箱，2报关，3预配，4提单，5发票
		/// </summary>
		public string RECEIPTTYPE
		{
			// The code is held as text such as "2", and the setter does not check it against the
			// listed codes. The default "" matches none of them.
			set{ _receipttype=value;}
			get{return _receipttype;}
		}
		/// <summary>
		/// 收单人
		/// </summary>
		public string RECEIVE_MAN
		{
			set{ _receive_man=value;}
			get{return _receive_man;}
		}
		/// <summary>
		/// 收单时间
		/// </summary>
		public string RECEIVE_DATE
		{
			set{ _receive_date=value;}
			get{return _receive_date;}
		}
		/// <summary>
		/// 派单人
		/// </summary>
		public string SEND_MAN
		{
			set{ _send_man=value;}
			get{return _send_man;}
		}
		/// <summary>
		/// 派单时间
		/// </summary>
		public string SEND_DATE
		{
			set{ _send_date=value;}
			get{return _send_date;}
		}
		/// <summary>
		/// 跟单员
		/// </summary>
		public string TRANCER
		{
			set{ _trancer=value;}
			get{return _trancer;}
		}
		/// <summary>
		/// 跟单员电话
		/// </summary>
		public string TRANCNO
		{
			set{ _trancno=value;}
			get{return _trancno;}
		}
		/// <summary>
		/// 是否重复(0不重复,1重复)
		/// </summary>
		public string ISREPEAT
		{
			// The flag is held as text "0" or "1". A new object holds "", which is neither, so
			// readers must treat the empty value as its own case.
			set{ _isrepeat=value;}
			get{return _isrepeat;}
		}
		/// <summary>
		/// 重复派单人
		/// </summary>
		public string REPEAT_MAN
		{
			set{ _repeat_man=value;}
			get{return _repeat_man;}
		}
		/// <summary>
		/// 重复派单时间
		/// </summary>
		public string REPEAT_DATE
		{
			set{ _repeat_date=value;}
			get{return _repeat_date;}
		}
		/// <summary>
		/// 是否活单(0:死单,1:活单)
		/// </summary>
		public string ISRECEIVE
		{
			// Same text-flag form as ISREPEAT: "0", "1", or the default "".
			set{ _isreceive=value;}
			get{return _isreceive;}
		}
		/// <summary>
		/// 退单人
		/// </summary>
		public string RETURN_MAN
		{
			set{ _return_man=value;}
			get{return _return_man;}
		}
		/// <summary>
		/// 退单时间
		/// </summary>
		public string RETURN_DATE
		{
			set{ _return_date=value;}
			get{return _return_date;}
		}
		/// <summary>
		/// 退单跟单员
		/// </summary>
		public string RETURN_TRANCER
		{
			set{ _return_trancer=value;}
			get{return _return_trancer;}
		}
		/// <summary>
		/// 退单跟单员电话
		/// </summary>
		public string RETURN_TRANCNO
		{
			set{ _return_trancno=value;}
			get{return _return_trancno;}
		}
		/// <summary>
		/// 退单原因
		/// </summary>
		public string REMARK
		{
			set{ _remark=value;}
			get{return _remark;}
		}
		/// <summary>
		/// 制单机构名称
		/// </summary>
		public string CORPID_NAME
		{
			// Stored apart from CORPID, with nothing keeping the code and the name in step; OPLB
			// and OPLBNAME, and CUSTNO and CUSTOMERNAME, work the same way.
			set{ _corpid_name=value;}
			get{return _corpid_name;}
		}
		/// <summary>
		/// 制单机构代码
		/// </summary>
		public string CORPID
		{
			set{ _corpid=value;}
			get{return _corpid;}
		}
		/// <summary>
		/// 独立制单人
		/// </summary>
		public string CREATEUSER_NAME
		{
			set{ _createuser_name=value;}
			get{return _createuser_name;}
		}
		/// <summary>
		/// 制单人代码
		/// </summary>
		public string CREATEUSER
		{
			set{ _createuser=value;}
			get{return _createuser;}
		}
		/// <summary>
		/// 制单时间
		/// </summary>
		public string CREATETIME
		{
			// No parsing takes place, so the stored format is whatever the caller supplies, and it
			// may differ from the constructor's culture format.
			set{ _createtime=value;}
			get{return _createtime;}
		}
		/// <summary>
		/// 独立修改人
		/// </summary>
		public string MODIFIEDUSER_NAME
		{
			set{ _modifieduser_name=value;}
			get{return _modifieduser_name;}
		}
		/// <summary>
		/// 修改人
		/// </summary>
		public string MODIFIEDUSER
		{
			set{ _modifieduser=value;}
			get{return _modifieduser;}
		}
		/// <summary>
		/// 修改时间
		/// </summary>
		public string MODIFIEDTIME
		{
			set{ _modifiedtime=value;}
			get{return _modifiedtime;}
		}
		/// <summary>
		/// 订舱类别Code
		/// </summary>
		public string OPLB
		{
			set{ _oplb=value;}
			get{return _oplb;}
		}
		/// <summary>
		/// 订舱类别
		/// </summary>
		public string OPLBNAME
		{
			set{ _oplbname=value;}
			get{return _oplbname;}
		}
		/// <summary>
		/// 委托单位名称
		/// </summary>
		public string CUSTOMERNAME
		{
			set{ _customername=value;}
			get{return _customername;}
		}
		/// <summary>
		/// 委托单位CODE
		/// </summary>
		public string CUSTNO
		{
			set{ _custno=value;}
			get{return _custno;}
		}
		/// <summary>
		/// 主提单号
		/// </summary>
		public string MBLNO
		{
			set{ _mblno=value;}
			get{return _mblno;}
		}
		/// <summary>
		/// 分提单号
		/// </summary>
		public string HBLNO
		{
			set{ _hblno=value;}
			get{return _hblno;}
		}
		/// <summary>
		/// 船期时间
		/// </summary>
		public string ETD
		{
			// Held as a plain string like the other dates, so sorting or comparing it as text
			// gives date order only if every writer uses the same sortable format.
			set{ _etd=value;}
			get{return _etd;}
		}
		/// <summary>
		/// 船名代码
		/// </summary>
		public string VESSEL
		{
			set{ _vessel=value;}
			get{return _vessel;}
		}
		/// <summary>
		/// 航次
		/// </summary>
		public string VOYNO
		{
			set{ _voyno=value;}
			get{return _voyno;}
		}
		/// <summary>
		/// 业务录入员
		/// </summary>
		public string INPUTBY
		{
			set{ _inputby=value;}
			get{return _inputby;}
		}
		/// <summary>
		/// 业务状态
		/// </summary>
		public string BSSTATUS
		{
			set{ _bsstatus=value;}
			get{return _bsstatus;}
		}
		/// <summary>
		/// 业务员
		/// </summary>
		public string SALE
		{
			set{ _sale=value;}
			get{return _sale;}
		}
		/// <summary>
		/// OP
		/// </summary>
		public string OP
		{
			set{ _op=value;}
			get{return _op;}
		}
		/// <summary>
		/// DOC
		/// </summary>
		public string DOC
		{
			set{ _doc=value;}
			get{return _doc;}
		}
		/// <summary>
		/// 客服
		/// </summary>
		public string CUSTSERVICE
		{
			set{ _custservice=value;}
			get{return _custservice;}
		}
		/// <summary>
		/// 装货港
		/// </summary>
		public string PORTLOAD
		{
			set{ _portload=value;}
			get{return _portload;}
		}
		/// <summary>
		/// 目的港
		/// </summary>
		public string PORTDISCHARGE
		{
			set{ _portdischarge=value;}
			get{return _portdischarge;}
		}
		/// <summary>
		/// 采候箱通知书编号
		/// </summary>
		public string CUSTOMNO
		{
			set{ _customno=value;}
			get{return _customno;}
		}
		/// <summary>
		/// 配舱回单申报单编号
		/// </summary>
		public string CUSTOMNO2
		{
			set{ _customno2=value;}
			get{return _customno2;}
		}
		/// <summary>
		/// 核销日期
		/// </summary>
		public string ACCDATE
		{
			// Starts empty rather than dated, unlike CREATETIME and MODIFIEDTIME, so "" here means
			// no date has been set.
			set{ _accdate=value;}
			get{return _accdate;}
		}
		#endregion Model
		/// <summary>
		/// 初始化对象
		/// </summary>
		public RptOpReceiptEntity()
		{
			// Sets the inherited TableName, which ties this entity to the op_receipt table for
			// every instance.
			this.TableName="op_receipt";

		}
		/// <summary>
		/// 重写单据编号字段
		/// </summary>
		public override string GetBillNoFieldName()
		{
			// Returns a fixed string equal to the BSNO property's name; renaming that property
			// would not update this value.
			return "BSNO";
		}
	}
}
