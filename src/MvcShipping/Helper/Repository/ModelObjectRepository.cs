/*
 * Turns a bill header plus up to five pairs of child-row lists (rows to keep, rows to delete) into
 * a single save request. Each multi-list Save first checks the header through HandleHeadData,
 * which also sets the header's database operation. AddBodyToHead then tags every child row and
 * appends each nonempty pair to the header's BodyList as one group. Finally the single-object Save
 * copies the cookie login user onto the header and passes it, as a one-item list, to
 * ModelObjectDBBill. The optional Request property is the only shared state. Inside the multi-list
 * overloads, both validation failures and exceptions come back as a DBResult with Success false.
 */
using System;
using System.Collections.Generic;
using HcUtility.Comm;
using HcUtility.Core;
using System.Web;
using CalbeRo.MvcShipping.Comm.Cookie;


namespace CalbeRo.MvcShipping.Helper.Repository
{
    /// <summary>
    /// 仓储模式,类似Patterns.Repository中的 ModelDBManager
    /// </summary>
    public class ModelObjectRepository
    {
        /// <summary>
        /// Source of the login cookies. When it is left null, HanderDataCookie does nothing, and
        /// the header's LoginUserCode and LoginUserName keep whatever values they already had.
        /// </summary>
        public HttpRequestBase Request { get; set; }

        /// <summary>        
        /// 保存修改-主表带子表
        /// </summary>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBillHead headdata, List<HcUtility.Core.ModelObjectBase> bodylist, List<HcUtility.Core.ModelObjectBase> bodylistDel)
        {
            // Passing null for the second pair makes AddBodyToHead add nothing for it, so the
            // header ends up with at most one child group.
            return Save(headdata, bodylist, bodylistDel, null, null);
        }

        /// <summary>
        /// 保存修改-主表+两个子子表
        /// </summary>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBillHead headdata, List<HcUtility.Core.ModelObjectBase> bodylist1, List<HcUtility.Core.ModelObjectBase> bodylistDel1, List<HcUtility.Core.ModelObjectBase> bodylist2, List<HcUtility.Core.ModelObjectBase> bodylistDel2)
        {
            HcUtility.Comm.DBResult dbResult = null;
            try
            {
                // Validation runs before any child list is attached, so a rejected header returns
                // with its BodyList untouched.
                dbResult = HandleHeadData(headdata);
                if (!dbResult.Success)
                    return dbResult;
                // A group is appended only when its pair is nonempty, so positions in BodyList
                // shift. For example, if bodylist1 and bodylistDel1 are both empty, the rows of
                // pair 2 become the first group in BodyList.
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                // Resolves to the ModelObjectBase overload, which copies the cookie user and saves
                // the header as a one-item list.
                dbResult = this.Save(headdata);
                return dbResult;
            }
            catch (Exception ex)
            {
                // dbResult is null only when HandleHeadData itself threw. Otherwise its earlier
                // success result is reused here and overwritten with the failure.
                if (dbResult == null)
                    dbResult = new DBResult();
                dbResult.Success = false;
                dbResult.Message = ex.Message;
                return dbResult;
            }
        }

        /// <summary>
        /// 保存修改-主表+三个子子表
        /// </summary>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBillHead headdata, List<HcUtility.Core.ModelObjectBase> bodylist1, List<HcUtility.Core.ModelObjectBase> bodylistDel1, List<HcUtility.Core.ModelObjectBase> bodylist2, List<HcUtility.Core.ModelObjectBase> bodylistDel2, List<HcUtility.Core.ModelObjectBase> bodylist3, List<HcUtility.Core.ModelObjectBase> bodylistDel3)
        {
            HcUtility.Comm.DBResult dbResult = null;
            try
            {
                dbResult = HandleHeadData(headdata);
                if (!dbResult.Success)
                    return dbResult;
                // Same sequence as the two-pair overload, extended to three pairs. Group order in
                // BodyList follows argument order, with empty pairs skipped.
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                dbResult = this.Save(headdata);
                return dbResult;
            }
            catch (Exception ex)
            {
                if (dbResult == null)
                    dbResult = new DBResult();
                dbResult.Success = false;
                dbResult.Message = ex.Message;
                return dbResult;
            }
        }

        /// <summary>
        /// 保存修改-主表+四个子子表
        /// </summary>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBillHead headdata, List<HcUtility.Core.ModelObjectBase> bodylist1, List<HcUtility.Core.ModelObjectBase> bodylistDel1, List<HcUtility.Core.ModelObjectBase> bodylist2, List<HcUtility.Core.ModelObjectBase> bodylistDel2, List<HcUtility.Core.ModelObjectBase> bodylist3, List<HcUtility.Core.ModelObjectBase> bodylistDel3, List<HcUtility.Core.ModelObjectBase> bodylist4, List<HcUtility.Core.ModelObjectBase> bodylistDel4)
        {
            HcUtility.Comm.DBResult dbResult = null;
            try
            {
                dbResult = HandleHeadData(headdata);
                if (!dbResult.Success)
                    return dbResult;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                AddBodyToHead(headdata, bodylist4, bodylistDel4);
                dbResult = this.Save(headdata);
                return dbResult;
            }
            catch (Exception ex)
            {
                if (dbResult == null)
                    dbResult = new DBResult();
                dbResult.Success = false;
                dbResult.Message = ex.Message;
                return dbResult;
            }
        }

        /// <summary>
        /// 保存修改-主表+五个子子表
        /// </summary>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBillHead headdata, List<HcUtility.Core.ModelObjectBase> bodylist1, List<HcUtility.Core.ModelObjectBase> bodylistDel1, List<HcUtility.Core.ModelObjectBase> bodylist2, List<HcUtility.Core.ModelObjectBase> bodylistDel2, List<HcUtility.Core.ModelObjectBase> bodylist3, List<HcUtility.Core.ModelObjectBase> bodylistDel3, List<HcUtility.Core.ModelObjectBase> bodylist4, List<HcUtility.Core.ModelObjectBase> bodylistDel4, List<HcUtility.Core.ModelObjectBase> bodylist5, List<HcUtility.Core.ModelObjectBase> bodylistDel5)
        {
            HcUtility.Comm.DBResult dbResult = null;
            try
            {
                dbResult = HandleHeadData(headdata);
                if (!dbResult.Success)
                    return dbResult;
                AddBodyToHead(headdata, bodylist1, bodylistDel1);
                AddBodyToHead(headdata, bodylist2, bodylistDel2);
                AddBodyToHead(headdata, bodylist3, bodylistDel3);
                AddBodyToHead(headdata, bodylist4, bodylistDel4);
                AddBodyToHead(headdata, bodylist5, bodylistDel5);
                dbResult = this.Save(headdata);
                return dbResult;
            }
            catch (Exception ex)
            {
                if (dbResult == null)
                    dbResult = new DBResult();
                dbResult.Success = false;
                dbResult.Message = ex.Message;
                return dbResult;
            }
        }

        /// <summary>
        /// 保存修改
        /// </summary>
        /// <param name="data"></param>
        public HcUtility.Comm.DBResult Save(HcUtility.Core.ModelObjectBase data)
        {
            HanderDataCookie(data);
            // Wrapping the single object in a list routes it through the same bill saver that is
            // used for lists.
            List<HcUtility.Core.ModelObjectBase> list = new List<ModelObjectBase>();
            list.Add(data);
            return this.Save(list);
        }

        public HcUtility.Comm.DBResult Save(List<HcUtility.Core.ModelObjectBase> dataList)
        {
            ModelObjectDBBill modelDBBill = new ModelObjectDBBill();            
            foreach(ModelObjectBase data in dataList)
            {
                HanderDataCookie(data);
            }
            // The save is called through a ModelObjectDB reference, with an empty string as its
            // second argument.
            return ((ModelObjectDB)modelDBBill).Save(dataList, "");
        }

        /// <summary>
        /// Stamps the cookie user in the same way as Save(List), but hands the list to a plain
        /// ModelObjectDB instead of ModelObjectDBBill.
        /// </summary>
        public HcUtility.Comm.DBResult SaveComm(List<ModelObjectBase> dataList)
        {
            ModelObjectDB modelDB = new ModelObjectDB();
            foreach (ModelObjectBase data in dataList)
            {
                HanderDataCookie(data);
            }
            return modelDB.Save(dataList, "");
        }

        /// <summary>
        /// 处理cookies中存储的登录人信息
        /// </summary>
        private void HanderDataCookie(ModelObjectBase data)
        {
            if (Request != null)
            {
                // Only bill headers receive login fields; bodies and other model objects pass
                // through unchanged.
                if (data is ModelObjectBillHead)
                {
                    ModelObjectBillHead dataHead = (ModelObjectBillHead)data;
                    dataHead.LoginUserCode = CookieConfig.GetCookie_UserCode(Request);
                    dataHead.LoginUserName = CookieConfig.GetCookie_UserName(Request);
                }
            }
        }

        /// <summary>
        /// 处理单据数据
        /// </summary>
        private HcUtility.Comm.DBResult HandleHeadData(HcUtility.Core.ModelObjectBillHead headdata)
        {
            HcUtility.Comm.DBResult dbResult = new HcUtility.Comm.DBResult();
            // The bill number is read as a string. "*" counts as a missing number here, just as
            // AddBodyToHead treats it for child rows.
            string billno = headdata.GetBillNoValue().ToString();
            if (string.IsNullOrEmpty(billno) || billno == "*")
            {
                dbResult.Success = false;
                dbResult.Message = "单据没有相应的单据号，不允许保存";
                return dbResult;
            }
            // The browse status "0" is checked on its own so that it gets its own message before
            // the status mapping below.
            if (headdata.ModelUIStatus == "0")
            {
                dbResult.Success = false;
                dbResult.Message = "数据为浏览状态不允许保存!";
                return dbResult;
            }
            // "I" maps to insert, "E" to update and "D" to delete; every other status, including
            // null or unknown codes, is refused.
            if (headdata.ModelUIStatus == "I")
            {
                headdata.DbOperationType = DbOperationType.Insert;
            }
            else if (headdata.ModelUIStatus == "E")
            {
                headdata.DbOperationType = DbOperationType.Update;
            }
            else if (headdata.ModelUIStatus == "D")
            {
                headdata.DbOperationType = DbOperationType.Delete;
            }
            else
            {
                dbResult.Success = false;
                dbResult.Message = "数据状态无效，不允许保存!";
                return dbResult;
            }
            // Success here only means the header passed its checks; nothing has been written yet.
            dbResult.Success = true;
            dbResult.Message = "处理主表数据成功";
            return dbResult;
        }

        /// <summary>
        /// 将单据子表数据合并至主表
        /// </summary>
        private void AddBodyToHead(HcUtility.Core.ModelObjectBillHead headdata, List<ModelObjectBase> bodylist, List<ModelObjectBase> bodylistDel)
        {
            // The keep rows and delete rows of one child table are merged into this single group.
            List<ModelObjectBase> bodydata = new List<ModelObjectBase>();
            if (bodylist != null)
            {
                // The foreach casts every element to ModelObjectBillBody. A list holding any other
                // ModelObjectBase type therefore throws InvalidCastException, which the calling
                // multi-list Save turns into a failed DBResult.
                foreach (ModelObjectBillBody body in bodylist)
                {
                    string billno = body.GetBillNoValue().ToString();

                    // A row whose bill number is empty or "*" is treated as new and inserted; any
                    // other value makes the row an update.
                    if (billno == string.Empty || billno == "*")
                        body.DbOperationType = DbOperationType.Insert;
                    else
                        body.DbOperationType = DbOperationType.Update;
                }
                bodydata.AddRange(bodylist);
            }

            if (bodylistDel != null)
            {
                foreach (ModelObjectBillBody body in bodylistDel)
                {
                    // Delete rows are tagged as deletes whatever their bill number is.
                    body.DbOperationType = DbOperationType.Delete;
                }
                bodydata.AddRange(bodylistDel);
            }

            // Null or empty pairs add no group, so BodyList never receives an empty entry from
            // this method.
            if (bodydata.Count > 0)
                headdata.BodyList.Add(bodydata);
        }
    }

    /// <summary>
    /// Turns a typed list of bill headers into a list of the base header type.
    /// </summary>
    public class ModelHeadConvert<T> where T : HcUtility.Core.ModelObjectBillHead
    {
        /// <summary>
        /// Identity conversion: each item already is a ModelObjectBillHead, so it is returned
        /// unchanged.
        /// </summary>
        private static HcUtility.Core.ModelObjectBillHead Converter(T inputObject)
        {
            return inputObject;
        }

        /// <summary>
        /// 借助ConvertAll实现的 List<T>-->List<ModelObjectBillHead>
        /// 实际本就是继承关系，不需要强制转换，直接返回原对象列表
        /// </summary>
        public static List<HcUtility.Core.ModelObjectBillHead> ToModelObjectList(List<T> objList)
        {
            if (objList == null)
                return null;
            // ConvertAll builds a new list that holds the same object references. Changes to an
            // item show through both lists, but adding or removing items affects only one of them.
            return objList.ConvertAll<HcUtility.Core.ModelObjectBillHead>(new Converter<T, ModelObjectBillHead>(Converter));
        }
     }
}
