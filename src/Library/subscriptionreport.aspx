<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_subscriptionreport" Title="Subscription Reports" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<input type="hidden" id="hdnType" runat="server" />
<fieldset id="fsS" style="display:none">
<legend class="LegendLibrary">Subscriptions</legend>
Ending within <asp:DropDownList ID="ddlDays" runat="server" /> days
<input type="button" class="buttonStyle" value="Show" onclick="_fillSubscriptions()" />
&nbsp; | &nbsp; Payments of the year <input type="text" id="txtYear" size="4" />
<asp:DropDownList ID="ddldept" runat="server" />
<input type="button" class="buttonStyle" value="Show" onclick="showSubscriptionsByYear()" />
</fieldset>
<fieldset id="fsM" style="display:none">
<legend class="LegendLibrary">Subscriptions Mailing Address</legend>
<select id="ddlCoverage"><option value="I">Indian</option><option value="F">Foreign</option></select>
<select id="ddlJType"><option value="G">General</option><option value="T">Technical</option></select>
<input type="button" class="buttonStyle" value="Show" onclick="_showMailingAddress()" />
</fieldset>
<br />
<div id="divReport"></div>
<script type="text/javascript">
function $c(id) { return $('#ctl00_CapPlaceHolder_' + id); }
function _show(res) { $('#divReport').html(res.error || res.value); ResizeIFrame(); }
function _onBodyLoad() {
    $('#txtYear').val(new Date().getFullYear());
    $($c('hdnType').val() == 'S' ? '#fsS' : '#fsM').show();
}
function _fillSubscriptions() { Library_subscriptionreport.ShowSubscriptions($c('ddlDays').val(), _show); }
function showSubscriptionsByYear() {
    var year = $.trim($('#txtYear').val()), ids = [], names = [];
    if (!/^\d{4}$/.test(year)) { alert('Enter the year'); return; }
    $c('ddldept').find('option').each(function () {
        if (this.value != '0') { ids.push(parseInt(this.value)); names.push($(this).text()); }
    });
    Library_subscriptionreport.ShowSubscriptionsByYear(year, $c('ddldept').val(), ids, names, _show);
}
function _showMailingAddress() { Library_subscriptionreport.ShowMailingAddress($('#ddlCoverage').val(), $('#ddlJType').val(), _show); }
</script>
</asp:Content>
