<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_journalnew" Title="Receive Journals" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset>
<legend class="LegendLibrary">Receive Journal / Magazine Issue</legend>
<table width="100%" cellpadding="2"><tr valign="top">
<td style="width:40%">Department <asp:DropDownList ID="ddlDept" runat="server" /><br />
    Periodicity <asp:DropDownList ID="ddlPeriod" runat="server" /><br />
    <div id="divTitles"></div></td>
<td><div id="divDetails"></div><span id="spnMsg" class="style24"></span></td>
</tr></table>
</fieldset>
<script type="text/javascript">
function $c(id) { return $('#ctl00_CapPlaceHolder_' + id); }
function _onBodyLoad() { _fillTitles(); }
function _fillTitles() {
    $('#divDetails,#spnMsg').html('');
    Library_journalnew.FillTitles($c('ddlDept').val(), $c('ddlPeriod').val(), function (res) {
        $('#divTitles').html(res.error || res.value);
        $('#ddlTitle').change(_searchSubscription);
    });
}
function _searchSubscription() {
    var t = $('#ddlTitle option:selected');
    $('#spnMsg').html('');
    Library_journalnew.SearchSubscription($c('ddlDept').val(), $c('ddlPeriod').val(), t.val(), $c('ddlDept').find('option:selected').text(),
        $c('ddlPeriod').find('option:selected').text(), t.text(), function (res) { $('#divDetails').html(res.error || res.value); });
}
function _checkData() {
    var n = $('#txtNos');
    if (n.val() == 'Nos') n.val(''); else if ($.trim(n.val()) == '') n.val('Nos');
}
function _onSaveClick(slNo) {
    var d = $('#spnData').text().split('~'), nos = $.trim($('#txtNos').val()), cost = $.trim($('#txtCost').val()) || '0';
    if ($.trim($('#txtJDate').val()) == '') { alert('Enter the journal date'); return; }
    if (isNaN(cost)) { alert('Enter the cost as a number'); return; }
    if (nos == 'Nos' || isNaN(nos)) nos = '0';
    Library_journalnew.SaveJournal(slNo, $c('ddlDept').val(), d[3], d[1], $c('ddlPeriod').val(), $('#txtJDate').val(), $('#txtVolume').val(),
        $('#txtSlNo').val(), $('#txtRcvdBy').val(), $('#ddlTitle').val(), d[0], d[2], $('#txtRDate').val(), cost,
        $('#ddlAccessories').val(), nos, d[4], $('#ddlCurrency option:selected').text(), function (res) {
            var msg = res.error || res.value;
            if (msg == '') { $('#txtJDate,#txtVolume,#txtSlNo,#txtCost').val(''); msg = 'Issue received'; }
            $('#spnMsg').html(msg);
        });
}
</script>
</asp:Content>
