<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_equipment" Title="Library Equipment" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary" id="lgdForm">New Equipment</legend>
<table cellpadding="2" cellspacing="2">
<tr><td class="subMainHead">Description</td><td><input type="text" id="txtDescription" maxlength="100" size="40" /></td>
    <td class="subMainHead">Specification</td><td><input type="text" id="txtSpec" maxlength="200" size="40" /></td></tr>
<tr><td class="subMainHead">Supplier</td><td><input type="text" id="txtSupplier" maxlength="100" size="40" /></td>
    <td class="subMainHead">Supplier Sl.No</td><td><input type="text" id="txtSupplierNo" maxlength="50" /></td></tr>
<tr><td class="subMainHead">Dept. Inventory No</td><td><input type="text" id="txtDeptInvNo" maxlength="50" /></td>
    <td class="subMainHead">Installed On</td><td><input type="text" id="txtInstallDate" class="datePicker" maxlength="10" placeholder="dd/mm/yyyy" /></td></tr>
<tr><td class="subMainHead">In Use</td><td><input type="checkbox" id="chkInUse" checked="checked" /></td>
    <td class="subMainHead">Remarks</td><td><input type="text" id="txtRemarks" maxlength="200" size="40" /></td></tr>
<tr><td></td><td colspan="3"><input type="button" id="btnSave" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="Clear" onclick="_clearForm()" /></td></tr>
</table>
</fieldset>
<br />
<div id="divEquipments"></div>
<script type="text/javascript">
var _equipId = 0;
var _fields = ['#txtDescription', '#txtSpec', '#txtSupplier', '#txtSupplierNo', '#txtDeptInvNo'];
function _onBodyLoad() { _showEquipments(); }
function _showEquipments() {
    Library_equipment.ShowEquipments(true, true, function (res) { $('#divEquipments').html(res.error || res.value); });
}
function _clearForm() {
    _equipId = 0;
    $(_fields.join(',') + ',#txtInstallDate,#txtRemarks').val('');
    $('#chkInUse').prop('checked', true);
    $('#lgdForm').text('New Equipment'); $('#btnSave').val('Save');
}
function _onEditClick(rowNo) {
    var cells = document.getElementById('tblEquipments').rows[rowNo].cells;
    _equipId = parseInt($(cells[0]).text(), 10);
    for (var i = 0; i < _fields.length; i++) $(_fields[i]).val($(cells[i + 2]).text());
    $('#txtInstallDate').val($(cells[7]).text());
    $('#chkInUse').prop('checked', $(cells[8]).text() == 'Yes');
    $('#txtRemarks').val($(cells[9]).text());
    $('#lgdForm').text('Edit Equipment'); $('#btnSave').val('Update');
}
function _onDeleteClick(id) {
    if (!confirm('Delete this equipment?')) return;
    Library_equipment.DeleteLibEquipment(id, function (res) {
        var msg = res.error || res.value;
        if (msg != '') { alert(msg); return; }
        if (id == _equipId) _clearForm();
        _showEquipments();
    });
}
function _onSaveClick() {
    var v = [];
    for (var i = 0; i < _fields.length; i++) v.push($.trim($(_fields[i]).val()));
    var date = $.trim($('#txtInstallDate').val());
    if (v[0] == '') { alert('Enter the description'); $('#txtDescription').focus(); return; }
    if (date != '' && !/^\d{1,2}\/\d{1,2}\/\d{4}$/.test(date)) { alert('Enter the date as dd/mm/yyyy'); return; }
    Library_equipment.SaveLibEquipment(_equipId, v[0], v[1], v[2], v[3], v[4], date, $.trim($('#txtRemarks').val()),
        $('#chkInUse').prop('checked'), function (res) {
            var msg = res.error || res.value;
            if (msg != '') { alert(msg); return; }
            _clearForm(); _showEquipments();
        });
}
</script>
</asp:Content>
