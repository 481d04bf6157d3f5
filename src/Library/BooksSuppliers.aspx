<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="BooksSuppliers" Title="Suppliers" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Suppliers</legend>
<span class="subMainHead">Suppliers of</span>
<select id="ddlSupplierFor" onchange="_showSuppliers()">
    <option value="A">All</option><option value="B">Books</option><option value="J">Journals</option><option value="M">Magazines</option>
</select>
</fieldset>
<div id="divForm" style="display:none">
<fieldset>
<legend class="LegendLibrary" id="lgdForm">New Supplier</legend>
<table cellpadding="2" cellspacing="2">
<tr><td class="subMainHead">Supplier Name</td><td><input type="text" id="txtName" maxlength="100" size="40" /></td></tr>
<tr><td class="subMainHead">Address</td><td><textarea id="txtAddress" rows="2" cols="38"></textarea></td></tr>
<tr><td class="subMainHead">Phone No</td><td><input type="text" id="txtPhone" maxlength="30" /></td></tr>
<tr><td class="subMainHead">Email Id</td><td><input type="text" id="txtEmail" maxlength="60" size="30" /></td></tr>
<tr><td class="subMainHead">Contact Person</td><td><input type="text" id="txtContact" maxlength="60" size="30" /></td></tr>
<tr><td class="subMainHead">Supplier For</td><td>
    <select id="ddlFor" onchange="$('#trMagType').toggle(this.value == 'M')">
        <option value="B">Book</option><option value="J">Journal</option><option value="M">Magazine</option><option value="T">Both</option>
    </select></td></tr>
<tr id="trMagType" style="display:none"><td class="subMainHead">Magazine Type</td><td>
    <select id="ddlMagType"><option value="W">Weekly</option><option value="F">Fortnightly</option><option value="N">Monthly</option></select></td></tr>
<tr><td></td><td><input type="button" id="btnSave" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="Cancel" onclick="_onCancelClick()" /></td></tr>
</table>
</fieldset>
</div>
<div id="divSuppliers"></div>
<script type="text/javascript">
var _suppId = 0;
function _onBodyLoad() { _showSuppliers(); }
function _showSuppliers() {
    BooksSuppliers.getBookSupplDtes(true, true, $('#ddlSupplierFor').val(), function (res) { $('#divSuppliers').html(res.error || res.value); });
}
function _fillForm(id, vals, forVal, magType) {
    _suppId = id;
    $('#txtName').val(vals[0]); $('#txtAddress').val(vals[1]); $('#txtPhone').val(vals[2]);
    $('#txtEmail').val(vals[3]); $('#txtContact').val(vals[4]);
    $('#ddlFor').val(forVal); $('#trMagType').toggle(forVal == 'M');
    if (magType != '-') $('#ddlMagType').val(magType);
    $('#lgdForm').text(id == 0 ? 'New Supplier' : 'Edit Supplier');
    $('#btnSave').val(id == 0 ? 'Save' : 'Update');
    $('#divForm').show(); $('#txtName').focus();
}
function OnNewClick(btn) {
    var f = $('#ddlSupplierFor').val();
    _fillForm(0, ['', '', '', '', ''], f == 'A' ? 'B' : f, '-');
}
function OnEditClick(div, id, magType) {
    var cells = $(div).closest('tr').children('td'), vals = [];
    for (var i = 0; i < 5; i++) vals.push($(cells[i]).text());
    var forVal = { 'Book': 'B', 'Journal': 'J', 'Magazine': 'M', 'Both': 'T' }[$(cells[5]).text()] || 'B';
    _fillForm(id, vals, forVal, magType);
}
function OnDelClick(id) {
    if (!confirm('Delete this supplier?')) return;
    BooksSuppliers.DelSupplier(id, function (res) {
        var msg = res.error || res.value;
        if (msg != '') alert(msg); else _showSuppliers();
    });
}
function _onCancelClick() { $('#divForm').hide(); _suppId = 0; }
function _onSaveClick() {
    var name = $.trim($('#txtName').val()), forVal = $('#ddlFor').val();
    if (name == '') { alert('Enter the supplier name'); $('#txtName').focus(); return; }
    BooksSuppliers.insertUpdtSupplier(_suppId, name, $.trim($('#txtAddress').val()), $.trim($('#txtPhone').val()),
        $.trim($('#txtEmail').val()), $.trim($('#txtContact').val()), forVal, forVal == 'M' ? $('#ddlMagType').val() : '-',
        function (res) {
            var msg = res.error || res.value;
            if (msg != '') { alert(msg); return; }
            _onCancelClick(); _showSuppliers();
        });
}
</script>
</asp:Content>
