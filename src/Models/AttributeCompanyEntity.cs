/*
 * Holds one company's value for one attribute, together with audit and soft-delete fields, and can
 * carry a list of attribute entities alongside it. Every member is a plain property over a private
 * field with no checks, so each value comes back from its getter exactly as it was set.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;                     //DataSet在此空间中
using System.ComponentModel;           //AddIndex 在此空间中
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data.Common;

namespace CalbeRo.Models
{
    public class AttributeCompanyEntity
    {
        #region Model
        private string _gid;
        private string _company_id;
        private string _attribute_id;
        private string _attribute_value;
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        /// <summary>
        /// IsDelete starts false, DeleteUser starts null and DeleteTime starts at
        /// DateTime.MinValue. Nothing here sets them together, so a caller marking a row deleted
        /// must set all three itself.
        /// </summary>
        private bool _is_delete;
        private string _delete_user;
        private DateTime _delete_time;
        /// <summary>
        /// Null until Attributes is assigned, because no constructor fills it. Callers must assign
        /// a list before adding items or reading from it.
        /// </summary>
        private IList<AttributeEntity> _attributeEntities;

        /// <summary>
        /// The getter returns the stored list reference itself, so items added through
        /// Attributes.Add change the list this entity holds rather than a copy.
        /// </summary>
        public IList<AttributeEntity> Attributes
        {
            set { _attributeEntities = value; }
            get { return _attributeEntities; }
        }


        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string CompanyID
        {
            set { _company_id = value; }
            get { return _company_id; }
        }
        public string AttributeID
        {
            set { _attribute_id = value; }
            get { return _attribute_id; }
        }
        public string AttributeValue
        {
            set { _attribute_value = value; }
            get { return _attribute_value; }
        }
        public string CreateUser
        {
            set { _create_user = value; }
            get { return _create_user; }
        }
        public DateTime CreateTime
        {
            set { _create_time = value; }
            get { return _create_time; }
        }
        public string ModifiedUser
        {
            set { _modified_user = value; }
            get { return _modified_user; }
        }
        public DateTime ModifiedTime
        {
            set { _modified_time = value; }
            get { return _modified_time; }
        }
        public bool IsDelete
        {
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        public string DeleteUser
        {
            set { _delete_user = value; }
            get { return _delete_user; }
        }
        public DateTime DeleteTime
        {
            set { _delete_time = value; }
            get { return _delete_time; }
        }
        #endregion
    }
}
