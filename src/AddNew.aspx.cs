/*
 * Serves the page for signing a new guestbook entry. Page_Init fills the avatar picker. Page_Load
 * injects client script and wires the formatting and emoticon buttons to it. submit_Click may run
 * the content filter, then addnew writes one row to milaRia_Text. The script only edits the
 * content textbox by inserting bracket tags, which addnew stores exactly as typed. The avatar list
 * is bound in Page_Init, before posted data is applied, so piclist.SelectedValue in addnew holds
 * the user's choice.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.UI;
using System.Data.OleDb;

public partial class AddNew : System.Web.UI.Page 
{
   
   protected void Page_Init(object sender, EventArgs e)
   { 
 // Changing the avatar previews it at once in the browser by pointing the picshow image at
 // images/headpic/ plus the selected file name, the same prefix addnew saves.
 piclist.Attributes.Add("onChange","document.images['"+picshow.ClientID+"'].src='images/headpic/'+this.value;");
//动态创建*.GIF文件目录
string[] strPic = {"image1.gif","image2.gif","image3.gif","image4.gif","image5.gif","image6.gif","image7.gif","image8.gif","image9.gif","image10.gif","image11.gif","image12.gif","image13.gif","image14.gif","image15.gif","image16.gif","image17.gif","image18.gif","image19.gif","image20.gif","image21.gif","image22.gif","image23.gif","image24.gif","image25.gif","image26.gif","image27.gif","image28.gif","image29.gif","image30.gif","image31.gif","image32.gif","image33.gif","image34.gif","image35.gif","image36.gif","image37.gif","image38.gif","image39.gif","image40.gif","image41.gif","image42.gif","image43.gif","image44.gif","image45.gif","image46.gif","image47.gif","image48.gif","image49.gif","image50.gif","image51.gif","image52.gif","image53.gif","image54.gif","image55.gif","image56.gif","image57.gif","image58.gif","image59.gif","image60.gif","image61.gif","image62.gif","image63.gif","image64.gif","image65.gif","image66.gif","image67.gif","image68.gif","image69.gif","image70.gif","image71.gif","image72.gif","image73.gif","image74.gif","image75.gif","image76.gif","image77.gif","image78.gif","image79.gif","image80.gif","image81.gif","image82.gif","image83.gif","image84.gif","image85.gif","image86.gif","image87.gif","image88.gif","image89.gif","image90.gif","image91.gif","image92.gif","image93.gif","image94.gif","image95.gif","image96.gif","image97.gif","image98.gif","image99.gif","image100.gif" };
   
 // The list holds file names only: image1.gif through image100.gif become both the text and the
 // value of each item.
 piclist.DataSource = strPic;
 piclist.DataBind();
   }   
  
 protected void Page_Load(object sender, EventArgs e)
 {
    // A missing 留言本名称 setting concatenates as empty, leaving just the >>签写留言 suffix.
    this.Title = ConfigurationManager.AppSettings["留言本名称"] + ">>签写留言";
 
	// Convert.ToBoolean returns false for a missing setting, so HTMLFiltrate stays visible. A
	// value other than true or false (in any case) throws FormatException.
	if(Convert.ToBoolean(ConfigurationManager.AppSettings["HTML支持"]))
	{
		HTMLFiltrate.Visible = false;
	}
	
     // eXunform is spliced into the script as the JavaScript expression for the content textbox,
     // built as form ClientID, a dot, then textbox ClientID. Every script function reads or
     // rewrites the textbox's .value through it.
     string eXunform=addNewForm.ClientID +"."+content.ClientID;
    

          //1、绑定小按钮动作

          string STR= "<script>   \r\n"
          +  "          function getText(){   \r\n"
          +  "          var sel=document.selection;   \r\n"
          +  "            if(sel!=null){\r\n"
          +  "              var oRng=sel.createRange();   \r\n"
          +  "              if(oRng!=null){\r\n"
          +  "                if(oRng.text!=''){\r\n"
          +  "                  return oRng.text;\r\n"
          +  "                }else{"+
                                   "return "+eXunform+".value;"+
          "\r\n"+  
          "                }\r\n"
          +  "              }\r\n"
          +  "            }\r\n"
          +  "          }\r\n"
          +  "\r\n"
          +  "          function ubbtext(str1,str2){"+
                                 "var otext="+eXunform+".value;"+
                                 " var abc=RegExp(getText(),'g');\r\n"
          +  "            ntext=otext.replace(abc,str1+getText()+str2);"+
                                 eXunform+".value=ntext;"+
           "}"
          +  " \r\n"
          +  "          function textselecded(){   \r\n"
          +  "          var sel=document.selection;   \r\n"
          +  "            if(sel!=null){\r\n"
          +  "              var oRng=sel.createRange();   \r\n"
          +  "              if(oRng!=null){\r\n"
          +  "                if(oRng.text!=''){\r\n"
          +  "                  return true;\r\n"
          +  "                }else{\r\n"
          +  "                 return false;\r\n"
          +  "                }\r\n"
          +  "              }\r\n"
          +  "            }\r\n"
          +  "          }\r\n"
          +  "\r\n"
          +  "         function insertface(str){"+
                       eXunform+".value="+eXunform+
                       ".value+str}"
                       +"function ubbtext2(str1,str2,str3){"
                       +"var ntext=str1+str2+str3;"
                       +eXunform+".value="+eXunform+
                       ".value+ntext;}"
           +"</script>";

              // The script defines getText, which returns the selected text or, with an empty
              // selection, the whole textbox value. It also defines ubbtext, textselecded, and the
              // appending helpers insertface and ubbtext2, all relying on document.selection.
              // ubbtext turns getText's result into a global RegExp and wraps every match: with
              // content 'hi there hi' and 'hi' selected, bold gives '[b]hi[/b] there [b]hi[/b]'.
              Page.RegisterStartupScript("", STR);

  // These three buttons wrap the selection in the paired tags; with nothing selected they wrap the
  // whole content.
  ubb_b.Attributes.Add("onClick","ubbtext('[b]','[/b]')");
  ubb_i.Attributes.Add("onClick","ubbtext('[i]','[/i]')");
  ubb_u.Attributes.Add("onClick","ubbtext('[u]','[/u]')");
  // With text selected, the address goes into the opening tag, as in [url=address]text[/url].
  // Without a selection, [url]address[/url] is appended. An empty or cancelled prompt only shows
  // an alert and changes nothing.
  ubb_url.Attributes.Add("onClick","var url=prompt('请输入网址：','');if((url!=null)&&(url!='')){if(textselecded()){ubbtext('[url='+url+']','[/url]');}else{ubbtext2('[url]',url,'[/url]');}}else{alert('您未输入网址地址或点击了取消，本次操作视为无效');}");
  // Same flow as the link button, except that in the selected case mailto: is prefixed to the
  // address inside the opening tag.
  ubb_email.Attributes.Add("onClick","var url=prompt('请输入Email地址：','');if((url!=null)&&(url!='')){if(textselecded()){ubbtext('[email=mailto:'+url+']','[/email]');}else{ubbtext2('[email]',url,'[/email]');}}else{alert('您未输入Email地址或点击了取消，本次操作视为无效');}");
  // Images ignore any selection and always append [img]address[/img] to the end of the content.
  ubb_img.Attributes.Add("onClick","var url=prompt('请输入图片地址：','');if((url==null)||(url=='')){alert('您未输入图片地址或点击了取消，本次操作视为无效');}else{ubbtext2('[img]',url,'[/img]')}");
  //2、表情插入动作
  Image0.Attributes.Add("onClick","insertface('[/呲牙]')");
  // Image0 to Image41 each append their own [/name] code to the end of the content, whatever the
  // cursor position or selection.
  Image1.Attributes.Add("onClick","insertface('[/微笑]')");
  Image2.Attributes.Add("onClick","insertface('[/偷笑]')");
  Image3.Attributes.Add("onClick","insertface('[/害羞]')");
  Image4.Attributes.Add("onClick","insertface('[/色]')");
  Image5.Attributes.Add("onClick","insertface('[/调皮]')");
  Image6.Attributes.Add("onClick","insertface('[/大兵]')");
  Image7.Attributes.Add("onClick","insertface('[/饥饿]')");
  Image8.Attributes.Add("onClick","insertface('[/睡]')");
  Image9.Attributes.Add("onClick","insertface('[/惊讶]')");
  Image10.Attributes.Add("onClick","insertface('[/疑问]')");
  Image11.Attributes.Add("onClick","insertface('[/咒骂]')");
  Image12.Attributes.Add("onClick","insertface('[/大哭]')");
  Image13.Attributes.Add("onClick","insertface('[/抓狂]')");
  Image14.Attributes.Add("onClick","insertface('[/流汗]')");
  Image15.Attributes.Add("onClick","insertface('[/衰]')");
  Image16.Attributes.Add("onClick","insertface('[/难过]')");
  Image17.Attributes.Add("onClick","insertface('[/敲打]')");
  Image18.Attributes.Add("onClick","insertface('[/发怒]')");
  Image19.Attributes.Add("onClick","insertface('[/尴尬]')");
  Image20.Attributes.Add("onClick","insertface('[/困]')");
  Image21.Attributes.Add("onClick","insertface('[/嘘]')");
  Image22.Attributes.Add("onClick","insertface('[/晕]')");
  Image23.Attributes.Add("onClick","insertface('[/折磨]')");
  Image24.Attributes.Add("onClick","insertface('[/骷髅]')");
  Image25.Attributes.Add("onClick","insertface('[/再见]')");
  Image26.Attributes.Add("onClick","insertface('[/得意]')");
  Image27.Attributes.Add("onClick","insertface('[/奋斗]')");
  Image28.Attributes.Add("onClick","insertface('[/玫瑰]')");
  Image29.Attributes.Add("onClick","insertface('[/猪头]')");
  Image30.Attributes.Add("onClick","insertface('[/吻]')");
  Image31.Attributes.Add("onClick","insertface('[/爱心]')");
  Image32.Attributes.Add("onClick","insertface('[/心碎]')");
  Image33.Attributes.Add("onClick","insertface('[/电话]')");
  Image34.Attributes.Add("onClick","insertface('[/邮件]')");
  Image35.Attributes.Add("onClick","insertface('[/强]')");
  Image36.Attributes.Add("onClick","insertface('[/弱]')");
  Image37.Attributes.Add("onClick","insertface('[/握手]')");
  Image38.Attributes.Add("onClick","insertface('[/胜利]')");
  Image39.Attributes.Add("onClick","insertface('[/礼物]')");
  Image40.Attributes.Add("onClick","insertface('[/蛋糕]')");
  Image41.Attributes.Add("onClick","insertface('[/钱]')");
 }
 
 //提交留言的ssub事件过程
 protected void submit_Click(object sender, EventArgs e)
 {
  // The 开启过滤 setting must exist, because ToString on a missing value throws. Only the text true,
  // in any case, turns filtering on; any other value saves directly.
  if(ConfigurationManager.AppSettings["开启过滤"].ToString().ToLower()=="true")
  {
    // When contentFiltrate returns true, the entry is rejected with a message and addnew is never
    // called, so nothing is written.
    if(milaRiaConfig.dataOperate.contentFiltrate(this.content.Text))
    {      
     this.msg.Text="<font color='#ff0000'>您的留言中包含不文明或非法内容，本次留言视为无效！</font>";
    }
    else
    {
	 this.addnew();
    }
   }
  else
  {
   this.addnew();
  }
 }
 
 //执行添加留言的方法
 public void addnew()
 {
  // Declared outside the try so that the catch block can close a connection opened before the
  // failure.
  OleDbConnection myConn=null;
  try
  {
   //添加留言的SQL语句
   string strInsert="INSERT INTO milaRia_Text(username, oicq, email, homepage, address, title, content, headpic, ip, ipclime, ipinfo) "+
   "VALUES (@username, @oicq, @email, @homepage, @address, @title, @content, @headpic, @ip, @ipclime, @ipinfo)";
   myConn=milaRiaConfig.dataOperate.openData();
   // OleDb binds parameters by position, not by name. The Add calls below must therefore follow
   // the column order of the VALUES list; reordering them would store values in the wrong columns.
   OleDbCommand myInsertCommand =new OleDbCommand(strInsert , myConn );
   myInsertCommand.Parameters.Add( new OleDbParameter("@username", OleDbType.LongVarChar, 50));
   myInsertCommand.Parameters["@username"].Value = this.username.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@oicq", OleDbType.LongVarChar,15));
   myInsertCommand.Parameters["@oicq"].Value = oicq.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@email", OleDbType.LongVarChar, 255));
   myInsertCommand.Parameters["@email"].Value = email.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@homepage", OleDbType.LongVarChar, 255));
   myInsertCommand.Parameters["@homepage"].Value = homepage.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@address", OleDbType.LongVarChar,100));
   myInsertCommand.Parameters["@address"].Value = address.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@title", OleDbType.LongVarChar,200));
   myInsertCommand.Parameters["@title"].Value = title.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@content", OleDbType.LongVarChar,5000));
   myInsertCommand.Parameters["@content"].Value = this.content.Text;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@headpic", OleDbType.LongVarChar,2550));
   // Stores the relative path, so choosing image7.gif saves images/headpic/image7.gif.
   myInsertCommand.Parameters["@headpic"].Value = "images/headpic/"+this.piclist.SelectedValue;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@ip", OleDbType.LongVarChar,20));
   myInsertCommand.Parameters["@ip"].Value =Request.UserHostAddress;
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@ipclime", OleDbType.LongVarChar,20));
   // ipclime and ipinfo come from the same ipQuery.ip call on the client address, distinguished by
   // the second argument, 0 or 1.
   myInsertCommand.Parameters["@ipclime"].Value = milaRiaConfig.ipQuery.ip(Request.UserHostAddress,0);
   
   myInsertCommand.Parameters.Add(new OleDbParameter("@ipinfo", OleDbType.LongVarChar,20));
   myInsertCommand.Parameters["@ipinfo"].Value = milaRiaConfig.ipQuery.ip(Request.UserHostAddress,1);
   
   myInsertCommand.ExecuteNonQuery(); 
   myConn.Close();
   this.msg.Text="<font color='#ff0000'>恭喜，留言成功！</font>";
  }
  catch
  {
   // Any exception from opening the connection, setting parameters or inserting lands here. The
   // exception itself is discarded and only a generic failure message is shown.
   if(myConn!=null) myConn.Close();
   this.msg.Text="<font color='#ff0000'>对不起，出现未知错误！留言失败！</font>";
  }
 }  
  
}
