/*
 * Defines an internal exception that carries only a message, so fee-bill processing failures in
 * this assembly can be raised as their own type and caught apart from other errors.
 */
using System;
using System.Data.SqlClient;
using HcUtility.Core;
using NPOI.HPSF;
using NPOI.SS.UserModel;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using CalbeRo.Areas.OA.Models;
using CalbeRo.Areas.OA.Models.Baoxiao;
using System.Web.Services;
using CalbeRo.Areas.TruckMng.Models.ValreRelTruck;

namespace CalbeRo.Areas.OA.DAL.Baoxiao
{ 
	/// <summary>
    /// 处理费用单的异常，比如进行回退操作时出现异常
	/// </summary>
    internal class MsChFeeDealException : System.Exception
	{
        internal MsChFeeDealException(string message) :
			base(message)
		{
		}
	}
}
