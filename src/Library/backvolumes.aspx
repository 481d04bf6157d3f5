<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_backvolumes" Title="Back Volumes" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Journal Back Volume</legend>
<input type="hidden" id="hdnSerialNo" value="0" />
<table cellpadding="2" cellspacing="2">
<tr><td>Title</td><td><asp:ListBox ID="lstTitle" runat="server" Rows="4" /></td>
    <td>Subject</td><td><asp:ListBox ID="lstSubject" runat="server" Rows="4" /></td></tr>
<tr><td>Volume No</td><td><input type="text" id="txtVolNo" /></td><td>Acc.No</td><td><input type="text" id="txtAccNo" /></td></tr>
<tr><td>Period</td><td colspan="3"><input type="text" id="txtFrom" class="datePicker" /> to <input type="text" id="txtTo" class="datePicker" /> (dd/mm/yyyy)</td></tr>
<tr><td>Issues</td><td colspan="3"><input type="text" id="txtIssueFrom" size="4" /> to <input type="text" id="txtIssueTo" size="4" />
    <select id="ddlCoverage"><option value="I">Indian</option><option value="F">Foreign</option></select>
    <select id="ddlVolType"><option value="B">Bound</option><option value="L">Loose</option></select></td></tr>
<tr><td></td><td colspan="3"><input type="button" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="New" onclick="_clearForm()" /> <span id="spnMsg" class="style24"></span></td></tr>
</table>
</fieldset>
<br />
<div id="divVolumes"></div>
<script type="text/javascript">
function $c(id) { return $('#ctl00_CapPlaceHolder_' + id); }
function _onBodyLoad() { _showVolumes(); }
function _showVolumes() { Library_backvolumes.ShowBackVolumes(function (res) { $('#divVolumes').html(res.error || res.value || 'No back volumes'); }); }
function _clearForm() {
    $('#hdnSerialNo').val('0'); $('#spnMsg').html('');
    $('#txtVolNo,#txtAccNo,#txtFrom,#txtTo,#txtIssueFrom,#txtIssueTo').val('');
}
function _onSaveClick() {
    if ($.trim($('#txtVolNo').val()) == '' || !$c('lstTitle').val()) { alert('Enter the volume no and choose the title'); return; }
    var f = $.trim($('#txtIssueFrom').val()) || '0', t = $.trim($('#txtIssueTo').val()) || '0';
    if (isNaN(f) || isNaN(t)) { alert('Issue numbers must be numbers'); return; }
    Library_backvolumes.SaveBackVolume(parseInt($('#hdnSerialNo').val()), $.trim($('#txtVolNo').val()), $c('lstTitle').val(),
        $c('lstSubject').val() || 0, $.trim($('#txtAccNo').val()), $.trim($('#txtFrom').val()), $.trim($('#txtTo').val()), f, t,
        $('#ddlCoverage').val(), $('#ddlVolType').val(), function (res) {
            var msg = res.error || res.value;
            if (msg == '') { _clearForm(); $('#spnMsg').html('Saved'); _showVolumes(); } else { $('#spnMsg').html(msg); }
        });
}
function onEditVolumeClick(row, serialNo) {
    var c = document.getElementById('tblVolumes').rows[row].cells, p = $.trim($(c[3]).text()).split(' - ');
    $('#hdnSerialNo').val(serialNo); $('#txtVolNo').val($(c[0]).text()); $c('lstSubject').val($(c[0]).attr('name'));
    $c('lstTitle').val($(c[1]).attr('name')); $('#txtAccNo').val($(c[2]).text());
    $('#txtFrom').val(p[0] || ''); $('#txtTo').val(p[1] || '');
    $('#txtIssueFrom').val($(c[4]).text()); $('#txtIssueTo').val($(c[5]).text());
    $('#ddlCoverage').val($(c[6]).attr('name')); $('#ddlVolType').val($(c[7]).text().charAt(0));
    $('#spnMsg').html('Editing; Save to keep the changes');
}
function onDeleteVolumeClick(serialNo) {
    if (!confirm('Delete this back volume?')) return;
    Library_backvolumes.DeleteVolume(serialNo, function (res) {
        var msg = res.error || res.value;
        if (msg == '') { _clearForm(); _showVolumes(); } else alert(msg);
    });
}
</script>
</asp:Content>
