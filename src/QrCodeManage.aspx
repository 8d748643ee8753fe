<%@ Page Language="C#" Inherits="manage_WeiXin_QrCodeManage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>二维码管理</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr><th></th><th>ID</th><th>类型</th><th>内容</th><th>操作</th></tr>
        <asp:Repeater ID="Repeater1" runat="server" OnItemCommand="Repeater1_ItemCommand">
            <ItemTemplate>
                <tr>
                    <td><input type="checkbox" name="Btchk" value='<%# Eval("ID") %>' /></td>
                    <td><%# Eval("ID") %></td>
                    <td><%# getType(Convert.ToInt32(Eval("Type"))) %></td>
                    <td><%# getTit(Convert.ToInt32(Eval("Type")), Eval("Content").ToString()) %></td>
                    <td><asp:LinkButton ID="lbtnDel" runat="server" CommandName="Del" CommandArgument='<%# Eval("ID") %>' OnClientClick="return confirm('确定删除？');">删除</asp:LinkButton></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <asp:Button ID="Button1" runat="server" Text="批量删除" OnClick="Button1_Click" />
    <div>
        共<asp:Label ID="Allnum" runat="server" />条
        <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Nextpage" runat="server" />
        <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
        页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
        <asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条/页
        转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页
    </div>
    </form>
</body>
</html>
