/*
 * Runs the guestbook admin page. A request counts as logged in when
 * milaRiaConfig.basicConfig.manageValidate accepts the milaRia cookie, which submit_Click writes
 * after checking the typed name and password against app settings. Page_Load picks which panels to
 * show for that state, handles logout through the query string and fills an editor with the site's
 * Web.config text. The menu handlers switch between panels, and updateConfig_Click writes the
 * editor text back over Web.config.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

public partial class Admin : System.Web.UI.Page
{
    protected void Page_Init(object sender, EventArgs e)
    {
        //设置DataSource的SQL语句
        AccessDataSource1.SelectCommand ="SELECT * FROM [milaRia_IPShield]";
        // OLE DB binds the ? placeholders by position, so the data source's parameters must come
        // in the order startip, endip, status, with EXID last for the update.
        AccessDataSource1.InsertCommand ="INSERT INTO milaRia_IPShield(startip, endip, status) VALUES (?, ?, ?)";
        AccessDataSource1.DeleteCommand ="DELETE FROM milaRia_IPShield WHERE (EXID=?)";
        AccessDataSource1.UpdateCommand ="UPDATE milaRia_IPShield SET startip = ?, endip = ?, status = ? WHERE (EXID = ?)"; 
        AccessDataSource2.SelectCommand ="SELECT [EXID], [copyRight] FROM [milaRia_Config]";
        AccessDataSource2.UpdateCommand = "UPDATE milaRia_Config SET copyRight = ?";
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        //验证管理员登录
        if (milaRiaConfig.basicConfig.manageValidate())
        {
            // On a postback this hides defaultTable, and the clicked menu handler, which runs
            // after Page_Load, then shows the chosen panel.
            AdminTable.Visible = false;
            configTable.Visible = true;
            copyform.Visible = false;
            defaultTable.Visible = false;
            if (!IsPostBack)
            {
                defaultTable.Visible = true;
            }
        }
        //处理注销
        if (Request.QueryString["operate"] != null && Request.QueryString["operate"] == "quit")
        {
            // Blanking both values makes manageValidate fail on later requests. This runs after
            // the login block, so its panel settings win for this request.
            Response.Cookies["milaRia"]["Admin"] = "";
            Response.Cookies["milaRia"]["Password"] = "";
            AdminTable.Visible = true;
            configTable.Visible = false;
            copyform.Visible = false;
            defaultTable.Visible = false;
        }
        //显示配置文件
        if (!File.Exists(Server.MapPath("Web.config")))
        { 
            configEdit.Text = "配置文件丢失，程序无法正常运行！";
        }
        else
        {
            // The editor is filled only on the first GET, so on a postback configEdit keeps the
            // text the admin typed for updateConfig_Click to save.
            if (!IsPostBack && milaRiaConfig.basicConfig.manageValidate())
            {
                //处理文件操作 只给管理员
                StreamReader editFile = File.OpenText(Server.MapPath("Web.config"));
                configEdit.Text = editFile.ReadToEnd();
                editFile.Close();
            }
        }

        this.Title = ConfigurationManager.AppSettings["留言本名称"]+">>留言本管理";
    }
    protected void submit_Click(object sender, EventArgs e)
    {
        //用户名和密码为全局变量
        if (username.Text == ConfigurationManager.AppSettings["管理员"].ToString() && password.Text == ConfigurationManager.AppSettings["管理密码"].ToString())
        {
            // The cookie holds the SHA-256 hash, and manageValidate hashes the configured password
            // again to compare against it.
            Response.Cookies["milaRia"]["Admin"] = username.Text;
            Response.Cookies["milaRia"]["Password"] = milaRiaConfig.basicConfig.passwordHash(password.Text);
            configEdit.Text = File.ReadAllText(Server.MapPath("Web.config"));
            AdminTable.Visible = false;
            configTable.Visible = true;
            ipTable.Visible = false;
            defaultTable.Visible = true;
        }
    }
    /// <summary>
    /// Each of the four menu handlers shows one of ipTable, copyform, defaultTable and
    /// afficheConfig and hides the other three.
    /// </summary>
    protected void basicConfig_Click(object sender, EventArgs e)
    {
        ipTable.Visible = false;
        copyform.Visible = false;
        defaultTable.Visible = true;
        afficheConfig.Visible = false;
    }
    protected void copyConfig_Click(object sender, EventArgs e)
    {
        ipTable.Visible = false;
        copyform.Visible = true;
        defaultTable.Visible = false;
        afficheConfig.Visible = false;
    }
    protected void IPConfig_Click(object sender, EventArgs e)
    {
        ipTable.Visible = true;
        copyform.Visible = false;
        defaultTable.Visible = false;
        afficheConfig.Visible = false;
    }
    protected void afficheTool_Click(object sender, EventArgs e)
    {
        ipTable.Visible = false;
        copyform.Visible = false;
        defaultTable.Visible = false;
        afficheConfig.Visible = true;
    }
    protected void updateConfig_Click(object sender, EventArgs e)
    {
        defaultTable.Visible = true;
        // The editor text replaces Web.config entirely. Any I/O exception is shown in Label1
        // instead of the success text.
        try
        {
            //处理文件操作
            StreamWriter newFile = new StreamWriter(Server.MapPath("Web.config"));
            newFile.Write(configEdit.Text);
            newFile.Close();
            Label1.Text = "更新成功";
        }
        catch (Exception ee)
        {
            Label1.Text = ee.Message;
        }
    }
    /// <summary>
    /// innew and list toggle between the addnew and afficheList panels.
    /// </summary>
    protected void innew_Click(object sender, EventArgs e)
    {
        addnew.Visible = true;
        afficheList.Visible = false;
    }
    protected void list_Click(object sender, EventArgs e)
    {
        addnew.Visible = false;
        afficheList.Visible = true;
    }
    
}
