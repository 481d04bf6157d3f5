<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_bookbinding" Title="Book status" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:445px"><legend class="LegendLibrary">Book status (binding, damaged, lost, ...)</legend>
Accession No : <input type="text" id="txtAccNo" maxlength="16" onkeydown="if (event.keyCode == 13) { _show(); return false; }"/>
<input type="button" value="Select" class="buttonStyle" onclick="_show()"/>
</fieldset><br/>
<div id="divMsg" class="subMainHead"></div>
<div id="divDetails"></div>
<script type="text/javascript">
var _accNo = '';
function _onBodyLoad() { $('#txtAccNo').focus(); }
function _show(keepMsg) {
    if (!keepMsg) $('#divMsg').text('');
    _accNo = $.trim($('#txtAccNo').val());
    if (_accNo == '') { alert('Enter the Accession No'); return; }
    if (/^\d+$/.test(_accNo)) _accNo = String(parseInt(_accNo, 10));
    Library_bookbinding.ShowBookDetails(_accNo, function (res) {
        $('#divDetails').html(res.error || res.value);
        $('#ddlStatus').val($('#ddlStatus').attr('title'));
    });
}
function _onUpdateClick() {
    var status = $('#ddlStatus').val();
    if (status == '0') { alert('Select the status'); return; }
    Library_bookbinding.UpdateStatus(_accNo, status, $('#ddlStatus').attr('title'), function (res) {
        var msg = res.error || res.value;
        $('#divMsg').text(msg == '' ? 'Status of ' + _accNo + ' updated' : msg);
        if (msg == '') _show(true);
    });
}
function _onCancel() { $('#divDetails,#divMsg').html(''); $('#txtAccNo').val('').focus(); }
</script>
</asp:Content>
