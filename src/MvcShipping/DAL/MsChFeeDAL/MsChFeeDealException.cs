/*
 * Exception type visible only inside its assembly that carries just a message and adds no state or
 * behavior of its own.
 */
using System;
using CalbeRo.MvcShipping.Models.MsChFee;
using HcUtility.Core;
using HcUtility.Comm;
using WebSqlHelper;
using CalbeRo.MvcShipping.DAL.MsSysBillNoSet;
using CalbeRo.MvcShipping.DAL.MsChFeeDAL;


namespace CalbeRo.MvcShipping.DAL.MsChFeeDAL
{
    internal class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message)
            : base(message)
        {
        }
    }
}
