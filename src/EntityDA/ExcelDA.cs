/*
 * Builds .xls workbooks in memory with NPOI from a DataTable, and sends a finished stream to the
 * HTTP response. Each RenderToExcel overload follows the same path: create a sheet, style row 0
 * and fill it with titles, style the body cells, write every DataRow as text from row 1 on, then
 * serialize the workbook into a MemoryStream. The first two overloads make their own workbook and
 * rewind the stream to 0. The third adds a named sheet to a workbook and stream passed in by the
 * caller, so several tables can be chained into one file. RenderToBrowser takes such a stream and
 * writes its bytes to the response as an attachment.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;

using System.Web;
using NPOI.HSSF.UserModel;
using System.IO;
using NPOI.SS.UserModel;
using NPOI.HSSF.Util;

namespace CalbeRo.EntityDA
{
    /// <summary>
    /// Stateless helper with only static members and no fields, so workbooks, fonts and styles
    /// exist only inside the call that creates them.
    /// </summary>
    public class ExcelDA
    {
        /// <summary>
        /// 输出excel下载(NPOI DLL实现)
        /// table:导出的DataTable
        /// strTitle:头
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static MemoryStream RenderToExcel(DataTable table, string strTitle)
        {
            // The stream is created outside the using block so it outlives it; it is returned to
            // the caller, who owns it from then on.
            MemoryStream ms = new MemoryStream();
            // The caller's DataTable is disposed once export finishes, so callers must not reuse
            // it afterwards.
            using (table)
            {
                // HSSFWorkbook produces the binary .xls format, so a sheet is limited to that
                // format's 65,536 rows.
                IWorkbook workbook = new HSSFWorkbook();


                ISheet sheet = workbook.CreateSheet();
                IRow headerRow = sheet.CreateRow(0);
                // One bold 12 pt font is shared by every header cell; Boldweight 700 is the bold
                // weight.
                IFont curfont = workbook.CreateFont();//curFont是sheet页，以下是针对头字段进行效果处理
                curfont.FontHeightInPoints = 12;
                curfont.Boldweight = 700;


                // Bold 10 pt font used by the body styling pass below.
                IFont headfont = workbook.CreateFont();//headfont是头字段下面的文字进行效果处理 
                headfont.FontHeightInPoints = 10;
                headfont.Boldweight = 700;

                for (int i = 0; i < table.Columns.Count; ++i)
                {
                    // Height is in twentieths of a point, so 500 gives a 25 pt header row.
                    headerRow.Height = 500;
                    // A separate style is created for each header column, so a 10-column table
                    // adds 10 styles to the workbook; the style is attached to cell i first and
                    // configured afterwards.
                    ICellStyle HstyleForText = workbook.CreateCellStyle();
                    headerRow.CreateCell(i).CellStyle = HstyleForText;
                    HstyleForText.SetFont(curfont);
                    // With SolidForeground, the fill shows FillForegroundColor, so header cells
                    // appear with a white fill.
                    HstyleForText.FillBackgroundColor = HSSFColor.Blue.Index;
                    HstyleForText.FillForegroundColor = HSSFColor.White.Index;

                    HstyleForText.FillPattern = FillPattern.SolidForeground;//加背景色
                    HstyleForText.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                    HstyleForText.Alignment = HorizontalAlignment.Center;//文字居中
                    HstyleForText.BorderBottom = BorderStyle.Thin;
                    HstyleForText.BorderLeft = BorderStyle.Thin;
                    HstyleForText.BorderRight = BorderStyle.Thin;
                    HstyleForText.BorderTop = BorderStyle.Thin;
                    HstyleForText.BottomBorderColor = HSSFColor.Black.Index;
                    HstyleForText.LeftBorderColor = HSSFColor.Black.Index;
                    HstyleForText.RightBorderColor = HSSFColor.Black.Index;
                    HstyleForText.TopBorderColor = HSSFColor.Black.Index;
                }
                // An empty or whitespace-only title falls back to the column captions, which
                // default to the column names; a null title throws here because Trim is called on
                // it.
                if (strTitle.Trim() == "")
                {
                    // GetCell finds the styled cell made in the loop above; the CreateCell
                    // fallback is only reached for an index that loop did not create.
                    for (int i = 0; i < table.Columns.Count; ++i)
                    {
                        (headerRow.GetCell(i) ?? headerRow.CreateCell(i)).SetCellValue(table.Columns[i].Caption.ToString().Trim());
                    }
                }
                else
                {
                    // Titles are tab separated. RemoveEmptyEntries drops empty pieces, so
                    // "Name\t\tAge" yields two titles in columns 0 and 1 rather than a blank
                    // middle column. Titles beyond the column count go into new cells without the
                    // header style.
                    string[] str = strTitle.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < str.Length; ++i)
                    {
                        (headerRow.GetCell(i) ?? headerRow.CreateCell(i)).SetCellValue(str[i].ToString().Trim());
                    }
                }
                // Styling pass over sheet row indexes 1 to Rows.Count - 1, creating one row object
                // per column; the data loop below calls CreateRow again for these indexes.
                for (int j = 1; j < table.Rows.Count; j++)//设置下面文字居左显示
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        IRow rowname = sheet.CreateRow(j);
                        // Width units are 1/256 of a character, so 256 * 30 = 7680 makes each
                        // column 30 characters wide; the same value is set again on every row.
                        sheet.SetColumnWidth(i, 256 * 30);
                        // The style is read from the newly created cell rather than made with
                        // CreateCellStyle, so this pass adds no new style to the workbook.
                        ICellStyle styletext = rowname.CreateCell(i).CellStyle;
                        styletext.SetFont(headfont);
                        styletext.FillPattern = FillPattern.NoFill;
                        styletext.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                        styletext.Alignment = HorizontalAlignment.Left;//文字居左
                        styletext.BorderBottom = BorderStyle.Thin;
                        styletext.BorderLeft = BorderStyle.Thin;
                        styletext.BorderRight = BorderStyle.Thin;
                        styletext.BorderTop = BorderStyle.Thin;
                        styletext.BottomBorderColor = HSSFColor.Black.Index;
                        styletext.LeftBorderColor = HSSFColor.Black.Index;
                        styletext.RightBorderColor = HSSFColor.Black.Index;
                        styletext.TopBorderColor = HSSFColor.Black.Index;
                    }
                }
                // Data starts at sheet row 1 because row 0 holds the titles.
                int rowIndex = 1;

                foreach (DataRow row in table.Rows)
                {
                    // Each DataRow becomes its own sheet row; 3 DataRows fill rows 1, 2 and 3.
                    IRow dataRow = sheet.CreateRow(rowIndex);
                    foreach (DataColumn column in table.Columns)
                    {
                        // Every value is written as text through ToString, so numbers and dates
                        // are stored as strings and DBNull becomes an empty string; Ordinal keeps
                        // each cell under its header column.
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());
                    }
                    ++rowIndex;
                }
                // Serializes the whole workbook into ms; setting Position to 0 afterwards lets the
                // caller read it from the start.
                workbook.Write(ms);
                ms.Flush();
                ms.Position = 0;
            }
            return ms;
        }

        /// <summary>
        /// 输出excel下载(NPOI DLL实现)指定开始的sheet
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static MemoryStream RenderToExcel(DataTable table, string strTitle, int startsheet)
        {
            // Same pipeline as the two-argument overload, except that blank sheets come first and
            // the title string is always used.
            MemoryStream ms = new MemoryStream();
            using (table)
            {
                IWorkbook workbook = new HSSFWorkbook();

                // Pads the workbook with blank sheets so the data sheet lands at zero-based index
                // startsheet: startsheet = 2 gives two empty sheets with the data on the third;
                // zero or a negative value adds none.
                for (int i = 0; i < startsheet; i++)
                {
                    ISheet ssheet = workbook.CreateSheet();
                }

                ISheet sheet = workbook.CreateSheet();
                IRow headerRow = sheet.CreateRow(0);
                IFont curfont = workbook.CreateFont();//curFont是sheet页，以下是针对头字段进行效果处理
                curfont.FontHeightInPoints = 12;
                curfont.Boldweight = 700;


                IFont headfont = workbook.CreateFont();//headfont是头字段下面的文字进行效果处理 
                headfont.FontHeightInPoints = 10;
                headfont.Boldweight = 700;

                for (int i = 0; i < table.Columns.Count; ++i)
                {
                    headerRow.Height = 500;
                    ICellStyle HstyleForText = workbook.CreateCellStyle();
                    headerRow.CreateCell(i).CellStyle = HstyleForText;
                    HstyleForText.SetFont(curfont);
                    HstyleForText.FillBackgroundColor = HSSFColor.Blue.Index;
                    HstyleForText.FillForegroundColor = HSSFColor.White.Index;

                    HstyleForText.FillPattern = FillPattern.SolidForeground;//加背景色
                    HstyleForText.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                    HstyleForText.Alignment = HorizontalAlignment.Center;//文字居中
                    HstyleForText.BorderBottom = BorderStyle.Thin;
                    HstyleForText.BorderLeft = BorderStyle.Thin;
                    HstyleForText.BorderRight = BorderStyle.Thin;
                    HstyleForText.BorderTop = BorderStyle.Thin;
                    HstyleForText.BottomBorderColor = HSSFColor.Black.Index;
                    HstyleForText.LeftBorderColor = HSSFColor.Black.Index;
                    HstyleForText.RightBorderColor = HSSFColor.Black.Index;
                    HstyleForText.TopBorderColor = HSSFColor.Black.Index;
                }

                // No caption fallback here: an empty title leaves the header row styled but blank,
                // and a null title throws on Split.
                string[] str = strTitle.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < str.Length; ++i)
                {
                    (headerRow.GetCell(i) ?? headerRow.CreateCell(i)).SetCellValue(str[i].ToString().Trim());
                }


                // Same body styling pass as in the first overload, including the 30-character
                // column width.
                for (int j = 1; j < table.Rows.Count; j++)//设置下面文字居左显示
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        IRow rowname = sheet.CreateRow(j);
                        sheet.SetColumnWidth(i, 256 * 30);
                        ICellStyle styletext = rowname.CreateCell(i).CellStyle;
                        styletext.SetFont(headfont);
                        styletext.FillPattern = FillPattern.NoFill;
                        styletext.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                        styletext.Alignment = HorizontalAlignment.Left;//文字居左
                        styletext.BorderBottom = BorderStyle.Thin;
                        styletext.BorderLeft = BorderStyle.Thin;
                        styletext.BorderRight = BorderStyle.Thin;
                        styletext.BorderTop = BorderStyle.Thin;
                        styletext.BottomBorderColor = HSSFColor.Black.Index;
                        styletext.LeftBorderColor = HSSFColor.Black.Index;
                        styletext.RightBorderColor = HSSFColor.Black.Index;
                        styletext.TopBorderColor = HSSFColor.Black.Index;
                    }
                }

                int rowIndex = 1;

                foreach (DataRow row in table.Rows)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);

                    foreach (DataColumn column in table.Columns)
                    {
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());
                    }

                    ++rowIndex;
                }


                // Rewound to 0 for reading, as in the first overload.
                workbook.Write(ms);
                ms.Flush();
                ms.Position = 0;
            }
            return ms;
        }

        /// <summary>
        /// 导出方式到浏览器
        /// ms:需要导出的excel流
        /// context:http请求
        /// fileName:名字
        /// </summary>
        /// <param name="ms"></param>
        /// <param name="context"></param>
        /// <param name="fileName"></param>
        public static void RenderToBrowser(System.IO.MemoryStream ms, HttpContext context, string fileName)
        {
            // Only a browser reported as "IE" gets a URL-encoded file name, where spaces become
            // '+' and non-ASCII characters become %XX sequences; other browsers receive the name
            // unchanged.
            if (context.Request.Browser.Browser == "IE")
                fileName = HttpUtility.UrlEncode(fileName);

            // "attachment" makes the browser offer the bytes as a download named fileName instead
            // of displaying them.
            context.Response.AddHeader("Content-Disposition", "attachment;fileName=" + fileName);
            // ToArray copies the whole buffer whatever its Position, so this sends the full
            // workbook even when the third RenderToExcel overload left the stream at n.
            context.Response.BinaryWrite(ms.ToArray());
        }

        /// <summary>
        /// cell值类型
        /// </summary>
        public enum stylexls
        {
            /// <summary>
            /// 头
            /// </summary>
            头,
            /// <summary>
            /// url
            /// </summary>
            url,
            /// <summary>
            /// 时间
            /// </summary>
            时间,
            /// <summary>
            /// 数字
            /// </summary>
            数字,
            /// <summary>
            /// 钱
            /// </summary>
            钱,
            /// <summary>
            /// 百分比
            /// </summary>
            百分比,
            /// <summary>
            /// 中文大写
            /// </summary>
            中文大写,
            /// <summary>
            /// 科学计数法
            /// </summary>
            科学计数法,
            /// <summary>
            /// 默认
            /// </summary>
            默认

        }

        /// <summary>
        /// workbook
        /// </summary>
        /// <param name="wb">传入的工作薄</param>
        /// <param name="str">需要返回的CELL样式类型</param>
        /// <returns></returns>
        private static ICellStyle Getcellstyle(NPOI.SS.UserModel.IWorkbook wb, stylexls str)
        {
            // Returns a new style on every call. Each call also creates three fonts in wb, so
            // every call adds entries to the workbook's style and font tables; a caller needing
            // the same type repeatedly can keep the returned style.
            ICellStyle cstyle = wb.CreateCellStyle();

            IFont curfont = wb.CreateFont();//curFont是头字段项
            curfont.FontHeightInPoints = 12;
            curfont.FontName = "微软雅黑";
            curfont.Boldweight = 700;

            NPOI.SS.UserModel.IFont headfont = wb.CreateFont();//headfont是头字段下面的文字进行效果处理 
            headfont.FontHeightInPoints = 10;
            headfont.FontName = "微软雅黑";

            // Blue italic font for hyperlink cells; the url case adds the single underline.
            NPOI.SS.UserModel.IFont headfont2 = wb.CreateFont();//文本超链接行
            headfont2.Color = HSSFColor.Blue.Index;
            headfont2.IsItalic = true;
            headfont2.FontName = "微软雅黑";

            // Base shared by every type: hair borders, left and centred alignment, and wrapping.
            // Only the bottom and top border colours are set.
            cstyle.BorderBottom = BorderStyle.Hair;
            cstyle.BorderLeft = BorderStyle.Hair;
            cstyle.BorderRight = BorderStyle.Hair;
            cstyle.BorderTop = BorderStyle.Hair;
            cstyle.BottomBorderColor = HSSFColor.Black.Index;
            cstyle.TopBorderColor = HSSFColor.Black.Index;
            cstyle.FillForegroundColor = HSSFColor.White.Index;
            cstyle.FillBackgroundColor = HSSFColor.Blue.Index;
            cstyle.Alignment = HorizontalAlignment.Left;//文字居左
            cstyle.VerticalAlignment = VerticalAlignment.Center;//垂直居中

            cstyle.WrapText = true;//自动换行
            cstyle.Indention = 0;  //缩进
            // The type picks the font and number format. 头 gets the bold 12 pt font with no number
            // format. An integer cast to stylexls outside the listed values keeps the base style
            // with no font set.
            switch (str)
            {
                case stylexls.头:
                    cstyle.SetFont(curfont);
                    break;
                case stylexls.时间:
                    // Custom formats are registered through CreateDataFormat and GetFormat, which
                    // returns the index stored in DataFormat; in this format code, mm between yyyy
                    // and dd means month.
                    NPOI.SS.UserModel.IDataFormat dataformat = wb.CreateDataFormat();
                    cstyle.DataFormat = dataformat.GetFormat("yyyy/mm/dd");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.数字:
                    // Built-in formats have fixed indexes in the .xls format, so GetBuiltinFormat
                    // needs no workbook; 1234.5 shows as 1234.50.
                    cstyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.钱:
                    NPOI.SS.UserModel.IDataFormat datformat2 = wb.CreateDataFormat();
                    // Custom money format: 1234567 shows as ￥1,234,567, rounded to whole units.
                    cstyle.DataFormat = datformat2.GetFormat("￥#,##0");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.url:
                    headfont2.Underline = FontUnderlineType.Single;
                    cstyle.SetFont(headfont2);
                    break;
                case stylexls.百分比:
                    // The % code multiplies by 100, so 0.125 shows as 12.50%.
                    cstyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00%");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.中文大写:

                    IDataFormat datformat3 = wb.CreateDataFormat();
                    // Registered through the workbook like the date and money formats, because it
                    // is not a built-in format.
                    cstyle.DataFormat = datformat3.GetFormat("[DbNum2][$-804]0");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.科学计数法:
                    // Scientific notation with two decimals: 12345 shows as 1.23E+04.
                    cstyle.DataFormat = HSSFDataFormat.GetBuiltinFormat("0.00E+00");
                    cstyle.SetFont(headfont);
                    break;
                case stylexls.默认:
                    cstyle.SetFont(headfont);
                    break;


            }

            return cstyle;


        }

        /// <summary>
        /// 输出excel下载(NPOI DLL实现)连接已经创建好的workbook,顺序排列在当前sheet后面
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public static MemoryStream RenderToExcel(MemoryStream ms, IWorkbook workbook, DataTable table, string strTitle, string sheetname, int n)
        {

            // Adds one sheet to the caller's workbook and writes the whole workbook into the
            // caller's stream; calling it again with another table adds a further sheet after the
            // existing ones.
            using (table)
            {


                // NPOI rejects a sheet name already used in the workbook, so each chained call
                // needs a distinct sheetname.
                ISheet sheet = workbook.CreateSheet(sheetname);
                IRow headerRow = sheet.CreateRow(0);
                // Fonts and header styles are created anew on each call, so chaining several
                // tables adds one set per sheet.
                IFont curfont = workbook.CreateFont();//curFont是sheet页，以下是针对头字段进行效果处理
                curfont.FontHeightInPoints = 12;
                curfont.Boldweight = 700;


                IFont headfont = workbook.CreateFont();//headfont是头字段下面的文字进行效果处理 
                headfont.FontHeightInPoints = 10;
                headfont.Boldweight = 700;

                for (int i = 0; i < table.Columns.Count; ++i)
                {
                    headerRow.Height = 500;
                    ICellStyle HstyleForText = workbook.CreateCellStyle();
                    headerRow.CreateCell(i).CellStyle = HstyleForText;
                    HstyleForText.SetFont(curfont);
                    HstyleForText.FillBackgroundColor = HSSFColor.Blue.Index;
                    HstyleForText.FillForegroundColor = HSSFColor.White.Index;

                    HstyleForText.FillPattern = FillPattern.SolidForeground;//加背景色
                    HstyleForText.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                    HstyleForText.Alignment = HorizontalAlignment.Center;//文字居中
                    HstyleForText.BorderBottom = BorderStyle.Thin;
                    HstyleForText.BorderLeft = BorderStyle.Thin;
                    HstyleForText.BorderRight = BorderStyle.Thin;
                    HstyleForText.BorderTop = BorderStyle.Thin;
                    HstyleForText.BottomBorderColor = HSSFColor.Black.Index;
                    HstyleForText.LeftBorderColor = HSSFColor.Black.Index;
                    HstyleForText.RightBorderColor = HSSFColor.Black.Index;
                    HstyleForText.TopBorderColor = HSSFColor.Black.Index;
                }

                // Same tab-separated title handling as the startsheet overload, with no caption
                // fallback.
                string[] str = strTitle.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < str.Length; ++i)
                {
                    (headerRow.GetCell(i) ?? headerRow.CreateCell(i)).SetCellValue(str[i].ToString().Trim());
                }


                // Same body styling pass as the other overloads.
                for (int j = 1; j < table.Rows.Count; j++)//设置下面文字居左显示
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        IRow rowname = sheet.CreateRow(j);
                        sheet.SetColumnWidth(i, 256 * 30);
                        ICellStyle styletext = rowname.CreateCell(i).CellStyle;
                        styletext.SetFont(headfont);
                        styletext.FillPattern = FillPattern.NoFill;
                        styletext.VerticalAlignment = VerticalAlignment.Center;//垂直居中
                        styletext.Alignment = HorizontalAlignment.Left;//文字居左
                        styletext.BorderBottom = BorderStyle.Thin;
                        styletext.BorderLeft = BorderStyle.Thin;
                        styletext.BorderRight = BorderStyle.Thin;
                        styletext.BorderTop = BorderStyle.Thin;
                        styletext.BottomBorderColor = HSSFColor.Black.Index;
                        styletext.LeftBorderColor = HSSFColor.Black.Index;
                        styletext.RightBorderColor = HSSFColor.Black.Index;
                        styletext.TopBorderColor = HSSFColor.Black.Index;
                    }
                }

                int rowIndex = 1;

                foreach (DataRow row in table.Rows)
                {
                    IRow dataRow = sheet.CreateRow(rowIndex);

                    foreach (DataColumn column in table.Columns)
                    {
                        dataRow.CreateCell(column.Ordinal).SetCellValue(row[column].ToString());
                    }

                    ++rowIndex;
                }


                // Write outputs every sheet of the workbook, not only the new one, starting at
                // ms's current position; on a later call with the same stream, that position
                // decides whether earlier bytes are overwritten or followed.
                workbook.Write(ms);
                ms.Flush();
                // The stream is left at position n instead of 0; pass 0 when the result is to be
                // read from the start.
                ms.Position = n;

            }
            return ms;
        }
    }
}
