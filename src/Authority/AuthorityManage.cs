/*
 * Holds one subject of an authority check, picked by the AuthorityType given to the constructor,
 * and loads that subject's action grants from the data layer. Only the user and CRM client
 * subjects are ever read. GetUserAction and GetCrmClientAction each fetch UserActionEntity rows by
 * the subject's GID. They then attach the matching ActionEntity, with that action's ModuleEntity,
 * to every grant, so callers get grant, action and module in one list.
 */
using System;
using System.Collections.Generic;
using System.Web;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Authority
{
    public class AuthorityManage
    {
        /// <summary>
        /// 权限类型
        /// </summary>
        public enum AuthorityType
        {
            USER = 1,
            ROLE = 2,
            DEPARTMENT = 3,
            CRMCLIENT = 4
        };
        /// <summary>
        /// The typed constructor sets at most one of these four fields and leaves the rest null.
        /// The parameterless constructor leaves all four null, so both getters then skip the lookup
        /// and return an empty list.
        /// </summary>
        private UserEntity _userEntity = null;
        private RoleEntity _roleEntity = null;
        private CompanyEntity _companyEntity = null;
        private CRMClientEntity _crmClientEntity = null;

        public AuthorityManage()
        {
        }

        public AuthorityManage(AuthorityType type, Object obj)
        {
            switch (type)
            {
                case AuthorityType.USER:
                    // The cast follows the enum case, so an obj of another type throws
                    // InvalidCastException. A null obj leaves the field null.
                    _userEntity = (UserEntity)obj;
                    break;
                case AuthorityType.ROLE:
                    _roleEntity = (RoleEntity)obj;
                    break;
                case AuthorityType.DEPARTMENT:
                    _companyEntity = (CompanyEntity)obj;
                    break;
                case AuthorityType.CRMCLIENT:
                    _crmClientEntity = (CRMClientEntity)obj;
                    break;
                // An undefined enum value sets no field.
                default:
                    break;
            }
        }
        /// <summary>
        /// 获取权限配置
        /// </summary>
        public IList<UserActionEntity> GetUserAction()
        {
            IList<UserActionEntity> iUserActions = null;
            // Starts as an empty list, so a manager without a user subject returns an empty list
            // rather than null.
            iUserActions = new List<UserActionEntity>();
            if (_userEntity != null)
            {
                UserActionDA userActionDA = new UserActionDA();
                iUserActions = userActionDA.GetUserActionByUserID(_userEntity.Gid);
                if (iUserActions.Count > 0)
                {
                    ActionDA actionDA = new ActionDA();
                    ModuleDA moduleDA = new ModuleDA();
                    foreach (UserActionEntity userActionEntity in iUserActions)
                    {
                        ActionEntity actionEntity = new ActionEntity();
                        // Each grant costs one action lookup and one module lookup, so the number
                        // of queries grows with the grant count.
                        actionEntity = actionDA.GetActionByGID(userActionEntity.ActionID);
                        ModuleEntity moduleEntity = new ModuleEntity();
                        moduleEntity = moduleDA.GetModuleByID(actionEntity.ModuleID);
                        actionEntity.ModuleEntity = moduleEntity;
                        userActionEntity.ActionEntity = actionEntity;
                    }
                }
            }
            return iUserActions;
        }
        public IList<UserActionEntity> GetCrmClientAction()
        {
            IList<UserActionEntity> iUserActions = null;
            iUserActions = new List<UserActionEntity>();
            if (_crmClientEntity != null)
            {
                UserActionDA userActionDA = new UserActionDA();
                // The CRM client's GID goes through the same by-user grant lookup as a user's GID.
                iUserActions = userActionDA.GetUserActionByUserID(_crmClientEntity.GID);
                if (iUserActions.Count > 0)
                {
                    ActionDA actionDA = new ActionDA();
                    ModuleDA moduleDA = new ModuleDA();
                    foreach (UserActionEntity userActionEntity in iUserActions)
                    {
                        ActionEntity actionEntity = new ActionEntity();
                        actionEntity = actionDA.GetActionByGID(userActionEntity.ActionID);
                        ModuleEntity moduleEntity = new ModuleEntity();
                        moduleEntity = moduleDA.GetModuleByID(actionEntity.ModuleID);
                        actionEntity.ModuleEntity = moduleEntity;
                        userActionEntity.ActionEntity = actionEntity;
                    }
                }
            }
            return iUserActions;
        }
    }
}
