/*
 * Exception type that carries only a message and can be used only within this assembly.
 */
using System;
using CalbeRo.Areas.OA.Models.Jiekuan;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Areas.OA.DAL.Jiekuan2
{
    internal class MsChFeeDealException : Exception
    {
        internal MsChFeeDealException(string message)
            : base(message)
        { }
    }
    
}
