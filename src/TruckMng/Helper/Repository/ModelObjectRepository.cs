/*
 * Prepares model objects for saving and hands them to ModelObjectDBBill or ModelObjectDB. A bill
 * save first checks the head's bill number and UI status to choose its database operation. It then
 * marks each body row Add, Update or Del, attaches each group of rows to the head's BodyList, and
 * saves the head once. The SaveComm family skips the head and marks and saves flat row lists
 * directly, and can write a parent number onto new rows. Before any save, bill heads get the login
 * user code and name from cookies on Request, but only when Request has been assigned.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CalbeRo.TruckMng.Comm.Cookie;
using HcUtility.Comm;
using HcUtility.Core;

namespace CalbeRo.TruckMng.Helper.Repository
{
    public class ModelObjectRepository
    {
      
        /// <summary>
        /// Source of the login cookies read by HanderDataCookie; while it is null, heads are saved
        /// without LoginUserCode or LoginUserName being set.
        /// </summary>
        public HttpRequestBase Request { get; set; }

        /// <summary>
        /// The shorter Save overloads pass null for the groups they lack, and a null group adds
        /// nothing to the head.
        /// </summary>
        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist)
        {
            return Save(headdata, bodylist, null, null, null);
        }

        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            return Save(headdata, bodylist, bodylistDel, null, null);
        }

        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist1, List<ModelObjectBase> bodylistDel1, List<ModelObjectBase> bodylist2)
        {
            return Save(headdata, bodylist1, bodylistDel1, bodylist2, null);
        }

        /// <summary>
        /// Checks the head, then appends one list per body group to headdata.BodyList in argument
        /// order and saves the head once. A group whose rows and deletions are both null or empty
        /// is skipped, so later groups move up. For example, with group 1 empty and group 2 holding
        /// rows, group 2 lands at BodyList index 0.
        /// </summary>
        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist1, List<ModelObjectBase> bodylistDel1, List<ModelObjectBase> bodylist2, List<ModelObjectBase> bodylistDel2)
        {
            DBResult d = null;
            try
            {
                d = HandleHeadData(headdata);
                // A rejected head returns before any body row is marked, so nothing is attached or
                // saved.
                if (!d.Success)
                    return d;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                // Resolves to Save(ModelObjectBase), which sets the login fields and saves the
                // head, wrapped in a one-element list, through ModelObjectDBBill.
                d = Save(headdata);
                
                return d;
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result carrying the exception message, including
                // the cast failure when a body element is not a ModelObjectBillBody. d is still
                // null here only if HandleHeadData itself threw.
                if (d == null)
                    d = new DBResult();
                d.Success = false;
                d.Message = ex.Message;
                return d;
            }
        }

        /// <summary>
        /// Same steps as the five-list overload, with three body groups.
        /// </summary>
        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist1, List<ModelObjectBase> bodylistDel1, List<ModelObjectBase> bodylist2, List<ModelObjectBase> bodylistDel2, List<ModelObjectBase> bodylist3, List<ModelObjectBase> bodylistDel3)
        {
            DBResult d = null;
            try
            {
                d = HandleHeadData(headdata);
                if (!d.Success)
                    return d;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                d = Save(headdata);
                return d;
            }
            catch (Exception ex)
            {
                if (d == null)
                    d = new DBResult();
                d.Success = false;
                d.Message = ex.Message;
                return d;
            }
        }

        /// <summary>
        /// Same steps as the five-list overload, with four body groups.
        /// </summary>
        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist1, List<ModelObjectBase> bodylistDel1, List<ModelObjectBase> bodylist2, List<ModelObjectBase> bodylistDel2, List<ModelObjectBase> bodylist3, List<ModelObjectBase> bodylistDel3, List<ModelObjectBase> bodylist4, List<ModelObjectBase> bodylistDel4)
        {
            DBResult d = null;
            try
            {
                d = HandleHeadData(headdata);
                if (!d.Success)
                    return d;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                AddBodyToHead(headdata, bodylist4, bodylistDel4);
                d = Save(headdata);
                return d;
            }
            catch (Exception ex)
            {
                if (d == null)
                    d = new DBResult();
                d.Success = false;
                d.Message = ex.Message;
                return d;
            }
        }

        /// <summary>
        /// Five body groups, each added to BodyList only if it has rows or deletions; the head is
        /// saved once after all of them are attached.
        /// </summary>
        public DBResult Save(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist1, List<ModelObjectBase> bodylistDel1, List<ModelObjectBase> bodylist2, List<ModelObjectBase> bodylistDel2, List<ModelObjectBase> bodylist3, List<ModelObjectBase> bodylistDel3, List<ModelObjectBase> bodylist4, List<ModelObjectBase> bodylistDel4, List<ModelObjectBase> bodylist5, List<ModelObjectBase> bodylistDel5)
        {
            DBResult d = null;
            try
            {
                d = HandleHeadData(headdata);
                if (!d.Success)
                    return d;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                AddBodyToHead(headdata, bodylist4, bodylistDel4);
                AddBodyToHead(headdata, bodylist5, bodylistDel5);
                d = Save(headdata);
                return d;
            }
            catch (Exception ex)
            {
                if (d == null)
                    d = new DBResult();
                d.Success = false;
                d.Message = ex.Message;
                return d;
            }
        }


        /// <summary>
        /// Sets the login fields on a head, then saves the single object through the bill path.
        /// </summary>
        public  DBResult Save(ModelObjectBase data)
        {
          
            HanderDataCookie(data);
            List<ModelObjectBase> list = new List<ModelObjectBase>();
            list.Add(data);
            return Save(list);
        }

        /// <summary>
        /// Re-saves existing heads one at a time. Each head is forced to Update with UI status E
        /// before the check, so the status test always passes and only the bill-number test
        /// applies. A failed save does not stop the loop: its message is collected as bill number
        /// plus message, joined by //. For example, B1 failing with x and B2 failing with y gives
        /// B1x//B2y. An exception ends the loop, and its message replaces anything collected.
        /// </summary>
        public DBResult SaveHeadList(List<ModelObjectBillHead> headdata)
        {
            DBResult ret = new DBResult();
            ret.Success = true;
            ret.Message = "";
          
                foreach (ModelObjectBillHead h in headdata)
                {
                    try
                    {
                        h.DbOperationType = DbOperationType.Update;
                        h.ModelUIStatus = "E";
                        DBResult d = HandleHeadData(h);
                        if (!d.Success)
                            return ret;
                        DBResult d2 = Save(h);
                        if (!d2.Success)
                        {
                            ret.Success = false;
                            if(ret.Message=="")
                                ret.Message = h.GetBillNoValue() + d2.Message;
                            else
                                ret.Message = ret.Message + "//" + h.GetBillNoValue() + d2.Message;
                        }
                    }
                    catch (Exception ex)
                    {
                        ret.Success = false;
                      
                        ret.Message = ex.Message;
                        return ret;
                    }
                }
            
            return ret;
        }

        /// <summary>
        /// Saves the list through ModelObjectDBBill after setting login fields on any heads in it.
        /// Each object keeps the DbOperationType it already has. dataList must not be null.
        /// </summary>
        public DBResult Save(List<ModelObjectBase> dataList)
        {
            ModelObjectDBBill dbop = new ModelObjectDBBill();
            foreach (ModelObjectBase modelobjectTemp in dataList)
            {
                HanderDataCookie(modelobjectTemp);   
            }
            return dbop.Save(dataList, "");
            
        }

        /// <summary>
        /// Flat save through ModelObjectDB. Every element must be a ModelObjectBillBody, because
        /// DealList casts each one while marking it Add or Update from its bill number. dataList
        /// must not be null.
        /// </summary>
        public DBResult SaveComm(List<ModelObjectBase> dataList)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            foreach (ModelObjectBase modelobjectTemp in dataList)
            {
                HanderDataCookie(modelobjectTemp);
            }
            DealList(dataList, null);
            return dbop.Save(dataList, "");
        }

        /// <summary>
        /// Marks rows for upsert and deletions as Del, then saves the upserts first. The deletions
        /// are saved only when there were no upserts or the upsert save succeeded, and the result
        /// of the last save is returned.
        /// </summary>
        public DBResult SaveComm(List<ModelObjectBase> dataList, List<ModelObjectBase> dataDelList)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            ModelObjectBase h;
            if (dataList != null)
            {

                foreach (ModelObjectBase modelobjectTemp in dataList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            if (dataDelList != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            DealList(dataList, dataDelList);
            // With both lists null, no save runs and this new result is returned as created.
            DBResult res = new DBResult();
            if (dataList != null)
            {
                res = dbop.Save(dataList, "");
            }
            if (dataDelList != null && (dataList == null || res.Success))
            {
                res = dbop.Save(dataDelList, "");
            }
            return res;

        }

        /// <summary>
        /// Like the two-list SaveComm, except that each new row (bill number empty or *) also gets
        /// BSNO written into the property named by BSNONAME before it is marked Add.
        /// </summary>
        public DBResult SaveComm(string BSNONAME,string BSNO,List<ModelObjectBase> dataList, List<ModelObjectBase> dataDelList)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            ModelObjectBase h;
            if (dataList != null)
            {

                foreach (ModelObjectBase modelobjectTemp in dataList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            if (dataDelList != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            DealList(BSNONAME,BSNO ,dataList, dataDelList);
            DBResult res = new DBResult();
            if (dataList != null)
            {
                res = dbop.Save(dataList, "");
            }
            if (dataDelList != null && (dataList == null || res.Success))
            {
                res = dbop.Save(dataDelList, "");
            }
            return res;
        }

        /// <summary>
        /// Marks and stamps two grids' rows and deletions the same way. It then saves each non-null
        /// list in the order rows, deletions, rows 2, deletions 2, and returns the result of the
        /// last save that ran.
        /// </summary>
        public DBResult SaveComm(string BSNONAME, string BSNO, List<ModelObjectBase> dataList, List<ModelObjectBase> dataDelList, List<ModelObjectBase> dataList2, List<ModelObjectBase> dataDelList2)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            ModelObjectBase h;
            if (dataList != null)
            {

                foreach (ModelObjectBase modelobjectTemp in dataList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            if (dataDelList != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            DealList(BSNONAME, BSNO, dataList, dataDelList);


            if (dataList2 != null)
            {

                foreach (ModelObjectBase modelobjectTemp in dataList2)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            if (dataDelList2 != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList2)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            DealList(BSNONAME, BSNO, dataList2, dataDelList2);


            DBResult res = new DBResult();
            if (dataList != null)
            {
                res = dbop.Save(dataList, "");
            }
            if(dataDelList != null)
            {
                res = dbop.Save(dataDelList, "");
            }
            if (dataList2 != null)
            {
                res = dbop.Save(dataList2, "");
            }
            if (dataDelList2 != null)
            {
                res = dbop.Save(dataDelList2, "");
            }
            return res;
        }

        /// <summary>
        /// Two grids without parent stamping; DealList marks each grid's rows and deletions in a
        /// separate call.
        /// </summary>
        public DBResult SaveComm(List<ModelObjectBase> dataList, List<ModelObjectBase> dataDelList, List<ModelObjectBase> dataList2, List<ModelObjectBase> dataDelList2)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            ModelObjectBase h;
            if (dataList != null)
            {
                
                    foreach (ModelObjectBase modelobjectTemp in dataList)
                    {
                        h = modelobjectTemp;
                        HanderDataCookie(h);
                    }
            }
            if (dataDelList != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList)
                    {
                        h = modelobjectTemp;
                        HanderDataCookie(h);
                    }
            }
            DealList(dataList, dataDelList);


            if (dataList2 != null)
            {

                foreach (ModelObjectBase modelobjectTemp in dataList2)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            if (dataDelList2 != null)
            {
                foreach (ModelObjectBase modelobjectTemp in dataDelList2)
                {
                    h = modelobjectTemp;
                    HanderDataCookie(h);
                }
            }
            DealList(dataList2, dataDelList2);

            // every grid's rows and deletions, each list in turn
            DBResult res = new DBResult();
            // Starting at success means that all-null or all-empty input returns success without
            // touching the database. The loop skips null or empty lists, stops saving after the
            // first failed list, and returns that failure.
            res.Success = true;
            foreach (var list in new[] { dataList, dataDelList, dataList2, dataDelList2 })
                if (list != null && list.Count > 0 && res.Success) res = dbop.Save(list, "");
            return res;
        }





        /// <summary>
        /// Saves the objects through ModelObjectDB without DealList, so each one keeps the
        /// DbOperationType it already has.
        /// </summary>
        public DBResult SaveHead(List<ModelObjectBase> dataList)
        {
            ModelObjectDB dbop = new ModelObjectDB();
            foreach (ModelObjectBase modelobjectTemp in dataList)
            {
                HanderDataCookie(modelobjectTemp);

            }
            return dbop.Save(dataList, "");
        }

        /// <summary>
        /// Only ModelObjectBillHead objects get the cookie user code and name. Other objects, and
        /// every object while Request is null, are left unchanged.
        /// </summary>
        private void HanderDataCookie(ModelObjectBase data)
        {

            if (Request != null)
            {
                if (data is ModelObjectBillHead)
                {
                    ModelObjectBillHead h = (ModelObjectBillHead)data;
                    h.LoginUserCode = CookieConfig.GetCookie_UserCode(Request);
                    h.LoginUserName = CookieConfig.GetCookie_UserName(Request);

                }
            }
        }

        private DBResult HandleHeadData(ModelObjectBillHead headdata)
        {

            DBResult ret = new DBResult();
            // Appending an empty string turns a null bill number into an empty one, so a single
            // test covers both.
            string billno = headdata.GetBillNoValue() + "";
            if (string.IsNullOrEmpty(billno) || billno == "*")
            {
                ret.Success = false;
                ret.Message = "单据没有相应的单据号，不允许保存";
                return ret;
            }

            if (headdata.ModelUIStatus == "0")
            {
                ret.Success = false;
                ret.Message = "数据为浏览状态不允许保存!";
                return ret;
            }

            if (headdata.ModelUIStatus == "I")
            { //新增状态
                headdata.DbOperationType = DbOperationType.Add;
            }
            else if (headdata.ModelUIStatus == "E")
            {
                headdata.DbOperationType = DbOperationType.Update;
            }
            else if (headdata.ModelUIStatus == "D")
            {
                headdata.DbOperationType = DbOperationType.Del;
            }
            else
            {
                ret.Success = false;
                ret.Message = "数据状态无效，不允许保存!";
                return ret;
            }
            ret.Success = true;
            ret.Message = "处理主表数据成功";
            return ret;
        }

        /// <summary>
        /// Marks rows with no bill number (empty or *) as Add and all other rows as Update, and
        /// marks every deletion Del. Rows and deletions then go to the head's BodyList together as
        /// one list. Every element must be a ModelObjectBillBody, or the foreach cast throws.
        /// </summary>
        private void AddBodyToHead(ModelObjectBillHead headdata, List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            List<ModelObjectBase> newlist = new List<ModelObjectBase>();
            if (bodylist != null)
            {
                string billno;
                foreach (ModelObjectBillBody body in bodylist)
                {
                    billno = body.GetBillNoValue() + "";
                    if (billno == string.Empty || billno == "*")
                        body.DbOperationType = DbOperationType.Add;
                    else
                        body.DbOperationType = DbOperationType.Update;
                }
                newlist.AddRange(bodylist);
            }

            if (bodylistDel != null)
            {
                foreach (ModelObjectBillBody body in bodylistDel)
                {
                    body.DbOperationType = DbOperationType.Del;
                }
                newlist.AddRange(bodylistDel);
            }

            // A group with no rows and no deletions adds no list, so BodyList holds only groups
            // that have something to save.
            if (newlist.Count > 0)
                headdata.BodyList.Add(newlist);
        }

        /// <summary>
        /// Same Add/Update/Del marking as AddBodyToHead, but the lists stay where they are instead
        /// of being attached to a head.
        /// </summary>
        private void DealList(List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            if (bodylist != null)
            {
                string billno;
                foreach (ModelObjectBillBody body in bodylist)
                {
                    billno = body.GetBillNoValue() + "";
                    if (billno == string.Empty||billno=="*"||billno=="")
                        body.DbOperationType = DbOperationType.Add;
                    else
                        body.DbOperationType = DbOperationType.Update;
                }

            }

            if (bodylistDel != null)
            {
                foreach (ModelObjectBillBody body in bodylistDel)
                {
                    body.DbOperationType = DbOperationType.Del;
                }

            }
        }

        /// <summary>
        /// Adds parent stamping to new rows. For example, with BSNONAME P and BSNO X1, a row whose
        /// bill number is * gets X1 in property P and is marked Add, while a row with bill number
        /// A7 is only marked Update.
        /// </summary>
        private void DealList(string BSNONAME,string BSNO,List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            if (bodylist != null)
            {
                string billno;
                foreach (ModelObjectBillBody body in bodylist)
                {
                    billno = body.GetBillNoValue() + "";
                    if (billno == string.Empty || billno == "*"||billno=="")
                    {
                        body.SetPropertyValue(BSNONAME, BSNO);
                        body.DbOperationType = DbOperationType.Add;
                    }
                    else
                        body.DbOperationType = DbOperationType.Update;
                }

            }

            if (bodylistDel != null)
            {
                foreach (ModelObjectBillBody body in bodylistDel)
                {
                    body.DbOperationType = DbOperationType.Del;
                }

            }
        }

        private void DealHeadList(List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            if (bodylist != null)
            {
                string uistatus;
                foreach (ModelObjectBillHead body in bodylist)
                {
                    uistatus =body.ModelUIStatus;
                   
                    if (uistatus == "I")
                        body.DbOperationType = DbOperationType.Add;
                    else
                        body.DbOperationType = DbOperationType.Update;
                }

            }

            if (bodylistDel != null)
            {
                foreach (ModelObjectBillBody body in bodylistDel)
                {
                    body.DbOperationType = DbOperationType.Del;
                }

            }
        }


    }
}
