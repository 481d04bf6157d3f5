<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_bookrenewal" Title="Book Renewal" %>


<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Book Renewal</legend>
Acc No : <input type="text" id="txtAccNo" onkeypress="if (event.keyCode == 13) { _showIssue(''); return false; }" />
<input type="button" class="buttonStyle" value="Show" onclick="_showIssue('')" />
</fieldset>
<div id="divMsg" class="subMainHead"></div>
<div id="divIssue"></div>
<script type="text/javascript">
function _onBodyLoad() { $('#txtAccNo').focus(); }
function _showIssue(msg) {
    var acc = $.trim($('#txtAccNo').val());
    $('#divMsg').html(msg); $('#divIssue').html('');
    if (acc == '') { alert('Enter the acc no'); return; }
    Library_bookrenewal.ShowIssueDetails(acc, true, function (res) { $('#divIssue').html(res.error || res.value); });
}
function _onRenewalClick() {
    var fine = Math.round(parseFloat($('#spnFine').text()) || 0);
    Library_bookrenewal.BookRenewal(parseInt($('#spnIssueId').text()), fine, function (res) {
        var msg = res.error || res.value;
        if (msg == '') _showIssue('Book renewed' + (fine > 0 ? ', fine Rs ' + fine + ' charged' : '')); else $('#divMsg').html(msg);
    });
}
function _onCancelClick() { $('#divIssue').html(''); $('#txtAccNo').val('').focus(); }
</script>
</asp:Content>
