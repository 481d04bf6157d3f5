<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="LibraryReceipts" Title="Purchase Receipts" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Receipt of Books against a Purchase Order</legend>
<table width="100%" cellpadding="2" cellspacing="2">
<tr valign="top">
    <td style="width:20%"><span class="subMainHead">Purchase Orders</span><div id="divPO"></div></td>
    <td>
        <table cellpadding="2" cellspacing="2">
        <tr><td class="subMainHead">PO Date</td><td id="tdPODate"></td>
            <td class="subMainHead">Bill No</td><td><input type="text" id="txtBillNo" maxlength="30" /></td></tr>
        <tr><td class="subMainHead">Bill Amount</td><td><input type="text" id="txtAmount" maxlength="9" /></td>
            <td class="subMainHead">Misc. Charges</td><td><input type="text" id="txtMisCharges" maxlength="9" value="0" /></td></tr>
        </table>
        <div id="divPODetails"></div>
    </td>
</tr>
</table>
</fieldset>
<script type="text/javascript">
function getPODdl() {
    LibraryReceipts.getPOddl(function (res) { $('#divPO').html(res.error || res.value); });
}
function OnPOClick(sel) {
    if (sel.selectedIndex < 0) return;
    $('#tdPODate').text(document.getElementById('ddlPODates').options[sel.selectedIndex].text);
    LibraryReceipts.getPODetails(parseInt(sel.value, 10), true, function (res) { $('#divPODetails').html(res.error || res.value); });
}
function enableTxtBxs(chk) {
    $(chk).closest('tr').find('input:text').prop('disabled', !chk.checked);
}
function OnSaveReceipt() {
    var sel = document.getElementById('ddlPO'), data = '', msg = '';
    var bill = $.trim($('#txtBillNo').val()), amount = $.trim($('#txtAmount').val()), misc = $.trim($('#txtMisCharges').val()) || '0';
    $('#tblPODets tr').each(function (i) {
        var c = this.cells;
        if (i == 0 || c.length < 12 || !$(c[0]).find('input').prop('checked')) return;
        var qty = $.trim($(c[11]).find('input').val()), pending = parseInt($(c[9]).text(), 10) - parseInt($(c[10]).text(), 10);
        if (!/^\d+$/.test(qty) || qty == 0 || qty > pending) msg = 'Enter a quantity from 1 to ' + pending + ' for ' + $(c[4]).text();
        data += $(c[1]).text() + '*' + $(c[2]).text() + '*' + $(c[3]).text() + '*' + $(c[8]).text() + '*' + qty + '|';
    });
    if (data == '') msg = 'Tick the titles received';
    else if (bill == '') msg = 'Enter the bill no';
    else if (!/^\d+$/.test(amount) || !/^\d+$/.test(misc)) msg = 'Enter the bill amount and charges in whole rupees';
    if (msg != '') { alert(msg); return; }
    LibraryReceipts.saveReceipt(parseInt(sel.value, 10), $('#tdPODate').text(), data, bill, parseInt(amount, 10), parseInt(misc, 10), function (res) {
        var r = res.error || res.value;
        if (r != '') { alert(r); return; }
        alert('Receipt saved');
        $('#txtBillNo,#txtAmount').val(''); $('#txtMisCharges').val('0');
        OnPOClick(sel);
    });
}
</script>
</asp:Content>
