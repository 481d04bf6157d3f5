<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" Title="CAP Library" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" runat="server">
<p class="subMainHead">Choose a page from the menu.</p>
</asp:Content>
