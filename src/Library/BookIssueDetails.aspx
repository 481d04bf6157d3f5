<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_BookIssueDetails" Title="Untitled Page" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
Acc No : <input type="text" id="txtAccNo" onkeypress="if (event.keyCode == 13) { _show(); return false; }" />
<input type="button" class="buttonStyle" value="Who holds it" onclick="_show()" />
<script type="text/javascript">
function _show() { location.href = 'BookIssueDetails.aspx?AccNo=' + encodeURIComponent($.trim($('#txtAccNo').val())); }
</script>

<div><table width="100%"><tr><td align="center" class="MainHead"><asp:Label ID="lblAccNo" runat="server"></asp:Label></td></tr><tr><td><div id="divIssue" runat="server">

</div></td></tr></table></div>
</asp:Content>
