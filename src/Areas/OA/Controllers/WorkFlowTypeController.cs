/*
 * Shows the workflow-type pages and adds a workflow type through WorkFlowDAL.AddType, returning
 * that call's integer straight to the client. The JsonRequestBehavior attribute from the project's
 * helper namespace is set on the class, so it covers every action here.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;

using CalbeRo.Areas.OA.DAL.WorkFlow;
//根据需要添加
using HcUtility.Comm;
using CalbeRo.TruckMng.Helper;
using CalbeRo.TruckMng.Helper.Repository;
using CalbeRo.TruckMng;
using CalbeRo.Areas.CommMng.Models;
using CalbeRo.Areas.OA.Models.WorkFlow;

namespace CalbeRo.Areas.OA.Controllers
{
    [CalbeRo.TruckMng.Helper.JsonRequestBehavior]
    public class WorkFlowTypeController : Controller
    {
        #region 常规操作

        public ActionResult Index()
        {
            return View();
        }

        public ActionResult Edit()
        {
            return View();
        }
        /// <summary>
        /// 新增事项操作流程
        /// </summary>
        /// <param name="GID">流程类型的GID(公共的GID,2015-10-20 添加)</param>
        /// <returns></returns>
        public int AddType(string GID)
        {
            // The GID is passed on unchanged, and MVC writes the returned integer as text in the
            // response body.
            return WorkFlowDAL.AddType(GID);
        }
        #endregion
    }
}
