/*
 * Edits one crm_proxy_mail record, whose key (GID) is kept in Session so that it survives
 * postbacks. On first load the "handle" query value picks a mode. "add" starts a blank record.
 * "addfull" copies the title and contents of the record named by "id" into a new GID. "edit" loads
 * the record and locks it if it is published. A missing record falls back to add. On any request,
 * a non-empty hdEnter makes getEnter insert or update according to Session["strHandleType"]. The
 * delete, new and publish buttons change the Session GID, the mode and which buttons are enabled.
 * Each successful save calls the client function reloadParent with the GID and the mode.
 */
using System;
using System.Data.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using CalbeRo.EntityDA;
using CalbeRo.Models;

namespace CalbeRo.PriceCarrier
{
	public class CrmProxyMailInfo : System.Web.UI.Page
	{
		/// <summary>
		/// A new page instance is built per request, so this entity starts empty each time.
		/// Page_Load fills it through GetID, or getEnter fills it before an insert or update.
		/// </summary>
		CrmProxyMailEntity CrmProxyMailEntity = new CrmProxyMailEntity();
		CrmProxyMailDA CrmProxyMailDA = new CrmProxyMailDA();
		/// <summary>
		/// Holds the mode only for the current request. Session["strHandleType"] and hdHandle are
		/// the copies that survive postbacks.
		/// </summary>
		public string strHandleType =System.String.Empty ; 
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Every later step needs the user id. Without it the request is transferred to the
			// error page, and the return stops the rest of Page_Load from running.
			if(Session["USERID"] !=null)
			{
				strUserID	= Session["USERID"].ToString().Trim();
				hdUserID.Value =strUserID.Trim() ;
			}
			else
			{
				Server.Transfer("~/Error/FriendError.aspx");
				return;
			}
			if(Session["SHOWNAME"] !=null)
			{
				strShowName	= Session["SHOWNAME"].ToString();
			}
			if(Session["COMPANYID"] !=null)
			{
				strCompanyID	= Session["COMPANYID"].ToString();
			}
			if(Session["DEPTNAME"] !=null)
			{
				strDeptName	= Session["DEPTNAME"].ToString();
			}
			
			// On a postback the client may have changed hdGid, so it is copied back into Session.
			// An empty hidden value leaves the Session GID as it was.
			if (IsPostBack && hdGid.Value.Trim() != "")
			{
				Session["GID"] = hdGid.Value.Trim();
			}
			if (!IsPostBack)
			{
				if(Request.QueryString["handle"] !=null)//接收查询条件
				{
					Session["strHandleType"]=Request.QueryString["handle"].ToString();
					strHandleType=Session["strHandleType"].ToString().Trim(); 
					hdHandle.Value = Session["strHandleType"].ToString().Trim();
					
					if(Request.QueryString["id"] !=null)
					{
						Session["GID"]= Request.QueryString["id"].ToString() ;
						hdGid.Value = Session["GID"].ToString().Trim();
					}
					
					// A handle value other than these three loads nothing and leaves the controls
					// as the markup declares them.
					switch(strHandleType)
					{
						case "add":
							getaddnull();
							ibDel.Enabled=false;
							ibAdd.Enabled=false;
							ibFullAdd.Enabled=false;
							btISISSUE.Enabled = false ;
							break;
							
						case "addfull":
							btISISSUE.Text="取消发布"  ;
							// Reads the source record by the "id" GID. After its text is copied,
							// the Session GID is replaced with a fresh one, so a later save
							// inserts a new row instead of overwriting the source.
							CrmProxyMailEntity=CrmProxyMailDA.GetID(Session["GID"].ToString().Trim());
							// A null GID means the record was not found. The mode is then
							// rewritten to "add" in the field, Session and hdHandle, so that
							// getEnter inserts.
							if (CrmProxyMailEntity.GID!=null)
							{
								tbTITLE.Text=CrmProxyMailEntity.TITLE==null ? "" : CrmProxyMailEntity.TITLE.ToString().Trim();
								tbCONTENTS.Text=CrmProxyMailEntity.CONTENTS==null ? "" : CrmProxyMailEntity.CONTENTS.ToString().Trim();
								Session["GID"]=getBSNO("Sail");
								hdGid.Value = Session["GID"].ToString().Trim();
								ibDel.Enabled=false;
								ibAdd.Enabled=false;
								ibFullAdd.Enabled=false;
								btISISSUE.Enabled = false ;
							}
							else
							{
								Session["strHandleType"]="add";
								strHandleType="add"; 
								hdHandle.Value = Session["strHandleType"].ToString().Trim();
								getaddnull();
								ibDel.Enabled=false;
								ibAdd.Enabled=false;
								ibFullAdd.Enabled=false;
								btISISSUE.Enabled = false ;
							}
							break;
						
						case "edit":
							CrmProxyMailEntity=CrmProxyMailDA.GetID(Session["GID"].ToString().Trim());
							if (CrmProxyMailEntity.GID!=null)
							{
								tbTITLE.Text=CrmProxyMailEntity.TITLE==null ? "" : CrmProxyMailEntity.TITLE.ToString().Trim() ;
								tbCONTENTS.Text=CrmProxyMailEntity.CONTENTS==null ? "" : CrmProxyMailEntity.CONTENTS.ToString().Trim() ;
								// A published record is fully locked except for the publish
								// toggle. hdISISSUE ("1" or "0") is what btISISSUE_Click and
								// ibDel_Click read on later postbacks.
								if(CrmProxyMailEntity.ISISSUE)
								{
									getEnabled();
									btISISSUE.Text="取消发布";							
									hdISISSUE.Value = "1" ;
									btISISSUE.Enabled = true ;
								}
								else
								{
									getEnabledTrue();
									btISISSUE.Text="发布";
									hdISISSUE.Value = "0";
								}
							}
							else
							{
								Session["strHandleType"]="add";
								strHandleType="add"; 
								hdHandle.Value = Session["strHandleType"].ToString().Trim();
								getaddnull();
								ibDel.Enabled=false;
								ibAdd.Enabled=false;
								ibFullAdd.Enabled=false;
								btISISSUE.Enabled = false ;
							}
							break;
					}
				}
				else
				{
				}
			}
			
			// Runs on first loads and postbacks alike. Both branches below assign the same value,
			// so hdGid always ends equal to the Session GID.
			if(Session["GID"] !=null)
			{
				if(hdEnter.Value!="")
				{
					getEnter();
				}
				if(Session["GID"].ToString().Trim().Equals(""))
				{
					hdGid.Value = Session["GID"].ToString().Trim();
				}
				else
				{
					hdGid.Value = Session["GID"].ToString().Trim();
				}
			}
			else
			{
			}
		}
		#region 改变按钮的状态
		/// <summary>
		/// Locks every input and action. divibEnter is a plain HTML element, so it is disabled
		/// through its attribute rather than through a control property.
		/// </summary>
		protected void getEnabled()
		{
			ibAdd.Enabled=false;
			ibFullAdd.Enabled=false;
			divibEnter.Disabled=true;
			ibDel.Enabled=false ;
			btISISSUE.Enabled = false ;
			tbTITLE.Enabled=false;
			tbCONTENTS.Enabled=false;
		}
		
		protected void getEnabledTrue()
		{
			ibAdd.Enabled=true;
			ibFullAdd.Enabled=true;
			divibEnter.Disabled=false;
			ibDel.Enabled=true;
			btISISSUE.Enabled = true ;
			tbTITLE.Enabled=true;
			tbCONTENTS.Enabled=true;
		}
		#endregion
		
		/// <summary>
		/// Builds a key as the prefix followed by a GUID with its hyphens removed. For example,
		/// "Sail" plus 32 hex digits gives 36 characters.
		/// </summary>
		protected string getBSNO(string strName)
		{
			string BSNO;
			BSNO=System.Guid.NewGuid().ToString();
			BSNO = BSNO.Replace("-","");
			BSNO=strName+BSNO;
			return BSNO;
		}
		
		/// <summary>
		/// Resets the form for a new record: new Session GID, empty fields and editable inputs. It
		/// then disables delete, both new buttons and publish until the record has been saved.
		/// </summary>
		protected void getaddnull()
		{
			getEnabledTrue();
			btISISSUE.Text="发布";
			Session["GID"]=getBSNO("Sail");
			hdGid.Value = Session["GID"].ToString().Trim();
			tbTITLE.Text="";
			tbCONTENTS.Text="";
			ibDel.Enabled=false;
			ibAdd.Enabled=false;
			ibFullAdd.Enabled=false;
			btISISSUE.Enabled = false ;
		}
		
		/// <summary>
		/// Reads the mode from Session, so Session["strHandleType"] must already be set. Any mode
		/// other than add, addfull or edit leaves ryn false, which shows the error alert.
		/// </summary>
		protected void getEnter()
		{
			bool ryn=false;
			strHandleType=Session["strHandleType"].ToString();
			hdHandle.Value = Session["strHandleType"].ToString().Trim();
			int count ;
			
			if(strHandleType.Equals("add") || strHandleType.Equals("addfull"))
			{
				CrmProxyMailEntity.GID = Session["GID"].ToString().Trim();
				CrmProxyMailEntity.TITLE =tbTITLE.Text.ToString().Trim();
				// The title is trimmed but the contents are stored exactly as typed.
				CrmProxyMailEntity.CONTENTS=tbCONTENTS.Text;
				CrmProxyMailEntity.CREATEUSER=strUserID;
				CrmProxyMailEntity.MODIFIEDUSER=strUserID;
				CrmProxyMailEntity.DELETEUSER=strUserID;
				CrmProxyMailEntity.CORPID =strCompanyID.Trim() ;
				count=CrmProxyMailDA.InserInfo(CrmProxyMailEntity);
				if(count>0)
				{
					ryn=true;
				}
				else
				{
					ryn=false;
				}
			}
			else if (strHandleType.Equals("edit"))
			{
				CrmProxyMailEntity.GID = Session["GID"].ToString().Trim();
				CrmProxyMailEntity.TITLE =tbTITLE.Text.ToString().Trim();
				CrmProxyMailEntity.CONTENTS=tbCONTENTS.Text;
				CrmProxyMailEntity.MODIFIEDUSER=strUserID;
				// Edit updates only the title, the contents and the modifying user. Creator and
				// company are left as stored.
				count=CrmProxyMailDA.UpdateInfo(CrmProxyMailEntity);
				if(count>0)
				{
					ryn=true;
				}
				else
				{
					ryn=false;
				}
			}
			// Clearing the flag stops the next postback from saving again.
			hdEnter.Value="";
			if(ryn)
			{
				ibDel.Enabled=true;
				ibAdd.Enabled=true;
				ibFullAdd.Enabled=true;
				// The GID and mode are JavaScript-encoded because they are placed inside quoted
				// script arguments.
				this.Page.ClientScript.RegisterStartupScript(this.GetType(),"key1","<script>reloadParent('"+HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim())+"','"+HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim())+"');</script>");
			}
			else
			{
				Response.Write("<script>alert('出错，请重新填写！');history.back();</script>");
			}
		}
		
		/// <summary>
		/// Keeps whatever title and contents are on screen but gives them a new GID, so the next
		/// save inserts a copy.
		/// </summary>
		protected void ibFullAdd_Click(object sender, System.EventArgs e)
		{
			getEnabledTrue();
			Session["strHandleType"]="addfull";
			hdHandle.Value = Session["strHandleType"].ToString().Trim() ;
			Session["GID"]=getBSNO("Sail");
			hdGid.Value = Session["GID"].ToString().Trim();
			ibDel.Enabled=false;
			ibAdd.Enabled=false;
			ibFullAdd.Enabled=false;
			btISISSUE.Enabled = false ;
		}
		
		protected void ibAdd_Click(object sender, System.EventArgs e)
		{
			getEnabledTrue();
			Session["strHandleType"]="add";
			hdHandle.Value = Session["strHandleType"].ToString().Trim();				
			getaddnull();
			ibDel.Enabled=false;
			ibAdd.Enabled=false;
			ibFullAdd.Enabled=false;
			btISISSUE.Enabled = false ;
		}
		
		protected void ibDel_Click(object sender, System.EventArgs e)
		{
			// Deletion is refused while the record is published.
			if (hdISISSUE.Value.Trim().Equals("1"))
			{
				Response.Write("<script>alert('业务已发布，不允许删除！');history.back();</script>");
			}
			else
			{
				// The condition is passed as a fragment beginning with " or ", and single quotes
				// are doubled inside the literal. A non-empty return is treated as an error
				// message.
				string sqlWhere = " or gid='" + Session["GID"].ToString().Trim().Replace("'","''")+"'";
				string gid="";
				//判断删除的记录是否有下级存在
				string errInfo= CrmProxyMailDA.GetCrmProxyMailDel(sqlWhere,strUserID.Trim());
				if(errInfo!="")
				{
					Response.Write("<script>alert('"+HttpUtility.JavaScriptStringEncode(errInfo)+"');history.back();</script>");
				}
				else
				{
					T_ALL_DA t_all_da=new T_ALL_DA();
					// Picks any other record that is not deleted (top 1, with no ordering) for the
					// parent to show next. If there is none, the form resets to add mode.
					gid=t_all_da.GetStrSQL("gid","select top 1 gid from [crm_proxy_mail] where GID<>'"
						+Session["GID"].ToString().Trim().Replace("'","''")+"' and ISDELETE=0");
					if(gid.Trim()!="")
					{
						this.Page.ClientScript.RegisterStartupScript(this.GetType(),"key1","<script>reloadParent('"+HttpUtility.JavaScriptStringEncode(gid)+"','del');</script>");
					}
					else
					{
						getEnabledTrue();
						Session["strHandleType"]="add";
						hdHandle.Value = Session["strHandleType"].ToString().Trim();				
						getaddnull();
						ibDel.Enabled=false;
						ibAdd.Enabled=false;
						ibFullAdd.Enabled=false;
						btISISSUE.Enabled = false ;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true only when int.Parse succeeds. "12" gives true. "1.5", an empty string, null
		/// and values outside Int32 give false.
		/// </summary>
		public bool IsNumeric(string s)
		{
			bool result=true;
			try
			{
				int truevalue=int.Parse(s); 
			}
			catch
			{
				result=false;
			}
			return result;
		}

		protected void btISISSUE_Click(object sender, System.EventArgs e)
		{
			int count=0;
			// Only "0" publishes; any other value, including an empty one, unpublishes. In both
			// branches success requires exactly one updated row.
			if(hdISISSUE.Value.Trim().Equals("0"))
			{
				count=CrmProxyMailDA.UpdateInfoCNTRTOTAL("update crm_proxy_mail set ISISSUE='1',BEGINTIME=getdate() where GID='"+Session["GID"].ToString().Trim().Replace("'","''")+"'",strUserID.Trim());
				if(count==1)
				{
					btISISSUE.Text="取消发布";
					hdISISSUE.Value = "1";
					getEnabled();
					btISISSUE.Enabled = true ;
					this.Page.ClientScript.RegisterStartupScript(this.GetType(),"key2","<script>reloadParent('"+HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim())+"','"+HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim())+"');</script>");
				}
				else
				{
					Response.Write("<script>alert('发布出错！');</script>");
				}
			}
			else
			{
				count=CrmProxyMailDA.UpdateInfoCNTRTOTAL("update crm_proxy_mail set ISISSUE='0',ENDTIME=getdate() where GID='"+Session["GID"].ToString().Trim().Replace("'","''")+"'",strUserID.Trim());
				if(count==1)
				{
					btISISSUE.Text="发布";
					hdISISSUE.Value = "0";
					getEnabledTrue();
					this.Page.ClientScript.RegisterStartupScript(this.GetType(),"key3","<script>reloadParent('"+HttpUtility.JavaScriptStringEncode(Session["GID"].ToString().Trim())+"','"+HttpUtility.JavaScriptStringEncode(Session["strHandleType"].ToString().Trim())+"');</script>");
				}
				else
				{
					Response.Write("<script>alert('取消发布出错！');</script>");
				}
			}
		}

		/// <summary>
		/// Fields bound by name to the controls declared in the page markup.
		/// </summary>
		protected System.Web.UI.HtmlControls.HtmlHead Head1;
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divibAdd;
		protected System.Web.UI.WebControls.ImageButton ibAdd;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divibFullAdd;
		protected System.Web.UI.WebControls.ImageButton ibFullAdd;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divibEnter;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divibDel;
		protected System.Web.UI.WebControls.ImageButton ibDel;
		protected System.Web.UI.WebControls.Button btISISSUE;
		protected System.Web.UI.WebControls.Label Label10;
		protected System.Web.UI.WebControls.TextBox tbTITLE;
		protected System.Web.UI.WebControls.Label Label34;
		protected System.Web.UI.WebControls.TextBox tbCONTENTS;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdGid;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdUserID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdHandle;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdEnter;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hdISISSUE;
		public string strUserID;
		public string strCompanyID;
		public string strShowName;
		public string strDeptName;
	}
}
