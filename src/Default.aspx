<%@ Page Language="C#" Inherits="manage_WeiXin_Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>自动回复列表</title>
</head>
<body>
    <form id="form1" runat="server">
    <a href="AddWx.aspx">添加自动回复</a>
    <table>
        <tr>
            <th><asp:CheckBox ID="cbAll" runat="server" onclick="var b=document.getElementById('cbAll').checked,l=document.getElementsByName('Btchk');for(var i=0;i<l.length;i++)l[i].checked=b;" /></th>
            <th>ID</th><th>关键字</th><th>标题/内容</th><th>响应类型</th><th>接收类型</th><th>消息类型</th><th>操作</th>
        </tr>
        <asp:Repeater ID="Repeater1" runat="server" OnItemCommand="lbtn_Click">
            <ItemTemplate>
                <tr>
                    <td><input type="checkbox" name="Btchk" value='<%# Eval("ID") %>' /></td>
                    <td><%# Eval("ID") %></td>
                    <td><%# Eval("Keys") %></td>
                    <td><%# string.IsNullOrEmpty(Eval("Title") as string) ? Eval("Content") : Eval("Title") %></td>
                    <td><%# GetLabelType(Eval("Type").ToString()) %></td>
                    <td><%# GetGetType(Eval("GetType").ToString()) %></td>
                    <td><%# GetMsgType(Eval("MsgType").ToString()) %></td>
                    <td><a href='<%# GetUrl(Eval("Type").ToString(), Eval("Keys").ToString(), Eval("ID").ToString()) %>'>修改</a>
                        <asp:LinkButton ID="lbtnDel" runat="server" CommandName='<%# Eval("ID") %>' CommandArgument="Del" OnClientClick="return confirm('确定删除？');">删除</asp:LinkButton></td>
                </tr>
            </ItemTemplate>
        </asp:Repeater>
    </table>
    <asp:Button ID="Button1" runat="server" Text="批量删除" OnClick="Button1_Click" OnClientClick="return confirm('确定删除选中的内容？');" />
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
