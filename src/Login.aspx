<%@ Page Language="C#" AutoEventWireup="true" Inherits="Login" %>
<!DOCTYPE html>
<html>
<head><title>CAP Library - Sign in</title>
<link rel="stylesheet" type="text/css" href="Styles/cap.css" /></head>
<body>
<form id="form1" runat="server">
<fieldset style="width:300px;margin:60px auto;">
<legend class="LegendLibrary">Sign in (stand-in)</legend>
<table>
<tr><td>User name</td><td><asp:TextBox ID="txtUserName" runat="server" /></td></tr>
<tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Sign in" CssClass="buttonStyle" OnClick="btnLogin_Click" /></td></tr>
</table>
<asp:Label ID="lblMessage" runat="server" CssClass="subMainHead" />
</fieldset>
</form>
</body>
</html>
