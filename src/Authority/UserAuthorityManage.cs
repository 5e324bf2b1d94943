/*
 * Builds SQL WHERE fragments that limit which business, fee, invoice and settlement rows a user
 * may see, and runs count queries that use them to check one record. The two-argument constructor
 * loads the user's range record for one module through UserAuthorityDA and maps its visible and
 * operate codes to AuthorityType values, which VisibleType and OperateType expose.
 * GetVisibleRangeSql turns an AuthorityType plus a ModuleType into an " AND ..." fragment, and one
 * overload can also narrow it by a category code. CheckOperateRange escapes record keys, appends
 * that fragment to a per-module COUNT query and runs it through the same data-access object.
 */
using System;
using System.Text.RegularExpressions;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Authority
{
    /// <summary>
    /// 用户权限管理类
    /// </summary>
    public class UserAuthorityManage
    {
        /// <summary>
        /// Range record returned by UserAuthorityDA for the user and module given to the
        /// two-argument constructor. It stays null after the parameterless constructor, and also
        /// when the lookup returns null. Only its GID, VisableRange and OperateRange members are
        /// read, and only inside the constructor.
        /// </summary>
        private UserAuthorityRangeEntity _userAuthorityRangeEntity = null;
        /// <summary>
        /// Row-visibility scope, read through VisibleType. It starts as AuthorityType.NULL, not
        /// NONE, and keeps that value unless the constructor finds a range record with a non-null
        /// GID. A caller can therefore tell "no record found" (NULL) apart from "record says no
        /// access" (NONE).
        /// </summary>
        private AuthorityType _visibleType = AuthorityType.NULL;
        /// <summary>
        /// Operate scope, read through OperateType. It follows the same rules as _visibleType: it
        /// starts as NULL and is overwritten only when a range record with a non-null GID is
        /// loaded.
        /// </summary>
        private AuthorityType _operateType = AuthorityType.NULL;
        /// <summary>
        /// Data-access object used for the range lookup and for every count query in
        /// CheckOperateRange. Only the two-argument constructor creates it. After the parameterless
        /// constructor it stays null, so any CheckOperateRange call that reaches a GetSqlCount
        /// branch would throw NullReferenceException. GetVisibleRangeSql does not touch it, so it
        /// works on either kind of instance.
        /// </summary>
        private UserAuthorityDA _userAuthorityDA = null;

        /// <summary>
        /// Leaves all fields at their defaults: no range record, both scopes NULL and no
        /// data-access object. Only GetVisibleRangeSql can be used on such an instance;
        /// CheckOperateRange needs the data-access object that this constructor doesn't create.
        /// </summary>
        public UserAuthorityManage()
        {
        }

        /// <summary>
        /// 获取用户权限管理类实例
        /// </summary>
        /// <param name="tempUserID">用户编号</param>
        /// <param name="tempAuthorityModuleName">具体模块名称</param>
        public UserAuthorityManage(string tempUserID, string tempAuthorityModuleName)
        {
            // The check runs while the field still holds its initializer value, so a new
            // UserAuthorityDA is created here. That object is kept for the lifetime of the
            // instance and reused by CheckOperateRange.
            if (_userAuthorityDA == null)
            {
                _userAuthorityDA = new UserAuthorityDA();
            }
            // Asks the data layer for this user's range settings on the named module. Whatever
            // comes back, including null, is stored as is; only the checks below decide whether
            // the scope fields change.
            _userAuthorityRangeEntity = _userAuthorityDA.GetUserAuthorityRange(tempUserID, tempAuthorityModuleName);

            // Both null checks must pass before any code is mapped. A missing record, or a record
            // without a GID, leaves VisibleType and OperateType at AuthorityType.NULL rather than
            // turning them into NONE.
            if (_userAuthorityRangeEntity != null)
            {
                if (_userAuthorityRangeEntity.GID != null)
                {
                    // Maps the numeric visible code through GetAuthorityType. For example, a
                    // stored 2 becomes BYDEPARTMENT and a stored 0 becomes ALL. Codes outside 0 to
                    // 4 become NONE.
                    _visibleType = GetAuthorityType(_userAuthorityRangeEntity.VisableRange);
                    // Same mapping for the operate code. The two codes are independent, so a user
                    // can, for example, see everything (0, ALL) while being allowed to operate
                    // only on their own records (3, BYPERSONAL).
                    _operateType = GetAuthorityType(_userAuthorityRangeEntity.OperateRange);
                }
            }
        }

        /// <summary>
        /// 转义Sql字符串值中的单引号
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            // Doubles every single quote so the value can sit inside a '...' SQL string literal
            // without ending it early. For example, a'b becomes a''b. Null is passed through
            // unchanged. string.Format later renders a null argument as empty text, so a null
            // value ends up as ''.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 获取指定用户、模块的符合权限Sql
        /// </summary>
        /// <param name="tempType">权限类型</param>
        /// <param name="tempModuleType">模块类型</param>
        /// <param name="tempCompanyID">业务系统ID(如客户ID)</param>
        /// <param name="tempUserID">用户ID</param>
        /// <returns>符合权限Sql</returns>
        public string GetVisibleRangeSql(AuthorityType tempType, ModuleType tempModuleType, string tempShowName, string tempCompanyID, string tempDeptName , string tempUserID)
        {
            // The empty string is also the result for any module that no branch below names, and
            // for any AuthorityType without a case. In both situations the caller's query gets no
            // extra restriction.
            string result = "";
            // All four text inputs are escaped once, here, before formatting. CheckOperateRange
            // relies on this and escapes only its own record keys; escaping these values there as
            // well would double quotes twice.
            tempShowName = EscapeSqlValue(tempShowName);
            tempCompanyID = EscapeSqlValue(tempCompanyID);
            tempDeptName = EscapeSqlValue(tempDeptName);
            tempUserID = EscapeSqlValue(tempUserID);
            // Each case builds one fragment. Every fragment begins with " AND" so it can be
            // appended directly after an existing WHERE condition. AuthorityType.NULL and any
            // other value without a case fall through and leave result empty.
            switch (tempType)
            {
                case AuthorityType.NONE:
                    // 1 < 0 is never true, so appending this fragment makes the whole query match
                    // no rows, whatever the module.
                    result = " AND 1 < 0 ";
                    break;
                case AuthorityType.BYPERSONAL:
                    // Group of modules whose rows carry a BSNO that can be traced back to
                    // VW_Settlement. For all of them, the user is matched by tempShowName, not by
                    // tempUserID.
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        // Keeps a row only if its BSNO belongs to a settlement row where the
                        // ShowName appears in any of the five role columns. The {0} placeholder is
                        // reused five times, so one argument fills every column.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') "
                        , tempShowName);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT) 
                    {
                        // Invoice-issuing rows are filtered by user ID on column A.APPLICANT, so
                        // the calling query must alias its invoice table as A. CheckOperateRange
                        // does this with "ch_fee_invoice as A".
                        result = string.Format(" AND A.APPLICANT = '{0}' ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        // Same condition as INVOICEMAKEOUT but without the trailing space. Neither
                        // the caller nor CheckOperateRange appends text that needs that space, so
                        // the two variants behave the same.
                        result = string.Format(" AND A.APPLICANT = '{0}'", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST) 
                    {
                        // Payment settlement lists are limited by user ID on A.SETTLEUSER. As with
                        // the other A. fragments, the caller must alias its settlement table as A.
                        result = string.Format(" AND A.SETTLEUSER = '{0}' ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH) 
                    {
                        // The settlement and settlement-application searches share the five-role
                        // ShowName match used for the fee modules above.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ",
                        tempShowName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        // For payment applications, a row is visible if the user either settled it
                        // or applied for it. The same user ID fills both {0} slots.
                        result = string.Format(" AND (A.SETTLEUSER = '{0}' OR A.APPLICANT = '{0}') ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND A.SETTLEUSER = '{0}' ", tempUserID);
                    }
                    // From here on each module is tested in a separate if. None of these modules
                    // also appears in the else-if chain above, so at most one assignment happens
                    // for any given module and the order of the tests doesn't change the result.
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        // This module is filtered against crm_seaeorder instead of VW_Settlement,
                        // using the same five role columns and the same ShowName.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ",
                       tempShowName);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ",
                        tempShowName);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        // Fee modules filter on the user ID in ENTEROPERATOR and pin FEETYPE:
                        // receivable modules use 1, payable modules use 2. Worked example: user ID
                        // u1 gives " AND ENTEROPERATOR = 'u1' AND FEETYPE = 1 ".
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        // Payable counterpart of the fragment above: the same operator test with
                        // FEETYPE = 2.
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        // This module and OPSEANLIST match only four role columns; DOC is not
                        // among them, unlike the other settlement-based modules.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR CUSTSERVICE = '{0}') ",
                        tempShowName);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        // Warehouse outbound records are matched on wms_out's CREATEUSER or
                        // MODIFIEDUSER against the ShowName, not against the user ID.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER = '{0}' OR MODIFIEDUSER = '{0}') ",tempShowName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.OPSEANLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR CUSTSERVICE = '{0}') ",
                        tempShowName);
                    }
                    if (tempModuleType == ModuleType.SEANRECVFEE)
                    {
                        // These two fragments have no trailing space, unlike their SEAI and WMSOUT
                        // counterparts. Anything appended after them must supply its own leading
                        // space.
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1", tempUserID);
                    }
                    if (tempModuleType == ModuleType.SEANPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2", tempUserID);
                    }
                    break;
                // In department scope, a fragment admits rows tied to users who have a
                // user_company row for tempCompanyID and whose user_baseinfo DEPTNAME equals
                // tempDeptName. Many branches also admit rows tied to the user personally.
                case AuthorityType.BYDEPARTMENT:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        // Placeholders: {0} is the ShowName, {1} the company and {2} the
                        // department. Department members' user IDs from user_company are turned
                        // into SHOWNAMEs through [user].GID, because INPUTBY holds names rather
                        // than IDs. The user's own five-role match is part of the same subquery.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN " +
                                            "(SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) " +
                                                    "OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        // ID-based variant: A.APPLICANT is compared with user_company USERIDs
                        // directly, so no ShowName lookup is needed. The user's own ID is OR-ed
                        // in, so their own applications stay visible even if the department filter
                        // would not include them.
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        // Same department-or-self pattern as the applicant branches, applied to
                        // A.SETTLEUSER.
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        // Note the placeholder numbering: these fee fragments take only company
                        // ({0}) and department ({1}). Unlike the invoice and settlement branches,
                        // no user-specific OR is added here, so the user's own fee rows pass only
                        // if the user is in that department list.
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR  CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        // Department variant for outbound warehouse records: CREATEUSER is tested
                        // against department members' SHOWNAMEs, alongside a ShowName test on
                        // other columns.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR MODIFIEDUSER = '{0}' ))) ",
                        tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.OPSEANLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR  CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEANRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEANPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    break;
                // Subcompany scope drops the department condition. Any user with a user_company
                // row for tempCompanyID counts, so the fragments take one fewer argument than
                // their department versions.
                case AuthorityType.BYSUBCOMPANY:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        // Same shape as the department branch with the user_baseinfo test removed;
                        // here {1} is the company and there is no {2}.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN " +
                                            "(SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}') " +
                                                    "OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        // Applicant is any user of the company, or the user themselves. For
                        // example, company C1 and user u1 give " AND (A.APPLICANT IN (SELECT
                        // USERID FROM user_company WHERE COMPANYID='C1')  OR A.APPLICANT = 'u1')
                        // ".
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}') OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        // Fee rows are kept when any user of the company entered them; FEETYPE
                        // again separates receivable (1) from payable (2).
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR MODIFIEDUSER = '{0}' ))) ",
                        tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}') OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.OPSEANLIST)
                    {
                        // Built from concatenated pieces with no spaces at the joins; each join
                        // falls next to a parenthesis. It brackets the table names as [USER] and
                        // [user_company], while the other branches write user_company unbracketed.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN"+
                                            "(SELECT SHOWNAME FROM [USER] WHERE GID IN"+
                                            "(SELECT USERID FROM [user_company] WHERE COMPANYID='{1}')"+
                                            "OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}'  OR CUSTSERVICE='{0}')))"
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEANRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEANPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    break;
                case AuthorityType.ALL:
                    // With ALL scope every listed module gets an empty fragment, so the caller's
                    // query runs without any restriction. Modules not listed also end with the
                    // empty initial value, so for ALL the module type has no effect on the result.
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.OPSEAILIST
                        || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT) 
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPSEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLESEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.OPSEANLIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEANRECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEANPAYFEE)
                    {
                        result = "";
                    }
                    break;
            }
            // Returns the one fragment chosen above, or the empty string when nothing matched.
            return result;
        }

        /// <summary>
        /// 获取指定用户、模块的符合权限Sql
        /// </summary>
        /// <param name="tempType">权限类型</param>
        /// <param name="tempModuleType">模块类型</param>
        /// <param name="tempCompanyID">业务系统ID(如客户ID)</param>
        /// <param name="tempUserID">用户ID</param>
        /// <returns>符合权限Sql</returns>
        public string GetVisibleRangeSql(AuthorityType tempType, ModuleType tempModuleType, string tempShowName, string tempCompanyID, string tempDeptName, string tempUserID,string bstype)
        {
            // This overload builds the same fragments as the six-parameter one, except that for
            // the VW_Settlement-based fee and settlement-search modules it adds a category filter
            // chosen by bstype. Both overloads escape their inputs the same way.
            string result = "";
            tempShowName = EscapeSqlValue(tempShowName);
            tempCompanyID = EscapeSqlValue(tempCompanyID);
            tempDeptName = EscapeSqlValue(tempDeptName);
            tempUserID = EscapeSqlValue(tempUserID);
            // NONE and ALL behave exactly as in the other overload. Only the BYPERSONAL,
            // BYDEPARTMENT and BYSUBCOMPANY branches differ.
            switch (tempType)
            {
                case AuthorityType.NONE:
                    result = " AND 1 < 0 ";
                    break;
                case AuthorityType.BYPERSONAL:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        // Category condition appended inside the VW_Settlement subquery. It starts
                        // empty, so code 0 and any code without a case add no category
                        // restriction.
                        string blname = "";
                        // bstype must hold an integer. int.Parse throws ArgumentNullException for
                        // null, FormatException for non-numeric text such as "" or "x", and
                        // OverflowException for values beyond int. It is only parsed in branches
                        // that use it, so other modules accept any bstype.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                // Code 0 means all categories: no OPLBNAME test is added.
                                blname = "";
                                break;
                            case 1:
                                // Codes 1 to 9 each select one fixed OPLBNAME literal. These are
                                // constant strings in the code, not user input, so they bypass
                                // escaping. For example, bstype "3" appends the third literal's "
                                // and OPLBNAME='...' " condition; "10" or "-1" append nothing.
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // The five role tests are wrapped in parentheses before {1} is appended.
                        // Because AND binds tighter than OR, leaving them unwrapped would make the
                        // OPLBNAME condition apply only to the CUSTSERVICE test instead of to the
                        // whole role match.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') {1}) "
                        , tempShowName, blname);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        result = string.Format(" AND A.APPLICANT = '{0}' ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = string.Format(" AND A.APPLICANT = '{0}'", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = string.Format(" AND A.SETTLEUSER = '{0}' ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        string blname = "";
                        // Identical code-to-category mapping to the one above, repeated for the
                        // settlement-search modules. A change to the list has to be made in every
                        // copy within this method.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                blname = "";
                                break;
                            case 1:
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // Same parenthesised five-role match plus category condition as the fee
                        // branch, for the settlement and settlement-application searches.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') {1}) ",
                        tempShowName, blname);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER = '{0}' OR A.APPLICANT = '{0}') ", tempUserID);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND A.SETTLEUSER = '{0}' ", tempUserID);
                    }
                    // From here the personal branches have no category filter and match those of
                    // the six-parameter overload.
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ",
                       tempShowName);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') "
                                        , tempShowName);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR CUSTSERVICE = '{0}') "
                                        , tempShowName);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        // Same CREATEUSER or MODIFIEDUSER test against the ShowName as in the
                        // other overload.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER = '{0}' OR MODIFIEDUSER = '{0}') ",
                            tempShowName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 1 ", tempUserID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR = '{0}' AND FEETYPE = 2 ", tempUserID);
                    }
                    break;
                // Department scope with categories. For the two VW_Settlement groups, the
                // department-member match and the personal match are joined by OR at the same
                // level, and the category condition is ANDed after that group.
                case AuthorityType.BYDEPARTMENT:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        string blname = "";
                        // Third copy of the category mapping; the codes and literals must stay
                        // aligned with the other copies.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                blname = "";
                                break;
                            case 1:
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // {0} is the ShowName, {1} the company, {2} the department and {3} the
                        // category condition. The outer parentheses close right after the personal
                        // role test, so {3} restricts rows matched through either the department
                        // list or the user's own roles.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE (  INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))) " +
                                                    "OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ) {3}) "
                                        , tempShowName, tempCompanyID, tempDeptName, blname);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        string blname = "";
                        // Fourth copy of the category mapping, for the department-scoped
                        // settlement searches.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                blname = "";
                                break;
                            case 1:
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // Same department-or-self grouping with the category condition after it,
                        // here for settlement and settlement-application searches.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE ( INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}')) {3} ) "
                                        , tempShowName, tempCompanyID, tempDeptName, blname);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}'))  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID, tempDeptName);
                    }
                    // The remaining department branches carry no category filter and match those
                    // of the six-parameter overload.
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR  CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{2}')) OR (INPUTBY = '{0}' OR MODIFIEDUSER = '{0}' ))) ",
                                        tempShowName, tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 1 ", tempCompanyID, tempDeptName);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}' AND USERID IN (SELECT USERID FROM user_baseinfo WHERE DEPTNAME = '{1}')) AND FEETYPE = 2 ", tempCompanyID, tempDeptName);
                    }
                    break;
                // Subcompany scope with categories: it is the department form without the
                // user_baseinfo test, so the category condition moves from {3} to {2}.
                case AuthorityType.BYSUBCOMPANY:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        string blname = "";
                        // Fifth copy of the category mapping.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                blname = "";
                                break;
                            case 1:
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // Company members' SHOWNAMEs or the user's own five-role match, grouped in
                        // parentheses, then ANDed with the category condition in {2}.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE (  INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}'))  OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}')  ) {2}) "
                                        , tempShowName, tempCompanyID, blname);
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH || tempModuleType == ModuleType.PAYSETTLEAPPSEARCH || tempModuleType == ModuleType.RECVSETTLESEARCH || tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        string blname = "";
                        // Last copy of the category mapping, for the subcompany-scoped settlement
                        // searches.
                        switch (int.Parse(bstype))
                        {
                            case 0:
                                blname = "";
                                break;
                            case 1:
                                blname = " and OPLBNAME='海运出口' ";
                                break;
                            case 2:
                                blname = " and OPLBNAME='海运进口' ";
                                break;
                            case 3:
                                blname = " and OPLBNAME='空运出口' ";
                                break;
                            case 4:
                                blname = " and OPLBNAME='空运进口' ";
                                break;
                            case 5:
                                blname = " and OPLBNAME='陆运托运' ";
                                break;
                            case 6:
                                blname = " and OPLBNAME='仓储费' ";
                                break;
                            case 7:
                                blname = " and OPLBNAME='仓储入库' ";
                                break;
                            case 8:
                                blname = " and OPLBNAME='仓储出库' ";
                                break;
                            case 9:
                                blname = " and OPLBNAME='陆运派车' ";
                                break;
                        }
                        // Same grouping as the subcompany fee branch; bstype "0" leaves {2} empty,
                        // so only the user-and-company test applies.
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE ( INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}') ) {2}) "
                                        , tempShowName, tempCompanyID, blname);
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = string.Format(" AND (A.APPLICANT IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.APPLICANT = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = string.Format(" AND (A.SETTLEUSER IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}')  OR A.SETTLEUSER = '{0}') "
                                        , tempUserID, tempCompanyID);
                    }
                    // The rest of this case matches the six-parameter subcompany branches, without
                    // categories.
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM crm_seaeorder WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}') OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR DOC = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM VW_Settlement WHERE INPUTBY IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR SALE = '{0}' OR OP = '{0}' OR CUSTSERVICE = '{0}'))) "
                                        , tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        result = string.Format(" AND BSNO IN (SELECT BSNO FROM wms_out WHERE CREATEUSER IN (SELECT SHOWNAME FROM [user] WHERE GID IN (SELECT USERID FROM user_company WHERE COMPANYID='{1}' ) OR (INPUTBY = '{0}' OR MODIFIEDUSER = '{0}' ))) ",
                        tempShowName, tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 1 ", tempCompanyID);
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = string.Format(" AND ENTEROPERATOR IN (SELECT USERID FROM user_company WHERE COMPANYID='{0}') AND FEETYPE = 2 ", tempCompanyID);
                    }
                    break;
                // ALL again gives an empty fragment. bstype is not parsed in this case, so even a
                // non-numeric value doesn't throw here.
                case AuthorityType.ALL:
                    if (tempModuleType == ModuleType.OPSEAEFEE || tempModuleType == ModuleType.OPSEAILIST
                        || tempModuleType == ModuleType.FEEAUDIT || tempModuleType == ModuleType.INVOICEAPPSEARCH
                        || tempModuleType == ModuleType.INVOICEIMPORT)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.INVOICEAPPLIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLELIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLESEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPSEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLESEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
                    {
                        result = "";
                    }
                    else if (tempModuleType == ModuleType.RECVSETTLELIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAEORDERLIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.OPSEAELIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.RECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.PAYFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.OPSEAILIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAIRECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.SEAIPAYFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTLIST)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTRECVFEE)
                    {
                        result = "";
                    }
                    if (tempModuleType == ModuleType.WMSOUTPAYFEE)
                    {
                        result = "";
                    }
                    break;
            }
            // Returns the chosen fragment; empty for ALL, for unlisted modules and for scopes
            // without a case.
            return result;
        }

        /// <summary>
        /// 根据业务编号或单据编号校验用户访问对应模块记录权限
        /// </summary>
        /// <param name="tempModuleType">模块类型</param>
        /// <param name="tempAuthorityType">权限类型</param>
        /// <param name="tempShowName">用户名称</param>
        /// <param name="tempCompanyID">业务系统ID(如客户ID)</param>
        /// <param name="tempDeptName">部门名称</param>
        /// <param name="tempBSNO">模块记录业务编号</param>
        /// <param name="tempUserID">用户ID</param>
        /// <returns></returns>
        public int CheckOperateRange(ModuleType tempModuleType, AuthorityType tempAuthorityType, string tempShowName, string tempCompanyID, string tempDeptName, string tempBSNO, string tempBillNO,string tempUserID)
        {
            // Stays 0 when the module has no branch below, so an unlisted module returns the same
            // value as a record that matched nothing.
            int result = 0;
            // Only the record keys are escaped here. The name, company, department and user ID are
            // passed on raw because GetVisibleRangeSql escapes them itself, and escaping them here
            // too would double their quotes twice.
            tempBSNO = EscapeSqlValue(tempBSNO);
            tempBillNO = EscapeSqlValue(tempBillNO);
            //获取符合权限的记录数
            if (tempModuleType == ModuleType.OPSEANLIST)
            {
                // Record-level check: counts VW_Settlement rows with this BSNO that also pass the
                // scope fragment. An empty user ID is passed because this module's fragments use
                // the ShowName and company data only. Note that {1} is appended straight after the
                // closing quote; the fragment's leading space keeps the SQL valid.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO='{0}'{1}"
                                                   , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.SEANRECVFEE)
            {
                // Fee records are keyed by ch_fee.GID, which arrives in tempBillNO, not tempBSNO.
                // The CASE expression returns the same number as COUNT(*). Here the real user ID
                // is passed because fee fragments compare ENTEROPERATOR with it.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1}"
                                                     , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.SEANPAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format("SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                     , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            // The three modules tested above are not part of this if-else chain or of the later
            // ifs, so exactly one query runs for a listed module. The order of the blocks does not
            // change the result.
            if (tempModuleType == ModuleType.OPSEAEFEE)
            {
                // Scope type comes from the caller, not from OperateType or VisibleType, so the
                // caller decides which scope applies. Only the six-parameter GetVisibleRangeSql is
                // used, so no category filter is ever added by this method.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.FEEAUDIT)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
            {
                // Invoice modules are keyed by BILLNO and alias their table as A, because the
                // INVOICEMAKEOUT fragment refers to A.APPLICANT. Dropping the alias would leave
                // that column reference unresolved.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_invoice as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            else if (tempModuleType == ModuleType.INVOICEAPPLIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_invoiceapplication as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            else if (tempModuleType == ModuleType.INVOICEAPPSEARCH)
            {
                // Invoice search and import check the business record, not an invoice row, so they
                // count VW_Settlement by BSNO.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.INVOICEIMPORT)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.PAYSETTLELIST)
            {
                // Settlement lists are checked against ch_fee_settlement by BILLNO under alias A,
                // which matches the A.SETTLEUSER test in the fragment.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_settlement as A WHERE A.BILLNO = '{0}' {1}"
                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            // Settlement and settlement-application searches use BSNO on VW_Settlement, like the
            // fee modules in the chain above.
            if (tempModuleType == ModuleType.PAYSETTLESEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.PAYSETTLEAPPSEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
            {
                // Payment applications live in ch_fee_payapplication. Its fragment tests both
                // A.SETTLEUSER and A.APPLICANT, so the table must provide both columns under alias
                // A.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_payapplication as A WHERE A.BILLNO = '{0}' {1}"
                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.RECVSETTLESEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.RECVSETTLELIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_settlement as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.SEAEORDERLIST)
            {
                // This module is checked against crm_seaeorder, the same table its fragment's
                // subquery reads.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM crm_seaeorder WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.OPSEAELIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.RECVFEE)
            {
                // Receivable fee check: the fragment adds FEETYPE = 1, so a GID that belongs to a
                // payable fee counts 0 here even when the user entered it.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                     , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            if (tempModuleType == ModuleType.PAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            if (tempModuleType == ModuleType.OPSEAILIST)
            {
                // Same check as the other VW_Settlement modules, built in three steps. The
                // fragment for this module leaves out the DOC column.
                string strVisibleRange = GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "");
                // Full count statement, for example " SELECT COUNT(*) FROM VW_Settlement WHERE
                // BSNO = 'B1'  AND 1 < 0 " under NONE scope, which always counts 0.
                string strCheckSqlOpseailist = string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}", tempBSNO, strVisibleRange);
                result = _userAuthorityDA.GetSqlCount(strCheckSqlOpseailist);
            }
            if (tempModuleType == ModuleType.SEAIRECVFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            if (tempModuleType == ModuleType.SEAIPAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            if (tempModuleType == ModuleType.WMSOUTLIST)
            {
                // Outbound warehouse records are counted in wms_out by BSNO, the same table its
                // fragment's subquery uses.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM wms_out WHERE BSNO = '{0}' {1}"
                                                                , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.WMSOUTRECVFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            if (tempModuleType == ModuleType.WMSOUTPAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName,tempUserID)));
            }
            // Returns the count reported by GetSqlCount for the one query that ran, or 0 when no
            // branch matched.
            return result;
        }

        /// <summary>
        /// 根据业务编号或单据编号校验用户访问对应模块记录权限
        /// </summary>
        /// <param name="tempModuleType">模块类型</param>
        /// <param name="tempAuthorityType">权限类型</param>
        /// <param name="tempShowName">用户名称</param>
        /// <param name="tempCompanyID">业务系统ID(如客户ID)</param>
        /// <param name="tempDeptName">部门名称</param>
        /// <param name="tempBSNO">模块记录业务编号</param>
        /// <param name="tempUserID">用户ID</param>
        /// <returns></returns>
        public int CheckOperateRange(ModuleType tempModuleType, AuthorityType tempAuthorityType, string tempShowName, string tempCompanyID, string tempDeptName, string tempBSNO, string tempBillNO, string tempUserID, string oplb)
        {
            // Same checks as the eight-parameter overload, except that the VW_Settlement-based
            // searches count rows in a table or view named by oplb. This overload has no branches
            // for OPSEANLIST, SEANRECVFEE or SEANPAYFEE, so those modules return 0.
            int result = 0;
            tempBSNO = EscapeSqlValue(tempBSNO);
            tempBillNO = EscapeSqlValue(tempBillNO);
            // A null oplb is left as is; the removal below runs only on non-null values.
            if (oplb != null)
            {
                // Keeps only word characters, square brackets and dots, so oplb can hold a plain
                // or bracketed, dot-qualified object name and nothing else. Spaces and quotes are
                // removed: for example, dbo.[my view] becomes dbo.[myview] and a'b becomes ab. It
                // is inserted unquoted into the FROM clause.
                oplb = Regex.Replace(oplb, @"[^\w\[\]\.]", "");
            }
            //获取符合权限的记录数
            if (tempModuleType == ModuleType.OPSEAEFEE)
            {
                // Fee and audit modules still count VW_Settlement directly; oplb is not used here.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.FEEAUDIT)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            else if (tempModuleType == ModuleType.INVOICEMAKEOUT)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_invoice as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            else if (tempModuleType == ModuleType.INVOICEAPPLIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_invoiceapplication as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            else if (tempModuleType == ModuleType.INVOICEAPPSEARCH)
            {
                // The {2} slot takes the filtered oplb as the FROM target, so the table it names
                // must have the BSNO column and any columns the scope fragment refers to.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""),oplb));
            }
            else if (tempModuleType == ModuleType.INVOICEIMPORT)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""),oplb));
            }
            else if (tempModuleType == ModuleType.PAYSETTLELIST)
            {
                // ID-based settlement check, unchanged from the other overload.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_settlement as A WHERE A.BILLNO = '{0}' {1}"
                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.PAYSETTLESEARCH)
            {
                // Payment settlement search counts in the oplb table, like the invoice search and
                // import branches above.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""), oplb));
            }
            if (tempModuleType == ModuleType.PAYSETTLEAPPSEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""), oplb));
            }
            if (tempModuleType == ModuleType.PAYSETTLEAPPLIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_payapplication as A WHERE A.BILLNO = '{0}' {1}"
                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            // In this overload the application search is tested before the plain receivable
            // search. The two conditions are exclusive, so the order has no effect.
            if (tempModuleType == ModuleType.RECVSETTLEAPPSEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""), oplb));
            }
            if (tempModuleType == ModuleType.RECVSETTLESEARCH)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM {2} WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, ""), oplb));
            }
            if (tempModuleType == ModuleType.RECVSETTLELIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM ch_fee_settlement as A WHERE A.BILLNO = '{0}' {1}"
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.SEAEORDERLIST)
            {
                // From here the branches repeat the fixed-table checks of the other overload.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM crm_seaeorder WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.OPSEAELIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.RECVFEE)
            {
                // Receivable fee by ch_fee GID, with the real user ID passed for the ENTEROPERATOR
                // test.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                     , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.PAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.OPSEAILIST)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM VW_Settlement WHERE BSNO = '{0}' {1}"
                                                    , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.SEAIRECVFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.SEAIPAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.WMSOUTLIST)
            {
                // Outbound warehouse check against wms_out.
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT COUNT(*) FROM wms_out WHERE BSNO = '{0}' {1}"
                                                                , tempBSNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, "")));
            }
            if (tempModuleType == ModuleType.WMSOUTRECVFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            if (tempModuleType == ModuleType.WMSOUTPAYFEE)
            {
                result = _userAuthorityDA.GetSqlCount(string.Format(" SELECT CASE WHEN COUNT(*) = 0 THEN 0 ELSE COUNT(*) END FROM ch_fee WHERE GID = '{0}' {1} "
                                                    , tempBillNO, GetVisibleRangeSql(tempAuthorityType, tempModuleType, tempShowName, tempCompanyID, tempDeptName, tempUserID)));
            }
            // Returns the count from the branch that ran, or 0.
            return result;
        }

        /// <summary>
        /// 获取自定义权限类型
        /// </summary>
        /// <param name="iUserAuthorityType">权限类型Code</param>
        /// <returns></returns>
        private AuthorityType GetAuthorityType(int iUserAuthorityType)
        {
            // Default for any code not listed below, so a value such as 7 or -1 gives NONE.
            AuthorityType result = AuthorityType.NONE;
            // Code meanings: 0 ALL, 1 BYSUBCOMPANY, 2 BYDEPARTMENT, 3 BYPERSONAL, 4 NONE. Lower
            // numbers grant wider scopes.
            switch (iUserAuthorityType)
            {
                case 0:
                    result = AuthorityType.ALL;
                    break;
                case 1:
                    result = AuthorityType.BYSUBCOMPANY;
                    break;
                case 2:
                    result = AuthorityType.BYDEPARTMENT;
                    break;
                case 3:
                    result = AuthorityType.BYPERSONAL;
                    break;
                case 4:
                    // Explicit 4 gives the same NONE as the default, so an unknown code and 4
                    // cannot be told apart afterwards.
                    result = AuthorityType.NONE;
                    break;
            }
            // Never returns AuthorityType.NULL; that value only appears in the scope fields when
            // no range record was loaded.
            return result;
        }

        /// <summary>
        /// 数据行权限
        /// </summary>
        public AuthorityType VisibleType
        {
            get
            {
                // Set only by the two-argument constructor. It is AuthorityType.NULL when no range
                // record with a GID was found. GetVisibleRangeSql has no case for NULL and returns
                // an empty fragment for it.
                return _visibleType;
            }
        }

        /// <summary>
        /// 操作权限
        /// </summary>
        public AuthorityType OperateType
        {
            get
            {
                // Operate scope from the same record; it is NULL under the same conditions as
                // VisibleType. CheckOperateRange does not read it; callers pass a scope type to
                // that method explicitly.
                return _operateType;
            }
        }
    }
}
