using System.Collections.Generic;
using System.Data.Common;
using HcUtility.Comm;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace HcUtility.Core
{
    /// <summary>
    /// Saves bills: each head, then the rows of its BodyList, in the same transaction. A body row
    /// added with the head takes the head's bill number; deleting a head deletes its body rows.
    /// </summary>
    public class ModelObjectDBBill : ModelObjectDB
    {
        protected override void SaveMore(Database db, DbTransaction transaction, List<ModelObjectBase> dataList, DbOperationType? operation)
        {
            foreach (ModelObjectBase data in dataList)
            {
                ModelObjectBillHead head = data as ModelObjectBillHead;
                if (head == null)
                    continue;
                DbOperationType headOperation = operation ?? OperationOf(head);
                object billNo = head.GetBillNoValue();
                foreach (List<ModelObjectBase> bodies in head.BodyList)
                {
                    if (bodies == null)
                        continue;
                    foreach (ModelObjectBase body in bodies)
                    {
                        if (body == null)
                            continue;
                        DbOperationType bodyOperation = headOperation == DbOperationType.Delete ? DbOperationType.Delete : OperationOf(body);
                        if (bodyOperation == DbOperationType.Insert && billNo != null)
                            body.SetPropertyValue(body.GetBillNoFieldName(), billNo);
                        if (bodyOperation != DbOperationType.None)
                            Execute(db, transaction, body, bodyOperation);
                    }
                }
            }
        }
    }
}
