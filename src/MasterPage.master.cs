using System;
using System.Data.OleDb;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class MasterPage : System.Web.UI.MasterPage
{ 
 
 protected void Page_Load(object sender, EventArgs e)
 {
  //判断是否在IP封锁在名单中
  if(milaRiaConfig.ipQuery.IPShield()==true && milaRiaConfig.basicConfig.manageValidate()==false && this.Request.FilePath.ToLower().IndexOf("admin.aspx")==-1)
  {
   this.milaRiaMainContent.Visible=false;
   this.ipMsg.Visible=true;
   this.ipMsg.Text="对不起，你的IP已被被屏蔽。现已禁止您对本留言本的访问！若有问题请通过Email联系我们：<a href='mailto:"
                    + ConfigurationManager.AppSettings["网站EMAIL"].ToString()
                    + "'>"+ ConfigurationManager.AppSettings["网站EMAIL"].ToString()+"</a>";
  }

  // This check runs after the IP check and writes the same label, so when both apply, the
  // maintenance text is shown. A missing 运行状态 setting throws on ToString.
  if(ConfigurationManager.AppSettings["运行状态"].ToString().ToLower()=="false" && milaRiaConfig.basicConfig.manageValidate()==false && this.Request.FilePath.ToLower().IndexOf("admin.aspx")==-1 )
  {
   this.milaRiaMainContent.Visible=false;
   this.ipMsg.Visible=true;
   this.ipMsg.Text="对不起，留言本维护中，请您稍后访问。谢谢合作。若有问题请通过Email联系我们：<a href='mailto:"
                    + ConfigurationManager.AppSettings["网站EMAIL"].ToString()
                    + "'>"+ ConfigurationManager.AppSettings["网站EMAIL"].ToString()+"</a>";
  }
  
  //是否为管理身份操作
  if(milaRiaConfig.basicConfig.manageValidate()==true)
  {
   this.quitadmin.Visible = true;
   this.quitadmin.Text = "<a href='Admin.aspx?operate=quit'><span class='menu'>退出管理</span></a>";
  }
    
  //动态版权信息
  this.copymsg.Text=milaRiaConfig.basicConfig.copyRight();
  
  //动态载入公告信息
  string newinfo="";
  string strSql2="SELECT * FROM [milaRia_Affiche]";
  // The announcement query runs even when the content was hidden above.
  OleDbConnection myConn=milaRiaConfig.dataOperate.openData();
  OleDbDataReader myReader=milaRiaConfig.dataOperate.rdData(strSql2,myConn);
  while(myReader.Read())
  {
   // Each announcement becomes a link to readNews.aspx with its EXID, showing title——time,
   // separated by four non-breaking spaces.
   newinfo=newinfo+"<a href='readNews.aspx?newid="+myReader["EXID"]+"'>"+myReader["title"].ToString()+"——"+myReader["time"].ToString()+"</a>&nbsp;&nbsp;&nbsp;&nbsp;";
  }
  
  // With no rows, the affiche control keeps whatever text its markup gave it.
  if(newinfo!="")
  {
   this.affiche.Text=newinfo;
  }
  
  myConn.Close();
 }//结束页面加载动作
}//结束处理类
