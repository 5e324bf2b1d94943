/*
 * Answers each request with one exchange rate written as plain text to the response. Page_Load
 * copies session values and query-string parameters into fields, then runs one or both of two
 * lookups: one by business record number plus a type, the other by fee id. Both lookups load the
 * currency by its code and then the company-scoped list of its rate rows. They pick a row whose
 * type and date range fit a date taken from the linked business record, and fall back to the
 * currency's default rate. The private Check methods share one loop that tries rate types in the
 * order account, shipping, common, and ends with the default. Page_Load must fill the fields
 * first, because the lookups read them and not only their parameters.
 */
using System;
using System.Collections;
using CalbeRo.Models;
using CalbeRo.EntityDA;
using System.Collections.Generic;
using CalbeRo.Attributes;


using System;
using System.Web;
using System.Collections.Generic;
using System.Collections;
using CalbeRo.FeeCodes;

namespace CalbeRo.FeeCodes
{
    /// <summary>
    /// A page class whose request handling writes only a rate value to the response; each request
    /// fills its fields afresh.
    /// </summary>
    public class CurrencyCodeService : System.Web.UI.Page
    {
        private const int iResult = -1;
        private const int iSetting = 2;
        /// <summary>
        /// Defaults to empty rather than null. An empty handle selects the sea-export branch in
        /// getExchangeRateByCurCode, so a request without a handle parameter is treated as a
        /// sea-export fee.
        /// </summary>
        string strhandle = "";
        /// <summary>
        /// The operation code from the query string. With type 1 it must equal op_Seae, op_Zenmerio
        /// or op_Brinolor exactly (case-sensitive), otherwise the BSNO lookup reads no record and
        /// returns "0".
        /// </summary>
        string stroplb = "";
        private string strCurrencyCode;
        /// <summary>
        /// The fee id. Together with the currency code it triggers the fee-based lookup in
        /// Page_Load.
        /// </summary>
        private string strFeeGid;
        /// <summary>
        /// The record kind for the BSNO lookup: 1 means an operation record chosen by oplb, and 2
        /// means a CRM sea export order. The value 0, which is also used when the parameter is
        /// missing, disables that lookup.
        /// </summary>
        private int iType;
        private string strUserID;
        /// <summary>
        /// The company id from the session. It scopes both the exchange-rate list and the company
        /// attribute that picks the starting rate type, and it stays null when the session holds no
        /// company.
        /// </summary>
        private string strCompanyID;
        private string strShowName;
        private string strDeptName;
        /// <summary>
        /// The business record number from the query string, read only by the BSNO lookup.
        /// </summary>
        private string strBSNO;

        #region 第一次进入页面

        /// <summary>
        /// Reads every input before running any lookup, because both lookups depend on the fields
        /// set here. A missing session entry or query parameter leaves its field at its initial
        /// value, which is null or an empty string.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString();
            }

            if (Session["SHOWNAME"] != null)
            {
                strShowName = Session["SHOWNAME"].ToString();
            }

            if (Session["COMPANYID"] != null)
            {
                strCompanyID = Session["COMPANYID"].ToString();
            }

            if (Session["DEPTNAME"] != null)
            {
                strDeptName = Session["DEPTNAME"].ToString();
            }

            if (Request.QueryString["handle"] != null)
            {
                strhandle = Request.QueryString["handle"].ToString();
            }

            if (Request.QueryString["oplb"] != null)
            {
                stroplb = Request.QueryString["oplb"].ToString();
            }

            if (Request.QueryString["currency"] != null)
            {
                strCurrencyCode = Request.QueryString["currency"].ToString();
            }

            if (Request.QueryString["gid"] != null)
            {
                strFeeGid = Request.QueryString["gid"].ToString();
            }

            //获取汇率时使用的bsno和type参数
            if (Request.QueryString["bsno"] != null)
            {
                strBSNO = Request.QueryString["bsno"].ToString();
            }

            if (Request.QueryString["type"] != null)
            {
                // int.Parse throws FormatException for a non-numeric type value, which ends the
                // request before any rate is written.
                iType = int.Parse(Request.QueryString["type"].ToString());
            }
            else
            {
                iType = 0;
            }

            //判断参数,获取汇率
            if (strBSNO != null && strCurrencyCode != null && iType != 0)
            {
                // Runs only when bsno, currency and a non-zero type are all present. It does not
                // return, so the fee-based check below is still evaluated afterwards.
                Response.Write(GetExchangeRateByCurrencyAndBSNO(strCurrencyCode, strBSNO, iType));
            }

            if (strCurrencyCode != null && strFeeGid != null)
            {
                // The fee-based lookup needs only currency and gid; the return ends Page_Load once
                // its value is written.
                Response.Write(getExchangeRateByCurCode(strCurrencyCode, strFeeGid));
                return;
            }
        }
        #endregion

        #region 根据currency和bsno获取汇率
        /// <summary>
        /// Picks the rate for a business record. With type 1, oplb decides which kind of record it
        /// is (sea export, sea import, or op_Brinolor). Type 2 is a CRM sea export order. Any other
        /// combination returns "0".
        /// </summary>
        private string GetExchangeRateByCurrencyAndBSNO(string tempCurrencyCodeName, string tempBSNO, int tempType)
        {
            // Stays 0 when no branch below applies, so an unmatched oplb/type pair produces "0".
            decimal dResult = 0;
            CurrencyEntity currEntity = new CurrencyEntity();
            CurrencyDA currDA = new CurrencyDA();
            // Looks the currency up by the code held in the field filled from the query string;
            // Page_Load passes that same value as tempCurrencyCodeName.
            currEntity = currDA.GetCurrencyByCodeName(strCurrencyCode);

            // A currency without a GID counts as unknown and is answered with "0", not with a
            // default rate.
            if (currEntity.GID == null)
            {
                return dResult.ToString();
            }

            ExchangeRateDA exchangeDA = new ExchangeRateDA();
            IList<ExchangeRateEntity> exchageRateCEntity = new List<ExchangeRateEntity>();
            // Holds every rate row for this currency within the session company. Each Check method
            // scans this list in the returned order and takes the first row that fits.
            exchageRateCEntity = exchangeDA.GetExchangeRateByCurrencyID(currEntity.GID, strCompanyID);

            // The oplb comparisons are exact. Type 2 is handled further down whatever oplb says.
            if (stroplb == "op_Seae" && tempType == 1)
            {
                SeaExportInfoDA seaExportDA = new SeaExportInfoDA();
                TopSeaeEntity ExportEntity = new TopSeaeEntity();
                ExportEntity = seaExportDA.GetID(tempBSNO);

                AttributeManage attrCompany = new AttributeManage();
                // The company attribute refSubCompanyExchangeRate names the rate type the search
                // starts from. The Check methods compare it with lowercased row types, so a value
                // containing capitals never matches a row. It then goes through their default case
                // and ends in the default rate after one pass.
                AttributeCompanyEntity attrCompanyEntity = (AttributeCompanyEntity)attrCompany.FindAttributeByName("refSubCompanyExchangeRate", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                // Whether the attribute is missing or comes back without a GID, the search starts
                // at account. The cast throws InvalidCastException if the lookup returns a
                // different attribute type.
                if (attrCompanyEntity != null)
                {
                    if (attrCompanyEntity.GID != null)
                        dResult = CheckExchangeRateOpSeae(ExportEntity, attrCompanyEntity.AttributeValue, exchageRateCEntity, currEntity.DefaultRate);
                    else
                        dResult = CheckExchangeRateOpSeae(ExportEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
                else
                {
                    dResult = CheckExchangeRateOpSeae(ExportEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
            }
            else if (stroplb == "op_Zenmerio" && tempType == 1)
            {
                // The sea import record follows the same steps as the sea export branch, with
                // CheckExchangeRateOpZenmerio reading the import entity's dates.
                SeaImportInfoDA seaExportDA = new SeaImportInfoDA();
                TopZenmerioEntity ExportEntity = new TopZenmerioEntity();
                ExportEntity = seaExportDA.GetID(tempBSNO);

                AttributeManage attrCompany = new AttributeManage();
                AttributeCompanyEntity attrCompanyEntity = (AttributeCompanyEntity)attrCompany.FindAttributeByName("refSubCompanyExchangeRate", AttributeType.COMPANYATTRIBUTE, strCompanyID);

                if (attrCompanyEntity != null)
                {
                    if (attrCompanyEntity.GID != null)
                        dResult = CheckExchangeRateOpZenmerio(ExportEntity, attrCompanyEntity.AttributeValue, exchageRateCEntity, currEntity.DefaultRate);
                    else
                        dResult = CheckExchangeRateOpZenmerio(ExportEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
                else
                {
                    dResult = CheckExchangeRateOpZenmerio(ExportEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
            }
            else if (stroplb == "op_Brinolor" && tempType == 1)
            {

                // op_Brinolor records come from Opsean.GetAllBrinolorInfo; the rate search after
                // that is the same account-first chain.
                Opsean opsean = new Opsean();
                OpseanEntity brinolorEntity = new OpseanEntity();
                brinolorEntity = opsean.GetAllBrinolorInfo(tempBSNO);

                AttributeManage attrCompany = new AttributeManage();
                AttributeCompanyEntity attrCompanyEntity = (AttributeCompanyEntity)attrCompany.FindAttributeByName("refSubCompanyExchangeRate", AttributeType.COMPANYATTRIBUTE, strCompanyID);

                if (attrCompanyEntity != null)
                {
                    if (attrCompanyEntity.GID != null)
                        dResult = checkExchangeRateOpBrinolor(brinolorEntity, attrCompanyEntity.AttributeValue, exchageRateCEntity, currEntity.DefaultRate);
                    else
                        dResult = checkExchangeRateOpBrinolor(brinolorEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
                else
                {
                    dResult = checkExchangeRateOpBrinolor(brinolorEntity, "account", exchageRateCEntity, currEntity.DefaultRate);
                }
            }
            else if (tempType == 2)
            {

                // When no attribute is set, CRM orders start at shipping rather than account.
                // Starting at account would only add an empty pass, since
                // CheckExchangeRateCrmOrder reads no account date.
                CrmSeaeorderDA crmSeaeorderDA = new CrmSeaeorderDA();
                CrmSeaeorderEntity crmSeaeOrderEntity = new CrmSeaeorderEntity();
                crmSeaeOrderEntity = crmSeaeorderDA.GetID(tempBSNO);

                AttributeManage attrCompany = new AttributeManage();
                AttributeCompanyEntity attrCompanyEntity = (AttributeCompanyEntity)attrCompany.FindAttributeByName("refSubCompanyExchangeRate", AttributeType.COMPANYATTRIBUTE, strCompanyID);
                if (attrCompanyEntity != null)
                {
                    if (attrCompanyEntity.GID != null)
                        dResult = CheckExchangeRateCrmOrder(crmSeaeOrderEntity, attrCompanyEntity.AttributeValue, exchageRateCEntity, currEntity.DefaultRate);
                    else
                        dResult = CheckExchangeRateCrmOrder(crmSeaeOrderEntity, "shipping", exchageRateCEntity, currEntity.DefaultRate);
                }
                else
                {
                    dResult = CheckExchangeRateCrmOrder(crmSeaeOrderEntity, "shipping", exchageRateCEntity, currEntity.DefaultRate);
                }
            }
            else if (tempType == 3)
            {
            }
            // decimal.ToString() formats with the current culture, so the decimal separator sent
            // to the client follows the server's culture settings.
            return dResult.ToString();
        }

        /// <summary>
        /// Resolves a rate for an op_Brinolor record. Each pass takes the record date for the current
        /// rate type, looks for a row of that type whose inclusive range contains the date, and
        /// then steps down account -&gt; shipping -&gt; common -&gt; currency default rate.
        /// Example: with an ACCDATE of 2020-03-05 and only a shipping row valid from 03-01 to
        /// 03-31, the account pass finds nothing, the shipping pass tests ETD, and if ETD lies in
        /// that range its value is returned.
        /// </summary>
        private decimal checkExchangeRateOpBrinolor(OpseanEntity brinolorEntity, string tempRateType, IList<ExchangeRateEntity> tempExchangeRateEntity, decimal dDefaultRate)
        {
            decimal dResult = 0;
            // Not reset between passes. If the date for the current type is empty, the date parsed
            // on an earlier pass stays in use, and if no date was ever parsed, no dated row can
            // match.
            DateTime dtSelectTime = DateTime.MinValue;

            string strRateType = tempRateType;
            // Counts completed passes, so it is 0 only on the pass for the starting type.
            int iForwordType = 0;
            // A matching row whose Value is 0 cannot end the loop, because 0 is read as nothing
            // found; the search then moves on to the next type.
            while (dResult == 0)
            {
                switch (strRateType)
                {
                    // The common case and the default case both read INPUTTIME. The default case
                    // also serves any starting type other than the three known ones.
                    case "common":
                        if (!brinolorEntity.INPUTTIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(brinolorEntity.INPUTTIME.ToString().Trim());
                        };
                        break;
                    case "shipping":
                        if (!brinolorEntity.ETD.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(brinolorEntity.ETD.ToString().Trim());
                        };
                        break;
                    // ACCDATE may be null, and in that case this pass keeps whatever date was
                    // already in dtSelectTime.
                    case "account":
                        if (brinolorEntity.ACCDATE != null)
                        {
                            if (!brinolorEntity.ACCDATE.ToString().Trim().Equals(""))
                            {
                                dtSelectTime = DateTime.Parse(brinolorEntity.ACCDATE.ToString().Trim());
                            }
                        }
                        break;
                    // Reached for an unrecognised starting type. That pass tests rows whose type
                    // equals the unrecognised value, and the fallback below then returns the
                    // default rate.
                    default:
                        if (!brinolorEntity.INPUTTIME.ToString().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(brinolorEntity.INPUTTIME.ToString().Trim());
                        }
                        break;
                }
                // A linear scan in which the first fitting row wins, so overlapping ranges of the
                // same type resolve to the row that comes earlier in the list.
                for (int i = 0; i < tempExchangeRateEntity.Count; i++)
                {
                    // Row types are trimmed and lowercased before the exact comparison with
                    // strRateType.
                    if (tempExchangeRateEntity[i].Type.Trim().ToLower().Equals(strRateType))
                    {

                        // Rows with an unset start or end (DateTime.MinValue) never match by date;
                        // only the undated-common rule below can pick them.
                        if (dtSelectTime != DateTime.MinValue && tempExchangeRateEntity[i].StartTime != DateTime.MinValue && tempExchangeRateEntity[i].EndTime != DateTime.MinValue)
                        {
                            DateTime StartTime = dtSelectTime;
                            DateTime dtStartTime = tempExchangeRateEntity[i].StartTime;
                            DateTime dtEndTime = tempExchangeRateEntity[i].EndTime;
                            // Both bounds are inclusive and compared as full date-time values, so
                            // a date equal to StartTime or to EndTime matches.
                            if (StartTime >= dtStartTime && StartTime <= dtEndTime)
                            {
                                dResult = tempExchangeRateEntity[i].Value;
                                break;
                            }
                        }

                        //如果第一次循环找到循环汇率为通用汇率 则采用通用汇率为 最终获得汇率 通用汇率没有时间范围
                        if (iForwordType == 0 && strRateType == "common" && tempExchangeRateEntity[i].StartTime == DateTime.MinValue && tempExchangeRateEntity[i].EndTime == DateTime.MinValue)
                        {
                            // Applies only on the first pass, that is, when the search starts at
                            // common. Example: with attribute value common and an undated common
                            // row of 6.9, pass 0 returns 6.9. Starting at account, the same row is
                            // skipped when the chain reaches common on pass 2, and the default
                            // rate is returned.
                            dResult = tempExchangeRateEntity[i].Value;
                            break;
                        }
                    }
                }
                if (dResult == 0)
                {
                    // Order of fallback: account, then shipping, then common, then the currency
                    // default. Once the default is reached it is returned.
                    switch (strRateType)
                    {
                        case "account":
                            strRateType = "shipping";
                            break;
                        case "shipping":
                            strRateType = "common";
                            break;
                        case "common":
                            // Returning here, rather than assigning dResult, ends the loop even
                            // when the default rate is itself 0.
                            return dDefaultRate;
                        default:
                            return dDefaultRate;
                    }
                }
                iForwordType++;
            }
            // Reached only after a row matched with a non-zero value.
            return dResult;
        }
        //对外出口业务 检查获取汇率 发送的类型
        private decimal CheckExchangeRateOpSeae(TopSeaeEntity tempTopSeaeEntity, string tempRateType, IList<ExchangeRateEntity> tempExchangeRateEntities, decimal dDefaultRate)
        {
            // Runs the same account, shipping, common, default search as
            // checkExchangeRateOpBrinolor, for a sea export record. The account pass uses ACCDATE,
            // shipping uses ETD, and common or an unknown type uses CREATETIME.
            decimal dResult = 0;
            // Carries over between passes, so an empty ETD leaves the ACCDATE parsed on the
            // account pass in force when shipping rows are tested.
            DateTime dtSelectTime = DateTime.MinValue;

            string strRateType = tempRateType;
            int iForwordType = 0;
            while (dResult == 0)
            {
                switch (strRateType)
                {
                    case "common":
                        if (!tempTopSeaeEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopSeaeEntity.CREATETIME.ToString().Trim());
                        };
                        break;
                    case "shipping":
                        if (!tempTopSeaeEntity.ETD.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopSeaeEntity.ETD.ToString().Trim());
                        };
                        break;
                    case "account":
                        if (tempTopSeaeEntity.ACCDATE != null)
                        {
                            // Here ACCDATE is a string that is trimmed before the emptiness test.
                            // DateTime.Parse throws FormatException on text it cannot read as a
                            // date, which aborts the request.
                            if (!tempTopSeaeEntity.ACCDATE.Trim().Equals(""))
                            {
                                dtSelectTime = DateTime.Parse(tempTopSeaeEntity.ACCDATE.ToString().Trim());
                            }
                        }
                        break;
                    default:
                        if (!tempTopSeaeEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopSeaeEntity.CREATETIME.ToString().Trim());
                        }
                        break;
                }
                for (int i = 0; i < tempExchangeRateEntities.Count; i++)
                {
                    if (tempExchangeRateEntities[i].Type.Trim().ToLower().Equals(strRateType))
                    {

                        // Both the selected date and the row's bounds must be set for a dated
                        // match; an unset bound keeps the row out of range matching.
                        if (dtSelectTime != DateTime.MinValue && tempExchangeRateEntities[i].StartTime != DateTime.MinValue && tempExchangeRateEntities[i].EndTime != DateTime.MinValue)
                        {
                            DateTime StartTime = dtSelectTime;
                            DateTime dtStartTime = tempExchangeRateEntities[i].StartTime;
                            DateTime dtEndTime = tempExchangeRateEntities[i].EndTime;
                            if (StartTime >= dtStartTime && StartTime <= dtEndTime)
                            {
                                dResult = tempExchangeRateEntities[i].Value;
                                break;
                            }
                        }

                        //如果第一次循环找到循环汇率为通用汇率 则采用通用汇率为 最终获得汇率 通用汇率没有时间范围
                        if (iForwordType == 0 && strRateType == "common" && tempExchangeRateEntities[i].StartTime == DateTime.MinValue && tempExchangeRateEntities[i].EndTime == DateTime.MinValue)
                        {
                            // First pass only, as in the op_Brinolor search: undated common rows
                            // count only when the starting type is itself common.
                            dResult = tempExchangeRateEntities[i].Value;
                            break;
                        }
                    }
                }
                if (dResult == 0)
                {
                    switch (strRateType)
                    {
                        case "account":
                            strRateType = "shipping";
                            break;
                        case "shipping":
                            strRateType = "common";
                            break;
                        case "common":
                            // The default rate is returned as it is, with no check on its value.
                            return dDefaultRate;
                        default:
                            return dDefaultRate;
                    }
                }
                iForwordType++;
            }
            return dResult;
        }
        //对外进口业务 检查获取汇率 发送的类型
        private decimal CheckExchangeRateOpZenmerio(TopZenmerioEntity tempTopZenmerioEntity, string tempRateType, IList<ExchangeRateEntity> tempExchangeRateEntities, decimal dDefaultRate)
        {
            // The import-record version of the same search, reading ACCDATE, ETD and CREATETIME
            // from the TopZenmerioEntity. Its matching and fallback rules equal those of
            // CheckExchangeRateOpSeae, so a change to those rules has to be made in each Check
            // method to keep them consistent.
            decimal dResult = 0;
            DateTime dtSelectTime = DateTime.MinValue;

            string strRateType = tempRateType;
            int iForwordType = 0;
            while (dResult == 0)
            {
                switch (strRateType)
                {
                    case "common":
                        if (!tempTopZenmerioEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopZenmerioEntity.CREATETIME.ToString().Trim());
                        };
                        break;
                    case "shipping":
                        if (!tempTopZenmerioEntity.ETD.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopZenmerioEntity.ETD.ToString().Trim());
                        };
                        break;
                    case "account":
                        if (tempTopZenmerioEntity.ACCDATE != null)
                        {
                            if (!tempTopZenmerioEntity.ACCDATE.Trim().Equals(""))
                            {
                                dtSelectTime = DateTime.Parse(tempTopZenmerioEntity.ACCDATE.ToString().Trim());
                            }
                        }
                        break;
                    default:
                        if (!tempTopZenmerioEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempTopZenmerioEntity.CREATETIME.ToString().Trim());
                        }
                        break;
                }
                // Scans the whole company-scoped list on each pass. With n rows and a start at
                // account, that is at most three passes and 3n row checks.
                for (int i = 0; i < tempExchangeRateEntities.Count; i++)
                {
                    if (tempExchangeRateEntities[i].Type.Trim().ToLower().Equals(strRateType))
                    {

                        if (dtSelectTime != DateTime.MinValue && tempExchangeRateEntities[i].StartTime != DateTime.MinValue && tempExchangeRateEntities[i].EndTime != DateTime.MinValue)
                        {
                            DateTime StartTime = dtSelectTime;
                            DateTime dtStartTime = tempExchangeRateEntities[i].StartTime;
                            DateTime dtEndTime = tempExchangeRateEntities[i].EndTime;
                            if (StartTime >= dtStartTime && StartTime <= dtEndTime)
                            {
                                dResult = tempExchangeRateEntities[i].Value;
                                break;
                            }
                        }
                        //如果第一次循环找到循环汇率为通用汇率 则采用通用汇率为 最终获得汇率 通用汇率没有时间范围
                        if (iForwordType == 0 && strRateType == "common" && tempExchangeRateEntities[i].StartTime == DateTime.MinValue && tempExchangeRateEntities[i].EndTime == DateTime.MinValue)
                        {
                            dResult = tempExchangeRateEntities[i].Value;
                            break;
                        }
                    }
                }
                if (dResult == 0)
                {
                    // Only account and shipping advance the chain. Reaching common, or any other
                    // type, without a match ends the search with the default rate.
                    switch (strRateType)
                    {
                        case "account":
                            strRateType = "shipping";
                            break;
                        case "shipping":
                            strRateType = "common";
                            break;
                        case "common":
                            return dDefaultRate;
                        default:
                            return dDefaultRate;
                    }
                }
                iForwordType++;
            }
            return dResult;

        }
        //仓储出库业务 检查获取汇率 发送的类型
        private decimal CheckExchangeRateWmsOut(WmsOutEntity tempWmsOutEntity, string tempRateType, IList<ExchangeRateEntity> tempExchangeRateEntities, decimal dDefaultRate)
        {
            // The warehouse-outbound version: every rate type is tested against CREATETIME, since
            // no account or shipping date is read here. Its fallback assigns the default to
            // dResult instead of returning it.
            decimal dResult = 0;
            DateTime dtSelectTime = DateTime.MinValue;


            string strRateType = tempRateType;
            int iForwordType = 0;
            while (dResult == 0)
            {
                // Only common has its own case. Account and shipping go through default and also
                // use CREATETIME.
                switch (strRateType)
                {
                    case "common":
                        if (!tempWmsOutEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempWmsOutEntity.CREATETIME.ToString().Trim());
                        };
                        break;
                    default:
                        if (!tempWmsOutEntity.CREATETIME.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(tempWmsOutEntity.CREATETIME.ToString().Trim());
                        }
                        break;
                }
                for (int i = 0; i < tempExchangeRateEntities.Count; i++)
                {
                    if (tempExchangeRateEntities[i].Type.Trim().ToLower().Equals(strRateType))
                    {

                        if (dtSelectTime != DateTime.MinValue && tempExchangeRateEntities[i].StartTime != DateTime.MinValue && tempExchangeRateEntities[i].EndTime != DateTime.MinValue)
                        {
                            DateTime StartTime = dtSelectTime;
                            DateTime dtStartTime = tempExchangeRateEntities[i].StartTime;
                            DateTime dtEndTime = tempExchangeRateEntities[i].EndTime;
                            if (StartTime >= dtStartTime && StartTime <= dtEndTime)
                            {
                                dResult = tempExchangeRateEntities[i].Value;
                                break;
                            }
                        }
                        //如果第一次循环找到循环汇率为通用汇率 则采用通用汇率为 最终获得汇率 通用汇率没有时间范围
                        if (iForwordType == 0 && strRateType == "common" && tempExchangeRateEntities[i].StartTime == DateTime.MinValue && tempExchangeRateEntities[i].EndTime == DateTime.MinValue)
                        {
                            dResult = tempExchangeRateEntities[i].Value;
                            break;
                        }
                    }
                }
                if (dResult == 0)
                {
                    switch (strRateType)
                    {
                        case "account":
                            strRateType = "shipping";
                            break;
                        case "shipping":
                            strRateType = "common";
                            break;
                        case "common":
                            // Assigning dResult ends the while loop through its condition rather
                            // than by return, and the increment below still runs once more.
                            dResult = dDefaultRate;
                            break;
                        default:
                            dResult = dDefaultRate;
                            break;
                    }
                }
                iForwordType++;
            }
            // Either the first fitting row's value or the default rate.
            return dResult;
        }
        //CRM 海运委
        private decimal CheckExchangeRateCrmOrder(CrmSeaeorderEntity crmSeaeOrderEntity, string tempRateType, IList<ExchangeRateEntity> tempExchangeRateEntities, decimal dDefaultRate)
        {
            // The CRM sea export order version: common and unknown types use BSDATE, shipping uses
            // ETD, and account reads no date.
            decimal dResult = 0;
            DateTime dtSelectTime = DateTime.MinValue;

            string strRateType = tempRateType;
            int iForwordType = 0;
            while (dResult == 0)
            {
                switch (strRateType)
                {
                    case "common":
                        if (!crmSeaeOrderEntity.BSDATE.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(crmSeaeOrderEntity.BSDATE.ToString().Trim());
                        };
                        break;
                    case "shipping":
                        if (!crmSeaeOrderEntity.ETD.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(crmSeaeOrderEntity.ETD.ToString().Trim());
                        };
                        break;
                    // Leaves dtSelectTime at MinValue. Account can only be the starting type, so
                    // an account pass never matches a row, and the search moves on to shipping.
                    case "account":
                        break;
                    default:
                        if (!crmSeaeOrderEntity.BSDATE.ToString().Trim().Equals(""))
                        {
                            dtSelectTime = DateTime.Parse(crmSeaeOrderEntity.BSDATE.ToString().Trim());
                        };
                        break;
                }
                for (int i = 0; i < tempExchangeRateEntities.Count; i++)
                {
                    if (tempExchangeRateEntities[i].Type.Trim().ToLower().Equals(strRateType))
                    {

                        if (dtSelectTime != DateTime.MinValue && tempExchangeRateEntities[i].StartTime != DateTime.MinValue && tempExchangeRateEntities[i].EndTime != DateTime.MinValue)
                        {
                            DateTime StartTime = dtSelectTime;
                            DateTime dtStartTime = tempExchangeRateEntities[i].StartTime;
                            DateTime dtEndTime = tempExchangeRateEntities[i].EndTime;
                            if (StartTime >= dtStartTime && StartTime <= dtEndTime)
                            {
                                dResult = tempExchangeRateEntities[i].Value;
                                break;
                            }
                        }

                        //如果第一次循环找到循环汇率为通用汇率 则采用通用汇率为 最终获得汇率 通用汇率没有时间范围
                        if (iForwordType == 0 && strRateType == "common" && tempExchangeRateEntities[i].StartTime == DateTime.MinValue && tempExchangeRateEntities[i].EndTime == DateTime.MinValue)
                        {
                            dResult = tempExchangeRateEntities[i].Value;
                            break;
                        }
                    }
                }
                if (dResult == 0)
                {
                    switch (strRateType)
                    {
                        // The fallback chain is identical to the other Check methods, starting
                        // from whichever type the caller passed.
                        case "account":
                            strRateType = "shipping";
                            break;
                        case "shipping":
                            strRateType = "common";
                            break;
                        case "common":
                            return dDefaultRate;
                        default:
                            return dDefaultRate;
                    }
                }
                iForwordType++;
            }

            return dResult;
        }

        #endregion

        #region 根据币种编码获得汇率
        /// <summary>
        /// 根据币种编码获得汇率
        /// </summary>
        /// <param name="tempCurCodeName">币种编码</param>
        /// <param name="tempFeeGid">费用gid</param>
        private string getExchangeRateByCurCode(string tempCurCodeName, string tempFeeGid)
        {
            // Stays 0 when nothing fits; the check at the end then replaces 0 with the currency's
            // default rate.
            decimal dResult = 0;

            FeeDA feeDa = new FeeDA();
            FeeEntity feeEntity = new FeeEntity();
            // Loads the fee by the gid field. Its BSNO links it to the business record whose
            // ACCDATE is tested below.
            feeEntity = feeDa.GetFeeByID(strFeeGid);

            CurrencyEntity currEntity = new CurrencyEntity();
            CurrencyDA currDA = new CurrencyDA();

            ExchangeRateDA exchangeDA = new ExchangeRateDA();
            IList<ExchangeRateEntity> exchageRateCEntity = new List<ExchangeRateEntity>();

            currEntity = currDA.GetCurrencyByCodeName(strCurrencyCode);

            // An unknown currency answers "0" at once, bypassing the default-rate step at the end.
            if (currEntity.GID == null)
            {
                return dResult.ToString();
            }

            if (currEntity != null)
            {
                // The same company-scoped rate list that the BSNO lookup uses.
                exchageRateCEntity = exchangeDA.GetExchangeRateByCurrencyID(currEntity.GID, strCompanyID);
                if (feeEntity != null)
                {
                    // An empty rate list skips the scan; dResult stays 0, and the final check
                    // substitutes the default rate.
                    if (exchageRateCEntity.Count > 0)
                    {
                        // The handle selects the record kind: empty for sea export, zenmerio for
                        // sea import, brinolor for op_Brinolor. Any other value matches no branch,
                        // so the default rate is returned.
                        if (strhandle == "")
                        {
                            SeaExportInfoDA seaExportDA = new SeaExportInfoDA();
                            // Only account rows are considered here, unlike the BSNO lookup, which
                            // falls back through shipping and common. The record is read again for
                            // every account row in the list.
                            foreach (ExchangeRateEntity exchageEntity in exchageRateCEntity)
                            {
                                // The row type is lowercased but not trimmed here, so an account
                                // type with surrounding spaces is skipped.
                                if (exchageEntity.Type.ToLower().Equals("account"))
                                {
                                    TopSeaeEntity ExportEntity = new TopSeaeEntity();
                                    ExportEntity = seaExportDA.GetID(feeEntity.BSNO);

                                    string strCreateTime = ExportEntity.ACCDATE;
                                    // A missing or blank ACCDATE ends the scan at the first
                                    // account row with the default rate.
                                    if (strCreateTime != null && !strCreateTime.Trim().Equals(""))
                                    {
                                        DateTime createDateTime = DateTime.Parse(strCreateTime);
                                        DateTime dtStartTime = exchageEntity.StartTime;
                                        DateTime dtEndTime = exchageEntity.EndTime;
                                        // Inclusive range. A row that does not contain the date is
                                        // skipped and the scan continues. Example: with two
                                        // account rows covering ranges A and B and an ACCDATE
                                        // inside B only, the first row is skipped and the second
                                        // supplies the value.
                                        if (createDateTime >= dtStartTime && createDateTime <= dtEndTime)
                                        {
                                            dResult = exchageEntity.Value;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        dResult = currEntity.DefaultRate;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (strhandle == "zenmerio")
                        {
                            // For a sea import fee, the same account-only scan runs against the
                            // import record's ACCDATE.
                            SeaImportInfoDA seaExportDA = new SeaImportInfoDA();
                            foreach (ExchangeRateEntity exchageEntity in exchageRateCEntity)
                            {
                                if (exchageEntity.Type.ToLower().Equals("account"))
                                {

                                    TopZenmerioEntity ExportEntity = new TopZenmerioEntity();
                                    ExportEntity = seaExportDA.GetID(feeEntity.BSNO);

                                    string strCreateTime = ExportEntity.ACCDATE;
                                    if (!strCreateTime.Trim().Equals(""))
                                    {
                                        DateTime createDateTime = DateTime.Parse(strCreateTime);
                                        DateTime dtStartTime = exchageEntity.StartTime;
                                        DateTime dtEndTime = exchageEntity.EndTime;
                                        if (createDateTime >= dtStartTime && createDateTime <= dtEndTime)
                                        {
                                            dResult = exchageEntity.Value;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        dResult = currEntity.DefaultRate;
                                        break;
                                    }
                                }
                            }
                        }
                        else if (strhandle == "brinolor")
                        {

                            // The op_Brinolor record is read once before the scan, and its ACCDATE
                            // is converted with ToString() before parsing.
                            Opsean opsean = new Opsean();
                            OpseanEntity brinolorEntity = new OpseanEntity();
                            brinolorEntity = opsean.GetAllBrinolorInfo(feeEntity.BSNO);

                            foreach (ExchangeRateEntity exchageEntity in exchageRateCEntity)
                            {
                                if (exchageEntity.Type.ToLower().Equals("account"))
                                {
                                    // A null or blank ACCDATE returns the default rate at the
                                    // first account row, as in the other branches.
                                    if (brinolorEntity.ACCDATE != null && !brinolorEntity.ACCDATE.ToString().Equals(""))
                                    {
                                        DateTime createDateTime = DateTime.Parse(brinolorEntity.ACCDATE.ToString());
                                        DateTime dtStartTime = exchageEntity.StartTime;
                                        DateTime dtEndTime = exchageEntity.EndTime;
                                        if (createDateTime >= dtStartTime && createDateTime <= dtEndTime)
                                        {
                                            dResult = exchageEntity.Value;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        dResult = currEntity.DefaultRate;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // When the fee is not found, the default rate is used without reading any
                    // business record.
                    dResult = currEntity.DefaultRate;
                }
            }

            // Covers every path that found no fitting row: an empty list, an unknown handle, no
            // account row in range, or a matching row whose value is 0.
            if (dResult == 0)
            {
                dResult = currEntity.DefaultRate;
            }
            // Returned as text to Page_Load, which writes it to the response unchanged.
            return dResult.ToString();
        }
        #endregion
    }
}
