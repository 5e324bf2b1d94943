/*
 * An exception that carries only a caller-supplied message, passed straight to the base Exception.
 */
using System;

namespace CalbeRo.MvcShipping.DAL.Chfee_AuditDAL
{

    /// <summary>
    /// 特殊异常类
    /// </summary>
    class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message)
            : base(message)
        {
        }
    }
}
