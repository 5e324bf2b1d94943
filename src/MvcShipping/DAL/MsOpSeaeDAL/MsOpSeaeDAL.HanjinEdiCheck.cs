/*
 * Validates shipping-export bookings before a carrier EDI file is built. Every problem found comes
 * back in one string of messages, each prefixed with "<br />", and the string is empty when no
 * check adds anything. For each booking header the method loads the matching bill and AMS records
 * by BSNO. It then checks operator contact data, parties, terms, ports, payment places, packages,
 * quantities and cargo class, and, when filetype is "E", the containers, their split details and
 * country-specific AMS fields. The isbill flag moves many checks from the header to the split-bill
 * record, and a non-empty AMS BYCOUNTRY moves the party checks to the AMS party fields. Every
 * code-table lookup passes "HANJIN" as the carrier key, and an empty result is read as a missing
 * EDI code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;
using CalbeRo.MvcShipping.Models.MsOpSeae;
using CalbeRo.EntityDA;
using CalbeRo.MvcShipping.Models.MsOpSeaeBill;

namespace CalbeRo.MvcShipping.DAL.MsOpSeaeDAL
{
    /// <summary>
    /// 海运出口提单对DA
    /// </summary>
    public partial class MsOpSeaeDAL
    {
        #region  箱量汉进船司检测
        /// <summary>
        /// 箱量汉进船司检测
        /// </summary>
        /// <param  
        /// name="headData"></param>
        /// <returns></returns>
        public static string IsCreateHANJIN(List<MsOpSeae> headData, string filetype, string filerole, int isbill)
        {
            // One data-access object serves every raw SQL query in the loop. res gathers messages
            // across all headers, so a single call reports the problems of the whole list.
            EntityDA.T_ALL_DA tda = new EntityDA.T_ALL_DA();
            string res = "";
            // opebill and opAmsBill are reassigned for each header, and only the current header's
            // records are read.
            MsOpSeaeBill opebill = null;
            MsOpSeaeAms opAmsBill = null;
            foreach (MsOpSeae head in headData)
            {
                // These working values belong to one header. The container ones are only filled
                // inside the filetype "E" branch.
                DataSet ds;
                List<MsOpSeaeDetail> detailList;
                string cntrNos;
                int sumnum;
                int chainum;
                List<MsOpCtnDetail> detailsList;


                // Single quotes in BSNO are doubled before it goes into a quoted SQL literal, so
                // O'B becomes O''B and the literal stays whole. A null BSNO concatenates as empty
                // and gives BSNO=''.
                opebill = GetBillData("BSNO='" + (head.BSNO == null ? null : head.BSNO.Replace("'", "''")) + "'");
                // The AMS record is fetched with the same condition. Its BYCOUNTRY value later
                // decides which party fields and which country checks apply.
                opAmsBill = GetAmsData("BSNO='" + (head.BSNO == null ? null : head.BSNO.Replace("'", "''")) + "'");
                //操作、主提单号 
                if (head.OP == null || head.OP == "")
                { res += "<br />操作不能为空"; }
                else
                {
                    // The operator is matched by display name against users joined to their base
                    // info, taking at most one row. Quotes in the name are doubled in the same
                    // way.
                    ds = tda.GetAllSQL("select top 1 * from [user] as u INNER JOIN user_baseinfo as b on u.GID=b.USERID where [SHOWNAME]='" + head.OP.ToString().Replace("'", "''") + "'");
                    // If the query returns no data set or no row, no operator message is added, so
                    // an unknown display name passes this step.
                    if (ds != null)
                    {
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // Each contact field is trimmed, so a value of only spaces counts as
                            // empty, and each missing field adds its own message.
                            if (ds.Tables[0].Rows[0]["USERNAME"].ToString().Trim() == "")
                            {
                                res += "<br />操作的英文名不能为空";
                            }
                            if (ds.Tables[0].Rows[0]["OFFICEPHONE"].ToString().Trim() == "")
                            {
                                res += "<br />操作的电话不能为空";
                            }
                            if (ds.Tables[0].Rows[0]["FAX"].ToString().Trim() == "")
                            {
                                res += "<br />操作的传真不能为空";
                            }
                            if (ds.Tables[0].Rows[0]["EMAIL1"].ToString().Trim() == "")
                            {
                                res += "<br />操作的邮箱不能为空";
                            }
                        }
                    }
                }
                // The header's master bill number labels almost every later message, so when it is
                // empty those messages show a blank number.
                if (head.MBLNO == null || head.MBLNO == "")
                { res += "<br />主提单号不能为空"; }
                // In split-bill mode the split record must also carry its own master bill number.
                if (isbill == 1)
                    if (opebill.MBLNO == null || opebill.MBLNO == "")
                    { res += "<br />分票提单主提单号不能为空"; }

                //付费方式、船名、、航次、驳船ID、船公司、船公司签单编号、发货人地址、收货人地址、通知人地址、运输条款、运费协议号、货物标志   
                if (head.BLFRT == null || head.BLFRT == "")
                { res += "<br />提单号：" + head.MBLNO + " 付费方式不能为空"; }
                // Vessel and voyage are required only when filetype is "E".
                if (filetype == "E")
                {
                    if (head.VESSEL == null || head.VESSEL == "")
                    { res += "<br />提单号：" + head.MBLNO + " 船名不能为空"; }
                    if (head.VOYNO == null || head.VOYNO == "")
                    { res += "<br />提单号：" + head.MBLNO + " 航次不能为空"; }
                }
                if (head.EDIREMARK.IndexOf("PLEASE BOOK OCEAN CARRIER") > -1 || head.EDIREMARK.ToString().Trim() == "")
                {
                }
                else
                {
                }
                // A carrier that is present must also map to a customer EDI code through
                // GetCustEdi. An empty code is reported apart from a missing carrier.
                if (head.CARRIER == null || head.CARRIER == "")
                { res += "<br />提单号：" + head.MBLNO + " 船公司不能为空"; }
                else
                {
                    if (GetCustEdi(head.CARRIER) == "")
                        res += "<br />提单号：" + head.MBLNO + " 船公司EDI代码不能为空";
                }
                // A non-empty BYCOUNTRY makes the AMS shipper replace the header shipper in these
                // checks. The same switch is repeated below for consignee and notify party.
                if (opAmsBill.BYCOUNTRY != "")
                {
                    // Every party check follows one order: first emptiness, then Chinese or
                    // double-byte text through StringIsChinese. Only text that passes both goes to
                    // formatlengthError with a width of 35, and whatever that call returns is
                    // appended.
                    if (opAmsBill.AMSSHIPPER == "")
                        res += "<br />提单号：" + head.MBLNO + " AMS发货人不能为空";
                    else
                    {
                        if (StringIsChinese(opAmsBill.AMSSHIPPER))
                        {
                            res += "<br />提单号：" + head.MBLNO + " AMS发货人含有中文或双字节字符";
                        }
                        else
                        {
                            // Shipper checks pass 5 and "*", consignee checks pass "**" and notify
                            // checks pass "***", so each party role hands formatlengthError its
                            // own marker.
                            res += formatlengthError(opAmsBill.AMSSHIPPER, 35, head.MBLNO, "AMS发货人", 5, "*");
                        }
                    }
                }
                else
                {
                    // Here only the empty string counts as missing, unlike the earlier fields,
                    // which also test for null.
                    if (head.SHIPPER == "")
                        res += "<br />提单号：" + head.MBLNO + " 发货人不能为空";
                    else
                    {
                        if (StringIsChinese(head.SHIPPER))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 发货人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(head.SHIPPER, 35, head.MBLNO, "发货人", 5, "*");
                        }
                    }
                }
                // In split-bill mode the split record's shipper is checked in addition to the
                // shipper checked above, not instead of it.
                if (isbill == 1)
                {
                    if (opebill.SHIPPER == "")
                        res += "<br />提单号：" + head.MBLNO + " 分单发货人不能为空";
                    else
                    {
                        if (StringIsChinese(opebill.SHIPPER))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 分单发货人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opebill.SHIPPER, 35, head.MBLNO, "分单发货人", 5, "*");
                        }
                    }
                }

                // Consignee checks follow the same AMS switch and the same order of tests as the
                // shipper checks.
                if (opAmsBill.BYCOUNTRY != "")
                {
                    if (opAmsBill.AMSCONSIGNEE == "")
                        res += "<br />提单号：" + head.MBLNO + " AMS收货人不能为空";
                    else
                    {
                        if (StringIsChinese(opAmsBill.AMSCONSIGNEE))
                        {
                            res += "<br />提单号：" + head.MBLNO + " AMS收货人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opAmsBill.AMSCONSIGNEE, 35, head.MBLNO, "AMS收货人", 5, "**");
                        }
                    }
                }
                else
                {
                    if (head.CONSIGNEE == "")
                        res += "<br />提单号：" + head.MBLNO + " 收货人不能为空";
                    else
                    {
                        if (StringIsChinese(head.CONSIGNEE))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 收货人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(head.CONSIGNEE, 35, head.MBLNO, "收货人", 5, "**");
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (opebill.CONSIGNEE == "")
                        res += "<br />提单号：" + head.MBLNO + " 分单收货人不能为空";
                    else
                    {
                        if (StringIsChinese(opebill.CONSIGNEE))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 分单收货人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opebill.CONSIGNEE, 35, head.MBLNO, "分单收货人", 5, "**");
                        }
                    }
                }

                // Notify-party checks follow the same AMS switch and order of tests again.
                if (opAmsBill.BYCOUNTRY != "")
                {
                    if (opAmsBill.AMSNOTIFYPARTY == "")
                        res += "<br />提单号：" + head.MBLNO + " AMS通知人不能为空";
                    else
                    {
                        if (StringIsChinese(opAmsBill.AMSNOTIFYPARTY))
                        {
                            res += "<br />提单号：" + head.MBLNO + " AMS通知人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opAmsBill.AMSNOTIFYPARTY, 35, head.MBLNO, "AMS通知人", 5, "***");
                        }
                    }
                }
                else
                {
                    if (head.NOTIFYPARTY == "")
                        res += "<br />提单号：" + head.MBLNO + " 通知人不能为空";
                    else
                    {
                        if (StringIsChinese(head.NOTIFYPARTY))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 通知人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(head.NOTIFYPARTY, 35, head.MBLNO, "通知人", 5, "***");
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (opebill.NOTIFYPARTY == "")
                        res += "<br />提单号：" + head.MBLNO + " 分单通知人不能为空";
                    else
                    {
                        if (StringIsChinese(opebill.NOTIFYPARTY))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 分单通知人含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opebill.NOTIFYPARTY, 35, head.MBLNO, "分单通知人", 5, "***");
                        }
                    }
                }

                // Transport terms are required on the header regardless of split-bill mode.
                if (head.SERVICE == null || head.SERVICE == "")
                { res += "<br />提单号：" + head.MBLNO + " 运输条款不能为空"; }
                // The term is upper-cased before lookup, and a null term becomes empty. The lookup
                // still runs when the term is missing, so an empty term can produce both messages.
                string SERVICEEDICode = GetSERVICEEDICode((head.SERVICE ?? "").ToUpper(), "HANJIN");
                if (SERVICEEDICode == "")
                { res += "<br />提单号：" + head.MBLNO + " 运输条款EDI代码不能为空"; }
                // The freight contract number is required on the header in every mode.
                if (head.CONTRACTNO == null || head.CONTRACTNO == "")
                { res += "<br />提单号：" + head.MBLNO + " 运费协议号不能为空"; }
                // Marks and description are checked on one record only: the split record in
                // split-bill mode, otherwise the header. Marks use a width of 35 and descriptions
                // a width of 70, with 0 and "" for the remaining arguments.
                if (isbill == 1)
                {
                    if (opebill.MARKS == "")
                    {
                        // The split-bill marks messages are labelled with the split record's
                        // MBLNO, while most other messages use the header's.
                        res += "<br />提单号：" + opebill.MBLNO + "分票唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(opebill.MARKS))
                        {
                            res += "<br />提单号：" + opebill.MBLNO + "分票唛头含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opebill.MARKS, 35, head.MBLNO, "分票唛头", 0, "");
                        }
                    }
                }
                else
                {
                    if (head.MARKS == "")
                    {
                        res += "<br />提单号：" + head.MBLNO + " 唛头不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(head.MARKS))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 唛头含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(head.MARKS, 35, head.MBLNO, "唛头", 0, "");
                        }
                    }
                }
                if (isbill == 1)
                {
                    if (opebill.DESCRIPTION == "")
                    {
                        res += "<br />提单号：" + head.MBLNO + " 分票货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(opebill.DESCRIPTION))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 分票货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(opebill.DESCRIPTION, 70, head.MBLNO, "分票货物描述", 0, "");
                        }
                    }
                }
                else
                {
                    if (head.DESCRIPTION == "")
                    {
                        res += "<br />提单号：" + head.MBLNO + " 货物描述不能为空";
                    }
                    else
                    {
                        if (StringIsChinese(head.DESCRIPTION))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 货物描述含有中文或双字节字符";
                        }
                        else
                        {
                            res += formatlengthError(head.DESCRIPTION, 70, head.MBLNO, "货物描述", 0, "");
                        }
                    }
                }

                //装货港、卸货港
                if (GetPortEDICode(head.PORTLOADID, "HANJIN") == "")
                { res += "<br />提单号：" + head.MBLNO + " 装货港代码不能为空"; }
                // The loading port needs both a name and an EDI code, which is looked up from its
                // ID just above.
                if (head.PORTLOAD == null || head.PORTLOAD == "")
                { res += "<br />提单号：" + head.MBLNO + " 装货港不能为空"; }

                //开船日期
                if (head.ETD == null || head.ETD == "")
                { res += "<br />提单号：" + head.MBLNO + " 开船日期不能为空"; return res; }
                // A missing sailing date, checked just above, returns the messages gathered so far
                // at once. The discharge-port checks and every later check for this header are
                // then not run, and neither are any remaining headers.
                if (GetPortEDICode(head.PORTDISCHARGEID, "HANJIN") == "")
                { res += "<br />提单号：" + head.MBLNO + " 卸货港代码不能为空"; }
                if (head.PORTDISCHARGE == null || head.PORTDISCHARGE == "")
                { res += "<br />提单号：" + head.MBLNO + " 卸货港不能为空"; }

                // When BLFRT contains "PREPAID", a prepaid place is required whose English name
                // maps to an EDI code. Both this test and the "COLLECT" one are substring tests,
                // so a term containing both words triggers both checks.
                if ((head.BLFRT ?? "").IndexOf("PREPAID") >= 0)
                    if (head.PREPARDAT == "" || GetPortEDICodeByEname(head.PREPARDAT, "HANJIN") == "")
                    {
                        res += "<br />提单号：" + head.MBLNO + " 预付地点或预付地点EDI代码不能为空";
                    }
                // "COLLECT" requires a payable place that maps to an EDI code by its English name.
                if ((head.BLFRT ?? "").IndexOf("COLLECT") >= 0)
                    if (head.PAYABLEAT == "" || GetPortEDICodeByEname(head.PAYABLEAT, "HANJIN") == "")
                    {
                        res += "<br />提单号：" + head.MBLNO + " 到付地点或到付地点EDI代码不能为空";
                    }

                // The issue place needs a name and an EDI code found from its ID, and is checked
                // only for filetype "E".
                if (filetype == "E")
                {
                    //签单地点
                    if (head.ISSUEPLACE == "" || GetPortEDICode(head.ISSUEPLACEID, "HANJIN") == "")
                    { res += "<br />提单号：" + head.MBLNO + " 签单地点或到签单地点EDI代码不能为空"; }
                }

                // The package code comes from the split record's KINDPKGS in split-bill mode,
                // otherwise from the header's. Because of Trim, a code of only spaces counts as
                // missing.
                if (isbill != 1)
                {
                    if (GetPackageEDICode(head.KINDPKGS, "HANJIN").Trim() == "")
                    { res += "<br />提单号：" + head.MBLNO + " 包装EDI代码不能为空"; }
                }
                else
                {
                    if (GetPackageEDICode(opebill.KINDPKGS, "HANJIN").Trim() == "")
                    { res += "<br />提单号：" + opebill.MBLNO + "分票包装EDI代码不能为空"; }
                }
                // Piece count, weight and volume of zero count as missing. The choice of record
                // follows the same split-bill rule as the package code.
                if (isbill != 1)
                {
                    if (head.PKGS == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 货物件数不能为空"; }
                    if (head.KGS == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 货物重量不能为空"; }
                    if (head.CBM == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 货物尺码不能为空"; }
                }
                else
                {
                    if (opebill.PKGS == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 分票货物件数不能为空"; }
                    if (opebill.KGS == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 分票货物重量不能为空"; }
                    if (opebill.CBM == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 分票货物尺码不能为空"; }
                }
                // CARGOID is required. "D" adds dangerous-goods checks for class, UN number and
                // contact, and the contact must also be free of Chinese text. "R" requires a set
                // temperature.
                if (head.CARGOID == null || head.CARGOID == "")
                { res += "<br />提单号：" + head.MBLNO + " 货物标示不能为空"; }
                if (head.CARGOID == "D")
                {
                    if (head.DCLASS == null || head.DCLASS == "")
                    { res += "<br />提单号：" + head.MBLNO + " 危险品分类不能为空"; }
                    if (head.DUNNO == null || head.DUNNO == "")
                    { res += "<br />提单号：" + head.MBLNO + " 危险品编号不能为空"; }
                    if (head.LINKMAN == null || head.LINKMAN == "")
                    { res += "<br />提单号：" + head.MBLNO + " 危险品联系人不能为空"; }
                    else
                    {
                        if (StringIsChinese(head.LINKMAN))
                        {
                            res += "<br />提单号：" + head.MBLNO + " 危险品联系人含有中文或双字节字符";
                        }
                    }
                }
                if (head.CARGOID == "R")
                {
                    if (head.TEMPSET == null || head.TEMPSET == "")
                    { res += "<br />提单号：" + head.MBLNO + " 设置温度不能为空"; }
                }


                // Container checks run only for filetype "E".
                if (filetype == "E")
                {
                    // These counters restart for each header. sumnum counts containers, chainum
                    // counts those that have split details, and cntrNos collects the numbers of
                    // those that lack them.
                    cntrNos = "";
                    sumnum = 0;
                    chainum = 0;
                    // Containers are keyed by the header's own BSNO, or in split-bill mode by the
                    // split record's AS_ID. The key is quote-doubled once and reused in three
                    // queries.
                    string ASID = "";
                    if (isbill != 1)
                        ASID = head.BSNO;
                    else
                        ASID = opebill.AS_ID;
                    string safeASID = ASID == null ? null : ASID.Replace("'", "''");

                    detailList = GetBodyList("BSNO='" + safeASID + "'");
                    // An empty container list is reported, but the steps below still run. They add
                    // nothing further, because both counters stay zero.
                    if (detailList.Count == 0)
                    { res += "<br />提单号：" + head.MBLNO + " 集装箱信息不能为空"; }
                    foreach (MsOpSeaeDetail detail in detailList)
                    {
                        //箱型、箱号、包装
                        if (GetCtnEDICode(detail.CTNALL, "HANJIN") == "")
                        { res += "<br />提单号：" + head.MBLNO + " 集装箱箱型EDI代码不能为空"; }
                        if (detail.CNTRNO == null || detail.CNTRNO == "")
                        { res += "<br />提单号：" + head.MBLNO + " 箱号不能为空"; }
                        if (detail.KINDPKGS == null || detail.KINDPKGS == "")
                        { res += "<br />提单号：" + head.MBLNO + " 集装箱包装不能为空"; }
                        else
                        {
                            if (GetPackageEDICode(detail.KINDPKGS, "HANJIN").Trim() == "")
                            { res += "<br />提单号：" + head.MBLNO + "集装箱包装EDI代码不能为空"; }
                        }
                        // Split details are looked up per container. Any row marks the container
                        // as split; otherwise its number is appended after a "、" separator.
                        detailsList = GetOpCtnDetailList("[CTN_ID]='" + detail.CTN_ID.ToString() + "'");
                        if (detailsList.Count > 0)
                        { chainum++; }
                        else
                        { cntrNos += "、" + detail.CNTRNO; }
                        sumnum++;
                    }
                    // The missing-details message is built only when at least one container has
                    // details, so a booking with no split details at all passes this step.
                    // Example: containers A, B and C where only B has details give chainum 1,
                    // sumnum 3 and cntrNos "、A、C". Substring(1) drops the leading separator and
                    // names "A、C". chainum differs from sumnum only when some container lacked
                    // details, so cntrNos is never empty when Substring runs.
                    if (chainum > 0)
                    {
                        if (chainum != sumnum)
                            res += "<br />提单号：" + head.MBLNO + "的“" + cntrNos.Substring(1) + "”等箱号未添加分箱明细！";

                        // All split details for the booking's containers are then loaded in one
                        // query, through a subquery on op_ctn.
                        detailsList = GetOpCtnDetailList("[CTN_ID] in (select [CTN_ID] from op_ctn where BSNO='" + safeASID + "')");
                        foreach (MsOpCtnDetail detail in detailsList)
                        {
                            if (detail.HSCODE == null || detail.HSCODE == "")
                            {
                                // The HS-code message is added once per container number, because
                                // it is skipped when res already holds that container's text.
                                // Three detail rows without codes in one container therefore give
                                // one message. Description messages have no such test and repeat
                                // for each row.
                                if (res.IndexOf(detail.CNTRNO + "”箱号的分箱HS编码不能为空！") < 0)
                                    res += "<br />提单号：" + head.MBLNO + "的“" + detail.CNTRNO + "”箱号的分箱HS编码不能为空！";
                            }
                            if (detail.DESCRIPTION == null || detail.DESCRIPTION == "")
                            {
                                res += "<br />提单号：" + head.MBLNO + "的“" + detail.CNTRNO + "”箱号的分箱货描不能为空！";
                            }
                            else
                            {
                                // Non-empty detail descriptions go to formatlengthError with a
                                // width of 70.
                                res += formatlengthError(detail.DESCRIPTION, 70, head.MBLNO, "的“" + detail.CNTRNO + "”箱号的分箱货物描述", 0, "");
                            }
                        }

                        // The query groups each container with its split detail rows and sums
                        // their pieces, weight and volume, with isnull turning a null sum into 0.
                        // It keeps only containers where any total differs from the container's
                        // own figure. The inner join leaves out containers without details, which
                        // were reported above. Example: a container with PKGS 100 and detail rows
                        // of 60 and 30 gets PKGS_d 90 and one message.
                        string sql = "SELECT * from (SELECT c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM,isnull(sum(d.PKGS),0) as PKGS_d,isnull(sum(d.KGS),0) as KGS_d,isnull(sum(d.CBM),0) as CBM_d from op_ctn as c INNER JOIN op_ctn_detail as d on c.CTN_ID=d.CTN_ID where c.BSNO='" + safeASID + "' GROUP BY c.CTN_ID,c.CNTRNO,c.PKGS,c.KGS,c.CBM) as a where PKGS<>PKGS_d or KGS<>KGS_d or CBM<>CBM_d";
                        DataSet dset = tda.GetAllSQL(sql);
                        if (dset != null)
                        {
                            if (dset.Tables[0].Rows.Count > 0)
                            {
                                for (int i = 0; i < dset.Tables[0].Rows.Count; i++)
                                {
                                    // Each mismatched row yields one message that quotes the
                                    // container's pieces, weight and volume beside the split
                                    // totals.
                                    res += "<br />提单号：" + head.MBLNO + "的“" + dset.Tables[0].Rows[i]["CNTRNO"].ToString() + "”箱号的件（" + dset.Tables[0].Rows[i]["PKGS"].ToString() + "）、重（" + dset.Tables[0].Rows[i]["KGS"].ToString() + "）、尺（" + dset.Tables[0].Rows[i]["CBM"].ToString() + "）不等于其分箱件（" + dset.Tables[0].Rows[i]["PKGS_d"].ToString() + "）、重（" + dset.Tables[0].Rows[i]["KGS_d"].ToString() + "）、尺（" + dset.Tables[0].Rows[i]["CBM_d"].ToString() + "）的合计数！";
                                }
                            }
                        }
                    }
                }
                // The AMS country checks also run only for filetype "E" and are chosen by
                // BYCOUNTRY. "USD" needs consignee and notify postcodes, and "CANADA" needs only
                // the consignee postcode. "BRAZIL" needs country codes and tax numbers for both
                // parties plus the goods NCM code, and any other value adds nothing.
                if (filetype == "E")
                {
                    //AMS数据
                    if (opAmsBill.BYCOUNTRY == "USD")
                    {
                        if (opAmsBill.CONSIGNEEPOSTCODE == null || opAmsBill.CONSIGNEEPOSTCODE == "")
                        { res += "<br />提单号：" + head.MBLNO + " 收货人邮编不能为空"; }

                        if (opAmsBill.NOTIFYPARTYPOSTCODE == null || opAmsBill.NOTIFYPARTYPOSTCODE == "")
                        { res += "<br />提单号：" + head.MBLNO + " 通知人邮编不能为空"; }
                    }
                    else if (opAmsBill.BYCOUNTRY == "CANADA")
                    {
                        if (opAmsBill.CONSIGNEEPOSTCODE == null || opAmsBill.CONSIGNEEPOSTCODE == "")
                        { res += "<br />提单号：" + head.MBLNO + " 收货人邮编不能为空"; }
                    }
                    else if (opAmsBill.BYCOUNTRY == "BRAZIL")
                    {
                        if (opAmsBill.CONSIGNEECOUNTRY == null || opAmsBill.CONSIGNEECOUNTRY == "")
                        { res += "<br />提单号：" + head.MBLNO + " 收货人国家代码不能为空"; }

                        if (opAmsBill.CONSIGNEETAXNO == null || opAmsBill.CONSIGNEETAXNO == "")
                        { res += "<br />提单号：" + head.MBLNO + " 收货人税号不能为空"; }

                        if (opAmsBill.NOTIFYPARTYCOUNTRY == null || opAmsBill.NOTIFYPARTYCOUNTRY == "")
                        { res += "<br />提单号：" + head.MBLNO + " 通知人国家代码不能为空"; }

                        if (opAmsBill.NOTIFYPARTYTAXNO == null || opAmsBill.NOTIFYPARTYTAXNO == "")
                        { res += "<br />提单号：" + head.MBLNO + " 通知人税号不能为空"; }

                        if (opAmsBill.GOODSNCM == null || opAmsBill.GOODSNCM == "")
                        { res += "<br />提单号：" + head.MBLNO + " 货物NCM编码不能为空"; }
                    }


                }

            }
            // The messages for all checked headers come back as one string. Each message starts
            // with a line-break tag, so the string reads as HTML lines.
            return res;
        }
        #endregion
    }
}
