/*
 * Describes one workflow definition together with its steps, linking a module and a company to an
 * IList of WorkFlowStepEntity objects. Each property simply stores or returns its field, so
 * nothing here keeps the steps, state, sort value or deletion flag consistent with one another.
 * Because the constructor sets nothing, WorkFlowSteps starts null rather than empty, so callers
 * must assign a list before adding steps, while IsDelete starts false and the numbers start at 0.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.Collections; 

namespace CalbeRo.Models
{
    #region WorkFlowEntity
    public class WorkFlowEntity
    {
        public WorkFlowEntity()
        {
        }

        #region Model
        private string _gid;
        private string _name;
        private string _description;
        private string _module_id;
        private int _type;
        private string _create_user;
        private DateTime _create_time;
        private string _modified_user;
        private DateTime _modified_time;
        private int _state;
        private int _sort;
        /// <summary>
        /// Starts false, so a new instance counts as not deleted until a caller sets it.
        /// </summary>
        private bool _is_delete;
        private string _company_id;
        /// <summary>
        /// The setter keeps the reference it is given, so later changes made through the caller's
        /// list show up here and the other way round.
        /// </summary>
        private IList<WorkFlowStepEntity> _workflow_steps;
        public string GID
        {
            set { _gid = value; }
            get { return _gid; }
        }
        public string Name
        {
            set { _name = value; }
            get { return _name; }
        }
        public string Description
        {
            set { _description = value; }
            get { return _description; }
        }
        public string ModuleID
        {
            set { _module_id = value; }
            get { return _module_id; }
        }
        /// <summary>
        /// 值为1固定流程;值为2自选流程
        /// </summary>
        public int Type
        {
            // The setter accepts any int, so values other than 1 and 2 are stored unchecked.
            set { _type = value; }
            get { return _type; }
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
        public int State
        {
            set { _state = value; }
            get { return _state; }
        }
        public int Sort
        {
            set { _sort = value; }
            get { return _sort; }
        }
        public bool IsDelete
        {
            set { _is_delete = value; }
            get { return _is_delete; }
        }
        public IList<WorkFlowStepEntity> WorkFlowSteps
        {
            set { _workflow_steps = value; }
            get { return _workflow_steps; }
        }
    #endregion Model

        /// <summary>
        /// 公司id
        /// </summary>
	   public string CompanyID
	   {
		   get { return _company_id; }
		   set { _company_id = value; }
	   }
    }
    #endregion
}
