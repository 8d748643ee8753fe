<%@ Page Language="C#" Inherits="manage_User_wxApi" ValidateRequest="false" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>微信接口配置</title>
</head>
<body>
    <form id="form1" runat="server">
    <table>
        <tr>
            <td>Token：</td>
            <td><asp:TextBox ID="txtToKen" runat="server" />
                <asp:RequiredFieldValidator ID="Reqtoken" runat="server" ControlToValidate="txtToKen" ErrorMessage="Token不能为空" /></td>
        </tr>
        <tr>
            <td>文本设置：</td>
            <td><asp:TextBox ID="TxtBox" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TxtBox" ErrorMessage="文本设置不能为空" /></td>
        </tr>
        <tr id="trcode" runat="server">
            <td>接口代码：</td>
            <td><asp:TextBox ID="TxtZoneCode" runat="server" TextMode="MultiLine" Rows="20" Columns="80" /></td>
        </tr>
    </table>
    <asp:Button ID="Button3" runat="server" Text="生成接口" OnClick="CreateAPI_Click" />
    </form>
</body>
</html>
