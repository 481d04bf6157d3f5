<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="staffreturns" Title="Staff Returns" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Staff Returns</legend>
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
    staffreturns.FillStaff(code, function (res) { $('#tdStaff').html(res.error || res.value); });
}
function GetBookDetails(issueId, el) {
    staffreturns.GetBookDetails(issueId, $(el).text(), function (res) { $('#tdReturn').html(res.error || res.value); });
    return false;
}
function OnReturnEmp() {
    var p = $('#spnIssueDtNaccno').text().split('*');
    staffreturns.returnEmp(parseInt($('#hdEmpId').val()), p[0], p[1], parseInt(p[2]), function (res) {
        var msg = res.error || res.value;
        if (msg == '') _showStaff('Acc no ' + p[0] + ' returned'); else $('#divMsg').html(msg);
    });
}
function OnCancel2Click() { $('#tdReturn').html(''); }
</script>
</asp:Content>
