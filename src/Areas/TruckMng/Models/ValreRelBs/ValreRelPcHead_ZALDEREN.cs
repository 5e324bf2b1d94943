using System;
using HcUtility.Core;
using Newtonsoft.Json;
using System.Data.SqlClient;

// 三方转船单

namespace CalbeRo.Areas.TruckMng.Models.ValreRelBs {
	/// <summary>
	/// 三方转船单抬头
	/// </summary>
	[JsonObject]
	public class ValreRelPcHead_ZALDEREN : ValreRelPcHead {

		/// <summary>
		/// This declaration hides the base YwType rather than overriding it: code typed as
		/// ValreRelPcHead still reads "0111".
		/// </summary>
		public String YwType { get; set; } = "0121";
		/// <summary>
		/// Not mapped to a column.
		/// </summary>
		public String PCSTATUSREF { get; set; }
	}
}
