<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_subscription" Title="Subscriptions" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Journal / Magazine Subscription</legend>
<input type="hidden" id="hdnSerialNo" value="0" />
<table cellpadding="2" cellspacing="2">
<tr><td>Title</td><td><input type="text" id="txtTitle" style="width:75%" onkeyup="_fillTitles()" /><div id="divTitles"></div></td></tr>
<tr><td>Entry Type</td><td><asp:DropDownList ID="ddlEntry" runat="server" /></td></tr>
<tr><td>Periodicity</td><td><asp:DropDownList ID="ddlPeriodicity" runat="server" /></td></tr>
<tr><td>Department</td><td><asp:DropDownList ID="ddlDept" runat="server" /></td></tr>
<tr><td>Supplier</td><td><asp:ListBox ID="lstSupplier" runat="server" Rows="3" AppendDataBoundItems="true"><asp:ListItem Value="0" Text="- None -" /></asp:ListBox></td></tr>
<tr><td>Publisher</td><td><asp:ListBox ID="lstPublisher" runat="server" Rows="3" AppendDataBoundItems="true"><asp:ListItem Value="0" Text="- None -" /></asp:ListBox></td></tr>
<tr><td>Period</td><td><input type="text" id="txtFrom" class="datePicker" /> to <input type="text" id="txtTo" class="datePicker" /> (dd/mm/yyyy)</td></tr>
<tr><td>Subscription No</td><td><input type="text" id="txtSubNo" /></td></tr>
<tr><td>Amount</td><td><input type="text" id="txtAmount" value="0" />
    <select id="ddlCurrency"><option>Rs</option><option>$</option><option>&pound;</option></select></td></tr>
<tr><td>Type</td><td><select id="ddlGenOrTech"><option value="G">General</option><option value="T">Technical</option></select>
    <select id="ddlIndOrForeign"><option value="I">Indian</option><option value="F">Foreign</option></select></td></tr>
<tr><td>Payment</td><td><select id="ddlPayMode"><option value="-">Not paid</option><option value="C">Cheque</option><option value="D">DD</option></select>
    No <input type="text" id="txtChqNo" /> Date <input type="text" id="txtChqDate" class="datePicker" /></td></tr>
<tr><td>In Favour Of</td><td><input type="text" id="txtFavour" style="width:75%" /></td></tr>
<tr><td>Mailing Address</td><td><textarea id="txtAddress" rows="2" style="width:75%"></textarea></td></tr>
<tr><td></td><td><input type="button" class="buttonStyle" value="Save" onclick="_onSaveClick()" />
    <input type="button" class="buttonStyle" value="New" onclick="_clearForm()" /> <span id="spnMsg" class="style24"></span></td></tr>
</table>
</fieldset>
<p>Subscriptions: <select id="ddlListType" onchange="_fillSubscriptions()"><option value="C">Running</option><option value="E">Ended</option><option value="A">All</option></select></p>
<div id="divList"></div>
<script type="text/javascript">
function $c(id) { return $('#ctl00_CapPlaceHolder_' + id); }
function _onBodyLoad() { _fillSubscriptions(); }
function _fillTitles() {
    Library_subscription.FillTitles($.trim($('#txtTitle').val()), function (res) {
        $('#divTitles').html(res.error || res.value);
        $('#ddlTitles').change(function () { $('#txtTitle').val($('#ddlTitles option:selected').text()); });
    });
}
function _fillSubscriptions() {
    Library_subscription.FillSubscriptions($('#ddlListType').val(), function (res) { $('#divList').html(res.error || res.value); });
}
function _clearForm() {
    $('#hdnSerialNo').val('0'); $('#divTitles').html('');
    $('#txtTitle,#txtFrom,#txtTo,#txtSubNo,#txtChqNo,#txtChqDate,#txtFavour,#txtAddress').val('');
    $('#txtAmount').val('0'); $('#spnMsg').html('');
    $('#txtTitle').closest('fieldset').find('select').prop('selectedIndex', 0);
}
function _onSaveClick() {
    var amount = $.trim($('#txtAmount').val()) || '0';
    if ($.trim($('#txtTitle').val()) == '') { alert('Enter the title'); return; }
    if (isNaN(amount)) { alert('Enter the amount as a number'); return; }
    var sup = $c('lstSupplier'), pub = $c('lstPublisher');
    Library_subscription.SaveSubscription(parseInt($('#hdnSerialNo').val()), 0, $.trim($('#txtTitle').val()), $c('ddlPeriodicity').val(),
        sup.val() || 0, $('#txtFrom').val(), $('#txtTo').val(), amount, $c('ddlEntry').val(), $('#txtSubNo').val(),
        pub.val() || 0, pub.find('option:selected').text(), $('#ddlGenOrTech').val(), $('#ddlIndOrForeign').val(),
        $.trim($('#txtChqNo').val()), $.trim($('#txtChqDate').val()), $c('ddlDept').val(), sup.find('option:selected').text(),
        $('#ddlCurrency').val(), $('#ddlPayMode').val(), $('#txtAddress').val(), $('#txtFavour').val(), function (res) {
            var msg = res.error || res.value;
            if (msg == '') { _clearForm(); $('#spnMsg').html('Saved'); _fillSubscriptions(); } else { $('#spnMsg').html(msg); }
        });
}
function _onEditClick(rowNo) {
    var c = document.getElementById('tblSubscriptions').rows[rowNo].cells;
    var d = $(c[11]).text().split('~'), t = c[11].title.split('~');
    $('#hdnSerialNo').val($(c[8]).text()); $('#txtTitle').val($(c[1]).text());
    $('#txtFrom').val($(c[2]).text()); $('#txtTo').val($(c[3]).text());
    $('#txtAmount').val($(c[4]).find('span').eq(0).text()); $('#ddlCurrency').val($(c[4]).find('span').eq(1).text());
    $c('ddlPeriodicity').val($(c[9]).text()); $c('lstSupplier').val($(c[10]).text());
    $c('ddlEntry').val(d[0]); $('#txtSubNo').val(d[1]); $c('lstPublisher').val(d[2]); $('#ddlGenOrTech').val(d[3]);
    $('#ddlIndOrForeign').val(d[4]); $('#txtChqNo').val(d[5] == '-' ? '' : d[5]); $('#txtChqDate').val(d[6] == '-' ? '' : d[6]);
    $c('ddlDept').val(d[7]); $('#ddlPayMode').val(t[0]); $('#txtAddress').val(t[1]); $('#txtFavour').val(t[2]);
    $('#spnMsg').html('Editing; Save to keep the changes');
}
function _onDeleteClick(serialNo) {
    if (!confirm('Delete this subscription?')) return;
    Library_subscription.DeleteSubscription(serialNo, function (res) {
        var msg = res.error || res.value;
        if (msg == '') _fillSubscriptions(); else alert(msg);
    });
}
</script>
</asp:Content>
