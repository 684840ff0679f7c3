/*
 * Drives the guestbook home page. Page_Init applies the page size, the admin edit commands and the
 * admin toolbar before any binding takes place. The grid's pager is a dropdown:
 * milaRiaTextList_DataBound fills it and the page label after each bind, and
 * PageDropDownList_SelectedIndexChanged moves the grid to the picked page. EditView_Changed
 * rebinds the list and TextView after an admin save or delete.
 */
using System;
using System.Configuration;
using System.Web;
using System.Data.OleDb;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class _Default : System.Web.UI.Page 
{
 
   protected void Page_Init(object sender, EventArgs e)
   {
   //初始化设置每页留言的数量
   milaRiaTextList.PageSize = Convert.ToInt16(ConfigurationManager.AppSettings["每页留言数"]);
   
   //动态生成编辑数据记录的SQL语句
   EditList.DeleteCommand = "DELETE FROM [milaRia_Text] WHERE [EXID] = @EXID";
   EditList.SelectCommand = "SELECT [EXID], [recontent], [auditing] FROM [milaRia_Text] WHERE ([EXID] = @EXID)";
   // retime is set by the database's Now() at update time, not by the page.
   EditList.UpdateCommand = "UPDATE [milaRia_Text] SET [recontent] = @recontent, [auditing] = @auditing, [retime] = Now() WHERE [EXID] = @EXID";
   
   //验证是否为管理身份
   if(milaRiaConfig.basicConfig.manageValidate())
   { this.AdminTool.Visible = true; }
  }
 
 protected void Page_Load(object sender, EventArgs e)
 {
  this.Title = ConfigurationManager.AppSettings["留言本名称"] + ">>网站首页";
 }
 
 public void PageDropDownList_SelectedIndexChanged(object sender, EventArgs e)
 {
    GridViewRow pagerRow = milaRiaTextList.BottomPagerRow;
    DropDownList pageList = (DropDownList)pagerRow.Cells[0].FindControl("PageDropDownList");
    // Items are numbered from 1 in list order, so the zero-based SelectedIndex is the target
    // PageIndex: choosing 3 sets PageIndex 2.
    milaRiaTextList.PageIndex = pageList.SelectedIndex;
 }//结束分页下拉选择动作事件

 public void milaRiaTextList_DataBound(object sender, EventArgs e)
 {
    // Pager setup is skipped entirely when the grid shows no rows.
    if (milaRiaTextList.Rows.Count > 0)
    {
    GridViewRow pagerRow = milaRiaTextList.BottomPagerRow;
    //获取留言列表中pagerRow上的PageDropDownList控件
    DropDownList pageList = (DropDownList)pagerRow.Cells[0].FindControl("PageDropDownList");
    //获取留言列表中pagerRow上的CurrentPageLabel控件
    Label pageLabel = (Label)pagerRow.Cells[0].FindControl("CurrentPageLabel");
    if (pageList != null)
    {
        //创建PageDropDownList控件的选项值
        for (int i = 0; i < milaRiaTextList.PageCount; i++)
        {
            // With PageIndex 2 and 5 pages, this adds items 1 to 5 with 3 selected, and the label
            // reads Page 3 of 5.
            ListItem item = new ListItem((i + 1).ToString());
            if (i == milaRiaTextList.PageIndex)
            {
                //如果是当前页码，在下拉列表中选中
                item.Selected = true;
            }
            pageList.Items.Add(item);
        }
    }
    if (pageLabel != null)
    {
        //显示当前页码值
        int pageIndex = milaRiaTextList.PageIndex + 1;
        pageLabel.Text = "Page " + pageIndex.ToString() + " of " + milaRiaTextList.PageCount.ToString();
    }
    }
 }//结束eXunTextList_DataBound方法

 //管理员保存或删除留言后 刷新留言列表和留言内容
 public void EditView_Changed(object sender, EventArgs e)
 {
    milaRiaTextList.DataBind();
    TextView.DataBind();
 }
} //结束类
