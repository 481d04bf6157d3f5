<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_rptmissingjournals" Title="Missing Journals" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Missing Journals</legend>
Year <input type="text" id="txtYear" size="4" />
<input type="button" class="buttonStyle" value="Show" onclick="_showMissing()" />
</fieldset>
<br />
<div id="divreport"></div>
<script type="text/javascript">
$(function () { $('#txtYear').val(new Date().getFullYear()); });
function _showMissing() {
    var year = $.trim($('#txtYear').val());
    if (!/^\d{4}$/.test(year)) { alert('Enter the year'); return; }
    Library_rptmissingjournals.ShowMissingJournals(year, function (res) { $('#divreport').html(res.error || res.value); ResizeIFrame(); });
}
</script>
</asp:Content>
