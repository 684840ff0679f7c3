<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" CodeFile="Default.aspx.cs" Inherits="_Default" %>
<asp:Content ContentPlaceHolderID="main" runat="server">
<form id="form1" runat="server">
    <asp:GridView ID="milaRiaTextList" runat="server" DataSourceID="TextListSource" DataKeyNames="EXID"
        AllowPaging="True" AutoGenerateColumns="False" OnDataBound="milaRiaTextList_DataBound">
        <Columns>
            <asp:BoundField DataField="serialnumber" HeaderText="序号" />
            <asp:BoundField DataField="title" HeaderText="标题" />
            <asp:BoundField DataField="username" HeaderText="留言人" />
            <asp:BoundField DataField="time" HeaderText="留言时间" />
            <asp:CommandField ShowSelectButton="True" SelectText="查看" />
        </Columns>
        <PagerTemplate>
            <asp:DropDownList ID="PageDropDownList" runat="server" AutoPostBack="True"
                OnSelectedIndexChanged="PageDropDownList_SelectedIndexChanged" />
            <asp:Label ID="CurrentPageLabel" runat="server" />
        </PagerTemplate>
    </asp:GridView>
    <asp:ObjectDataSource ID="TextListSource" runat="server" TypeName="milaRiaConfig" SelectMethod="GetDataList" />

    <asp:FormView ID="TextView" runat="server" DataSourceID="TextViewSource">
        <ItemTemplate>
            <table>
                <tr><td rowspan="6"><img src='<%# HttpUtility.HtmlEncode(Eval("headpic")) %>' alt="" /><br />第<%# Eval("num") %>条</td>
                    <td>留言人：<%# HttpUtility.HtmlEncode(Eval("username")) %></td><td>QQ：<%# HttpUtility.HtmlEncode(Eval("oicq")) %></td></tr>
                <tr><td>Email：<%# HttpUtility.HtmlEncode(Eval("email")) %></td><td>主页：<%# HttpUtility.HtmlEncode(Eval("homepage")) %></td></tr>
                <tr><td>地址：<%# HttpUtility.HtmlEncode(Eval("address")) %></td><td>IP：<%# HttpUtility.HtmlEncode(Eval("ip")) %></td></tr>
                <tr><td colspan="2"><%# Eval("info") %></td></tr>
                <tr><td colspan="2">标题：<%# HttpUtility.HtmlEncode(Eval("title")) %>（<%# HttpUtility.HtmlEncode(Eval("time")) %>）</td></tr>
                <tr><td colspan="2"><%# Eval("filtrateCode") %></td></tr>
                <tr><td colspan="3"><%# Eval("recontent") %></td></tr>
            </table>
        </ItemTemplate>
        <EmptyDataTemplate>暂无留言</EmptyDataTemplate>
    </asp:FormView>
    <asp:ObjectDataSource ID="TextViewSource" runat="server" TypeName="milaRiaConfig" SelectMethod="GetAuthorsByState">
        <SelectParameters>
            <asp:ControlParameter Name="EXID" ControlID="milaRiaTextList" PropertyName="SelectedValue" Type="String" />
        </SelectParameters>
    </asp:ObjectDataSource>

    <asp:Panel ID="AdminTool" runat="server" Visible="false">
        <asp:DetailsView ID="EditView" runat="server" DataSourceID="EditList" DataKeyNames="EXID" DefaultMode="Edit"
            AutoGenerateRows="False" OnItemUpdated="EditView_Changed" OnItemDeleted="EditView_Changed">
            <Fields>
                <asp:TemplateField HeaderText="回复">
                    <EditItemTemplate>
                        <asp:TextBox ID="recontent" runat="server" TextMode="MultiLine" Text='<%# Bind("recontent") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:CheckBoxField DataField="auditing" HeaderText="通过审核" />
                <asp:CommandField ShowEditButton="True" UpdateText="保存" ShowCancelButton="False" />
                <asp:ButtonField CommandName="Delete" Text="删除" />
            </Fields>
        </asp:DetailsView>
        <asp:AccessDataSource ID="EditList" runat="server" DataFile="<%$ ConnectionStrings:数据库地址 %>">
            <SelectParameters>
                <asp:ControlParameter Name="EXID" ControlID="milaRiaTextList" PropertyName="SelectedValue" />
            </SelectParameters>
            <UpdateParameters>
                <asp:Parameter Name="recontent" />
                <asp:Parameter Name="auditing" Type="Boolean" />
                <asp:Parameter Name="EXID" />
            </UpdateParameters>
            <DeleteParameters>
                <asp:Parameter Name="EXID" />
            </DeleteParameters>
        </asp:AccessDataSource>
    </asp:Panel>
</form>
</asp:Content>
