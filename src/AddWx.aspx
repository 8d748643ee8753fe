<%@ Page Language="C#" Inherits="manage_WeiXin_AddWx" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>自动回复</title>
</head>
<body>
    <form id="form1" runat="server">
    <h3><asp:Label ID="TxtNames" runat="server" />自动回复</h3>
    <table>
        <tr>
            <td>接收类型：</td>
            <td><asp:DropDownList ID="drGetType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="getType_SelectedIndexChanged">
                <asp:ListItem Value="text">文本</asp:ListItem>
                <asp:ListItem Value="image">图片</asp:ListItem>
                <asp:ListItem Value="location">地理位置</asp:ListItem>
                <asp:ListItem Value="link">链接</asp:ListItem>
            </asp:DropDownList></td>
        </tr>
        <tr>
            <td>消息类型：</td>
            <td><asp:DropDownList ID="drMsgType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="MsgType_SelectedIndexChanged">
                <asp:ListItem Value="text">文本</asp:ListItem>
                <asp:ListItem Value="news">图文</asp:ListItem>
                <asp:ListItem Value="music">音乐</asp:ListItem>
                <asp:ListItem Value="image">图片</asp:ListItem>
                <asp:ListItem Value="video">视频</asp:ListItem>
            </asp:DropDownList></td>
        </tr>
        <tr id="Tablekey" runat="server">
            <td>关键字：</td>
            <td><asp:TextBox ID="TxtKeys" runat="server" /></td>
        </tr>
        <tr id="TabTit" runat="server" visible="false">
            <td>标题：</td>
            <td><asp:TextBox ID="txtTitle" runat="server" /></td>
        </tr>
        <%-- A row group, not a server row: Mono indents a server row's children, which puts a tab into the text area's value. --%>
        <tbody id="TabCont" runat="server"><tr>
            <td>内容：</td>
            <td><asp:TextBox ID="TxtContent" runat="server" TextMode="MultiLine" Rows="5" /></td>
        </tr></tbody>
        <tr id="TabMus" runat="server" visible="false">
            <td id="MusicName" runat="server">语音：</td>
            <td><asp:TextBox ID="txtMusicUrl" runat="server" /></td>
        </tr>
        <tr id="TabMusUrl" runat="server" visible="false">
            <td>高品质链接：</td>
            <td><asp:TextBox ID="HQMusicUrl" runat="server" /></td>
        </tr>
        <tr id="TabPic" runat="server" visible="false">
            <td>图片地址：</td>
            <td><asp:TextBox ID="TxtPicUrl" runat="server" /></td>
        </tr>
        <tr id="TabUrl" runat="server" visible="false">
            <td>链接地址：</td>
            <td><asp:TextBox ID="TxtUrl" runat="server" /></td>
        </tr>
    </table>
    <input type="hidden" id="TxtType" runat="server" value="0" />
    <asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" />
    <a href="Default.aspx">返回列表</a>
    </form>
</body>
</html>
