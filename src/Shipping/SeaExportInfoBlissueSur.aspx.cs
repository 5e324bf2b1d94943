/*
 * Backs a page that shows and edits the op_blissue rows of one shipment, identified by the BSNO
 * held in hid_BSNO. Each request re-reads the user's visible and operate ranges and disables the
 * editing controls when the shipment lies outside them. When operation is allowed and the client
 * posts grid rows as JSON in recvContainer, SaveRecvOpBlissue compares them with the stored rows.
 * It builds UPDATE statements for the changed fields only and passes the unmatched rows to
 * InsertOpBlissue. btSQDF_Click inserts a telex-release application row and messages each user
 * returned for a fixed action id. SaveColumnSetting, SaveUserSetting and GetSettingXml keep a
 * user's grid layout as XML whose element order the writer and the reader share.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using CalbeRo.EntityDA;
using CalbeRo.Models;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using CalbeRo.Log;
using System.Xml;
using JsonHelper;

namespace CalbeRo.Shipping
{
    public partial class SeaExportInfoBlissueSur : System.Web.UI.Page
    {
        TopSeaeBillmanageDA TopSeaeBillmanageDA = new TopSeaeBillmanageDA();
        T_ALL_DA T_ALL_DA = new T_ALL_DA();
        /// <summary>
        /// Supplies the visible and operate range codes, and the company, department and person
        /// checks that Page_Load uses to decide whether editing stays enabled.
        /// </summary>
        RangeDA RangeDA = new RangeDA();
        /// <summary>
        /// 记录日志状态字段
        /// </summary>
        public enum SqlName
        {
             NAME,
             LOGTYPE,
             LOGTIME,
             LOGCONTENT,
             USERNAME,
        }

        /// <summary>
        /// Filled from the session at the start of every request; the range checks, the message
        /// sender and the grid-setting code all key on it.
        /// </summary>
        public string strUserID = "";
        //用户Grid设置
        string strType = "9";       //9

        protected void Page_Load(object sender, EventArgs e)
        {
            #region  基础验证
            // Without a session user id the request is transferred to the error page, and the
            // return stops the rest of Page_Load from running for it.
            if (Session["USERID"] != null)
            {
                strUserID = Session["USERID"].ToString().Trim();
            }
            else
            {
                Server.Transfer("~/Error/FriendError.aspx");
                return;
            }
            #endregion
            //第一次载入页面
            if (!IsPostBack)
            {
                // The shipment number is taken from the id query value only on the first load; on
                // postbacks hid_BSNO keeps the value the form posts back, and every later step
                // reads that hidden field.
                if (Request.QueryString["id"] != null && Request.QueryString["id"].ToString().Trim() != "")
                {
                    hid_BSNO.Value = Request.QueryString["id"].ToString().Trim();
                }
                else
                {

                    hid_BSNO.Value = "Crm07662c4ad6c8413c9f288c2c237ab364";
                }
            }

            // Both range codes are recomputed on every request, postbacks included, so the checks
            // below always use the user's current rights.
            hdRangeV.Value = RangeDA.GetVISIBLERANGE(strUserID.Trim(), "modOrderManagement");
            hdRangeO.Value = RangeDA.GetOPERATERANGE(strUserID.Trim(), "modOrderManagement");
            // An explicit hdenabled=false in the query forces the operate range to 4, which the
            // block below treats as read-only, and passes that state to the client in hdEnabled.
            if (Request.QueryString["hdenabled"] != null)
            {
                if (Request.QueryString["hdenabled"].ToString() == "false")
                {
                    hdRangeO.Value = "4";
                    hdEnabled.Value = "false";
                }
            }
            string company_code = "";
            bool canOperate = true;
            // Restrictions apply only when the visible and operate codes differ: with V = "1" and
            // O = "1" this block is skipped and canOperate stays true. Codes 1 to 3 ask RangeDA
            // whether this shipment falls within the user's company, department or own orders. An
            // empty answer disables the buttons, 0 leaves everything enabled and 4 always
            // disables.
            if (hdRangeV.Value.Trim() != hdRangeO.Value.Trim())
            {
                if (hdRangeO.Value.Trim().Equals("0"))
                {
                    //全部
                }
                else if (hdRangeO.Value.Trim().Equals("1"))
                {
                    //本公司
                    company_code = RangeDA.GetOrderManagementCompany(strUserID.Trim(), hid_BSNO.Value.Trim());
                    // An empty company result means the shipment is outside the user's company, so
                    // the add, apply and save controls are disabled and hdqx is set to 0 for the
                    // client.
                    if (company_code == "")
                    {
                        canOperate = false;
                        this.imgApply.Disabled = true;
                        this.imgAdd.Disabled = true;
                        hdqx.Value = "0";
                        divadd.Disabled = true;
                        divsave.Disabled = true;
                        divdel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("2"))
                {
                    //本部门
                    company_code = RangeDA.GetOrderManagementDEPT(strUserID.Trim(), hid_BSNO.Value.Trim());
                    // Same disabling as the company case, here when the department check returns
                    // nothing.
                    if (company_code == "")
                    {
                        canOperate = false;
                        this.imgApply.Disabled = true;
                        this.imgAdd.Disabled = true;
                        hdqx.Value = "0";
                        divadd.Disabled = true;
                        divsave.Disabled = true;
                        divdel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("3"))
                {
                    //本人
                    company_code = RangeDA.GetOrderManagementPerson(strUserID.Trim(), hid_BSNO.Value.Trim());
                    // Same disabling again, when the shipment is not among the user's own orders.
                    if (company_code == "")
                    {
                        canOperate = false;
                        this.imgApply.Disabled = true;
                        this.imgAdd.Disabled = true;
                        hdqx.Value = "0";
                        divadd.Disabled = true;
                        divsave.Disabled = true;
                        divdel.Disabled = true;
                    }
                }
                else if (hdRangeO.Value.Trim().Equals("4"))
                {
                    //禁用
                    canOperate = false;
                    this.imgApply.Disabled = true;
                    this.imgAdd.Disabled = true;
                    hdqx.Value = "0";
                    divadd.Disabled = true;
                    divsave.Disabled = true;
                    divdel.Disabled = true;
                }
            }
            recvJSON = "";
            recvJSON = recvContainer.Value.Trim();
            // A non-empty recvContainer means the client posted edited grid rows; they are saved
            // only when no range rule above has turned canOperate off.
            if (canOperate && !recvJSON.Trim().Equals(""))
            {
                JsonOpBlissueGroupEntity jsonOpBlissueGroupEntity = GetPostEntity1(recvJSON);
                IList<JsonOpBlissueEntity> jsonOpBlissueEntities = new List<JsonOpBlissueEntity>();
                jsonOpBlissueEntities = jsonOpBlissueGroupEntity.JsonOpBlissueEntities;
                // Every posted row must carry this page's BSNO in OpBlissue8, with null counted as
                // empty. A single mismatch drops the whole batch without saving anything or
                // telling the user. An empty row list passes this check, and SaveRecvOpBlissue
                // then returns at once.
                bool sameBSNO = true;
                foreach (JsonOpBlissueEntity tempEntity in jsonOpBlissueEntities)
                {
                    if (!hid_BSNO.Value.Trim().Equals((tempEntity.OpBlissue8 ?? "").Trim()))
                    {
                        sameBSNO = false;
                    }
                }
                if (sameBSNO)
                {
                    SaveRecvOpBlissue(jsonOpBlissueGroupEntity);
                }
                recvJSON = "";
            }
        }
        /// <summary>
        /// Compares the posted rows with the stored op_blissue rows of the same BSNO. A stored row
        /// whose ID matches a posted OpBlissue1 gets an UPDATE for its changed fields only, and the
        /// matched posted row is removed from the working list. Whatever is left is inserted as new
        /// rows. The normal path and the null path both clear recvContainer, so the same JSON is
        /// not posted again.
        /// </summary>
        private void SaveRecvOpBlissue(JsonOpBlissueGroupEntity tempGroupEntity)
        {
            if (tempGroupEntity != null)
            {
                List<JsonOpBlissueEntity> TrackingEntities = new List<JsonOpBlissueEntity>();
                TrackingEntities = tempGroupEntity.JsonOpBlissueEntities;
                OpBlissueDA OpBlissueDA = new OpBlissueDA();
                DataTable OpBlissueTable = new DataTable();
                string strSql = "";
                if (tempGroupEntity.JsonOpBlissueEntities.Count > 0)
                {
                    // The BSNO for the lookup comes from the first row, since Page_Load has
                    // already checked that all rows share hid_BSNO; SqlText doubles its single
                    // quotes before it goes inside the quoted literal.
                    string tempBSNO = tempGroupEntity.JsonOpBlissueEntities[0].OpBlissue8.Trim();
                    strSql = " SELECT id,BLSTATUS,OPNAME,OPTIME,DElFLAG,ISADD,REMARK FROM op_blissue WHERE 1=1 AND BSNO = '" + SqlText(tempBSNO) + "'";
                }
                else
                {
                    return;
                }
                // Only the first table of the returned data set is read; its columns are the ones
                // selected above and compared below.
                OpBlissueTable = OpBlissueDA.GetOpBlissueByCondition(strSql).Tables[0];
                ArrayList UpdateAry = new ArrayList(); // 修改String
                ArrayList UpdateLogAry = new ArrayList(); // 修改标识
                // Each stored row is matched against the posted rows by trimmed, case-sensitive
                // ID. A stored row with no posted match is left untouched, because nothing here
                // deletes rows.
                for (int i = 0; i < OpBlissueTable.Rows.Count; i++)
                {
                    foreach (JsonOpBlissueEntity getEntity in TrackingEntities)
                    {
                        if (((DataRow)OpBlissueTable.Rows[i])["ID"].ToString().Trim().Equals(getEntity.OpBlissue1.Trim()))
                        {
                            string tempStr = "";
                            string tempLogStr = "";
                            ////获得Log日志类
                            Logger logger = Logger.Instance;
                            LogEntity LogEntity = new LogEntity();
                            // Text equal to null in any letter case is read as empty before the
                            // comparison, so a stored empty BLSTATUS and a posted "null" count as
                            // equal and produce no update.
                            string newOpBlissue2 = getEntity.OpBlissue2.Trim().ToLower().Equals("null") ? "" : getEntity.OpBlissue2.Trim();
                            if (!((DataRow)OpBlissueTable.Rows[i])["BLSTATUS"].ToString().Trim().Equals(newOpBlissue2))
                            {
                                // BLSTATUS is appended without a leading comma while every later
                                // field adds one; that is why a leading comma is stripped below
                                // when BLSTATUS did not change.
                                tempStr += string.Format(" BLSTATUS = '{0}'", SqlText(newOpBlissue2));
                                tempLogStr += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "处理状态", ((DataRow)OpBlissueTable.Rows[i])["BLSTATUS"].ToString().Trim(), newOpBlissue2);
                            }
                            // Unlike the text fields, a null time keeps the literal text null so
                            // that it can be written as SQL NULL. The comparison is with the
                            // stored value's string form, so any textual difference, formatting
                            // included, counts as a change.
                            string p_Time = getEntity.OpBlissue3.ToString().Trim().ToLower().Equals("null") ? "null" : getEntity.OpBlissue3.ToString().Trim();
                            if (!((DataRow)OpBlissueTable.Rows[i])["OPTIME"].ToString().Trim().Equals(p_Time))
                            {
                                // Null or empty text writes an unquoted NULL; any other text is
                                // written quoted and left to the database to convert.
                                if (p_Time.Trim().Equals("null") || p_Time.Trim().Equals(""))
                                {
                                    tempStr += string.Format(",OPTIME ={0}", "null");
                                }
                                else
                                {
                                    tempStr += string.Format(",OPTIME = '{0}'", SqlText(p_Time));
                                }
                                tempLogStr += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "处理时间", ((DataRow)OpBlissueTable.Rows[i])["OPTIME"].ToString().Trim(), p_Time);
                            }
                            // OPNAME and REMARK follow the BLSTATUS pattern: null becomes empty,
                            // the values are compared, and a change appends a quoted assignment
                            // plus a log entry built from the shared update template.
                            string p_OPNAME = getEntity.OpBlissue4.Trim().ToLower().Equals("null") ? "" : getEntity.OpBlissue4.Trim();
                            if (!((DataRow)OpBlissueTable.Rows[i])["OPNAME"].ToString().Trim().Equals(p_OPNAME))
                            {
                                tempStr += string.Format(",OPNAME = '{0}'", SqlText(p_OPNAME));
                                tempLogStr += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "处理人", ((DataRow)OpBlissueTable.Rows[i])["OPNAME"].ToString().Trim(), p_OPNAME);
                            }
                            string p_REMARK = getEntity.OpBlissue7.Trim().ToLower().Equals("null") ? "" : getEntity.OpBlissue7.Trim();
                            if (!((DataRow)OpBlissueTable.Rows[i])["REMARK"].ToString().Trim().Equals(p_REMARK))
                            {
                                tempStr += string.Format(",REMARK = '{0}'", SqlText(p_REMARK));
                                tempLogStr += string.Format(logger.GetLogContentTemplate(Logger.LogTypes.UPDATE), "备注", ((DataRow)OpBlissueTable.Rows[i])["REMARK"].ToString().Trim(), p_REMARK);
                            }

                            #region  修改Log
                            // A non-empty log text means at least one field changed, so only rows
                            // with real changes get a statement. Example: if only REMARK changed,
                            // tempStr ",REMARK = 'x'" becomes "REMARK = 'x'" and is wrapped as
                            // UPDATE op_blissue SET REMARK = 'x' WHERE ID = '…'.
                            if (tempLogStr.Trim().Length > 1)
                            {
                                if (tempStr.Trim().StartsWith(","))
                                {
                                    tempStr = tempStr.Trim().Substring(1);
                                }
                                string strSQl = string.Format("UPDATE {0} SET {1} WHERE ID = '{2}'", "op_blissue", tempStr, SqlText(getEntity.OpBlissue1.Trim()));
                                UpdateAry.Add(strSQl);
                                UpdateLogAry.Add("更新账户标识 " + getEntity.OpBlissue1.Trim() + " " + tempLogStr);
                            }
                            #endregion
                            // Removing the matched row marks it as handled so that it is not
                            // inserted later. The break right after stops the foreach before it
                            // moves on over the changed list, which would throw.
                            TrackingEntities.Remove(getEntity);
                            break;
                        }
                    }
                }
                // All collected updates go to OpBlissueDA in one call as a list of statements.
                if (UpdateAry.Count > 0)
                {
                    int resultval = OpBlissueDA.UpdateOpBlissueFromGrid(UpdateAry);
                }
                // Posted rows whose ID matched no stored row are treated as new and inserted.
                if (TrackingEntities.Count > 0)
                {
                    InsertOpBlissue(TrackingEntities, 1);
                }
                recvJSON = "";
                recvContainer.Value = "";
            }
            else
            {
                recvJSON = "";
                recvContainer.Value = "";
            }
        }
        /// <summary>
        /// 批量填入账户标识
        /// </summary>
        /// <param name="OpBlissueEntities"></param>
        /// <param name="iType"></param>
        public void InsertOpBlissue(List<JsonOpBlissueEntity> OpBlissueEntities, int iType)
        {
            // Builds one INSERT per row, adding each column name and its value in the same order,
            // then sends all the statements to OpBlissueDA in one call.
            ArrayList Sqlal = new ArrayList();
            OpBlissueDA OpBlissueDA = new OpBlissueDA();
            foreach (JsonOpBlissueEntity i in OpBlissueEntities)
            {
                string strFieldtemp = "";
                string strValue = "";
                string strSQL = "";

                strFieldtemp += "ID";
                // Here only the exact lowercase text null is blanked, whereas SaveRecvOpBlissue
                // matches it in any case. The row ID is the posted OpBlissue1, not one created
                // here.
                strValue += string.Format("'{0}'", SqlText(i.OpBlissue1.Trim().Equals("null") ? "" : i.OpBlissue1.Trim()));

                strFieldtemp += ",BLSTATUS";
                strValue += string.Format(",'{0}'", SqlText(i.OpBlissue2.Trim().Equals("null") ? "" : i.OpBlissue2.Trim()));

                string p_strTime = i.OpBlissue3.ToString().Trim().Equals("null") ? "null" : i.OpBlissue3.ToString().Trim();
                // A null or empty time leaves OPTIME out of the column list entirely instead of
                // writing an empty string.
                if (!p_strTime.Trim().Equals("null") && !p_strTime.Trim().Equals(""))
                {
                    strFieldtemp += ",OPTIME";
                    strValue += string.Format(",'{0}'", SqlText(i.OpBlissue3.ToString().Trim()));
                }

                strFieldtemp += ",OPNAME";
                strValue += string.Format(",'{0}'", SqlText(i.OpBlissue4.Trim().Equals("null") ? "" : i.OpBlissue4.Trim()));

                strFieldtemp += ",REMARK";
                strValue += string.Format(",'{0}'", SqlText(i.OpBlissue7.Trim().Equals("null") ? "" : i.OpBlissue7.Trim()));

                strFieldtemp += ",BSNO";
                // OpBlissue8 is used without trimming. If it is null, SqlText returns null and
                // string.Format writes it as empty, giving ''.
                strValue += string.Format(",'{0}'", SqlText(i.OpBlissue8));

                // Rows added from the grid are always stored as not deleted and flagged as added.
                strFieldtemp += ",DElFLAG";
                strValue += string.Format(",'False'");

                strFieldtemp += ",ISADD";
                strValue += string.Format(",'True'");

                if (!strFieldtemp.Trim().Equals("") && !strValue.Trim().Equals(""))
                {
                    if (strFieldtemp.Trim().StartsWith(","))
                    {
                        strFieldtemp = strFieldtemp.Trim().Substring(1);
                    }
                    if (strValue.Trim().StartsWith(","))
                    {
                        strValue = strValue.Trim().Substring(1);
                    }
                    strSQL = string.Format("INSERT INTO {0} ({1}) VALUES({2})", "op_blissue", strFieldtemp, strValue);
                    Sqlal.Add(strSQL);
                }
            }
            if (Sqlal.Count > 0)
            {
                int resultval = OpBlissueDA.InsertOpBlissueFromGrid(Sqlal);
            }
           
        }

        /// <summary>
        /// Doubles each single quote so that the value can sit inside a quoted SQL literal, for
        /// example it's becomes it''s; null is returned as null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        //--Load json--//
        private string recvJSON;
        //Post 数据实体化
        public JsonOpBlissueGroupEntity GetPostEntity1(string tempValue)
        {
            // The JSON library builds the object from the posted text. The cast throws
            // InvalidCastException if the result is not a JsonOpBlissueGroupEntity, and nothing
            // here catches it.
            JsonOpBlissueGroupEntity tempGroupEntity = (JsonOpBlissueGroupEntity)JSON.Instance.ToObject(tempValue);
            return tempGroupEntity;
        }

        /// <summary>
        /// Creates a telex-release application row for this shipment with the user's display name
        /// as handler. If the insert reports at least one row, it messages every user returned for
        /// the fixed action id; either way it shows a result alert.
        /// </summary>
        protected void btSQDF_Click(object sender, EventArgs e)
        {
            // 查询显示名称
            CalbeRo.EntityDA.T_ALL_DA t_all_da = new CalbeRo.EntityDA.T_ALL_DA();
            string strShowName = t_all_da.GetSHOWNAME(strUserID);
            OpBlissueDA resintDA = new OpBlissueDA();
            OpBlissueEntity resintEntity = new OpBlissueEntity();

            resintEntity.BSNO = hid_BSNO.Value;       //委托编号
            resintEntity.BLNO = "";                  //提单
            resintEntity.BLNAME = "提单";            //提单名称
            resintEntity.BLSTATUS = "申请电放";        //处理状态  
            resintEntity.BLORDERNO = "";             //单证编号
            resintEntity.ISSUETYPE = "电放";  //签发类型  
            resintEntity.OPNAME = strShowName;           //处理人
            resintEntity.BSINKNO = "";               //入库编号
            resintEntity.REMARK = "";                //备注
            resintEntity.DElFLAG = false;
            resintEntity.EXPRESSCORP = "";           //快递公司
            resintEntity.EXPRESSNO = "";             //快递单号
            resintEntity.ISADD = false;

            ///////提单签发保存/////////
            resintEntity.PUTSINGLETIME = new DateTime();                       // 放单时间
            resintEntity.PUTSINGLE = "";                                                 //放单柜台
            // new DateTime() is DateTime.MinValue, so the release and payment times start at that
            // value, with zero amounts alongside.
            resintEntity.PAYTIME = new DateTime();                                  //付款时间
            resintEntity.PAYRMB = 0;                                                        //付款人民币
            resintEntity.PAYUSD = 0;                                                          //付款美元

            CalbeRo.Models.TopSeaeEntity topSeaeEntity = new TopSeaeEntity();
            SeaExportInfoDA seaExportInfoDA = new SeaExportInfoDA();
            // If a sea export record exists for this BSNO, its MBLNO and ISSUETYPE replace the
            // blank bill number and the default issue type set above; otherwise those defaults
            // stay.
            topSeaeEntity = seaExportInfoDA.GetID(hid_BSNO.Value.Trim());
            if (topSeaeEntity.BSNO != null)
            {
                resintEntity.BLNO = topSeaeEntity.MBLNO;
                resintEntity.ISSUETYPE = topSeaeEntity.ISSUETYPE;
            }

            int result = resintDA.InserInfo(resintEntity);
            // A result above zero counts as success; zero or less shows the failure alert and
            // sends no messages.
            if (result > 0)
            {
                //##################消息插入##################

                CalbeRo.EntityDA.UserActionDA UserActionDA = new UserActionDA();
                IList<UserActionEntity> listEntity = new List<UserActionEntity>();

                IList<MessageEntity> Messageinfo = new List<MessageEntity>();
                CalbeRo.EntityDA.MessageDA MessageDAO = new CalbeRo.EntityDA.MessageDA();

                //处理动作 可多个
                listEntity = UserActionDA.GetUserActionByActionIDALL("64784D94-420F-46D2-BDC1-471437278965", strUserID);
                // One message is built per returned user, each with a new GUID and unread state,
                // and with the shipment BSNO as TaskID so that it points back to this shipment.
                if (listEntity.Count > 0)
                {  //多个循环
                    foreach (UserActionEntity i in listEntity)
                    {
                        MessageEntity Message = new MessageEntity();
                        Message.GID = System.Guid.NewGuid().ToString();
                        Message.Name = "BLISSUESUR";
                        Message.Description = "申请电放审核";
                        Message.IsRead = false;
                        Message.ReadCount = 0;
                        // BLNO here is the MBLNO when the sea export record was found, and empty
                        // otherwise.
                        Message.MessageContent = strShowName + " 向您申请提单电放，提单号为：" + resintEntity.BLNO.ToString() + "！";
                        Message.TaskID = resintEntity.BSNO.ToString();
                        Message.Receiver = i.UserID;
                        Message.TaskUrl = "Shipping/SeaExportInfoBlissueSurAudit.aspx";
                        Message.Type = MessageDAO.GetMessageType(CalbeRo.EntityDA.MessageType.BLISSUESUR);
                        Messageinfo.Add(Message);
                    }
                }
                if (Messageinfo.Count > 0)
                {
                    // Messages are written in one batch, and only when at least one receiver was
                    // found.
                    MessageDAO.CreateMessage(CalbeRo.EntityDA.MessageType.BLISSUESUR, Messageinfo);
                }
                // The success script shows an alert and then calls ShowDetailFresh on the page;
                // the distinct keys key0 and key1 keep the two scripts apart.
                Page.ClientScript.RegisterStartupScript(GetType(), "key0", "<script>alert('操作成功！');ShowDetailFresh();</script>");
            }
            else
            {
                Page.ClientScript.RegisterStartupScript(GetType(), "key1", "<script>alert('操作失败！');</script>");
            }
        }

        /// <summary>
        /// Stores the user's grid layout for this page under setting type 9 (strType). An existing
        /// setting has its saved columns updated in place by matching Description to col3;
        /// otherwise a new setting is built from the posted columns.
        /// </summary>
        private void SaveColumnSetting(string tempColumnVal)
        {
            JsonColumnGroupEntity tempGroupEntity = GetPostEntity(tempColumnVal);
            List<JsonColumnEntity> TrackingEntities = new List<JsonColumnEntity>();
            UserSettingDA UserSettingDA = new UserSettingDA();
            UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID, strType);
            // A null GID from GetUserSettingByUserIDType means no setting is stored yet for this
            // user and type.
            if (UserSettingEntity.GID != null)
            {
                UserSettingEntity.ModifiedUser = strUserID;
                GridEntity GridEntity = null;
                List<GridColumnEntity> ColumnAry = new List<GridColumnEntity>();
                GridEntity = GetSettingXml(UserSettingEntity.Xml);
                // A posted column with no saved column of the same description is skipped. Width,
                // index and visibility are copied from a match, and a col6 of -1 keeps the saved
                // visibility.
                GridEntity.PagePreCount = tempGroupEntity.ShowCount;
                foreach (JsonColumnEntity i in tempGroupEntity.JsonColumnEntities)
                {
                    foreach (GridColumnEntity j in GridEntity.Columns)
                    {
                        if (j.Description.Equals(i.col3))
                        {
                            j.Description = i.col3;
                            j.Width = i.col5;
                            j.Index = i.col4;
                            if (i.col6 != -1)
                            {
                                j.VisibleState = i.col6;
                            }
                            break;
                        }
                    }
                }
                // The edited grid is written back through SaveUserSetting, so the XML keeps the
                // element order that GetSettingXml reads.
                UserSettingEntity.Xml = SaveUserSetting(GridEntity).OuterXml;
                int resultval = UserSettingDA.UpdateUserSetting(UserSettingEntity);
            }
            else
            {
                if (tempGroupEntity != null)
                {
                    UserSettingEntity = new UserSettingEntity();
                    UserSettingEntity.GID = Guid.NewGuid().ToString();
                    UserSettingEntity.Name = "SeaExportInfoBlissueSurGridSetting";
                    UserSettingEntity.Description = "提单电放申请Grid设置";
                    UserSettingEntity.UserID = strUserID;
                    UserSettingEntity.Type = 9;
                    // The request URL is split at its last slash. For a URL ending in
                    // a/b/Page.aspx, Url gets everything before the final slash and Page gets
                    // Page.aspx, plus any query text after it.
                    string url = Request.Url.ToString();
                    string preUrl = url.Substring(0, url.LastIndexOf("/"));
                    string pageName = url.Substring(url.LastIndexOf("/") + 1, url.Length - url.LastIndexOf("/") - 1);
                    UserSettingEntity.Url = preUrl;
                    UserSettingEntity.Page = pageName;
                    UserSettingEntity.CreateUser = strUserID;
                    GridEntity GridEntity = new GridEntity();
                    GridEntity.GID = UserSettingEntity.GID;
                    GridEntity.UserID = strUserID;
                    GridEntity.GroupBy = "";
                    // New settings start with a default page size of 15, while the current page
                    // size comes from the posted ShowCount.
                    GridEntity.DefaultPrePageCount = 15;
                    GridEntity.PagePreCount = tempGroupEntity.ShowCount;
                    List<GridColumnEntity> ColumnAry = new List<GridColumnEntity>();
                    foreach (JsonColumnEntity i in tempGroupEntity.JsonColumnEntities)
                    {
                        GridColumnEntity Column = new GridColumnEntity();
                        // A col6 other than -1 supplies the column name (col2) and the visibility
                        // directly. With -1, the heading in col3 is mapped to its database column
                        // and the visible state is set to 0.
                        if (i.col6 != -1)
                        {
                            Column.Name = i.col2;
                            Column.VisibleState = i.col6;
                        }
                        else
                        {
                            switch (i.col3.Trim())
                            {
                                case "处理状态":
                                    Column.Name = "BLSTATUS";
                                    break;
                                case "处理人":
                                    Column.Name = "OPNAME";
                                    break;
                                case "处理时间":
                                    Column.Name = "OPTIME";
                                    break;
                                case "撤销状态":
                                    Column.Name = "DElFLAG";
                                    break;
                                case "备注":
                                    Column.Name = "REMARK";
                                    break;
                            };
                            Column.VisibleState = 0;
                        }
                        Column.Description = i.col3;
                        Column.Index = i.col4;
                        Column.Width = i.col5;
                        ColumnAry.Add(Column);
                    }
                    GridEntity.Columns = ColumnAry;

                    UserSettingEntity.Xml = SaveUserSetting(GridEntity).OuterXml;
                    int resultval = UserSettingDA.InsertUserSetting(UserSettingEntity);
                }

            }
        }

        //Post 数据实体化
        private JsonColumnGroupEntity GetPostEntity(string tempValue)
        {
            JsonColumnGroupEntity tempGroupEntity = new JsonColumnGroupEntity();
            try
            {
                // Parses the posted column layout; the parsed group replaces the empty one created
                // above, and parse or cast errors go to the caller.
                tempGroupEntity = (JsonColumnGroupEntity)JSON.Instance.ToObject(tempValue);
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return tempGroupEntity;
        }

        //保存用户设置
        private XmlDocument SaveUserSetting(GridEntity gridEntity)
        {
            // Writes user-settings with children in a fixed order: gid, userid, create-time,
            // columns, group-by, page; each column holds name, description, index, width and
            // visible. GetSettingXml reads these by position, so any element added or moved here
            // must be matched there.
            XmlDocument XmlDoc = new XmlDocument();
            XmlElement xmlSetting = XmlDoc.CreateElement("user-settings");
            XmlElement xmlGID = XmlDoc.CreateElement("gid");
            xmlGID.InnerText = gridEntity.GID;
            xmlSetting.AppendChild(xmlGID);
            XmlElement xmlUserID = XmlDoc.CreateElement("userid");
            xmlUserID.InnerText = gridEntity.UserID;
            xmlSetting.AppendChild(xmlUserID);
            XmlElement xmlCreateTime = XmlDoc.CreateElement("create-time");
            // CreateTime is written in the current culture's default format and read back with
            // DateTime.Parse.
            xmlCreateTime.InnerText = gridEntity.CreateTime.ToString();
            xmlSetting.AppendChild(xmlCreateTime);
            XmlElement xmlColumns = XmlDoc.CreateElement("columns");
            foreach (GridColumnEntity i in gridEntity.Columns)
            {
                XmlElement xmlColumn = XmlDoc.CreateElement("column");
                XmlElement name = XmlDoc.CreateElement("name");
                name.InnerText = i.Name;
                xmlColumn.AppendChild(name);
                XmlElement description = XmlDoc.CreateElement("description");
                description.InnerText = i.Description;
                xmlColumn.AppendChild(description);
                XmlElement index = XmlDoc.CreateElement("index");
                index.InnerText = i.Index.ToString();
                xmlColumn.AppendChild(index);
                XmlElement width = XmlDoc.CreateElement("width");
                width.InnerText = i.Width.ToString();
                xmlColumn.AppendChild(width);
                XmlElement visible = XmlDoc.CreateElement("visible");
                visible.InnerText = i.VisibleState.ToString();
                xmlColumn.AppendChild(visible);
                xmlColumns.AppendChild(xmlColumn);
            }
            xmlSetting.AppendChild(xmlColumns);
            XmlElement xmlGroup = XmlDoc.CreateElement("group-by");
            xmlGroup.InnerText = gridEntity.GroupBy;
            xmlSetting.AppendChild(xmlGroup);
            XmlElement xmlPage = XmlDoc.CreateElement("page");
            XmlElement pageDefault = XmlDoc.CreateElement("page-default");
            pageDefault.InnerText = gridEntity.DefaultPrePageCount.ToString();
            xmlPage.AppendChild(pageDefault);
            XmlElement pagePre = XmlDoc.CreateElement("page-pre");
            pagePre.InnerText = gridEntity.PagePreCount.ToString();
            xmlPage.AppendChild(pagePre);
            xmlSetting.AppendChild(xmlPage);
            XmlDoc.AppendChild(xmlSetting);

            return XmlDoc;
        }

        //获取指定UserSetting的配置
        private GridEntity GetSettingXml(string strXml)
        {
            XmlDocument XmlDoc = new XmlDocument();
            GridEntity GridEntity = new GridEntity();
            try
            {
                XmlDoc.LoadXml(strXml);
                // Nodes are read by position, not by name: children 0 to 5 of the root are gid,
                // userid, create-time, columns, group-by and page. ChildNodes[0] is the root only
                // because SaveUserSetting writes no XML declaration, and a missing or extra
                // element shifts every later index.
                GridEntity.GID = XmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
                GridEntity.UserID = XmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
                GridEntity.CreateTime = DateTime.Parse(XmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
                IList<GridColumnEntity> ColumnAry = new List<GridColumnEntity>();
                for (int i = 0, count = XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count; i < count; i++)
                {
                    GridColumnEntity Column = new GridColumnEntity();
                    Column.Name = XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
                    Column.Description = XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
                    // int.Parse throws on empty or non-numeric text, and any such failure reaches
                    // the caller through the catch below.
                    Column.Index = int.Parse(XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
                    Column.Width = int.Parse(XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
                    Column.VisibleState = int.Parse(XmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    ColumnAry.Add(Column);
                }
                GridEntity.Columns = ColumnAry;
                GridEntity.GroupBy = XmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                // Under page, the first child is the default page size and the second the current
                // page size.
                GridEntity.DefaultPrePageCount = int.Parse(XmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
                GridEntity.PagePreCount = int.Parse(XmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return GridEntity;
        }
    }
}
