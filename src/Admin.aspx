<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeFile="Admin.aspx.cs" Inherits="Admin" ValidateRequest="false" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<form id="form1" runat="server">
    <asp:Panel ID="AdminTable" runat="server">
        管理员：<asp:TextBox ID="username" runat="server" />
        密码：<asp:TextBox ID="password" runat="server" TextMode="Password" />
        <asp:Button ID="submit" runat="server" Text="登录" OnClick="submit_Click" />
    </asp:Panel>

    <asp:Panel ID="configTable" runat="server" Visible="false">
        <asp:Button ID="basicConfig" runat="server" Text="基本设置" OnClick="basicConfig_Click" />
        <asp:Button ID="copyConfig" runat="server" Text="版权设置" OnClick="copyConfig_Click" />
        <asp:Button ID="IPConfig" runat="server" Text="IP封锁" OnClick="IPConfig_Click" />
        <asp:Button ID="afficheTool" runat="server" Text="公告管理" OnClick="afficheTool_Click" />
    </asp:Panel>

    <asp:Panel ID="defaultTable" runat="server" Visible="false">
        <asp:TextBox ID="configEdit" runat="server" TextMode="MultiLine" Rows="30" Columns="100" /><br />
        <asp:Button ID="updateConfig" runat="server" Text="更新配置" OnClick="updateConfig_Click" />
        <asp:Label ID="Label1" runat="server" />
    </asp:Panel>

    <asp:DetailsView ID="copyform" runat="server" Visible="false" DataSourceID="AccessDataSource2"
        DefaultMode="Edit" AutoGenerateRows="False">
        <Fields>
            <asp:BoundField DataField="copyRight" HeaderText="版权信息" />
            <asp:CommandField ShowEditButton="True" UpdateText="保存" ShowCancelButton="False" />
        </Fields>
    </asp:DetailsView>
    <asp:AccessDataSource ID="AccessDataSource2" runat="server" DataFile="<%$ ConnectionStrings:数据库地址 %>">
        <UpdateParameters>
            <asp:Parameter Name="copyRight" />
        </UpdateParameters>
    </asp:AccessDataSource>

    <asp:Panel ID="ipTable" runat="server" Visible="false">
        <asp:GridView ID="ipList" runat="server" DataSourceID="AccessDataSource1" DataKeyNames="EXID" AutoGenerateColumns="False">
            <Columns>
                <asp:BoundField DataField="startip" HeaderText="起始IP" />
                <asp:BoundField DataField="endip" HeaderText="结束IP" />
                <asp:CheckBoxField DataField="status" HeaderText="启用" />
                <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" />
            </Columns>
        </asp:GridView>
        <asp:DetailsView ID="ipNew" runat="server" DataSourceID="AccessDataSource1" DefaultMode="Insert" AutoGenerateRows="False">
            <Fields>
                <asp:BoundField DataField="startip" HeaderText="起始IP" />
                <asp:BoundField DataField="endip" HeaderText="结束IP" />
                <asp:CheckBoxField DataField="status" HeaderText="启用" />
                <asp:CommandField ShowInsertButton="True" InsertText="添加" ShowCancelButton="False" />
            </Fields>
        </asp:DetailsView>
        <asp:AccessDataSource ID="AccessDataSource1" runat="server" DataFile="<%$ ConnectionStrings:数据库地址 %>">
            <InsertParameters>
                <asp:Parameter Name="startip" />
                <asp:Parameter Name="endip" />
                <asp:Parameter Name="status" Type="Boolean" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="startip" />
                <asp:Parameter Name="endip" />
                <asp:Parameter Name="status" Type="Boolean" />
                <asp:Parameter Name="EXID" />
            </UpdateParameters>
            <DeleteParameters>
                <asp:Parameter Name="EXID" />
            </DeleteParameters>
        </asp:AccessDataSource>
    </asp:Panel>

    <asp:Panel ID="afficheConfig" runat="server" Visible="false">
        <asp:Button ID="innew" runat="server" Text="添加公告" OnClick="innew_Click" />
        <asp:Button ID="list" runat="server" Text="公告列表" OnClick="list_Click" />
        <asp:Panel ID="addnew" runat="server" Visible="false">
            <asp:DetailsView ID="afficheNew" runat="server" DataSourceID="AfficheSource" DefaultMode="Insert" AutoGenerateRows="False">
                <Fields>
                    <asp:BoundField DataField="title" HeaderText="标题" />
                    <asp:BoundField DataField="content" HeaderText="内容" />
                    <asp:CommandField ShowInsertButton="True" InsertText="添加" ShowCancelButton="False" />
                </Fields>
            </asp:DetailsView>
        </asp:Panel>
        <asp:Panel ID="afficheList" runat="server" Visible="false">
            <asp:GridView ID="afficheGrid" runat="server" DataSourceID="AfficheSource" DataKeyNames="EXID" AutoGenerateColumns="False">
                <Columns>
                    <asp:BoundField DataField="title" HeaderText="标题" />
                    <asp:BoundField DataField="content" HeaderText="内容" />
                    <asp:BoundField DataField="time" HeaderText="时间" ReadOnly="True" />
                    <asp:CommandField ShowEditButton="True" ShowDeleteButton="True" />
                </Columns>
            </asp:GridView>
        </asp:Panel>
        <asp:AccessDataSource ID="AfficheSource" runat="server" DataFile="<%$ ConnectionStrings:数据库地址 %>"
            SelectCommand="SELECT [EXID], [title], [content], [time] FROM [milaRia_Affiche]"
            InsertCommand="INSERT INTO milaRia_Affiche(title, content) VALUES (?, ?)"
            UpdateCommand="UPDATE milaRia_Affiche SET title = ?, content = ? WHERE (EXID = ?)"
            DeleteCommand="DELETE FROM milaRia_Affiche WHERE (EXID = ?)">
            <InsertParameters>
                <asp:Parameter Name="title" />
                <asp:Parameter Name="content" />
            </InsertParameters>
            <UpdateParameters>
                <asp:Parameter Name="title" />
                <asp:Parameter Name="content" />
                <asp:Parameter Name="EXID" />
            </UpdateParameters>
            <DeleteParameters>
                <asp:Parameter Name="EXID" />
            </DeleteParameters>
        </asp:AccessDataSource>
    </asp:Panel>
</form>
</asp:Content>
