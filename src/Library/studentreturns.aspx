<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="studentreturns" Title="Student Returns" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Student Returns</legend>
Roll No : <input type="text" id="txtRollNo" onkeypress="if (event.keyCode == 13) { _showStudent(''); return false; }" />
<input type="button" class="buttonStyle" value="Show" onclick="_showStudent('')" />
</fieldset>
<div id="divMsg" class="subMainHead"></div>
<table width="100%"><tr valign="top"><td style="width:55%" id="tdStudent"></td><td id="tdReturn"></td></tr></table>
<script type="text/javascript">
function InitializeControls() { $('#txtRollNo').focus(); }
function _showStudent(msg) {
    var roll = $.trim($('#txtRollNo').val());
    $('#divMsg').html(msg); $('#tdStudent, #tdReturn').html('');
    if (roll == '') { alert('Enter the roll no'); return; }
    studentreturns.FillStudent(roll, function (res) { $('#tdStudent').html(res.error || res.value); });
}
function GetBookDetails(issueId, el) {
    var caste = $('#spnCategory').text();
    var category = caste == 'BK' ? 'B' : caste == 'SW' ? 'S' : 'G';
    studentreturns.GetBookDetails(issueId, $(el).text(), category, function (res) { $('#tdReturn').html(res.error || res.value); });
}
function OnReturnClick() {
    var p = $('#spnIssueNaccno').text().split('*');
    var fine = parseInt(p[3]), paid = $('#txtFine').length ? $.trim($('#txtFine').val()) : '0';
    if (!/^\d+$/.test(paid) || parseInt(paid) > fine) { alert('Enter the amount being paid (0 to ' + fine + ')'); return; }
    studentreturns.OnStudentReturn(parseInt($('#spnStudentId').text()), p[1], fine, parseInt(paid), p[2], parseInt(p[0]), function (res) {
        var msg = res.error || res.value;
        if (msg == '') _showStudent('Acc no ' + p[1] + ' returned' + (fine > 0 ? ', fine Rs ' + fine + ', paid Rs ' + paid : ''));
        else $('#divMsg').html(msg);
    });
}
function OnCancel2Click() { $('#tdReturn').html(''); }
</script>
</asp:Content>
