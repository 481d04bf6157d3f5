<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_Opac1" Title="OPAC search" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:640px"><legend class="LegendLibrary">OPAC search</legend>
<select id="ddlColumn"><option value="1">Title</option><option value="2">Author</option><option value="3">Publisher</option>
  <option value="4">Call No</option><option value="5">Acc.No</option><option value="6">Subject</option></select>
<input type="text" id="txtSearch" onkeydown="if (event.keyCode == 13) { _search(); return false; }"/>
Category <span id="spnCategory"></span>
<input type="button" value="Search" class="buttonStyle" onclick="_search()"/>
</fieldset>
<div id="divResults"></div>
<div id="divPaging" style="display:none">
  <input type="button" id="btnPrev" value="Previous" class="buttonStyle" onclick="_page(-1)"/>
  <span id="spnPage"></span>
  <input type="button" id="btnNext" value="Next" class="buttonStyle" onclick="_page(1)"/>
</div>
<script type="text/javascript">
var _size = 10, _start = 1, _args = null;
function _onBodyLoad() {
    Library_Opac1.fillBookCategories(function (res) { $('#spnCategory').html(res.error || res.value); });
    $('#txtSearch').focus();
}
function _paging(count) {
    $('#divPaging').show();
    $('#spnPage').text(count == 0 ? 'No more books' : 'Books ' + _start + ' to ' + (_start + count - 1));
    $('#btnPrev').prop('disabled', _start == 1);
    $('#btnNext').prop('disabled', count < _size);
}
function _search() {
    _start = 1;
    _args = [parseInt($('#ddlColumn').val()), $.trim($('#txtSearch').val()), $('#ddlBookCategory').val() || '0'];
    Library_Opac1.GetResults(_args[0], _args[1], _args[2], _start, _size, function (res) {
        if (res.error) { $('#divResults').html(res.error); return; }
        $('#divResults').html(res.value[0] + (res.value[1] == '0' ? '<span class="style24">No books found</span>' : ''));
        _paging(parseInt(res.value[1]));
    });
}
function _page(step) {
    _start = Math.max(1, _start + step * _size);
    Library_Opac1.getRows(_args[0], _args[1], _args[2], _start, _size, function (res) {
        if (res.error) { alert(res.error); return; }
        $('#tblResults tr:gt(0)').remove();
        $('#tblResults').append(res.value[0]);
        _paging(parseInt(res.value[1]));
    });
}
</script>
</asp:Content>
