<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_rptmasters" Title="Masters" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:600px">
<legend class="LegendLibrary">Masters</legend>
<input type="button" class="buttonStyle" value="Authors" onclick="_onReportClick('A')" />
<input type="button" class="buttonStyle" value="Publishers" onclick="_onReportClick('P')" />
<input type="button" class="buttonStyle" value="Suppliers" onclick="_onReportClick('S')" />
<input type="button" class="buttonStyle" value="Titles" onclick="_onReportClick('T')" />
<asp:DropDownList ID="ddlDept" runat="server" />
</fieldset>
<div id="divReport"></div>
<div id="divAccNos"></div>
<script type="text/javascript">
var _reportFor = '';
function _onBodyLoad() { }
function _onReportClick(type) {
    _reportFor = type;
    $('#ctl00_CapPlaceHolder_ddlDept').toggle(type == 'T');
    _showReport();
}
function _showReport() {
    $('#divAccNos').html('');
    Library_rptmasters.ShowReport(_reportFor, parseInt($('#ctl00_CapPlaceHolder_ddlDept').val(), 10) || 0, function (res) {
        $('#divReport').html(res.error ? '<span class="style24">' + res.error + '</span>' : res.value);
    });
}
function showTitleDetails(titleid) {
    Library_rptmasters.ShowTitleDetails(titleid, function (res) {
        if (res.error) { $('#divAccNos').html('<span class="style24">' + res.error + '</span>'); return; }
        var rows = JSON.parse(res.value || '[]'), html = '<table cellspacing="0" cellpadding="2"><tr class="reportHeading2WithBackground"><td>Acc.No</td><td>Edition</td><td>Status</td></tr>';
        $.each(rows, function (i, r) { html += '<tr><td class="cellBorder">' + $('<i/>').text(r.accno).html() + '</td><td class="cellBorder">' + $('<i/>').text(r.edition).html() + '</td><td class="cellBorder">' + r.status + '</td></tr>'; });
        $('#divAccNos').html(html + '</table>');
    });
}
</script>
</asp:Content>
