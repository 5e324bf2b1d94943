/*
 * Checks a list of sea export bookings before an OOCL EDI export and collects every problem into
 * one HTML string, with each message starting with "<br />". An empty result means no check
 * failed. For each booking it loads the split bill record and the AMS record by BSNO and reads the
 * operator's user row with raw SQL. It looks up carrier, port, package and container-type EDI
 * codes through helper methods. Passing "E" as filetype adds vessel, voyage, delivery, issue
 * place, container and destination-country checks. Passing 1 as isbill moves the cargo, marks and
 * party checks onto the split bill record.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;
using System.Web;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    public partial class MsOpSeaeDAL
    {
        #region OOCL导出
        /// <summary>
        /// OOCL导出检验
        /// </summary>
        public static string IsCreateOOCL(List<MsOpSeae> headData, string filetype,string filerole,int isbill)
        {
            // One data-access object serves both raw SQL queries below: the operator user lookup
            // and the per-container totals comparison.
            T_ALL_DA ta_tall = new T_ALL_DA();
            // Messages are appended to this string and never removed. An empty string is therefore
            // the only signal that every booking passed.
            string result = "";

            foreach (MsOpSeae entity in headData)
            {
                // Single quotes in BSNO are doubled so the value can sit inside a SQL string
                // literal, and a null BSNO becomes an empty string. The bill and AMS records are
                // loaded for every booking, even when isbill is not 1.
                MsOpSeaeBill billentity = GetBillData("BSNO='" + (entity.BSNO ?? "").Replace("'", "''") + "'");
                MsOpSeaeAms amsentity = GetAmsData("BSNO='" + (entity.BSNO ?? "").Replace("'", "''") + "'");

                //操作
                if (entity.OP == null || entity.OP == "")
                {
                    // A missing operator is reported once, and the user lookup in the else branch
                    // is skipped.
                    result = result + "<br />操作不能为空";
                }
                else
                {
                    //先验证操作的英文名是否存在为空
                    DataSet ds_user = ta_tall.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + entity.OP.ToString().Replace("'", "''") + "'");
                    // The user is matched on SHOWNAME and only the first row is read. If no row
                    // matches, nothing is reported, so an operator name missing from the user
                    // table passes this check silently.
                    if (ds_user != null)
                    {
                        if (ds_user.Tables[0].Rows.Count > 0)
                        {
                            if (ds_user.Tables[0].Rows[0]["USERNAME"].ToString().Trim() == "")
                                result = result + "<br />操作的英文名不能为空";
                            if (ds_user.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() == "")
                                result = result + "<br />操作的电话不能为空";
                            if (ds_user.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() == "")
                                result = result + "<br />操作的邮箱不能为空";
                        }
                    }
                }

                //当为门-门，门-场，场-门时，ams数据栏位必填
                if (entity.CARGOID == "D" || entity.SERVICE == "DOOR-DOOR" || entity.SERVICE == "DOOR-CY" || entity.SERVICE == "CY-DOOR")
                {
                    // CARGOID "D" is also the dangerous-goods code checked further down, so
                    // dangerous cargo needs AMS contact name, phone and email even on a
                    // port-to-port service.
                    if (amsentity.ATTN == null || amsentity.ATTN == "")
                    {
                        result = result + "<br />EDI信息联系人不能为空";
                    }
                    if (amsentity.ATTNTEL == null || amsentity.ATTNTEL == "")
                    {
                        result = result + "<br />EDI信息联系人电话不能为空";
                    }
                    if (amsentity.ATTNEMAIL == null || amsentity.ATTNEMAIL == "")
                    {
                        result = result + "<br />EDI信息联系人邮箱不能为空";
                    }
                }

                // The master bill number appears in almost every later message. When it is empty,
                // those messages carry an empty number.
                if (entity.MBLNO == null || entity.MBLNO == "")
                {
                    result = result + "<br />主提单号不能为空";
                }
                // This if has no braces, so only the following bill-number check depends on isbill
                // being 1.
                if (isbill == 1)
                    if (billentity.MBLNO == null || billentity.MBLNO == "")
                    {
                        result = result + "<br />分票提单主提单号不能为空";
                    }
                // Only empty payment terms are reported here. The PREPAID and COLLECT place checks
                // near the end depend on this same field.
                if (entity.BLFRT == null || entity.BLFRT == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 付费方式不能为空";
                }
                // Vessel and voyage are required only for filetype "E".
                if (filetype == "E")
                {
                    if (entity.VESSEL == null || entity.VESSEL == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 船名不能为空";
                    }
                    if (entity.VOYNO == null || entity.VOYNO == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 航次不能为空";
                    }
                }

                //验证EDI备注是否含有中文及双字节
                if (entity.EDIREMARK.IndexOf("PLEASE BOOK OCEAN CARRIER") > -1 || entity.EDIREMARK.ToString().Trim() == "")//判断EDI备注是否有前端附带返回的起始语句
                {
                }
                else
                {
                    // The remark is skipped when it contains the phrase the front end adds, or
                    // when it is blank after trimming. Otherwise a Chinese or double-byte hit is
                    // reported and the length check is skipped. Only a clean remark goes to
                    // formatlengthError with 70 and 5.
                    if (StringIsChinese(entity.EDIREMARK))
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " EDI备注中含有中文或双字节字符";
                    }
                    else
                    {
                        result += formatlengthError(entity.EDIREMARK, 70, entity.MBLNO, "EDI备注", 5, "");
                    }
                }

                // An empty carrier is reported by itself. A carrier is only looked up in
                // GetCustEdi when it is filled, so at most one of the two carrier messages
                // appears.
                if (entity.CARRIER == null || entity.CARRIER == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 船公司不能为空";
                }
                else
                {
                    // An empty EDI code returned for a filled carrier is reported as a missing
                    // carrier EDI code.
                    if (GetCustEdi(entity.CARRIER) == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 船公司EDI代码不能为空";
                    }
                }

                // A non-empty BYCOUNTRY switches the shipper, consignee and notify-party checks
                // from the booking fields to the AMS fields. Only the empty string selects the
                // booking fields, so a null BYCOUNTRY also takes the AMS branch.
                if (amsentity.BYCOUNTRY != "")
                {
                    if (amsentity.AMSSHIPPER == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " AMS发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsentity.AMSSHIPPER))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " AMS发货人含有中文或双字节字符";
                        }
                        else
                        {
                            // Each party follows the same order: empty, then Chinese or
                            // double-byte, then the length check. All three parties pass 30 and 5
                            // to formatlengthError and differ only in the last argument: "*" for
                            // shipper, "**" for consignee, "***" for notify party.
                            result += formatlengthError(amsentity.AMSSHIPPER, 30, entity.MBLNO, "AMS发货人", 5, "*");
                        }
                    }
                }
                else
                {
                    if (entity.SHIPPER == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(entity.SHIPPER))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 发货人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(entity.SHIPPER, 30, entity.MBLNO, "发货人", 5, "*");
                        }
                    }
                }

                // With isbill set to 1, the split bill shipper is checked in addition to the
                // master or AMS shipper above, not instead of it.
                if (isbill == 1)
                {
                    if (billentity.SHIPPER == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分单发货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billentity.SHIPPER))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 分单发货人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(billentity.SHIPPER, 30, entity.MBLNO, "分单发货人", 5, "*");
                        }
                    }
                }

                // The consignee uses the same BYCOUNTRY switch as the shipper, so both parties
                // always come from the same source.
                if (amsentity.BYCOUNTRY != "")
                {
                    if (amsentity.AMSCONSIGNEE == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " AMS收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsentity.AMSCONSIGNEE))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " AMS收货人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(amsentity.AMSCONSIGNEE, 30, entity.MBLNO, "AMS收货人", 5, "**");
                        }
                    }
                }
                else
                {
                    if (entity.CONSIGNEE == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(entity.CONSIGNEE))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 收货人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(entity.CONSIGNEE, 30, entity.MBLNO, "收货人", 5, "**");
                        }
                    }
                }

                // The split bill consignee is an additional check and follows the same empty,
                // Chinese, length order.
                if (isbill == 1)
                {
                    if (billentity.CONSIGNEE == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分单收货人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billentity.CONSIGNEE))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 分单收货人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(billentity.CONSIGNEE, 30, entity.MBLNO, "分单收货人", 5, "**");
                        }
                    }
                }

                // The notify party follows the same BYCOUNTRY switch and check order as shipper
                // and consignee.
                if (amsentity.BYCOUNTRY != "")
                {
                    if (amsentity.AMSNOTIFYPARTY == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " AMS通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(amsentity.AMSNOTIFYPARTY))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " AMS通知人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(amsentity.AMSNOTIFYPARTY, 30, entity.MBLNO, "AMS通知人", 5, "***");
                        }
                    }
                }
                else
                {
                    if (entity.NOTIFYPARTY == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(entity.NOTIFYPARTY))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 通知人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(entity.NOTIFYPARTY, 30, entity.MBLNO, "通知人", 5, "***");
                        }
                    }
                }

                // The split bill notify party is checked only when isbill is 1.
                if (isbill == 1)
                {
                    if (billentity.NOTIFYPARTY == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分单通知人不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billentity.NOTIFYPARTY))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 分单通知人含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(billentity.NOTIFYPARTY, 30, entity.MBLNO, "分单通知人", 5, "***");
                        }
                    }
                }

                // CY-DOOR needs a door address and DOOR-CY needs a contact address. Only the empty
                // and Chinese checks apply to these, with no length check.
                if (entity.SERVICE == "CY-DOOR")
                {
                    if (amsentity.DOORADDR == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 运输条款为:CY-DOOR，EDI信息中的DOOR地址不能为空";
                    }
                    else if (StringIsChinese(amsentity.DOORADDR))
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " DOOR地址含有中文或双字节字符";
                    }
                }
                // DOOR-CY checks the AMS contact address, which is a different field from the door
                // address used for CY-DOOR.
                if (entity.SERVICE == "DOOR-CY")
                {
                    if (amsentity.ATTNADDR == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 运输条款为:DOOR-CY，EDI信息中的联系人地址不能为空";
                    }
                    else if (StringIsChinese(amsentity.ATTNADDR))
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 联系人地址含有中文或双字节字符";
                    }
                }

                // Unlike the party checks, marks come from only one source: the split bill when
                // isbill is 1, otherwise the booking. The empty and Chinese messages for split
                // marks show the bill's MBLNO, while the length check is given the booking's
                // MBLNO.
                if (isbill == 1)
                {
                    if (billentity.MARKS == "")
                    {
                        result = result + "<br />提单号：" + billentity.MBLNO + "分票唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billentity.MARKS))
                        {
                            result = result + "<br />提单号：" + billentity.MBLNO + "分票唛头含有中文或双字节字符";
                        }
                        else
                        {
                            // Marks use width 35 and 0 for the fifth argument, unlike the 30 and 5
                            // used for the parties.
                            result += formatlengthError(billentity.MARKS, 35, entity.MBLNO, "分票唛头", 0, "");
                        }
                    }
                }
                else
                {
                    if (entity.MARKS == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(entity.MARKS))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 唛头含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(entity.MARKS, 35, entity.MBLNO, "唛头", 0, "");
                        }
                    }
                }

                // Cargo description also comes from only one source and goes to formatlengthError
                // with 30 and 0.
                if (isbill == 1)
                {
                    if (billentity.DESCRIPTION == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分票货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(billentity.DESCRIPTION))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 分票货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(billentity.DESCRIPTION, 30, entity.MBLNO, "分票货物描述", 0, "");
                        }
                    }
                }
                else
                {
                    if (entity.DESCRIPTION == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(entity.DESCRIPTION))
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            result += formatlengthError(entity.DESCRIPTION, 30, entity.MBLNO, "货物描述", 0, "");
                        }
                    }
                }

                // Load and discharge ports are looked up by their id fields with the carrier key
                // "OOCL". The name fields are checked separately, so a port can fail on its code,
                // its name, or both.
                if (GetPortEDICode(entity.PORTLOADID, "OOCL") == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 装货港代码不能为空";
                }
                if (entity.PORTLOAD == null || entity.PORTLOAD == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 装货港不能为空";
                }
                // An empty ETD returns immediately with the messages collected so far. The
                // remaining checks for this booking are not run, and neither are the checks for
                // any booking that follows it in the list.
                if (entity.ETD == null || entity.ETD == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 开船日期不能为空";
                    return result;
                }
                if (GetPortEDICode(entity.PORTDISCHARGEID, "OOCL") == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 卸货港代码不能为空";
                }
                if (entity.PORTDISCHARGE == null || entity.PORTDISCHARGE == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 卸货港不能为空";
                }
                // The place of delivery code and name are required only for filetype "E".
                if (filetype == "E")
                {
                    if (GetPortEDICode(entity.PLACEDELIVERYID, "OOCL") == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 交货地代码不能为空";
                    }
                    if (entity.PLACEDELIVERY == null || entity.PLACEDELIVERY == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 交货地不能为空";
                    }
                }

                // The package code lookup is trimmed before the comparison, so a code made only of
                // spaces counts as missing.
                if (isbill != 1)
                {
                    if (GetPackageEDICode(entity.KINDPKGS, "OOCL").Trim() == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 包装EDI代码不能为空";
                    }
                }
                else
                {
                    if (GetPackageEDICode(billentity.KINDPKGS, "OOCL").Trim() == "")
                    {
                        result = result + "<br />提单号：" + billentity.MBLNO + "分票包装EDI代码不能为空";
                    }
                }

                // Zero counts as missing for pieces, weight and volume. For example, a booking
                // with PKGS 0 and KGS 1200 gets only the pieces message.
                if (isbill != 1)
                {
                    if (entity.PKGS==0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 货物件数不能为空";
                    }
                    if (entity.KGS == 0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 货物重量不能为空";
                    }
                    if (entity.CBM == 0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 货物尺码不能为空";
                    }
                }
                else
                {
                    if (billentity.PKGS ==0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分票货物件数不能为空";
                    }
                    if (billentity.KGS ==0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分票货物重量不能为空";
                    }
                    if (billentity.CBM == 0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 分票货物尺码不能为空";
                    }
                }
                // CARGOID drives the extra checks below: "D" needs a dangerous class and UN
                // number, and "R" needs a set temperature. Any other non-empty value adds nothing.
                if (entity.CARGOID == null || entity.CARGOID == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 货物标示不能为空";
                }
                if (entity.CARGOID == "D")
                {
                    if (entity.DCLASS == null || entity.DCLASS == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 危险品分类不能为空";
                    }
                    if (entity.DUNNO == null || entity.DUNNO == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 危险品编号不能为空";
                    }
                }
                if (entity.CARGOID == "R")
                {
                    if (entity.TEMPSET == null || entity.TEMPSET == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 设置温度不能为空";
                    }
                }
                // BLFRT is searched for a substring, so a value that contains both PREPAID and
                // COLLECT needs both places. These places are looked up by English name, not by
                // id. A null BLFRT, already reported earlier, skips both place checks.
                if (entity.BLFRT != null && entity.BLFRT.IndexOf("PREPAID") >=0)
                {
                    if (GetPortEDICodeByEname(entity.PREPARDAT, "OOCL") == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 预付地点或预付地点EDI代码不能为空";
                    }
                }
                if (entity.BLFRT != null && entity.BLFRT.IndexOf("COLLECT") >= 0)
                {
                    if (GetPortEDICodeByEname(entity.PAYABLEAT, "OOCL") == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 到付地点或到付地点EDI代码不能为空";
                    }
                }
                // The issue place is looked up with GetPortEDICode, as the load and discharge
                // ports are. The prepaid and collect places above use the English-name lookup
                // instead.
                if (filetype == "E")
                {
                    if (GetPortEDICode(entity.ISSUEPLACE, "OOCL") == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 签单地点或到签单地点EDI代码不能为空";
                    }
                    // NOBILL is compared only with the empty string, so a null value passes this
                    // check.
                    if (entity.NOBILL == "")
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 提单份数不能为空";
                    }
                }
                if (entity.SERVICE == null || entity.SERVICE == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 运输条款不能为空";
                }
                if (entity.CONTRACTNO == null || entity.CONTRACTNO == "")
                {
                    result = result + "<br />提单号：" + entity.MBLNO + " 运费协议号不能为空";
                }

                // All container checks, and the destination-country checks after them, run only
                // for filetype "E".
                if (filetype == "E")
                {
                    // Containers are keyed by the booking's BSNO for a master bill. For a split
                    // bill they are keyed by the bill's AS_ID, which is used as the BSNO in the
                    // container queries.
                    string bsno = "";
                    if (isbill != 1)
                        bsno = entity.BSNO;
                    else
                        bsno = billentity.AS_ID;

                    // ctncount counts containers that have split detail rows, and count counts all
                    // containers. bulkctnnolist joins the numbers of containers without detail
                    // rows, each with a leading "、".
                    string bulkctnnolist = "";
                    int ctncount = 0;
                    int count = 0;

                    List<MsOpSeaeDetail> data_body = GetBodyList("BSNO='" + (bsno ?? "").Replace("'", "''") + "'");
                    // With no containers, only this message is added. The loop does not run and
                    // ctncount stays 0, so the split-detail checks below are skipped.
                    if (data_body.Count == 0)
                    {
                        result = result + "<br />提单号：" + entity.MBLNO + " 集装箱信息不能为空";
                    }
                    foreach (MsOpSeaeDetail entity_body in data_body)
                    {
                        // Each container needs an OOCL type code and a container number. An empty
                        // container number is still added to the list of containers without
                        // details when it has none.
                        if (GetCtnEDICode(entity_body.CTNALL, "OOCL") == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 集装箱箱型EDI代码不能为空";
                        }
                        if (entity_body.CNTRNO == null || entity_body.CNTRNO == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 箱号不能为空";
                        }

                        //当为拼箱时，分箱信息必填
                        List<MsOpCtnDetail> data_ctndetail = GetOpCtnDetailList("[CTN_ID]='" + entity_body.CTN_ID.ToString().Replace("'", "''")+"'");
                        // A container counts as having split details when at least one detail row
                        // matches its CTN_ID.
                        if (data_ctndetail.Count > 0)
                        {
                            ctncount = ctncount + 1;
                        }
                        else
                        {
                            bulkctnnolist = bulkctnnolist + "、" + entity_body.CNTRNO;
                        }
                        count = count + 1;
                    }
                    // Split details are optional as a whole. Once any container has them, every
                    // container must have them. Example: containers A, B and C where only A has
                    // details give ctncount 1 and count 3. The list "、B、C" becomes "B、C" after
                    // Substring(1) drops the leading separator.
                    if (ctncount > 0)
                    {
                        if (ctncount != count)
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + "的“" + bulkctnnolist.Substring(1) + "”等箱号未添加分箱明细！";
                        }

                        //分箱描述验证
                        List<MsOpCtnDetail> data_ctndetail = GetOpCtnDetailList("[CTN_ID] in (select [CTN_ID] from op_ctn where BSNO='" + (bsno ?? "").Replace("'", "''") + "')");
                        // These detail rows are loaded for every container under bsno through a
                        // subquery on op_ctn, not only the containers in the loop above. Each one
                        // needs a description that passes the width-70 length check.
                        foreach (MsOpCtnDetail ctndetailentity in data_ctndetail)
                        {
                            if (ctndetailentity.DESCRIPTION == null || ctndetailentity.DESCRIPTION == "")
                            {
                                result = result + "<br />提单号：" + entity.MBLNO + "的“" + ctndetailentity.CNTRNO + "”箱号的分箱货描不能为空！";
                            }
                            else 
                            {
                                result += formatlengthError(ctndetailentity.DESCRIPTION, 70, entity.MBLNO, "的“" + ctndetailentity.CNTRNO + "”箱号的分箱货物描述", 0, "");
                            }
                        }

                        // Details are summed per container and only the containers whose pieces,
                        // weight or volume differ from their detail totals are returned. The INNER
                        // JOIN leaves out containers with no detail rows, so those are reported
                        // only through the list above. Example: a container with PKGS 10 and
                        // details of 4 and 5 gives PKGS_d 9 and is reported.
                        string sql = "SELECT * from (SELECT c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM,isnull(sum(d.PKGS),0) as PKGS_d,isnull(sum(d.KGS),0) as KGS_d,isnull(sum(d.CBM),0) as CBM_d from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.BSNO='" + (bsno ?? "").Replace("'", "''") + "' GROUP BY c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM) as a where PKGS<>PKGS_d or KGS<>KGS_d or CBM<>CBM_d";
                        DataSet ds1 = ta_tall.GetAllSQL(sql);
                        // A null DataSet adds no messages, so a failed totals query lets these
                        // mismatches go unreported.
                        if (ds1 != null)
                        {
                            if (ds1.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < ds1.Tables[0].Rows.Count; i++)
                                {
                                    result = result + "<br />提单号：" + entity.MBLNO + "的“" + ds1.Tables[0].Rows[i]["CNTRNO"].ToString() + "”箱号的件（" + ds1.Tables[0].Rows[i]["PKGS"].ToString() + "）、重（" + ds1.Tables[0].Rows[i]["KGS"].ToString() + "）、尺（" + ds1.Tables[0].Rows[i]["CBM"].ToString() + "）不等于其分箱件（" + ds1.Tables[0].Rows[i]["PKGS_d"].ToString() + "）、重（" + ds1.Tables[0].Rows[i]["KGS_d"].ToString() + "）、尺（" + ds1.Tables[0].Rows[i]["CBM_d"].ToString() + "）的合计数！";
                                }
                            }
                        }
                    }

                    // The destination-country checks compare BYCOUNTRY with exact strings. "USD"
                    // needs consignee and notify post codes, "CANADA" needs only the consignee
                    // post code, and "BRAZIL" needs country codes, tax numbers and the NCM code.
                    // Any other value adds nothing.
                    if (amsentity.BYCOUNTRY == "USD")
                    {
                        if (amsentity.CONSIGNEEPOSTCODE == null || amsentity.CONSIGNEEPOSTCODE == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 收货人邮编不能为空";
                        }
                        if (amsentity.NOTIFYPARTYPOSTCODE == null || amsentity.NOTIFYPARTYPOSTCODE == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 通知人邮编不能为空";
                        }
                    }
                    else if (amsentity.BYCOUNTRY == "CANADA")
                    {
                        if (amsentity.CONSIGNEEPOSTCODE == null || amsentity.CONSIGNEEPOSTCODE == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 收货人邮编不能为空";
                        }
                    }
                    else if (amsentity.BYCOUNTRY == "BRAZIL")
                    {
                        if (amsentity.CONSIGNEECOUNTRY == null || amsentity.CONSIGNEECOUNTRY == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 收货人国家代码不能为空";
                        }
                        if (amsentity.CONSIGNEETAXNO == null || amsentity.CONSIGNEETAXNO == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 收货人税号不能为空";
                        }

                        if (amsentity.NOTIFYPARTYCOUNTRY == null || amsentity.NOTIFYPARTYCOUNTRY == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 通知人国家代码不能为空";
                        }
                        if (amsentity.NOTIFYPARTYTAXNO == null || amsentity.NOTIFYPARTYTAXNO == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 通知人税号不能为空";
                        }

                        if (amsentity.GOODSNCM == null || amsentity.GOODSNCM == "")
                        {
                            result = result + "<br />提单号：" + entity.MBLNO + " 货物NCM编码不能为空";
                        }
                    }
                }
            }

            // Every booking's messages are returned together in list order, unless an empty ETD
            // returned early above.
            return result;
        }
        #endregion
    }
}
