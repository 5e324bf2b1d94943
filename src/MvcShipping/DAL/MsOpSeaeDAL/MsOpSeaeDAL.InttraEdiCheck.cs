/*
 * Checks sea-export booking records against the rules an EDI booking or shipping-instruction file
 * needs, and maps English number words to two-digit codes. IsCreateINTTR walks the records in
 * order. For each one it loads the matching bill and AMS data by BSNO, tests the fields, and
 * appends a "<br />"-prefixed message for every failure to a single string. The file type ("B" or
 * "E"), the isbill flag, the carrier code and the record's BYCOUNTRY decide which fields are
 * required and which EDI code table is consulted. An empty result means every check passed.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Zip;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 操作文件数据访问
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        /// <summary>
        /// Maps an upper-case English word to a two-digit string, such as "THREE" to "03". The
        /// comparisons are exact and case-sensitive, so only these ten spellings, exactly as
        /// written (including "SERVEN" for "07"), give a code. Any other input, including lowercase
        /// words or null, returns an empty string.
        /// </summary>
        public static string GetBillNum2(string str)
        {
            // Each branch returns at once, so at most one comparison matches.
            if (str == "ONE")
            { return "01"; }
            else if (str == "TWO")
            { return "02"; }
            else if (str == "THREE")
            { return "03"; }
            else if (str == "FOUR")
            { return "04"; }
            else if (str == "FIVE")
            { return "05"; }
            else if (str == "SIX")
            { return "06"; }
            else if (str == "SERVEN")
            { return "07"; }
            else if (str == "EIGHT")
            { return "08"; }
            else if (str == "NINE")
            { return "09"; }
            else if (str == "TEN")
            { return "10"; }
            else
            { return ""; }
        }


        /// <summary>
        /// Returns all validation messages for the given records as one string, or "" when nothing
        /// fails. filetype "B" enables the NADFW checks, and "E" adds vessel, container, sign-place
        /// and country-specific checks. isbill == 1 takes the split-bill record's parties, marks,
        /// packages and quantities, and its AS_ID for container lookup. carrier selects the EDI
        /// code table ("YML" or "INTTR") and some carrier-only rules. An empty ETD stops the method
        /// early.
        /// </summary>
        public static string IsCreateINTTR(List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeae> headData, string filetype, string filerole, int isbill,string carrier,int IsNADFW = 0,string tbNADFWID = "",string tbNADFW = "")
        {
            // Runs the raw SQL lookups below: the operator user row and the container total
            // comparison.
            CalbeRo.EntityDA.T_ALL_DA ALLDA = new EntityDA.T_ALL_DA();
            // Accumulates messages across every record, so one call reports the problems of the
            // whole list together.
            string msg = "";
            // Both models are replaced on each pass of the loop, so these initial instances are
            // never read.
            CalbeRo.MvcShipping.Models.MsOpSeaeBill.MsOpSeaeBill billmodels = new Models.MsOpSeaeBill.MsOpSeaeBill();
            CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeAms amsmodels = new Models.MsOpSeae.MsOpSeaeAms();
            // Records are checked in list order. A missing ETD on one record ends the method
            // before the later records are checked.
            for (var i = 0; i <= headData.Count - 1; i++)
            {
                // Single quotes in BSNO are doubled so the value stays inside the SQL string
                // literal of the filter.
                billmodels = GetBillData("BSNO='" + (headData[i].BSNO ?? "").Replace("'", "''") + "'");
                amsmodels = GetAmsData("BSNO='" + (headData[i].BSNO ?? "").Replace("'", "''") + "'");


                // The forwarder code, forwarder name and booking number checks apply only to "B"
                // files with IsNADFW set to 1.
                if (filetype == "B")
                {
                    if (IsNADFW == 1)
                    {
                        // Trim() is called on these values directly, so tbNADFWID, tbNADFW and
                        // ORDERNO must be non-null when IsNADFW is 1.
                        if (tbNADFWID.Trim() == "")
                        {
                            msg += "<br />货代代码不能为空";
                        }
                        if (tbNADFW.Trim() == "")
                        {
                            msg += "<br />货代称呼不能为空";
                        }
                        if (headData[i].ORDERNO.Trim() == "")
                        {
                            msg += "<br />订舱编号不能为空";
                        }
                    }
                }

                // OP holds the operator's display name. It is looked up against SHOWNAME to reach
                // the operator's English name, phone and email.
                if (headData[i].OP == null || headData[i].OP == "")
                {
                    msg += "<br />操作不能为空";
                }
                else
                {
                    // Takes the first user row whose SHOWNAME equals OP, joined to its base info
                    // row. If no row matches, none of the operator contact checks run and no
                    // message is added.
                    DataSet OPDs = ALLDA.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + headData[i].OP.ToString().Replace("'", "''") + "'");
                    if (OPDs != null)
                    {
                        if (OPDs.Tables[0].Rows.Count > 0)
                        {
                            // For carrier "YML" the operator's English name, phone and email are
                            // not required.
                            if (carrier != "YML")
                            {
                                if (OPDs.Tables[0].Rows[0]["USERNAME"].ToString().Trim() == "")
                                {
                                    msg += "<br />操作的英文名不能为空";
                                }
                                if (OPDs.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() == "")
                                {
                                    msg += "<br />操作的电话不能为空";
                                }
                                if (OPDs.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() == "")
                                {
                                    msg += "<br />操作的邮箱不能为空";
                                }
                            }
                        }
                    }
                }
                // Dangerous cargo (CARGOID "D") or any service involving a door end requires the
                // EDI contact name, phone and email, except for carrier "YML".
                if (headData[i].CARGOID == "D" || headData[i].SERVICE == "DOOR-DOOR" || headData[i].SERVICE == "DOOR-CY" || headData[i].SERVICE == "CY-DOOR")
                {
                    if (carrier != "YML")
                    {
                        if (amsmodels.ATTN == null || amsmodels.ATTN == "")
                        {
                            msg += "<br />EDI信息联系人不能为空";
                        }
                        if (amsmodels.ATTNTEL == null || amsmodels.ATTNTEL == "")
                        {
                            msg += "<br />EDI信息联系人电话不能为空";
                        }
                        if (amsmodels.ATTNEMAIL == null || amsmodels.ATTNEMAIL == "")
                        {
                            msg += "<br />EDI信息联系人邮箱不能为空";
                        }
                    }
                }
                if (headData[i].MBLNO == null || headData[i].MBLNO == "")
                {
                    msg += "<br />主提单号不能为空";
                }
                // The unbraced if governs only the next statement: the split bill's own MBLNO must
                // be present when isbill is 1.
                if (isbill == 1)
                    if (billmodels.MBLNO == null || billmodels.MBLNO == "")
                    {
                        msg += "<br />分票提单主提单号不能为空";
                    }
                // BLFRT, the freight payment term, is required. It is also searched later for
                // PREPAID and COLLECT.
                if (headData[i].BLFRT == null || headData[i].BLFRT == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 付费方式不能为空";
                }
                // Vessel and voyage are required only for "E" files.
                if (filetype == "E")
                {
                    if (headData[i].VESSEL == null || headData[i].VESSEL == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 船名不能为空";
                    }
                    if (headData[i].VOYNO == null || headData[i].VOYNO == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 航次不能为空";
                    }
                    
                }

                // EDIREMARK must be non-null here, because IndexOf is called on it directly. A
                // remark that is blank or contains the stock phrase counts as "no remark". For
                // "COSU" this means the sales code is missing. A remark containing the phrase is
                // never checked for Chinese.
                if (headData[i].EDIREMARK.IndexOf("PLEASE BOOK OCEAN CARRIER") > -1 || headData[i].EDIREMARK.ToString().Trim()=="")
                {
                    if (carrier == "COSU")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 请在EDI备注中输入:COSCO 销售的营销代码（此代码船公司会直接提供）";
                    }
                }
                else
                {
                    if (StringIsChinese(headData[i].EDIREMARK))
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " EDI备注中含有中文或双字节字符";
                    }
                }
                // The record's own CARRIER field is checked here, not the carrier parameter. It
                // must be present and must resolve to an EDI code through GetCustEdi.
                if (headData[i].CARRIER == null || headData[i].CARRIER == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 船公司不能为空";
                }
                else
                {
                    if (GetCustEdi(headData[i].CARRIER) == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 船公司EDI代码不能为空";
                    }
                }

                // A non-empty BYCOUNTRY switches the shipper check from the booking shipper to the
                // AMS shipper. Because null != "" is true in C#, a null BYCOUNTRY also takes the
                // AMS branch.
                if (amsmodels.BYCOUNTRY != "")
                {
                    // Only the empty string is caught here. A null value goes on to
                    // StringIsChinese.
                    if (amsmodels.AMSSHIPPER == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " AMS发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsmodels.AMSSHIPPER))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " AMS发货人含有中文或双字节字符";
                        }
                        else
                        {
                            // The same 35 and 5 arguments are used for every party, but "HLCU"
                            // passes "-" markers and other carriers pass "*". Shipper, consignee
                            // and notify party use one, two and three marker characters.
                            if (carrier == "HLCU")
                            {
                                // formatlengthError's result is appended as is. The code relies on
                                // it returning "" when the value passes.
                                msg += formatlengthError(amsmodels.AMSSHIPPER, 35, headData[i].MBLNO, "AMS发货人", 5, "-");
                            }
                            else
                            {
                                msg += formatlengthError(amsmodels.AMSSHIPPER, 35, headData[i].MBLNO, "AMS发货人", 5, "*");
                            }
                        }
                    }
                }
                else
                {
                    if (headData[i].SHIPPER == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(headData[i].SHIPPER))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 发货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(headData[i].SHIPPER, 35, headData[i].MBLNO, "发货人", 5, "-");
                            }
                            else
                            {
                                msg += formatlengthError(headData[i].SHIPPER, 35, headData[i].MBLNO, "发货人", 5, "*");
                            }
                        }
                    }
                }
                // With isbill set, the split bill's shipper is checked in addition to the booking
                // or AMS shipper above, not instead of it.
                if (isbill == 1)
                {
                    if (billmodels.SHIPPER == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分单发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billmodels.SHIPPER))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 分单发货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(billmodels.SHIPPER, 35, headData[i].MBLNO, "分单发货人", 5, "-");
                            }
                            else
                            {
                                msg += formatlengthError(billmodels.SHIPPER, 35, headData[i].MBLNO, "分单发货人", 5, "*");
                            }
                        }
                    }
                }
                // Same switch as the shipper: AMS consignee when BYCOUNTRY is non-empty, otherwise
                // the booking consignee.
                if (amsmodels.BYCOUNTRY != "")
                {
                    if (amsmodels.AMSCONSIGNEE == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " AMS收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsmodels.AMSCONSIGNEE))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " AMS收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(amsmodels.AMSCONSIGNEE, 35, headData[i].MBLNO, "AMS收货人", 5, "--");
                            }
                            else
                            {
                                msg += formatlengthError(amsmodels.AMSCONSIGNEE, 35, headData[i].MBLNO, "AMS收货人", 5, "**");
                            }
                        }
                    }
                }
                else
                {
                    if (headData[i].CONSIGNEE == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(headData[i].CONSIGNEE))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(headData[i].CONSIGNEE, 35, headData[i].MBLNO, "收货人", 5, "--");
                            }
                            else
                            {
                                msg += formatlengthError(headData[i].CONSIGNEE, 35, headData[i].MBLNO, "收货人", 5, "**");
                            }
                        }
                    }
                }
                // The split bill consignee is an extra check under isbill, following the same
                // empty, Chinese and length steps.
                if (isbill == 1)
                {
                    if (billmodels.CONSIGNEE == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分单收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billmodels.CONSIGNEE))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 分单收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(billmodels.CONSIGNEE, 35, headData[i].MBLNO, "分单收货人", 5, "--");
                            }
                            else
                            {
                                msg += formatlengthError(billmodels.CONSIGNEE, 35, headData[i].MBLNO, "分单收货人", 5, "**");
                            }
                        }
                    }
                }
                // CY-DOOR requires the door address in the AMS data, and it must contain no
                // Chinese.
                if (headData[i].SERVICE == "CY-DOOR")
                {
                    if (amsmodels.DOORADDR == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 运输条款为:CY-DOOR，EDI信息中的DOOR地址不能为空";
                    }
                    else
                        if (StringIsChinese(amsmodels.DOORADDR))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " DOOR地址含有中文或双字节字符";
                        }
                }
                // DOOR-CY requires the contact address instead.
                if (headData[i].SERVICE == "DOOR-CY")
                {
                    if (amsmodels.ATTNADDR == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 运输条款为:DOOR-CY，EDI信息中的联系人地址不能为空";
                    }
                    else
                        if (StringIsChinese(amsmodels.ATTNADDR))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 联系人地址含有中文或双字节字符";
                        }
                }
                // The notify party follows the same AMS or booking switch and the same empty,
                // Chinese and length steps as shipper and consignee.
                if (amsmodels.BYCOUNTRY != "")
                {
                    if (amsmodels.AMSNOTIFYPARTY == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " AMS通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsmodels.AMSNOTIFYPARTY))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " AMS通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(amsmodels.AMSNOTIFYPARTY, 35, headData[i].MBLNO, "AMS通知人", 5, "---");
                            }
                            else
                            {
                                msg += formatlengthError(amsmodels.AMSNOTIFYPARTY, 35, headData[i].MBLNO, "AMS通知人", 5, "***");
                            }
                        }
                    }
                }
                else
                {
                    if (headData[i].NOTIFYPARTY == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(headData[i].NOTIFYPARTY))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(headData[i].NOTIFYPARTY, 35, headData[i].MBLNO, "通知人", 5, "---");
                            }
                            else
                            {
                                msg += formatlengthError(headData[i].NOTIFYPARTY, 35, headData[i].MBLNO, "通知人", 5, "***");
                            }
                        }
                    }
                }
                // The split bill notify party is checked in addition to the one above.
                if (isbill == 1)
                {
                    if (billmodels.NOTIFYPARTY == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分单通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billmodels.NOTIFYPARTY))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 分单通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                msg += formatlengthError(billmodels.NOTIFYPARTY, 35, headData[i].MBLNO, "分单通知人", 5, "---");
                            }
                            else
                            {
                                msg += formatlengthError(billmodels.NOTIFYPARTY, 35, headData[i].MBLNO, "分单通知人", 5, "***");
                            }
                        }
                    }
                }
                // Unlike the parties, the split bill marks replace the booking marks: exactly one
                // of the two is checked. The zero and empty-marker arguments differ from those
                // used for parties.
                if (isbill == 1)
                {
                    if (billmodels.MARKS == "")
                    {
                        // These two messages quote the split bill's MBLNO, while the length check
                        // below quotes the booking's MBLNO.
                        msg += "<br />提单号：" + billmodels.MBLNO + "分票唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billmodels.MARKS))
                        {
                            msg += "<br />提单号：" + billmodels.MBLNO + "分票唛头含有中文或双字节字符";
                        }
                        else
                        {
                            msg += formatlengthError(billmodels.MARKS, 35, headData[i].MBLNO, "分票唛头", 0, "");
                        }
                    }
                }
                else
                {
                    if (headData[i].MARKS == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(headData[i].MARKS))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 唛头含有中文或双字节字符";
                        }
                        else
                        {
                            msg += formatlengthError(headData[i].MARKS, 35, headData[i].MBLNO, "唛头", 0, "");
                        }
                    }
                }

                // Descriptions are checked only for presence and Chinese characters, with no
                // length check at this level.
                if (isbill == 1)
                {
                    if (billmodels.DESCRIPTION == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分票货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billmodels.DESCRIPTION))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 分票货物描述含有中文或双字节字符";
                        }
                    }
                }
                else
                {
                    if (headData[i].DESCRIPTION == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(headData[i].DESCRIPTION))
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 货物描述含有中文或双字节字符";
                        }
                    }
                }
                // The loading port's EDI code must be exactly 5 characters. It comes from the
                // "YML" table for that carrier and from the "INTTR" table for all others. An empty
                // code fails both tests, so the message covers both cases.
                if (carrier == "YML")
                {
                    if (GetPortEDICode(headData[i].PORTLOADID, "YML") == "" || GetPortEDICode(headData[i].PORTLOADID, "YML").Length != 5)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 装货港代码不能为空或录入不正确(必须是5位代码)";
                    }
                }
                else
                {
                    if (GetPortEDICode(headData[i].PORTLOADID, "INTTR") == "" || GetPortEDICode(headData[i].PORTLOADID, "INTTR").Length != 5)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 装货港代码不能为空或录入不正确(必须是5位代码)";
                    }
                }
                if (headData[i].PORTLOAD == null || headData[i].PORTLOAD == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 装货港不能为空";
                }
                // An empty ETD adds its message and returns immediately. The remaining checks for
                // this record and all later records are skipped, and only the messages gathered so
                // far are returned.
                if (headData[i].ETD == null || headData[i].ETD == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 开船日期不能为空";
                    return msg;
                }

                // Same 5-character rule as the loading port, applied to the discharge port code.
                if (carrier == "YML")
                {
                    if (GetPortEDICode(headData[i].PORTDISCHARGEID, "YML") == "" || GetPortEDICode(headData[i].PORTDISCHARGEID, "YML").Length != 5)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 卸货港代码不能为空或录入不正确(必须是5位代码)";
                    }
                }
                else
                {
                    if (GetPortEDICode(headData[i].PORTDISCHARGEID, "INTTR") == "" || GetPortEDICode(headData[i].PORTDISCHARGEID, "INTTR").Length != 5)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 卸货港代码不能为空或录入不正确(必须是5位代码)";
                    }
                }
                if (headData[i].PORTDISCHARGE == null || headData[i].PORTDISCHARGE == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 卸货港不能为空";
                }
                // The destination code is validated only when the destination name is empty. When
                // a name is present, DESTINATIONID is not checked at all.
                if (headData[i].DESTINATION == null || headData[i].DESTINATION == "")
                {
                    if (carrier == "YML")
                    {
                        if (GetPortEDICode(headData[i].DESTINATIONID, "YML") == "" || GetPortEDICode(headData[i].DESTINATIONID, "YML").Length != 5)
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 目的地代码不能为空或录入不正确(必须是5位代码)";
                        }
                    }
                    else
                    {
                        if (GetPortEDICode(headData[i].DESTINATIONID, "INTTR") == "" || GetPortEDICode(headData[i].DESTINATIONID, "INTTR").Length != 5)
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 目的地代码不能为空或录入不正确(必须是5位代码)";
                        }
                    }
                }
                // The package kind must map to a package EDI code in the carrier's table. It is
                // taken from the split bill when isbill is 1, otherwise from the booking.
                if (isbill != 1)
                {
                    if (carrier == "YML")
                    {
                        if (GetPackageEDICode(headData[i].KINDPKGS, "YML").Trim() == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 包装EDI代码不能为空";
                        }
                    }
                    else
                    {
                        if (GetPackageEDICode(headData[i].KINDPKGS, "INTTR").Trim() == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 包装EDI代码不能为空";
                        }
                    }
                }
                else
                {
                    if (carrier == "YML")
                    {
                        if (GetPackageEDICode(billmodels.KINDPKGS, "YML").Trim() == "")
                        {
                            msg += "<br />提单号：" + billmodels.MBLNO + "分票包装EDI代码不能为空";
                        }
                    }
                    else
                    {
                        if (GetPackageEDICode(billmodels.KINDPKGS, "INTTR").Trim() == "")
                        {
                            msg += "<br />提单号：" + billmodels.MBLNO + "分票包装EDI代码不能为空";
                        }
                    }
                }
                // A value of zero is treated as missing for pieces, weight and volume, so each of
                // the three must be non-zero.
                if (isbill != 1)
                {
                    if (headData[i].PKGS == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 货物件数不能为空";
                    }
                    if (headData[i].KGS == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 货物重量不能为空";
                    }
                    if (headData[i].CBM == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 货物尺码不能为空";
                    }
                }
                else
                {
                    if (billmodels.PKGS == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分票货物件数不能为空";
                    }
                    if (billmodels.KGS == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分票货物重量不能为空";
                    }
                    if (billmodels.CBM == 0)
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 分票货物尺码不能为空";
                    }
                }
                // CARGOID is required. Its value then selects extra checks: "D" needs a class and
                // UN number, and "R" needs a set temperature.
                if (headData[i].CARGOID == null || headData[i].CARGOID == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 货物标示不能为空";
                }
                if (headData[i].CARGOID == "D")
                {
                    if (headData[i].DCLASS == null || headData[i].DCLASS == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 危险品分类不能为空";
                    }
                    if (headData[i].DUNNO == null || headData[i].DUNNO == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 危险品编号不能为空";
                    }
                }
                if (headData[i].CARGOID == "R")
                {
                    if (headData[i].TEMPSET == null || headData[i].TEMPSET == "")
                    {
                        msg += "<br />提单号：" + headData[i].MBLNO + " 设置温度不能为空";
                    }
                }
                // A substring test, so a BLFRT such as "FREIGHT PREPAID" triggers it. If BLFRT
                // contains both words, both the prepaid and collect places are checked.
                if ((headData[i].BLFRT ?? "").IndexOf("PREPAID") >= 0)
                {
                    if (carrier == "YML")
                    {
                        // The prepaid place is matched by its English name through
                        // GetPortEDICodeByEname and must yield a non-empty code.
                        if (GetPortEDICodeByEname(headData[i].PREPARDAT, "YML") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 预付地点或预付地点EDI代码不能为空";
                        }
                    }
                    else
                    {
                        if (GetPortEDICodeByEname(headData[i].PREPARDAT, "INTTR") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 预付地点或预付地点EDI代码不能为空";
                        }
                    }
                }
                if ((headData[i].BLFRT ?? "").IndexOf("COLLECT") >= 0)
                {
                    // For "YML" the collect place must always resolve to a code.
                    if (carrier == "YML")
                    {
                        if (GetPortEDICodeByEname(headData[i].PAYABLEAT, "YML") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 到付地点或到付地点EDI代码不能为空";
                        }
                    }
                    else
                    {
                        // For other carriers an empty PAYABLEAT skips the lookup entirely, so only
                        // a non-empty place without a code is reported.
                        if (headData[i].PAYABLEAT!="")
                        if (GetPortEDICodeByEname(headData[i].PAYABLEAT, "INTTR") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 到付地点或到付地点EDI代码不能为空";
                        }
                    }
                }
                // The place of issue must have an EDI code only for "E" files. No length rule is
                // applied here.
                if (filetype == "E")
                {
                    if (carrier == "YML")
                    {
                        if (GetPortEDICode(headData[i].ISSUEPLACEID, "YML") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 签单地点或到签单地点EDI代码不能为空";
                        }
                    }
                    else
                    {
                        if (GetPortEDICode(headData[i].ISSUEPLACEID, "INTTR") == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 签单地点或到签单地点EDI代码不能为空";
                        }
                    }
                }
                if (headData[i].SERVICE == null || headData[i].SERVICE == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 运输条款不能为空";
                }
                if (headData[i].CONTRACTNO == null || headData[i].CONTRACTNO == "")
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 运费协议号不能为空";
                }
                // Container rows are found by BSNO. Under isbill the split bill's AS_ID is used as
                // that key instead of the booking's BSNO.
                string bsno = "";
                if (isbill != 1)
                    bsno = headData[i].BSNO;
                else
                    bsno = billmodels.AS_ID;
                // Escaped once here and reused in the three queries below.
                string bsnoSql = (bsno ?? "").Replace("'", "''");
                List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpSeaeDetail> listdetail = GetBodyList("BSNO='" + bsnoSql + "'");
                // Every booking needs at least one container row, whatever the file type.
                if (listdetail.Count == 0)
                {
                    msg += "<br />提单号：" + headData[i].MBLNO + " 集装箱信息不能为空";
                }
                // Container-level checks, the split-detail reconciliation and the country rules
                // below run only for "E" files.
                if (filetype == "E")
                {
                    // cntrnos gathers numbers of containers without split details, each prefixed
                    // with "、". listall counts containers that have details, and listallcount
                    // counts all containers.
                    string cntrnos = "";
                    int listallcount = 0;
                    int listall = 0;
                    List<CalbeRo.MvcShipping.Models.MsOpSeae.MsOpCtnDetail> listdetail2;
                    for (int j = 0; j <= listdetail.Count - 1; j++)
                    {
                        if (carrier == "YML")
                        {
                            // The container type must map to an EDI code in the carrier's table.
                            if (GetCtnEDICode(listdetail[j].CTNALL, "YML") == "")
                            {
                                msg += "<br />提单号：" + headData[i].MBLNO + " 集装箱箱型EDI代码不能为空";
                            }
                        }
                        else
                        {
                            if (GetCtnEDICode(listdetail[j].CTNALL, "INTTR") == "")
                            {
                                msg += "<br />提单号：" + headData[i].MBLNO + " 集装箱箱型EDI代码不能为空";
                            }
                        }
                        if (listdetail[j].CNTRNO == null || listdetail[j].CNTRNO == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 箱号不能为空";
                        }
                        if (listdetail[j].SEALNO == null || listdetail[j].SEALNO == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 封号不能为空";
                        }
                        // Tare weight is required only when BYCOUNTRY is "BRAZIL", and zero counts
                        // as missing.
                        if (amsmodels.BYCOUNTRY=="BRAZIL")
                        {
                            if (listdetail[j].TAREWEIGHT == 0)
                            {
                                msg += "<br />提单号：" + headData[i].MBLNO + " 箱皮重不能为空";
                            }
                        }
                        // Loads the split (per-container) detail rows for this container, to learn
                        // whether it has any.
                        listdetail2 = GetOpCtnDetailList("[CTN_ID]='" + listdetail[j].CTN_ID.ToString().Replace("'", "''") + "'");
                        if (listdetail2.Count > 0)
                        {
                            listall += 1;
                        }
                        else
                        {
                            cntrnos += "、" + listdetail[j].CNTRNO;
                        }
                        listallcount += 1;
                    }
                    // Split details are optional, but if any container has them, all must.
                    // Example: containers A, B and C with details only on A give listall 1 and
                    // listallcount 3, and cntrnos "、B、C" is reported as "B、C". When no container
                    // has details, none of these checks run.
                    if (listall > 0)
                    {
                        if (listall != listallcount)
                        {
                            // Substring(1) drops the leading "、" separator. This is only reached
                            // when at least one container lacks details, so cntrnos is non-empty.
                            msg += "<br />提单号：" + headData[i].MBLNO + "的“" + cntrnos.Substring(1) + "”等箱号未添加分箱明细！";
                        }

                        // Reloads every detail row for all containers of this booking at once
                        // through a subquery on op_ctn.
                        listdetail2 = GetOpCtnDetailList("[CTN_ID] in (select [CTN_ID] from op_ctn where BSNO='" + bsnoSql + "')");
                        for (int j = 0; j <= listdetail2.Count - 1; j++)
                        {
                            if (listdetail2[j].KINDPKGS == null || listdetail2[j].KINDPKGS == "")
                            {
                                // Searches the accumulated text so each container number gets the
                                // empty-package message at most once, even if several of its
                                // detail rows lack a package. The other detail messages are not
                                // deduplicated.
                                if (msg.IndexOf(listdetail2[j].CNTRNO + "”箱号的分箱包装不能为空！") < 0)
                                {
                                    msg += "<br />提单号：" + headData[i].MBLNO + "的“" + listdetail2[j].CNTRNO + "”箱号的分箱包装不能为空！";
                                }
                            }
                            else
                            {
                                // Detail package codes always use the "INTTR" table, whatever the
                                // carrier.
                                if (GetPackageEDICode(listdetail2[j].KINDPKGS, "INTTR").Trim() == "")
                                {
                                    msg += "<br />提单号：" + headData[i].MBLNO + "的“" + listdetail2[j].CNTRNO + "”箱号分箱包装EDI代码不能为空";
                                }
                            }
                            if (listdetail2[j].DESCRIPTION == null || listdetail2[j].DESCRIPTION == "")
                            {
                                msg += "<br />提单号：" + headData[i].MBLNO + "的“" + listdetail2[j].CNTRNO + "”箱号的分箱货描不能为空！";
                            }
                            else
                            {
                                // Detail descriptions get a limit of 70, twice the 35 used for
                                // header fields.
                                msg += formatlengthError(listdetail2[j].DESCRIPTION, 70, headData[i].MBLNO, "的“" + listdetail2[j].CNTRNO + "”箱号的分箱货物描述", 0, "");
                            }

                        }
                        // Sums detail pieces, weight and volume per container and keeps containers
                        // whose header totals differ. Example: a container with PKGS 10 and
                        // details of 4 and 5 gives PKGS_d 9 and is reported. The inner join leaves
                        // out containers without details, which were already reported above.
                        string sql = "SELECT * from (SELECT c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM,isnull(sum(d.PKGS),0) as PKGS_d,isnull(sum(d.KGS),0) as KGS_d,isnull(sum(d.CBM),0) as CBM_d from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.BSNO='" + bsnoSql + "' GROUP BY c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM) as a where PKGS<>PKGS_d or KGS<>KGS_d or CBM<>CBM_d ";
                        // If the query returns null, the reconciliation adds no messages.
                        DataSet ds = ALLDA.GetAllSQL(sql);
                        if (ds != null)
                        {
                            if (ds.Tables[0].Rows.Count > 0)
                            {
                                for (int k = 0; k <= ds.Tables[0].Rows.Count - 1; k++)
                                {
                                    // One message per mismatched container, quoting both header
                                    // and summed values for pieces, weight and volume.
                                    msg += "<br />提单号：" + headData[i].MBLNO + "的“" + ds.Tables[0].Rows[k]["CNTRNO"].ToString() + "”箱号的件（" + ds.Tables[0].Rows[k]["PKGS"].ToString() + "）、重（" + ds.Tables[0].Rows[k]["KGS"].ToString() + "）、尺（" + ds.Tables[0].Rows[k]["CBM"].ToString() + "）不等于其分箱件（" + ds.Tables[0].Rows[k]["PKGS_d"].ToString() + "）、重（" + ds.Tables[0].Rows[k]["KGS_d"].ToString() + "）、尺（" + ds.Tables[0].Rows[k]["CBM_d"].ToString() + "）的合计数！";
                                }
                            }
                        }
                    }

                    // Country-specific party data, checked only for "E" files: "USD" needs
                    // consignee and notify postcodes, "CANADA" only the consignee postcode.
                    if (amsmodels.BYCOUNTRY == "USD")
                    {
                        if (amsmodels.CONSIGNEEPOSTCODE == null || amsmodels.CONSIGNEEPOSTCODE == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 收货人邮编不能为空";
                        }
                        if (amsmodels.NOTIFYPARTYPOSTCODE == null || amsmodels.NOTIFYPARTYPOSTCODE == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 通知人邮编不能为空";
                        }
                    }
                    else if (amsmodels.BYCOUNTRY == "CANADA")
                    {
                        if (amsmodels.CONSIGNEEPOSTCODE == null || amsmodels.CONSIGNEEPOSTCODE == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 收货人邮编不能为空";
                        }
                    }
                    else if (amsmodels.BYCOUNTRY == "BRAZIL")
                    {
                        if (amsmodels.CONSIGNEECOUNTRY == null || amsmodels.CONSIGNEECOUNTRY == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 收货人国家代码不能为空";
                        }
                        if (amsmodels.CONSIGNEETAXNO == null || amsmodels.CONSIGNEETAXNO == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 收货人税号不能为空";
                        }

                        if (amsmodels.NOTIFYPARTYCOUNTRY == null || amsmodels.NOTIFYPARTYCOUNTRY == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 通知人国家代码不能为空";
                        }
                        if (amsmodels.NOTIFYPARTYTAXNO == null || amsmodels.NOTIFYPARTYTAXNO == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 通知人税号不能为空";
                        }
                        if (amsmodels.GOODSNCM == null || amsmodels.GOODSNCM == "")
                        {
                            msg += "<br />提单号：" + headData[i].MBLNO + " 货物NCM编码不能为空";
                        }
                    }
                }
            }
            // Callers treat an empty string as passing. Each message starts with "<br />", so the
            // joined text displays as separate HTML lines.
            return msg;
        }
    }
}
