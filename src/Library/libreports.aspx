<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_libreports" Title="Library Reports" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<input type="hidden" id="hdnType" runat="server" />
<fieldset style="width:700px">
<legend class="LegendLibrary" id="lgTitle">Library Reports</legend>
<table cellpadding="2" cellspacing="2">
<tr class="f I R F NA P IV"><td class="subMainHead">From date</td><td><input type="text" id="txtFrom" class="datePicker" size="10" /> (dd/mm/yyyy)</td></tr>
<tr class="f I R F NA P IV"><td class="subMainHead">To date</td><td><input type="text" id="txtTo" class="datePicker" size="10" /></td></tr>
<tr class="f I R PR"><td class="subMainHead">Report for</td><td><select id="ddlFor"><option value="A">All</option><option value="S">Students</option><option value="E">Staff</option></select>
  <span class="f I R"><input type="checkbox" id="chkByUser" /> by user</span>
  <span class="f PR"><input type="checkbox" id="chkOverdue" /> overdue only</span></td></tr>
<tr class="f F"><td class="subMainHead">Fines</td><td><select id="ddlFineFor"><option value="D">Date-wise</option><option value="U">User-wise</option><option value="S">One student</option><option value="A">One Acc.No</option></select>
  Roll.No <input type="text" id="txtRollNo" size="10" /> Acc.No <input type="text" id="txtFineAccNo" size="10" /></td></tr>
<tr class="f D"><td class="subMainHead">Dues</td><td><select id="ddlDues"><option value="D">Item-wise</option><option value="S">Per student</option></select></td></tr>
<tr class="f RE AC"><td class="subMainHead">Course</td><td><asp:DropDownList ID="ddlCourse" runat="server" /></td></tr>
<tr class="f RE P AC"><td class="subMainHead">Department</td><td><asp:DropDownList ID="ddlDept" runat="server" /></td></tr>
<tr class="f AC"><td class="subMainHead">Accessory</td><td><div id="divAcc" runat="server"></div></td></tr>
<tr><td></td><td><input type="button" class="buttonStyle" value="Show" onclick="_onShowClick()" />
  <asp:Button ID="btnBarCodePrint" runat="server" CssClass="buttonStyle" Text="Print barcodes" OnClick="btnBarCodePrint_Click" /></td></tr>
</table>
</fieldset>
<div id="divReport"></div>
<div id="divaccnos"></div>
<div id="divMissing"></div>
<script type="text/javascript">
var _type = '', _titles = { I: 'Issues', PR: 'Books out', R: 'Returns', F: 'Fines collected', D: 'Fine dues', NA: 'New arrivals',
    P: 'Purchases', IV: 'Purchases by invoice', YW: 'Year-wise purchases', RE: 'Reference books', AC: 'Library accessories',
    NU: 'Library non-users', MD: 'Acc.Nos without a department' };
function _onBodyLoad() {
    _type = $('#ctl00_CapPlaceHolder_hdnType').val();
    $('.f').hide();
    $('.f.' + _type).show();
    $('#lgTitle').text(_titles[_type] || 'Library Reports');
}
function _onCancelClick() { $('#divReport, #divaccnos, #divMissing').html(''); }
function _show(res) { $('#divReport').html(res.error ? '<span class="style24">' + res.error + '</span>' : res.value); }
function _sel(id) { var s = $('#ctl00_CapPlaceHolder_' + id)[0]; return { id: parseInt(s.value, 10) || 0, name: s.selectedIndex > 0 ? s.options[s.selectedIndex].text : '' }; }
function _list(id, ids, names) {
    $('#ctl00_CapPlaceHolder_' + id + ' option').each(function () { if (this.value != '0') { ids.push(parseInt(this.value, 10)); names.push($(this).text()); } });
}
function _onShowClick() {
    var from = $.trim($('#txtFrom').val()), to = $.trim($('#txtTo').val()), rf = $('#ddlFor').val(), L = Library_libreports;
    var fineFor = $('#ddlFineFor').val(), datesOptional = _type == 'F' && (fineFor == 'S' || fineFor == 'A');
    _onCancelClick();
    if ($('.f.' + _type + ' #txtFrom').length && (from == '' || to == '') && !(datesOptional && from == '' && to == '')) { alert('Enter the from and to dates'); return; }
    if (_type == 'F' && fineFor == 'S' && $.trim($('#txtRollNo').val()) == '') { alert('Enter the Roll.No'); return; }
    if (_type == 'F' && fineFor == 'A' && $.trim($('#txtFineAccNo').val()) == '') { alert('Enter the Acc.No'); return; }
    $('#divReport').html('Please wait...');
    if (_type == 'I' || _type == 'R' || _type == 'NA') L.ShowReport(_type, from, to, $('#chkByUser').prop('checked'), rf, '', '', _show);
    else if (_type == 'F') L.ShowReport('F', from, to, false, fineFor, fineFor == 'S' ? $.trim($('#txtRollNo').val()) : '', fineFor == 'A' ? $.trim($('#txtFineAccNo').val()) : '', _show);
    else if (_type == 'D') L.ShowReport('D', '', '', false, $('#ddlDues').val(), '', '', _show);
    else if (_type == 'PR') L.ShowIssuedBooks($('#chkOverdue').prop('checked'), rf, _show);
    else if (_type == 'P') { var d = _sel('ddlDept'); L.PurchasesReport(from, to, d.id, d.name, _show); }
    else if (_type == 'IV') L.PurchaseReportByInvoice(from, to, _show);
    else if (_type == 'YW') L.PurchasesByYearwise(_show);
    else if (_type == 'NU') L.ShowLibNonUsers(_show);
    else if (_type == 'MD') L.FillMissingDepartmentAccnos(function (res) { $('#divReport').html(''); $('#divaccnos').html(res.error || res.value || '<span class="style24">No data found !</span>'); });
    else if (_type == 'RE') {
        var c = _sel('ddlCourse'), dp = _sel('ddlDept'), di = [], dn = [], ci = [], cn = [];
        _list('ddlDept', di, dn); _list('ddlCourse', ci, cn);
        di.push(0); dn.push('No department'); ci.push(0); cn.push('No course');
        L.ReferenceBooks(dp.id, c.id, di, ci, dn, cn, _show);
    }
    else if (_type == 'AC') {
        var acc = $('#ddlAccessories'), co = _sel('ddlCourse'), de = _sel('ddlDept');
        if (acc.val() == '') { $('#divReport').html(''); alert('Select the accessory'); return; }
        L.AccessoriesReport(acc.val(), co.id, de.id, co.name, de.name, acc.find('option:selected').text(), _show);
    }
}
function onShowAccNosClick(span) {
    var year = $(span).closest('tr').children('td').eq(1).text();
    Library_libreports.ShowMissingAccNosByYearwise(year, function (res) {
        $('#divMissing').html(res.error || res.value || '<span class="style24">No missing Acc.Nos in ' + year + '</span>');
    });
}
</script>
</asp:Content>
