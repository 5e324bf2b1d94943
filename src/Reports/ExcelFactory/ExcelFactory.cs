/*
 * Declares a public ExcelFactory class with no members.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using System.Web;

namespace CalbeRo.Reports.ExcelFactory
{
    public class ExcelFactory
    {
    }
}
