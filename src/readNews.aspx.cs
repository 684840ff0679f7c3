/*
 * Shows one announcement from milaRia_Affiche, chosen by the newid query value, or a message when
 * the id is absent or matches no row.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;


public partial class readNews : System.Web.UI.Page 
{
   
 protected void Page_Load(object sender, EventArgs e)
 {
  this.Title  = "";

  if(Request.QueryString["newid"]==null)
   {
    this.title.Text="没有指定要阅读公告的ID号";
    this.text.Text="非法操作！";
   }
   else
   {
    //将数据库中的留言提取出来
    string strSql="SELECT * FROM milaRia_Affiche WHERE EXID="+Convert.ToInt32(Request.QueryString["newid"]);
    // Convert.ToInt32 lets only a number into the SQL; a non-numeric newid throws FormatException
    // before the connection opens.
    OleDbConnection myConn=milaRiaConfig.dataOperate.openData();
    OleDbDataReader myReader=milaRiaConfig.dataOperate.rdData(strSql,myConn);

    // Only the first matching row is read.
    if(myReader.Read())
    {
     this.title.Text = "标题："+myReader["title"].ToString()+"——"+myReader["time"].ToString() ;
     this.text.Text =myReader["content"].ToString() ;
    }
    else
    {
     this.title.Text = "未找到对应的公告！";
     this.text.Text =  "未找到对应的公告！";
    }
    myConn.Close();
   }
 }
}
