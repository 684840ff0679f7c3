using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OleDb;
using System.Text.RegularExpressions;


public class milaRiaConfig
{
    //定义方法 得到一个作者在作者列表中的状态
    public static DataSet GetAuthorsByState(string EXID)
    {
        // number counts rows up to and including the match, so if the match is the third row read,
        // num becomes "3". When EXID is null the loop never breaks, so number ends as the row
        // count.
        int number = 0;                    //初始化自加字段
        bool state = EXID == null;        //判断基准值 找到EXID时为真
        string strExecute = "select EXID from [milaRia_Text]";  //定义一个SQL字符串
        OleDbConnection conn = dataOperate.openData();        //开启数据库
        OleDbDataReader rs = dataOperate.rdData(strExecute, conn);    //得到SQL查询
        while (rs.Read())
        {
            number++;                        //自身相加
            if (Convert.ToString(rs["EXID"]) == EXID)
            {
                state = true;
                break;
            }
        }
        //判断EXID是否唯一 支持最后一条记录调取
        if (EXID == null)
        {
            // This re-reads the table with no ORDER BY and keeps overwriting EXID, so EXID ends as
            // the last row in provider order. An empty table sets state false.
            strExecute = "select EXID from [milaRia_Text]";  //定义一个SQL字符串
            OleDbDataReader rr = dataOperate.rdData(strExecute, conn);    //得到SQL查询
            if (rr.Read())
            {
                do { EXID = rr["EXID"].ToString(); } while (rr.Read()); //读到最后一条记录
            }
            else
            {
                state = false; 
            }
        }
        conn.Close();                      //关闭数据库
        //处理显示项支持
        bool html = true;
        bool ubb = true;
        bool face = true;
        bool auditing = true;
        // Only the text "false", in any case, turns a feature off; any other value leaves it on.
        if (ConfigurationManager.AppSettings["HTML支持"].ToString().ToLower() == "false") html = false;
        if (ConfigurationManager.AppSettings["UBB支持"].ToString().ToLower() == "false") ubb = false;
        if (ConfigurationManager.AppSettings["表情支持"].ToString().ToLower() == "false") face = false;
        if (ConfigurationManager.AppSettings["开启审核"].ToString().ToLower() == "false") auditing = false;
        //采用传统方式得到列表
        DataSet myDataSet = new DataSet(); 
        if (state)
        {
            // A separate connection is built for the adapter. Fill opens and closes it itself, so
            // no Close call is needed here.
            string strConnection="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["数据库地址"].ConnectionString); //连接指向数据库的OLEDB
            OleDbConnection myConn = new OleDbConnection(strConnection); //通过OLEDB属性生成连接器

            string SQLQuery = "SELECT * FROM [milaRia_Text] WHERE (EXID=@EXID)"; //定义一个单表查询的SQL语句
            OleDbCommand myCommand =new OleDbCommand();               //定义一个选择操作在对应的数据库命令
            myCommand.Connection =myConn;                     //把选择操作关联到数据连接
            myCommand.CommandType =CommandType.Text;              //声明为使用SQL语言的文本类型
            myCommand.CommandText =SQLQuery;                   //把选择操作关联到查询语句
            //将参数传递给SQL
            OleDbParameter param = new OleDbParameter();         //定义一个参数传递对象
            // OLE DB ignores parameter names and binds by position, which works here because @EXID
            // is the only parameter.
            param.ParameterName = "@EXID";            //参数是column4=必须与查询语句中的名称一致
            param.Value = EXID;                      //参数是column4=number应该传进来的一个对应的变量值
            param.DbType = DbType.StringFixedLength;   //参数应该属于什么数据类型
            myCommand.Parameters.Add(param);           //将参数添加到命令中去以完成整个的构建
            //以下是数据显示的过程
            OleDbDataAdapter adapter =new OleDbDataAdapter(myCommand); //定义一个通道以适配器的方式与数据库通讯
            DataSet ds=new DataSet (); //定义一个数据集以存放查询的结果
            adapter.Fill (ds,"milaRia_Text"); //把查询的结果放到定义的数据集中去
            //以下是数据的过滤
            DataTable myDataTable = ds.Tables["milaRia_Text"];        //把数据查询结果集赋给数据表
            // Columns added by name alone are string-typed, which is why number is converted with
            // ToString before it is stored.
            myDataTable.Columns.Add("filtrateCode");   //在数据表中添加一个检查字段
            myDataTable.Columns.Add("num");         //添加序号
            myDataTable.Columns.Add("info");         //添加详细信息
            // Rows[0] is safe only because state is true, which means the earlier scan found this
            // EXID or took it from the last row.
            myDataTable.Rows[0]["num"]=number.ToString(); //序号的生成 特别注意类型的转换
            myDataTable.Rows[0]["info"] = "详细信息不可见"; //详细信息的隐藏
            myDataTable.Rows[0]["filtrateCode"] = myDataTable.Rows[0]["content"].ToString(); 	//过滤内容
            //IP过滤
            string[] myip =myDataTable.Rows[0]["ip"].ToString().Split('.'); //利用用点拆分IP符串为数组
            if (!basicConfig.manageValidate() && myip.Length == 4) //未通过权限认证但符合格式
            { 
                myDataTable.Rows[0]["ip"] = myip[0]+"."+myip[1]+".*.*"; //只显示前两位
            } 
            else 
            {
                if (basicConfig.manageValidate() && myip.Length == 4) //通过权限认证且符合格式
                {
                    myDataTable.Rows[0]["ip"] = myDataTable.Rows[0]["ip"];  //显示正常的IP 四位都显示
                }
                else //不符合格式
                {
                    myDataTable.Rows[0]["ip"] = "IP未知";   //显示IP未知 无法显示！
                } 
            }
            //地址详细
            if (basicConfig.manageValidate()) //通过权限认证 对地址详细等信息的集合
            {
                // The <br> in info assumes the page renders this field as HTML.
                myDataTable.Rows[0]["info"] = "地区："+myDataTable.Rows[0]["ipclime"].ToString()+"<br>详细："+myDataTable.Rows[0]["ipinfo"].ToString() ; //显示地区和详细信息
            }
            //回复处理
            if (myDataTable.Rows[0]["recontent"].ToString() == "")
            {
                myDataTable.Rows[0]["recontent"] = "等待回复中……";
            }
            else 
            {
                // A stored reply is prefixed with the configured admin name and retime. An empty
                // reply becomes a waiting notice.
                myDataTable.Rows[0]["recontent"] = ConfigurationManager.AppSettings["管理员"].ToString() + "于" + myDataTable.Rows[0]["retime"] + "回复：" + "<br>" + myDataTable.Rows[0]["recontent"].ToString();
            }

            //开始处理过滤
            if (!html)   //不支持HTML时进行编码
            {
                // Encoding runs before the UBB and face passes, so the tags they add stay live
                // markup. For example, "[b]<x>[/b]" becomes "<b>&lt;x&gt;</b>". With HTML support
                // on, raw markup in the content is kept.
                myDataTable.Rows[0]["filtrateCode"] = syntaxAbet.html(myDataTable.Rows[0]["filtrateCode"].ToString()); //进行函数过滤HTML代码
            }
            if (ubb)
            {
                myDataTable.Rows[0]["filtrateCode"] = syntaxAbet.ubb(myDataTable.Rows[0]["filtrateCode"].ToString()); //进行UBB解析代码
            }
            if (face)
            {
                myDataTable.Rows[0]["filtrateCode"] = syntaxAbet.face(myDataTable.Rows[0]["filtrateCode"].ToString()); //进行表情转换代码
            }
            // For an unapproved message under auditing, this step comes last so it blanks the
            // filtered content and overwrites any reply text set above.
            if (auditing && !Convert.ToBoolean(myDataTable.Rows[0]["auditing"])) //审核支持 能够得到正确的显示
            {
                myDataTable.Rows[0]["filtrateCode"] = "";  //得到正确的显示 清空内容
                myDataTable.Rows[0]["recontent"] = "等待管理员审核"; 
            }   
            // Merging copies the shaped table into the DataSet that is returned, with its added
            // columns.
            myDataSet .Merge (myDataTable,false,MissingSchemaAction .Add ); //需要显示的那一行数据
        }
        else
        {
            DataTable myDataTable = new DataTable();    //定义一个数据表
            myDataSet.Merge(myDataTable, false, MissingSchemaAction.Add); //无内容时 显示一个空表
        }
        return myDataSet; //返回数据结果 由于使用传统高效方法提取数据
    }
    //定义方法 得到所有作者的信息
    public static DataSet GetDataList()
    {
        //使用传统的数据校验方式
        string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["数据库地址"].ConnectionString); //获得连接字符串
        OleDbConnection myConn = new OleDbConnection(strConnection);
        string SQLQuery = "SELECT * FROM [milaRia_Text] ORDER BY time DESC";
        OleDbCommand myCommand = new OleDbCommand();
        myCommand.Connection = myConn;
        myCommand.CommandType = CommandType.Text;
        myCommand.CommandText = SQLQuery;
        OleDbDataAdapter adapter = new OleDbDataAdapter(myCommand);
        DataSet ds = new DataSet();
        adapter.Fill(ds, "milaRia_Text");
        DataTable myDataTable = ds.Tables["milaRia_Text"];        //把数据查询结果集赋给数据表
        myDataTable.Columns.Add("serialnumber");   //添加序号
        for (int i = 0; i < myDataTable.Rows.Count; i++) //进行数据表序号的添加
        {
            myDataTable.Rows[i]["serialnumber"] = i + 1; //赋值
            // strLength keeps at most 10 characters and adds "……", so a 12-character title shows
            // as its first 10 characters plus the ellipsis.
            myDataTable.Rows[i]["title"] = dataOperate.strLength(myDataTable.Rows[i]["title"].ToString(),10); //进行标题截取
        }
        DataSet myDataSet = new DataSet();
        myDataSet.Merge(myDataTable, false, MissingSchemaAction.Add); //需要显示的那一行数据
        return myDataSet;
    }
    //类 basicConfig 基础功能
    public class basicConfig
    { 
        //功能 得到版权文本文字
        public static string copyRight()
        {
            string strExecute = "SELECT [copyRight] FROM [milaRia_Config]"; 	//定义一个SQL字符串
            string oneString = "";
            OleDbConnection conn = dataOperate.openData();        		//开启数据库
            OleDbDataReader rs = dataOperate.rdData(strExecute, conn);    	//得到SQL查询
            if (rs.Read())
            {
                oneString = rs["copyRight"].ToString(); 	//肯定只有一条记录
            }
            conn.Close();                      	//关闭数据库
            return oneString;                 	//返回版权文本
        }
        //管理密码的散列 Cookie中只保存散列 不保存明文密码
        public static string passwordHash(string password)
        {
            // BitConverter renders the 32-byte digest as upper-case hex pairs joined by hyphens, a
            // 95-character string such as "AB-12-…". That is the exact form stored in the cookie.
            return BitConverter.ToString(System.Security.Cryptography.SHA256.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes(password)));
        }
        //管理员权限验证
        public static bool manageValidate()
        {
            // Returns true only when a milaRia cookie exists, its Password equals the hash of the
            // 管理密码 setting and its Admin equals the 管理员 setting.
            if (HttpContext.Current.Request.Cookies["milaRia"] != null)
            {
                //进一步检测合法性
                if ((passwordHash(ConfigurationManager.AppSettings["管理密码"].ToString()) == HttpContext.Current.Request.Cookies["milaRia"]["Password"].ToString()) && (ConfigurationManager.AppSettings["管理员"].ToString() == (HttpContext.Current.Request.Cookies["milaRia"]["Admin"].ToString())))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }
    //类 dataOperate 数据操作
    public class dataOperate  //数据操作
    {
        //功能 打开一个OLEDB数据库
        public static OleDbConnection openData()
        {  
            // Returns an already opened connection, which the caller must close. Readers from
            // rdData use it and end when it closes.
            string MyConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["数据库地址"].ConnectionString); 		//设置连接参数
            OleDbConnection myconn = new OleDbConnection(MyConnection); 		//创建OLE DB连接
            myconn.Open();                   			//打开数据库
            return myconn;                  			//返回连接对象
        }
        //功能 使用SQL语句访问数据库
        public static OleDbDataReader rdData(string sql, OleDbConnection conn)
        { //参数： sql 为SQL语句；conn 为已连接数据库的OleDbConnection对象

            // The reader stays tied to conn. Callers read it fully or stop early, then close conn
            // rather than the reader.
            OleDbCommand myCommand = new OleDbCommand(sql, conn); //创建命令操作对象
            OleDbDataReader objReader = myCommand.ExecuteReader(); //取SQL结果集
            return objReader;
        }
        //功能 字符串截取操作
        public static string strLength(string str, int strlength)
        {
            // Strings no longer than strlength come back unchanged. Longer ones are cut to
            // strlength characters plus "……".
            if (str.Length > strlength)
            {
                str = str.Substring(0, strlength) + "……";
            }
            return str;
        }
        //功能 字符串关键词检查
        public static bool contentFiltrate(string textstr)
        {
            bool state = false;
            // For example, "a||b" yields the keywords a and b, because empty entries are dropped.
            // An empty setting yields none, so the method returns false.
            string[] keywords = (ConfigurationManager.AppSettings["关键词设置"].ToString()).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries); //数组分离 空关键词不参与检查
            if (keywords.Length > 0)
            {
                foreach(string keyword in keywords)
                {
                    // Matching is a case-sensitive substring search, and any one hit makes the
                    // result true.
                    if (!(textstr.IndexOf(keyword) == -1))
                    {
                        state = true;
                    }
                }
            }
            return state;
        }
    }
    //类 syntaxAbet 语法规则
    public class syntaxAbet
    { 
        //功能 实现UBB代码解析
        public static string ubb(string HTMLStr)
        {
            // Each body pattern allows any first character followed by no square brackets, so
            // "[b]hi[/b]" becomes "<b>hi</b>". In "[b][i]x[/i][/b]" only the inner pair converts,
            // because the b pass runs first and sees brackets in the body.
            Regex Reg = new Regex(@"(\[b\])(.[^\[\]]*)(\[/b\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<b>$2</b>");
            Reg = new Regex(@"(\[i\])(.[^\[\]]*)(\[/i\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<i>$2</i>");
            Reg = new Regex(@"(\[u\])(.[^\[\]]*)(\[/u\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<u>$2</u>");
            Reg = new Regex(@"(\[align=)(left|center|right)(\])(.[^\[\]]*)(\[/align\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<div align=\"$2\">$4</div>");
            //链接解析
            Reg = new Regex(@"(\[url\])(http://.[^\[\]]*)(\[/url\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<a href=\"$2\" target=\"_blank\">$2</a>");
            Reg = new Regex(@"(\[url=)(http://.[^\[\]]*)(\])(.[^\[\]]*)(\[/url\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<a href=\"$2\" target=\"_blank\">$4</a>");
            Reg = new Regex(@"(\[email\])(.*@.*\..{2,4})(\[/email\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<a href=\"mailto:$2\">$2</a>");
            Reg = new Regex(@"(\[email=)(mailto:.*@.*\..{2,4})(\])(.[^\[\]]*)(\[/email\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<a href=\"$2\">$4</a>");
            //图片解析
            Reg = new Regex(@"(\[img\])(.[^\[\]]*)(\[/img\])", RegexOptions.IgnoreCase); //必须使用小括号进行蛔蚶混合
            HTMLStr = Reg.Replace(HTMLStr, "<img src=\"$2\">");
            return HTMLStr;
        }
        //功能 HTML过滤 支持字符一般过滤
        public static string html(string HTMLStr)
        {
            // Encodes markup characters, so "<b>" becomes "&lt;b&gt;". Square brackets pass
            // through, which leaves UBB and face codes for the later passes.
            return System.Web.HttpContext.Current.Server.HtmlEncode(HTMLStr);
        }
        //功能 表情转换
        public static string face(string str)
        {
            // Forty-two fixed codes map in order to face0.gif through face41.gif. Replace is
            // case-sensitive and changes every occurrence.
            str = str.Replace("[/呲牙]", "<img src='images/facepic/face0.gif' border='0'>");
            str = str.Replace("[/微笑]", "<img src='images/facepic/face1.gif' border='0'>");
            str = str.Replace("[/偷笑]", "<img src='images/facepic/face2.gif' border='0'>");
            str = str.Replace("[/害羞]", "<img src='images/facepic/face3.gif' border='0'>");
            str = str.Replace("[/色]", "<img src='images/facepic/face4.gif' border='0'>");
            str = str.Replace("[/调皮]", "<img src='images/facepic/face5.gif' border='0'>");
            str = str.Replace("[/大兵]", "<img src='images/facepic/face6.gif' border='0'>");
            str = str.Replace("[/饥饿]", "<img src='images/facepic/face7.gif' border='0'>");
            str = str.Replace("[/睡]", "<img src='images/facepic/face8.gif' border='0'>");
            str = str.Replace("[/惊讶]", "<img src='images/facepic/face9.gif' border='0'>");
            str = str.Replace("[/疑问]", "<img src='images/facepic/face10.gif' border='0'>");
            str = str.Replace("[/咒骂]", "<img src='images/facepic/face11.gif' border='0'>");
            str = str.Replace("[/大哭]", "<img src='images/facepic/face12.gif' border='0'>");
            str = str.Replace("[/抓狂]", "<img src='images/facepic/face13.gif' border='0'>");
            str = str.Replace("[/流汗]", "<img src='images/facepic/face14.gif' border='0'>");
            str = str.Replace("[/衰]", "<img src='images/facepic/face15.gif' border='0'>");
            str = str.Replace("[/难过]", "<img src='images/facepic/face16.gif' border='0'>");
            str = str.Replace("[/敲打]", "<img src='images/facepic/face17.gif' border='0'>");
            str = str.Replace("[/发怒]", "<img src='images/facepic/face18.gif' border='0'>");
            str = str.Replace("[/尴尬]", "<img src='images/facepic/face19.gif' border='0'>");
            str = str.Replace("[/困]", "<img src='images/facepic/face20.gif' border='0'>");
            str = str.Replace("[/嘘]", "<img src='images/facepic/face21.gif' border='0'>");
            str = str.Replace("[/晕]", "<img src='images/facepic/face22.gif' border='0'>");
            str = str.Replace("[/折磨]", "<img src='images/facepic/face23.gif' border='0'>");
            str = str.Replace("[/骷髅]", "<img src='images/facepic/face24.gif' border='0'>");
            str = str.Replace("[/再见]", "<img src='images/facepic/face25.gif' border='0'>");
            str = str.Replace("[/得意]", "<img src='images/facepic/face26.gif' border='0'>");
            str = str.Replace("[/奋斗]", "<img src='images/facepic/face27.gif' border='0'>");
            str = str.Replace("[/玫瑰]", "<img src='images/facepic/face28.gif' border='0'>");
            str = str.Replace("[/猪头]", "<img src='images/facepic/face29.gif' border='0'>");
            str = str.Replace("[/吻]", "<img src='images/facepic/face30.gif' border='0'>");
            str = str.Replace("[/爱心]", "<img src='images/facepic/face31.gif' border='0'>");
            str = str.Replace("[/心碎]", "<img src='images/facepic/face32.gif' border='0'>");
            str = str.Replace("[/电话]", "<img src='images/facepic/face33.gif' border='0'>");
            str = str.Replace("[/邮件]", "<img src='images/facepic/face34.gif' border='0'>");
            str = str.Replace("[/强]", "<img src='images/facepic/face35.gif' border='0'>");
            str = str.Replace("[/弱]", "<img src='images/facepic/face36.gif' border='0'>");
            str = str.Replace("[/握手]", "<img src='images/facepic/face37.gif' border='0'>");
            str = str.Replace("[/胜利]", "<img src='images/facepic/face38.gif' border='0'>");
            str = str.Replace("[/礼物]", "<img src='images/facepic/face39.gif' border='0'>");
            str = str.Replace("[/蛋糕]", "<img src='images/facepic/face40.gif' border='0'>");
            str = str.Replace("[/钱]", "<img src='images/facepic/face41.gif' border='0'>");
            return str;
        }
    }
    //类 ipQuery IP查询
    public class ipQuery
    {
        //IP查询方法 可传递0输出地址 其余输出详细
        public static string ip(string ipstr,int type)
        {
            // Returns the Pos column when type is 0 and the Detail column otherwise. Input that
            // fails any check, matches no row or throws gets the default 非法IP地址.
            string newip = "非法IP地址";
            bool state = true;
            string[] myip = ipstr.Split('.'); //利用用点拆分IP符串为数组
            // More than four parts only clears state. Fewer than four makes the indexing below
            // throw, and the catch handles that.
            if (myip.Length != 4) state = false; //不合法则标记为假
            
            try
            {
                //分别处理四位数据
                long a = Convert.ToInt16(myip[0]);
                long b = Convert.ToInt16(myip[1]);
                long c = Convert.ToInt16(myip[2]);
                long d = Convert.ToInt16(myip[3]);
                if (a > 256 ) state = false; //不合法则标记为假
                if (b > 256) state = false; //不合法则标记为假
                if (c > 256) state = false; //不合法则标记为假
                if (d > 256) state = false; //不合法则标记为假
                if (state) //合法数据
                {  
                    //拆分成数字字符串
                    long ispos = a * 256 * 256 * 256 + b * 256 * 256 + c * 256 + d - 1;
                    //合法性检验标识 传入查询函数
                    string strExecute = "select * from ip  where StartIP <=" + ispos + " and EndIP >=" + ispos; 	//定义一个SQL字符串
                    // The lookup uses a separate database named by the IP数据库地址 connection string,
                    // not the guestbook database.
                    string strConnection = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + HttpContext.Current.Server.MapPath(ConfigurationManager.ConnectionStrings["IP数据库地址"].ConnectionString); //连接指向数据库的OLEDB
                    OleDbConnection myConn = new OleDbConnection(strConnection); //通过OLEDB属性生成连接器
                    myConn.Open();                                //打开数据库
                    OleDbDataReader rs = dataOperate.rdData(strExecute, myConn);    //得到SQL查询
                    if (rs.Read())
                    {
                        if (type == 0)
                        {
                            newip = rs["Pos"].ToString();  //得到区域信息
                        }
                        else
                        {
                            newip = rs["Detail"].ToString(); //得到详细信息  
                        }
                    }
                    myConn.Close();                             //关闭数据库
                }
            }
            catch (Exception e) { newip = "非法IP地址"; } //不合法则标记为假
            return newip; //有此判断肯定返回数据

        }
        //IP禁止查询
        public static bool IPShield()
        {
            string strExecute = "SELECT * FROM [milaRia_IPShield]"; 	//定义一个SQL字符串
            bool state = false;
            OleDbConnection conn = dataOperate.openData();        		//开启数据库
            OleDbDataReader rs = dataOperate.rdData(strExecute, conn);    	//得到SQL查询
            long startip, ip, endip;
            // An address that does not convert, such as the IPv6 "::1", gives "" and fails
            // TryParse, so the visitor matches no range and is not blocked.
            bool ipKnown = long.TryParse(IPConversion(HttpContext.Current.Request.UserHostAddress), out ip); //访问者的IP只转换一次
            try
            {
                while (rs.Read())
                {
                    //数据库的值是启用，并且比较数值大小是否在区间 无法转换的IP（如IPv6）不在任何区间
                    if (Convert.ToBoolean(rs["status"]) && long.TryParse(IPConversion(rs["startip"].ToString()), out startip) && ipKnown && long.TryParse(IPConversion(rs["endip"].ToString()), out endip) && startip <= ip && ip <= endip)
                    {
                        state = true;
                        break;
                    }
                }
            }
            finally
            {
                // The finally block closes the connection, and with it the reader, even if reading
                // a row throws.
                conn.Close();                      	//关闭数据库
            }
            return state;   
        }
        //IP转换为数字
        public static string IPConversion(string ipstr)
        {
            // Returns "" for any input that ip above would reject; otherwise it returns the same
            // number ip computes, as text. Visitor and range ends all go through it, so the
            // comparisons in IPShield use one scale.
            string intip = "";
            bool state = true;
            string[] myip = ipstr.Split('.'); //利用用点拆分IP符串为数组
            if (myip.Length != 4) state = false; //不合法则标记为假
            try
            {
                //分别处理四位数据
                long a = Convert.ToInt16(myip[0]);
                long b = Convert.ToInt16(myip[1]);
                long c = Convert.ToInt16(myip[2]);
                long d = Convert.ToInt16(myip[3]);
                if (a > 256) state = false; //不合法则标记为假
                if (b > 256) state = false; //不合法则标记为假
                if (c > 256) state = false; //不合法则标记为假
                if (d > 256) state = false; //不合法则标记为假
                if (state) //合法数据
                {
                    //拆分成数字字符串
                    intip = (a * 256 * 256 * 256 + b * 256 * 256 + c * 256 + d - 1).ToString();
                }
            }
            catch (Exception e) { intip = ""; } //不合法则标记为假
            return intip; //有此判断肯定返回数据
        }
    }
}
