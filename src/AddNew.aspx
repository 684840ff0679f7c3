<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeFile="AddNew.aspx.cs" Inherits="AddNew" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<form id="addNewForm" runat="server">
    <table>
        <tr><td>姓名：</td><td><asp:TextBox ID="username" runat="server" /></td></tr>
        <tr><td>QQ：</td><td><asp:TextBox ID="oicq" runat="server" /></td></tr>
        <tr><td>Email：</td><td><asp:TextBox ID="email" runat="server" /></td></tr>
        <tr><td>主页：</td><td><asp:TextBox ID="homepage" runat="server" /></td></tr>
        <tr><td>地址：</td><td><asp:TextBox ID="address" runat="server" /></td></tr>
        <tr><td>头像：</td><td><asp:DropDownList ID="piclist" runat="server" />
            <asp:Image ID="picshow" runat="server" ImageUrl="images/headpic/image1.gif" /></td></tr>
        <tr><td>标题：</td><td><asp:TextBox ID="title" runat="server" /></td></tr>
        <tr><td>UBB：</td><td>
            <input type="button" id="ubb_b" runat="server" value="粗体" />
            <input type="button" id="ubb_i" runat="server" value="斜体" />
            <input type="button" id="ubb_u" runat="server" value="下划线" />
            <input type="button" id="ubb_url" runat="server" value="链接" />
            <input type="button" id="ubb_email" runat="server" value="Email" />
            <input type="button" id="ubb_img" runat="server" value="图片" /></td></tr>
        <tr><td>表情：</td><td>
            <asp:Image ID="Image0" runat="server" ImageUrl="images/facepic/face0.gif" />
            <asp:Image ID="Image1" runat="server" ImageUrl="images/facepic/face1.gif" />
            <asp:Image ID="Image2" runat="server" ImageUrl="images/facepic/face2.gif" />
            <asp:Image ID="Image3" runat="server" ImageUrl="images/facepic/face3.gif" />
            <asp:Image ID="Image4" runat="server" ImageUrl="images/facepic/face4.gif" />
            <asp:Image ID="Image5" runat="server" ImageUrl="images/facepic/face5.gif" />
            <asp:Image ID="Image6" runat="server" ImageUrl="images/facepic/face6.gif" />
            <asp:Image ID="Image7" runat="server" ImageUrl="images/facepic/face7.gif" />
            <asp:Image ID="Image8" runat="server" ImageUrl="images/facepic/face8.gif" />
            <asp:Image ID="Image9" runat="server" ImageUrl="images/facepic/face9.gif" />
            <asp:Image ID="Image10" runat="server" ImageUrl="images/facepic/face10.gif" />
            <asp:Image ID="Image11" runat="server" ImageUrl="images/facepic/face11.gif" />
            <asp:Image ID="Image12" runat="server" ImageUrl="images/facepic/face12.gif" />
            <asp:Image ID="Image13" runat="server" ImageUrl="images/facepic/face13.gif" />
            <asp:Image ID="Image14" runat="server" ImageUrl="images/facepic/face14.gif" />
            <asp:Image ID="Image15" runat="server" ImageUrl="images/facepic/face15.gif" />
            <asp:Image ID="Image16" runat="server" ImageUrl="images/facepic/face16.gif" />
            <asp:Image ID="Image17" runat="server" ImageUrl="images/facepic/face17.gif" />
            <asp:Image ID="Image18" runat="server" ImageUrl="images/facepic/face18.gif" />
            <asp:Image ID="Image19" runat="server" ImageUrl="images/facepic/face19.gif" />
            <asp:Image ID="Image20" runat="server" ImageUrl="images/facepic/face20.gif" />
            <asp:Image ID="Image21" runat="server" ImageUrl="images/facepic/face21.gif" />
            <asp:Image ID="Image22" runat="server" ImageUrl="images/facepic/face22.gif" />
            <asp:Image ID="Image23" runat="server" ImageUrl="images/facepic/face23.gif" />
            <asp:Image ID="Image24" runat="server" ImageUrl="images/facepic/face24.gif" />
            <asp:Image ID="Image25" runat="server" ImageUrl="images/facepic/face25.gif" />
            <asp:Image ID="Image26" runat="server" ImageUrl="images/facepic/face26.gif" />
            <asp:Image ID="Image27" runat="server" ImageUrl="images/facepic/face27.gif" />
            <asp:Image ID="Image28" runat="server" ImageUrl="images/facepic/face28.gif" />
            <asp:Image ID="Image29" runat="server" ImageUrl="images/facepic/face29.gif" />
            <asp:Image ID="Image30" runat="server" ImageUrl="images/facepic/face30.gif" />
            <asp:Image ID="Image31" runat="server" ImageUrl="images/facepic/face31.gif" />
            <asp:Image ID="Image32" runat="server" ImageUrl="images/facepic/face32.gif" />
            <asp:Image ID="Image33" runat="server" ImageUrl="images/facepic/face33.gif" />
            <asp:Image ID="Image34" runat="server" ImageUrl="images/facepic/face34.gif" />
            <asp:Image ID="Image35" runat="server" ImageUrl="images/facepic/face35.gif" />
            <asp:Image ID="Image36" runat="server" ImageUrl="images/facepic/face36.gif" />
            <asp:Image ID="Image37" runat="server" ImageUrl="images/facepic/face37.gif" />
            <asp:Image ID="Image38" runat="server" ImageUrl="images/facepic/face38.gif" />
            <asp:Image ID="Image39" runat="server" ImageUrl="images/facepic/face39.gif" />
            <asp:Image ID="Image40" runat="server" ImageUrl="images/facepic/face40.gif" />
            <asp:Image ID="Image41" runat="server" ImageUrl="images/facepic/face41.gif" />
        </td></tr>
        <tr><td>内容：</td><td><asp:TextBox ID="content" runat="server" TextMode="MultiLine" Rows="8" Columns="60" /><br />
            <asp:Label ID="HTMLFiltrate" runat="server" Text="注意：留言内容中的HTML代码将被过滤。" /></td></tr>
        <tr><td></td><td><asp:Button ID="submit" runat="server" Text="提交留言" OnClick="submit_Click" />
            <asp:Label ID="msg" runat="server" /></td></tr>
    </table>
</form>
</asp:Content>
