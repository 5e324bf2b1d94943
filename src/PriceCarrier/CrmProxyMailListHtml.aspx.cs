/*
 * Server side of the proxy mail list page, which here only stores each user's grid column layout.
 * The client posts a JSON description of the columns in hid_setting or hid_header. Page_Load
 * passes it to SaveColumnSetting, which deserializes it through GetPostEntity. An existing setting
 * is read back from XML by GetSettingXml, merged with the posted values and written again.
 * Otherwise a new setting is built from the posted columns alone. SaveUserSetting produces the
 * XML, and GetSettingXml reads it back by position, so the two must agree on element order.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.Common;
using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.PriceCarrier
{
	public class CrmProxyMailListHtml : System.Web.UI.Page
	{
		CrmProxyMailDA CrmProxyMailDA = new CrmProxyMailDA();
		RangeDA RangeDA = new RangeDA();
		
		/// <summary>
		/// The type value used with the user id to look up stored settings. Changing it detaches
		/// users from the layouts they have already saved.
		/// </summary>
		string strType="43"; 
		
		#region 页面加载
		protected void Page_Load(object sender, System.EventArgs e)
		{
			if(Session["USERID"] !=null)
			{
				strUserID	= Session["USERID"].ToString().Trim();
			}
			else
			{
				Server.Transfer("~/Error/FriendError.aspx");
				return;
			}
			
			if(!IsPostBack)
			{
				strUserID	= strUserID.Trim();
			}
			
			//处理列的相关设置
			if(hid_setting.Value.Trim() != "")
			{
				strColumnVal = hid_setting.Value.Trim();
				SaveColumnSetting(strColumnVal);
				hid_setting.Value = "";
			}

			//处理列标题点击相关的设置

			if(hid_header.Value.Trim() != "")
			{
				strColumnVal = hid_header.Value.Trim();
				SaveColumnSetting(strColumnVal);
				hid_header.Value = "";
			}
			
		}
		#endregion

		#region 保存设置
		private void SaveColumnSetting(string tempColumnVal)
		{
			// Deserialization errors propagate and abort the request.
			JsonColumnGroupEntity JsonColumnGrpEntity = GetPostEntity(tempColumnVal);
			List<JsonColumnEntity> JsonColumnEntityList = new List<JsonColumnEntity>();
			
			UserSettingDA UserSettingDA = new UserSettingDA();
			UserSettingEntity UserSettingEntity = UserSettingDA.GetUserSettingByUserIDType(strUserID,strType);
			
			GridEntity gridEntity;
			List<GridColumnEntity> gridColumnEntityList;
			int count;
			
			//如果已存在数据，则更新
			if(UserSettingEntity.GID != null)
			{
				UserSettingEntity.ModifiedUser=strUserID;
				
				gridEntity = null;
				gridColumnEntityList = new List<GridColumnEntity>();
				
				//获取用户排序最新设置
				gridEntity = GetSettingXml(UserSettingEntity.Xml);
				gridEntity.PagePreCount = JsonColumnGrpEntity.ShowCount;
				foreach (JsonColumnEntity json in JsonColumnGrpEntity.JsonColumnEntities)
				{
					foreach (GridColumnEntity grid in gridEntity.Columns)
					{
						if(grid.Description.Equals(json.col3))
						{
							grid.Description = json.col3;
							grid.Width = json.col5;
							grid.Index = json.col4;
							// A col6 of -1 means "keep the stored visibility". For example, a
							// posted column with col4=2, col5=120, col6=-1 moves the matched
							// column to index 2 and width 120 without touching its visibility.
							if(json.col6 != -1)
							{
								grid.VisibleState = json.col6;
							}
							break;
						}
					}
				}
				
				UserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;

				count = UserSettingDA.UpdateUserSetting(UserSettingEntity);
			}
			else
			{
				// A new setting is created only when there was none, and the posted entity is used
				// as is.
				if(JsonColumnGrpEntity != null)
				{
					UserSettingEntity = new UserSettingEntity();
					UserSettingEntity.GID = Guid.NewGuid().ToString();
					UserSettingEntity.Name = "CrmProxyMailListHtmlGridSetting";
					UserSettingEntity.Description = "代理邮件显示Grid设置";
					UserSettingEntity.UserID = strUserID;
					UserSettingEntity.Type = 1;
					
					string tempUrl = Request.Url.ToString();
					// Splits the URL at its last "/". For example
					// ".../PriceCarrier/CrmProxyMailListHtml.aspx?x=1" gives Url
					// ".../PriceCarrier" and Page "CrmProxyMailListHtml.aspx?x=1", so any query
					// string stays in Page.
					string tempPath = tempUrl.Substring(0, tempUrl.LastIndexOf("/"));
					string tempPage = tempUrl.Substring(tempUrl.LastIndexOf("/")+1, tempUrl.Length - tempUrl.LastIndexOf("/") -1);
					
					UserSettingEntity.Url = tempPath;
					UserSettingEntity.Page = tempPage;
					
					UserSettingEntity.CreateUser = strUserID;
					gridEntity = new GridEntity();
					gridEntity.GID = UserSettingEntity.GID;
					gridEntity.UserID = strUserID;
					gridEntity.GroupBy = "";
					// The default page size is fixed at 15. The current page size comes from the
					// posted ShowCount.
					gridEntity.DefaultPrePageCount = 15;
					gridEntity.PagePreCount = JsonColumnGrpEntity.ShowCount;
					
					gridColumnEntityList = new List<GridColumnEntity>();
					
					foreach (JsonColumnEntity json in JsonColumnGrpEntity.JsonColumnEntities)
					{
						GridColumnEntity gridColumnEntity = new GridColumnEntity();
						
						// With col6 set, the posted col2 becomes the name and col6 the visibility.
						// With -1, the name is taken from the header text for the four known
						// headers and visibility becomes 0. Any other header leaves Name unset.
						if(json.col6 != -1)
						{
							gridColumnEntity.Name = json.col2;
							gridColumnEntity.VisibleState = json.col6;
						}
						else
						{
							switch(json.col3.Trim())
							{
								case "发布":
									gridColumnEntity.Name = "ISISSUE";
									break;
								case "标题":
									gridColumnEntity.Name = "TITLE";
									break;
								case "发布人":
									gridColumnEntity.Name = "CREATEUSER";
									break;
								case "发布时间":
									gridColumnEntity.Name = "BEGINTIME";
									break;
							}
							
							gridColumnEntity.VisibleState = 0;
						}
						
						gridColumnEntity.Description = json.col3;
						gridColumnEntity.Index = json.col4;
						gridColumnEntity.Width = json.col5;
						
						gridColumnEntityList.Add(gridColumnEntity);
					}
					
					gridEntity.Columns = gridColumnEntityList;
					UserSettingEntity.Xml = SaveUserSetting(gridEntity).OuterXml;
				 	count = UserSettingDA.InsertUserSetting(UserSettingEntity);
				
					// The insert count is shown to the client only on this path. The update path
					// shows nothing.
					dvSaveState.InnerHtml = count.ToString();
				}
			}
		}
		
		#endregion
		
		#region JSON反序列化
		/// <summary>
		/// JSON反序列化
		/// </summary>
		/// <param name="tempValue"></param>
		/// <returns></returns>
		private JsonColumnGroupEntity GetPostEntity(string tempValue)
		{
			JsonColumnGroupEntity drpEntity = new JsonColumnGroupEntity();
			try
			{
				// The cast assumes the JSON helper returns this entity type. Parse and cast
				// failures are rethrown to the caller.
				drpEntity = (JsonColumnGroupEntity)JsonHelper.JSON.Instance.ToObject(tempValue);
			}
			catch (Exception ex)
			{
				throw ex;
			}
			
			return drpEntity;
		}
		#endregion
		
		#region 生成用户保存Xml
		/// <summary>
		/// 生成用户保存Xml
		/// </summary>
		/// <param name="gridEntity"></param>
		/// <returns></returns>
		private XmlDocument SaveUserSetting(GridEntity gridEntity)
		{
			// Writes, in fixed order, the root user-settings with gid, userid, create-time,
			// columns, group-by and page. GetSettingXml depends on this order.
			XmlDocument xmlDoc = new XmlDocument();
			XmlElement fatherElement = xmlDoc.CreateElement("user-settings");
				
			XmlElement element;
			
			element = xmlDoc.CreateElement("gid");
			element.InnerText = gridEntity.GID;
			fatherElement.AppendChild(element);
			
			element = xmlDoc.CreateElement("userid");
			element.InnerText = gridEntity.UserID;
			fatherElement.AppendChild(element);
			
			element = xmlDoc.CreateElement("create-time");
			// Written with DateTime.ToString and read back with DateTime.Parse, so both sides use
			// the current culture's format. New settings never set CreateTime, so the default
			// value is written.
			element.InnerText = gridEntity.CreateTime.ToString();
			fatherElement.AppendChild(element);
			
			//设置显示的列样式
			string columnElementName = "columns";
			string columnChildElementName = "column";
			string nameElementName = "name";
			string descriptionElementName = "description";
			string indexElementName = "index";
			string widthElementName = "width";
			string visibleElementName = "visible";
			
			XmlElement xmlElement = xmlDoc.CreateElement(columnElementName);
			XmlElement childElement;
			XmlElement childElement2;
			
			foreach(GridColumnEntity gridColumnEntity in gridEntity.Columns)
			{
				// Each column holds name, description, index, width and visible in this order, and
				// GetSettingXml reads them by that position.
				childElement = xmlDoc.CreateElement(columnChildElementName);
				
				element = xmlDoc.CreateElement(nameElementName);
				element.InnerText = gridColumnEntity.Name;
				childElement.AppendChild(element);
				
				element = xmlDoc.CreateElement(descriptionElementName);
				element.InnerText = gridColumnEntity.Description;
				childElement.AppendChild(element);
					
				element = xmlDoc.CreateElement(indexElementName);
				element.InnerText = gridColumnEntity.Index.ToString();
				childElement.AppendChild(element);
				
				element = xmlDoc.CreateElement(widthElementName);
				element.InnerText = gridColumnEntity.Width.ToString();
				childElement.AppendChild(element);
				
                element = xmlDoc.CreateElement(visibleElementName);
				element.InnerText = gridColumnEntity.VisibleState.ToString();
				childElement.AppendChild(element);
				
				xmlElement.AppendChild(childElement);
			}
			
			fatherElement.AppendChild(xmlElement);
			
			
			string groupByElementName = "group-by";
			XmlElement xmlGroupByElement = xmlDoc.CreateElement(groupByElementName);
			xmlGroupByElement.InnerText = gridEntity.GroupBy;
			fatherElement.AppendChild(xmlGroupByElement);
			
			//设置分页
			string pageElementName = "page";
			string pageElementDefaultName = "page-default";
			string pageElementPreName = "page-pre";
			
			XmlElement xmlPageElement = xmlDoc.CreateElement(pageElementName);
			
			element = xmlDoc.CreateElement(pageElementDefaultName);
			element.InnerText = gridEntity.DefaultPrePageCount.ToString();
			xmlPageElement.AppendChild(element);
			
			element = xmlDoc.CreateElement(pageElementPreName);
			element.InnerText = gridEntity.PagePreCount.ToString();
			xmlPageElement.AppendChild(element);
			
			fatherElement.AppendChild(xmlPageElement);
			
			xmlDoc.AppendChild(fatherElement);
			
			return xmlDoc;
		}
		#endregion

		#region 获取个性化设置的值
		/// <summary>
		/// Reads purely by position: root child 3 is the columns and child 5 is the page. A missing
		/// node or non-numeric text throws, and the exception propagates.
		/// </summary>
		private GridEntity GetSettingXml(string strXml)
		{
			XmlDocument xmlDoc = new XmlDocument();
			GridEntity gridEntity = new GridEntity();
			try
			{
				xmlDoc.LoadXml(strXml);
				
				gridEntity.GID = xmlDoc.ChildNodes[0].ChildNodes[0].InnerText.Trim();
				gridEntity.UserID = xmlDoc.ChildNodes[0].ChildNodes[1].InnerText.Trim();
				gridEntity.CreateTime = DateTime.Parse(xmlDoc.ChildNodes[0].ChildNodes[2].InnerText.Trim());
				
				IList<GridColumnEntity> list = new List<GridColumnEntity>();
				
				int columnCount = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes.Count;
				for (int i = 0 ; i < columnCount ; i ++)
				{
					GridColumnEntity columnEntity = new GridColumnEntity();

					columnEntity.Name = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[0].InnerText.Trim();
					columnEntity.Description = xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[1].InnerText.Trim();
					// Index, width and visibility must be integer text. The values written by
					// SaveUserSetting satisfy this.
					columnEntity.Index = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[2].InnerText.Trim());
					columnEntity.Width = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[3].InnerText.Trim());
					columnEntity.VisibleState = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[3].ChildNodes[i].ChildNodes[4].InnerText.Trim());
                    
					list.Add(columnEntity);
				}
				gridEntity.Columns = list;
				
				gridEntity.GroupBy = xmlDoc.ChildNodes[0].ChildNodes[4].InnerText.Trim();
                
				gridEntity.DefaultPrePageCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[0].InnerText.Trim());
				gridEntity.PagePreCount = int.Parse(xmlDoc.ChildNodes[0].ChildNodes[5].ChildNodes[1].InnerText.Trim());
			}
			catch (Exception ex)
			{
				throw ex;
			}
			
			return gridEntity;
		}

		#endregion

		#region 页面查询过滤器
		public enum SqlName : int
		{
			NAME = 0,
			LOGTYPE = 1,
			LOGTIME = 2,
			LOGCONTENT = 3,
			USERNAME = 4
		}
		#endregion

		/// <summary>
		/// Fields bound by name to the controls declared in the page markup.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.TextBox tbTITLE;
		protected System.Web.UI.WebControls.TextBox tbBEGINTIME;
		protected System.Web.UI.WebControls.TextBox tbBEGINTIME2;
		protected System.Web.UI.HtmlControls.HtmlImage imgEdit;
		protected System.Web.UI.HtmlControls.HtmlImage imgFresh;
		protected System.Web.UI.HtmlControls.HtmlGenericControl mygrid_container_log;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_setting;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_header;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hid_id;
		protected System.Web.UI.HtmlControls.HtmlGenericControl dvSaveState;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeV;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdRangeO;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdRange;
		public string strUserID;
		private string strColumnVal;
	}
}
