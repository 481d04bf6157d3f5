<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="EmployeeBookLost" Title="Staff Lost Books" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Books Lost by Staff</legend>
Employee Code : <input type="text" id="txtEmpCode" onkeypress="if (event.keyCode == 13) { _showStaff(''); return false; }" />
<input type="button" class="buttonStyle" value="Show" onclick="_showStaff('')" />
</fieldset>
<div id="divMsg" class="subMainHead"></div>
<table width="100%"><tr valign="top"><td style="width:55%" id="tdStaff"></td><td id="tdReturn"></td></tr></table>
<script type="text/javascript">
function InitializeControls() { $('#txtEmpCode').focus(); }
function _showStaff(msg) {
    var code = $.trim($('#txtEmpCode').val());
    $('#divMsg').html(msg); $('#tdStaff, #tdReturn').html('');
    if (code == '') { alert('Enter the employee code'); return; }
    EmployeeBookLost.FillEmployee(code, function (res) { $('#tdStaff').html(res.error || res.value); });
}
function GetBookDetails(issueId, el) {
    EmployeeBookLost.GetBookDetails(issueId, $(el).text(), function (res) { $('#tdReturn').html(res.error || res.value); });
    return false;
}
// Replaced by a new copy: the charges only; not replaced: the cost as well.
function OnRadioClick(replace) {
    var charges = parseInt($('#spnRepCost').text());
    $('#txtReplaceFine').val(replace ? charges : charges + Math.ceil(parseFloat($('#spnCost').text())));
}
function OnReplaceClick() {
    var p = $('#spnIssueNaccno').text().split('*'), paid = $.trim($('#txtReplaceFine').val());
    if (!/^\d+$/.test(paid)) { alert('Enter the amount being paid'); return; }
    EmployeeBookLost.bookReplace(parseInt($('#hdEmpId').val()), parseInt(p[0]), p[1], $('#rad1').prop('checked'), parseInt(p[2]), parseInt(paid), function (res) {
        var msg = res.error || res.value;
        if (msg == '') _showStaff('Acc no ' + p[1] + ' recorded as lost, Rs ' + paid + ' paid'); else $('#divMsg').html(msg);
    });
}
function OnCancel2Click() { $('#tdReturn').html(''); }
</script>
</asp:Content>
