/*
 * Defines an internal exception type that carries only a message string.
 */
using System;
namespace CalbeRo.Areas.OA.DAL.Baoxiao2
{
    internal class MsChFeeDealException:Exception
    {
        internal MsChFeeDealException(string message) : base(message)
        {

        }
    }
}
