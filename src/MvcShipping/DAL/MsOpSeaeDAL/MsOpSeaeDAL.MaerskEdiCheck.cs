/*
 * Checks shipment records before an EDI booking or bill file is built, and gathers every problem
 * into one HTML message instead of stopping at the first one. For each head record it loads the
 * matching bill and AMS records by BSNO. It then checks the operator's contact data, parties,
 * marks, descriptions, ports, packages, quantities, cargo type, freight terms, service and
 * contract. When isbill is 1, the bill record's marks, description, package code and quantities
 * replace the head's own, and its parties are checked as well. When filetype is "E", vessel,
 * voyage, issue place, containers with their split details, and country-specific AMS fields are
 * also checked. An empty result means no check added any text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CalbeRo.EntityDA;
using System.Data.SqlClient;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {

        /// <summary>
        /// Returns the accumulated error text for all records in headData. Each message starts with
        /// "&lt;br /&gt;", so the messages render as separate lines in HTML. Most messages name the
        /// master bill number so the user can find the record. carrier picks the separator argument
        /// given to formatlengthError ("HLCU" versus any other value) and turns on the COSU remark
        /// rule. filetype "E" adds the vessel, container and country checks.
        /// </summary>
        public static string IsCreateMAERSK(List<MsOpSeae> headData,string filetype,string filerole,int isbill,string carrier)
        {
            // One data-access object serves both raw SQL reads: the operator lookup and the
            // container total comparison.
            T_ALL_DA DA = new T_ALL_DA();
            // Messages are only ever appended. Nothing is removed, so the order of the checks
            // below is the order of the messages.
            string strwrong = "";
            foreach (MsOpSeae thisline in headData)
            {
                // The bill and AMS records are fetched once per head record by its BSNO and reused
                // by every later check. The bill record is read only inside isbill == 1 branches,
                // but the AMS record is read unconditionally.
                MsOpSeaeBill billthisline = GetBillData("BSNO='" + SqlText(thisline.BSNO) + "'");
                MsOpSeaeAms amsthisline = GetAmsData("BSNO='" + SqlText(thisline.BSNO) + "'");
                // The operator's display name is needed to look up their English name, phone and
                // email. An empty name is reported, and the lookup is skipped.
                if (thisline.OP == null || thisline.OP == "")
                {
                    strwrong = strwrong + "<br />操作不能为空";
                }
                else
                {
                    // Joins the user table to its base-info table and matches on SHOWNAME. Only
                    // the first matching row is examined. If no row matches, none of the three
                    // contact checks below adds a message.
                    DataSet USERINFO = DA.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + SqlText(thisline.OP.ToString()) + "'");
                    if (USERINFO != null)
                    {
                        if (USERINFO.Tables[0].Rows.Count > 0)
                        {
                            if (USERINFO.Tables[0].Rows[0]["USERNAME"].ToString().Trim() == "")
                            {
                                strwrong = strwrong + "<br />操作的英文名不能为空";
                            }
                            if (USERINFO.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() == "")
                            {
                                strwrong = strwrong + "<br />操作的电话不能为空";
                            }
                            if (USERINFO.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() == "")
                            {
                                strwrong = strwrong + "<br />操作的邮箱不能为空";
                            }
                        }
                    }
                }
                // Dangerous cargo, and any service with a DOOR end, needs an EDI contact person
                // with phone and email in the AMS record.
                if (thisline.CARGOID == "D" || thisline.SERVICE == "DOOR-DOOR" || thisline.SERVICE == "DOOR-CY" || thisline.SERVICE == "CY-DOOR")
                {
                    if (amsthisline.ATTN == null || amsthisline.ATTN == "")
                    {
                        strwrong = strwrong + "<br />EDI信息联系人不能为空";
                    }
                    if (amsthisline.ATTNTEL == null || amsthisline.ATTNTEL == "")
                    {
                        strwrong = strwrong + "<br />EDI信息联系人电话不能为空";
                    }
                    if (amsthisline.ATTNEMAIL == null || amsthisline.ATTNEMAIL == "")
                    {
                        strwrong = strwrong + "<br />EDI信息联系人邮箱不能为空";
                    }
                }
                if (thisline.MBLNO == null || thisline.MBLNO == "")
                {
                    strwrong = strwrong + "<br />主提单号不能为空";
                }
                // With isbill == 1 the bill record must carry its own master bill number as well
                // as the head.
                if (isbill == 1)
                {
                    if (billthisline.MBLNO == null || billthisline.MBLNO == "")
                    {
                        strwrong = strwrong + "<br />分票提单主提单号不能为空";
                    }
                }
                
                // The freight term is also read later: its PREPAID or COLLECT wording decides
                // which payment place must resolve to an EDI code.
                if (thisline.BLFRT == null || thisline.BLFRT == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 付费方式不能为空";
                }
                // Vessel and voyage are required only for filetype "E".
                if (filetype == "E")
                {
                    if (thisline.VESSEL == null || thisline.VESSEL == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 船名不能为空";
                    }
                    if (thisline.VOYNO == null || thisline.VOYNO == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 航次不能为空";
                    }
                }
                
                // A remark that is blank or still contains the phrase "PLEASE BOOK OCEAN CARRIER"
                // counts as not filled in. For carrier COSU this asks for the sales marketing
                // code; for other carriers nothing is reported. Such a remark also skips the
                // double-byte character check in the else branch.
                if (thisline.EDIREMARK.IndexOf("PLEASE BOOK OCEAN CARRIER") > -1 || thisline.EDIREMARK.ToString().Trim() == "")
                {
                    if (carrier == "COSU")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 请在EDI备注中输入:COSCO 销售的营销代码（此代码船公司会直接提供）";
                    }
                }
                else
                {
                    if (StringIsChinese(thisline.EDIREMARK))
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " EDI备注中含有中文或双字节字符";
                    }
                }
                if (thisline.CARRIER == null || thisline.CARRIER == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 船公司不能为空";
                }
                else
                {
                    // A carrier that is present but has no EDI code from GetCustEdi is reported
                    // separately from a missing carrier.
                    if (GetCustEdi(thisline.CARRIER) == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 船公司EDI代码不能为空";
                    }
                }
                
                // A non-empty BYCOUNTRY switches the shipper, consignee and notify checks to the
                // AMS party fields; otherwise the head record's own parties are checked. Each
                // party follows the same steps: empty, then double-byte characters, then the
                // formatted length check whose returned text is appended.
                if (amsthisline.BYCOUNTRY != "")
                {
                    if (amsthisline.AMSSHIPPER == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsthisline.AMSSHIPPER))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS发货人含有中文或双字节字符";
                        }
                        else
                        {
                            // HLCU gets "-" and other carriers "*" as the last argument. The
                            // consignee uses two of these characters and the notify party three,
                            // so the three parties pass different values to formatlengthError.
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSSHIPPER, 35, thisline.MBLNO, "AMS发货人", 5, "-");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSSHIPPER, 35, thisline.MBLNO, "AMS发货人", 5, "*");
                            }
                        }
                    }
                }
                else
                {
                    if (thisline.SHIPPER == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(thisline.SHIPPER))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 发货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(thisline.SHIPPER, 35, thisline.MBLNO, "发货人", 5, "-");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(thisline.SHIPPER, 35, thisline.MBLNO, "发货人", 5, "*");
                            }
                        }
                    }
                }

                // The bill's shipper is checked in addition to the head or AMS shipper, not
                // instead of it. The same holds for the bill's consignee and notify party below.
                if (isbill == 1)
                {
                    if (billthisline.SHIPPER == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billthisline.SHIPPER))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单发货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(billthisline.SHIPPER, 35, thisline.MBLNO, "分单发货人", 5, "-");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(billthisline.SHIPPER, 35, thisline.MBLNO, "分单发货人", 5, "*");
                            }
                        }
                    }
                }
                if (amsthisline.BYCOUNTRY != "")
                {
                    if (amsthisline.AMSCONSIGNEE == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsthisline.AMSCONSIGNEE))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSCONSIGNEE, 35, thisline.MBLNO, "AMS收货人", 5, "--");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSCONSIGNEE, 35, thisline.MBLNO, "AMS收货人", 5, "**");
                            }                            
                        }
                    }
                }
                else
                {
                    if (thisline.CONSIGNEE == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(thisline.CONSIGNEE))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(thisline.CONSIGNEE, 35, thisline.MBLNO, "收货人", 5, "--");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(thisline.CONSIGNEE, 35, thisline.MBLNO, "收货人", 5, "**");
                            }
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (billthisline.CONSIGNEE == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billthisline.CONSIGNEE))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单收货人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(billthisline.CONSIGNEE, 35, thisline.MBLNO, "分单收货人", 5 , "--");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(billthisline.CONSIGNEE, 35, thisline.MBLNO, "分单收货人", 5, "**");
                            }
                        }
                    }
                }
                if (amsthisline.BYCOUNTRY != "")
                {
                    if (amsthisline.AMSNOTIFYPARTY == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS通知人不能为空";
                    }
                    else
                    {

                        if (StringIsChinese(amsthisline.AMSNOTIFYPARTY))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " AMS通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSNOTIFYPARTY, 35, thisline.MBLNO, "AMS通知人", 5, "---");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(amsthisline.AMSNOTIFYPARTY, 35, thisline.MBLNO, "AMS通知人", 5, "***");
                            }
                        }
                    }
                }
                else
                {
                    if (thisline.NOTIFYPARTY == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 通知人不能为空";
                    }
                    else
                    {

                        if (StringIsChinese(thisline.NOTIFYPARTY))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(thisline.NOTIFYPARTY, 35, thisline.MBLNO, "通知人", 5, "---");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(thisline.NOTIFYPARTY, 35, thisline.MBLNO, "通知人", 5, "***");
                            }
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (billthisline.NOTIFYPARTY == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billthisline.NOTIFYPARTY))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分单通知人含有中文或双字节字符";
                        }
                        else
                        {
                            if (carrier == "HLCU")
                            {
                                strwrong = strwrong + formatlengthError(billthisline.NOTIFYPARTY, 35, thisline.MBLNO, "分单通知人", 5, "---");
                            }
                            else
                            {
                                strwrong = strwrong + formatlengthError(billthisline.NOTIFYPARTY, 35, thisline.MBLNO, "分单通知人", 5, "***");
                            }
                        }
                    }
                }
                // The service term fixes which address the EDI record needs. CY-DOOR needs the
                // door address, and DOOR-CY needs the contact address. Each address must also be
                // free of double-byte characters.
                if (thisline.SERVICE == "CY-DOOR")
                {
                    if (amsthisline.DOORADDR == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 运输条款为:CY-DOOR，EDI信息中的DOOR地址不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsthisline.DOORADDR))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " DOOR地址含有中文或双字节字符";
                        }
                    }
                }
                if (thisline.SERVICE == "DOOR-CY")
                {
                    if (amsthisline.ATTNADDR == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 运输条款为:DOOR-CY，EDI信息中的联系人地址不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsthisline.ATTNADDR))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 联系人地址含有中文或双字节字符";
                        }
                    }
                }
                // For marks and cargo description the bill record replaces the head's fields. Both
                // call formatlengthError with 0 and an empty separator instead of the party
                // values.
                if (isbill == 1)
                {
                    if (billthisline.MARKS == "")
                    {
                        // This message and the split package message below show the bill record's
                        // MBLNO, while the other split messages show the head's.
                        strwrong = strwrong + "<br />提单号：" + billthisline.MBLNO + "分票唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billthisline.MARKS))
                        {
                            strwrong = strwrong + "<br />提单号：" + billthisline.MBLNO + "分票唛头含有中文或双字节字符";
                        }
                        else
                        {
                            strwrong = strwrong + formatlengthError(billthisline.MARKS, 35, thisline.MBLNO, "分票唛头", 0, "");
                        }
                    }
                }
                else
                {
                    if (thisline.MARKS == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(thisline.MARKS))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 唛头含有中文或双字节字符";
                        }
                        else
                        {
                            strwrong = strwrong + formatlengthError(thisline.MARKS, 35, thisline.MBLNO, "唛头", 0, "");
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (billthisline.DESCRIPTION == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分票货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billthisline.DESCRIPTION))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分票货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            strwrong = strwrong + formatlengthError(billthisline.DESCRIPTION, 35, thisline.MBLNO, "分票货物描述", 0, "");
                        }
                    }
                }
                else
                {
                    if (thisline.DESCRIPTION == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(thisline.DESCRIPTION))
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            strwrong = strwrong + formatlengthError(thisline.DESCRIPTION, 35, thisline.MBLNO, "货物描述", 0, "");
                        }
                    }
                }

                // Port codes are resolved through GetPortEDICode with "MAERSK" from the port IDs.
                // The port names are checked separately, so a port can fail on its code, its name,
                // or both.
                if (GetPortEDICode(thisline.PORTLOADID, "MAERSK") == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 装货港代码不能为空";
                }
                if (thisline.PORTLOAD == null || thisline.PORTLOAD == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 装货港不能为空";
                }
                // An empty sailing date ends validation at once. The messages gathered so far are
                // returned, and no later check or later record in headData is examined.
                if (thisline.ETD == null || thisline.ETD == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 开船日期不能为空";
                    return strwrong;
                }
                if (GetPortEDICode(thisline.PORTDISCHARGEID, "MAERSK") == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 卸货港代码不能为空";
                }
                if (thisline.PORTDISCHARGE == null || thisline.PORTDISCHARGE == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 卸货港不能为空";
                }
                // The package kind used for the EDI package code comes from the bill record when
                // isbill == 1, otherwise from the head.
                if (isbill != 1)
                {
                    if (GetPackageEDICode(thisline.KINDPKGS, "MAERSK").Trim() == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 包装EDI代码不能为空";
                    }
                }
                else
                {
                    if (GetPackageEDICode(billthisline.KINDPKGS, "MAERSK").Trim() == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + billthisline.MBLNO + "分票包装EDI代码不能为空";
                    }
                }
                // A count, weight or volume of exactly 0 is treated as missing. The values checked
                // come from the same record that supplied the package kind.
                if (isbill != 1)
                {
                    if (thisline.PKGS == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物件数不能为空";
                    }
                    if (thisline.KGS == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物重量不能为空";
                    }
                    if (thisline.CBM == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物尺码不能为空";
                    }
                }
                else
                {
                    if (billthisline.PKGS == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分票货物件数不能为空";
                    }
                    if (billthisline.KGS == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分票货物重量不能为空";
                    }
                    if (billthisline.CBM == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 分票货物尺码不能为空";
                    }
                }
                // CARGOID drives extra fields. "D" needs a dangerous-goods class and UN number,
                // and "R" needs a set temperature. Any other non-empty value adds nothing here.
                if (thisline.CARGOID == null || thisline.CARGOID == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物标示不能为空";
                }
                if (thisline.CARGOID == "D")
                {
                    if (thisline.DCLASS == null || thisline.DCLASS == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 危险品分类不能为空";
                    }
                    if (thisline.DUNNO == null || thisline.DUNNO == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 危险品编号不能为空";
                    }
                }
                if (thisline.CARGOID == "R")
                {
                    if (thisline.TEMPSET == null || thisline.TEMPSET == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 设置温度不能为空";
                    }
                }
                
                // A null freight term skips these checks, since the empty check above already
                // reported it. A term that contains both
                // PREPAID and COLLECT needs both the prepaid place and the payable place to
                // resolve.
                if (thisline.BLFRT != null && thisline.BLFRT.IndexOf("PREPAID") >= 0)
                {
                    if (GetPortEDICodeByEname(thisline.PREPARDAT, "MAERSK") == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 预付地点或预付地点EDI代码不能为空";
                    }
                }
                if (thisline.BLFRT != null && thisline.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    if (GetPortEDICodeByEname(thisline.PAYABLEAT, "MAERSK") == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 到付地点或到付地点EDI代码不能为空";
                    }
                }
                // The issue place is resolved through GetPortEDICode, the same lookup used for the
                // load and discharge port IDs, and is required only for filetype "E".
                if (filetype == "E")
                {
                    if (GetPortEDICode(thisline.ISSUEPLACE, "MAERSK") == "")
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 签单地点或到签单地点EDI代码不能为空";
                    }
                }
                // An empty service term never matches the door comparisons above, so this is the
                // only message it produces.
                if (thisline.SERVICE == null || thisline.SERVICE == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 运输条款不能为空";
                }
                if (thisline.CONTRACTNO == null || thisline.CONTRACTNO == "")
                {
                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 运费协议号不能为空";
                }
                // The container checks use a key that depends on isbill: the head's BSNO, or the
                // bill record's AS_ID. This key drives the container list, the split-detail query
                // and the total comparison.
                if (filetype == "E")
                {
                    string BSNO = "";
                    if (isbill != 1)
                        BSNO = thisline.BSNO;
                    else
                        BSNO = billthisline.AS_ID;
                    // containno collects the numbers of containers that have no split-detail rows,
                    // each preceded by "、". ctncount counts containers that have split details,
                    // and bodycount counts all containers.
                    string containno = "";
                    int bodycount = 0;
                    int ctncount = 0;
                    List<MsOpSeaeDetail> bodyfeeList = GetBodyList("BSNO='" + SqlText(BSNO) + "'");
                    // With no containers the loop below does nothing and ctncount stays 0, so all
                    // split-detail checks are skipped as well.
                    if (bodyfeeList.Count == 0)
                    {
                        strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 集装箱信息不能为空";
                    }

                    foreach (MsOpSeaeDetail thisbodyline in bodyfeeList)
                    {
                        // The container type EDI code is looked up with "HANJIN" as the second
                        // argument, unlike the "MAERSK" used for ports and packages.
                        if (GetCtnEDICode(thisbodyline.CTNALL, "HANJIN") == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 集装箱箱型EDI代码不能为空";
                        }
                        if (thisbodyline.CNTRNO == null || thisbodyline.CNTRNO == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 箱号不能为空";
                        }
                        // One lookup per container, by CTN_ID, only to learn whether any
                        // split-detail rows exist for it.
                        List<MsOpCtnDetail> opCTNthisline = GetOpCtnDetailList("[CTN_ID]='" + SqlText(thisbodyline.CTN_ID.ToString()) + "'");
                        if (opCTNthisline.Count > 0)
                        {
                            ctncount = ctncount + 1;
                        }
                        else
                        {
                            containno = containno + "、" + thisbodyline.CNTRNO;
                        }
                        bodycount = bodycount + 1;
                    }
                    // Split details are checked only when at least one container has them. If none
                    // of the containers has details, no split message is produced. For example,
                    // with 3 containers of which 2 have details, ctncount is 2 and bodycount is 3,
                    // so the third container is named as lacking details.
                    if (ctncount > 0)
                    {
                        if (ctncount != bodycount)
                        {
                            // Substring(1) drops the leading "、" from containno. For example,
                            // containers A and B without details give "、A、B", which becomes "A、B".
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + "的“" + containno.Substring(1) + "”等箱号未添加分箱明细！";
                        }
                        // Loads every split-detail row belonging to any container under the same
                        // key, using a subquery on op_ctn.
                        List<MsOpCtnDetail> opCTNDetailList = GetOpCtnDetailList("[CTN_ID] in (select [CTN_ID] from op_ctn where BSNO='" + SqlText(BSNO) + "')");
                        foreach (MsOpCtnDetail opCTNDetailthisline in opCTNDetailList)
                        {
                            if (opCTNDetailthisline.HSCODE == null || opCTNDetailthisline.HSCODE == "")
                            {
                                // A container may have several detail rows with no HS code.
                                // Searching the message text for this container's HS phrase means
                                // that phrase is reported once per container number.
                                if (strwrong.IndexOf(opCTNDetailthisline.CNTRNO + "”箱号的分箱HS编码不能为空！") < 0)
                                {
                                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + "的“" + opCTNDetailthisline.CNTRNO + "”箱号的分箱HS编码不能为空！";
                                }
                            }
                            if (opCTNDetailthisline.DESCRIPTION == null || opCTNDetailthisline.DESCRIPTION == "")
                            {
                                strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + "的“" + opCTNDetailthisline.CNTRNO + "”箱号的分箱货描不能为空！";
                            }
                            else
                            {
                                // Split-detail descriptions pass 70 to formatlengthError, where
                                // the bill-level marks and descriptions pass 35.
                                strwrong = strwrong + formatlengthError(opCTNDetailthisline.DESCRIPTION, 70, thisline.MBLNO, "的“" + opCTNDetailthisline.CNTRNO + "”箱号的分箱货物描述", 0, "");
                            }

                        }
                        // Sums each container's split-detail count, weight and volume and keeps
                        // only containers whose own figures differ from those sums. The INNER JOIN
                        // leaves out containers with no detail rows. For example, a container with
                        // PKGS 100 and detail rows of 60 and 30 has PKGS_d 90 and is returned.
                        string opCTNDetailSql = "SELECT * from (SELECT c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM,isnull(sum(d.PKGS),0) as PKGS_d,isnull(sum(d.KGS),0) as KGS_d,isnull(sum(d.CBM),0) as CBM_d from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.BSNO='" + SqlText(BSNO) + "' GROUP BY c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM) as a where PKGS<>PKGS_d or KGS<>KGS_d or CBM<>CBM_d";
                        DataSet opCTNDetailds = DA.GetAllSQL(opCTNDetailSql);
                        if (opCTNDetailds != null)
                        {
                            if (opCTNDetailds.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < opCTNDetailds.Tables[0].Rows.Count; i++)
                                {
                                    // One message per mismatched container, showing its own count,
                                    // weight and volume next to the split totals in the same
                                    // order.
                                    strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + "的“" + opCTNDetailds.Tables[0].Rows[i]["CNTRNO"] + "”箱号的件（" + opCTNDetailds.Tables[0].Rows[i]["PKGS"] + "）、重（" + opCTNDetailds.Tables[0].Rows[i]["KGS"] + "）、尺（" + opCTNDetailds.Tables[0].Rows[i]["CBM"] + "）不等于其分箱件（" + opCTNDetailds.Tables[0].Rows[i]["PKGS_d"] + "）、重（" + opCTNDetailds.Tables[0].Rows[i]["KGS_d"] + "）、尺（" + opCTNDetailds.Tables[0].Rows[i]["CBM_d"] + "）的合计数！";
                                }
                            }
                        }
                    }

                    // Country-specific AMS fields are checked only inside the filetype "E" branch.
                    // BYCOUNTRY "USD" needs consignee and notify postcodes, "CANADA" only the
                    // consignee postcode, and "BRAZIL" country codes and tax numbers for both
                    // parties plus the goods NCM code. Any other value adds nothing.
                    if (amsthisline.BYCOUNTRY == "USD")
                    {
                        if (amsthisline.CONSIGNEEPOSTCODE == null || amsthisline.CONSIGNEEPOSTCODE == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人邮编不能为空";
                        }
                        if (amsthisline.NOTIFYPARTYPOSTCODE == null || amsthisline.NOTIFYPARTYPOSTCODE == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 通知人邮编不能为空";
                        }
                    }
                    else if (amsthisline.BYCOUNTRY == "CANADA")
                    {
                        if (amsthisline.CONSIGNEEPOSTCODE == null || amsthisline.CONSIGNEEPOSTCODE == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人邮编不能为空";
                        }
                    }
                    else if (amsthisline.BYCOUNTRY == "BRAZIL")
                    {
                        if (amsthisline.CONSIGNEECOUNTRY == null || amsthisline.CONSIGNEECOUNTRY == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人国家代码不能为空";
                        }
                        if (amsthisline.CONSIGNEETAXNO == null || amsthisline.CONSIGNEETAXNO == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 收货人税号不能为空";
                        }
                        if (amsthisline.NOTIFYPARTYCOUNTRY == null || amsthisline.NOTIFYPARTYCOUNTRY == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 通知人国家代码不能为空";
                        }
                        if (amsthisline.NOTIFYPARTYTAXNO == null || amsthisline.NOTIFYPARTYTAXNO == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 通知人税号不能为空";
                        }
                        if (amsthisline.GOODSNCM == null || amsthisline.GOODSNCM == "")
                        {
                            strwrong = strwrong + "<br />提单号：" + thisline.MBLNO + " 货物NCM编码不能为空";
                        }
                    }
                }
            }
            // Reached after every record has been checked. An empty string here means no check
            // added any message.
            return strwrong;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal in the filters
        /// built above. For example, AB'C becomes AB''C. A null value stays null, and concatenating
        /// it into "BSNO='" + ... + "'" yields BSNO=''.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
