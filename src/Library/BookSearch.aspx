<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="BookSearch" Title="Book search" %>
<%@ Register Src="~/UserControls/BookSearchUC.ascx" TagName="BookSearchUC" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:760px"><legend class="LegendLibrary">Book search</legend>
<table cellpadding="2" cellspacing="2">
<tr><td>Department</td><td><span id="spnDepartment"></span></td><td>Course</td><td><span id="spnCourse"></span></td></tr>
<tr><td>Title</td><td colspan="3"><select id="cri0"></select><input type="text" id="txt0" size="40"/></td></tr>
<tr><td>Author</td><td colspan="3"><select id="cri1"></select><input type="text" id="txt1" size="40"/></td></tr>
<tr><td>Publisher</td><td colspan="3"><select id="cri2"></select><input type="text" id="txt2" size="40"/></td></tr>
<tr><td>Call No</td><td colspan="3"><select id="cri3"></select><input type="text" id="txt3" size="40"/></td></tr>
<tr><td>Acc.No</td><td colspan="3"><select id="cri4"></select><input type="text" id="txt4" size="40"/></td></tr>
<tr><td>Category</td><td colspan="3"><span id="spnCategory"></span>
  <input type="button" value="Search" class="buttonStyle" onclick="_search()"/>
  <asp:Button ID="btnClear" runat="server" Text="Clear" CssClass="buttonStyle"/></td></tr>
</table>
<uc1:BookSearchUC ID="ucSearch" runat="server" />
</fieldset>
<div id="divResults"></div>
<div id="divPaging" style="display:none">
  <input type="button" id="btnPrev" value="Previous" class="buttonStyle" onclick="_page(-1)"/>
  <span id="spnPage"></span>
  <input type="button" id="btnNext" value="Next" class="buttonStyle" onclick="_page(1)"/>
</div>
<script type="text/javascript">
var _size = 10, _start = 1, _args = null;
function _onBodyLoad() { $('#txt0').focus(); }
$(function () {
    for (var i = 0; i < 5; i++) $('#cri' + i).html('<option value="2">contains</option><option value="1">starts with</option><option value="3">is exactly</option>');
    BookSearch.fillDepartments(function (res) { $('#spnDepartment').html(res.error || res.value); });
    BookSearch.fillCourses(function (res) { $('#spnCourse').html(res.error || res.value); });
    BookSearch.fillBookCategories(function (res) { $('#spnCategory').html(res.error || res.value); });
    $(document).on('change', '#ddlAuthor', function () { $('#txt1').val($('#ddlAuthor option:selected').text()); $('#cri1').val('3'); });
    $(document).on('change', '#ddlPublisher', function () { $('#txt2').val($('#ddlPublisher option:selected').text()); $('#cri2').val('3'); });
});
function _setCallNo(sel) {
    var o = sel.options[sel.selectedIndex];
    $('#txt0').val(o.text); $('#cri0').val('3');
    $('#txt3').val(o.title); $('#cri3').val('3');
}
function _call(method, cb) {
    var a = _args.concat([_start, _size, cb]);
    BookSearch[method].apply(null, a);
}
function _paging(count) {
    $('#divPaging').show();
    $('#spnPage').text(count == 0 ? 'No more books' : 'Books ' + _start + ' to ' + (_start + count - 1));
    $('#btnPrev').prop('disabled', _start == 1);
    $('#btnNext').prop('disabled', count < _size);
}
function _search() {
    _start = 1; _args = [];
    for (var i = 0; i < 5; i++) _args.push(parseInt($('#cri' + i).val()), $.trim($('#txt' + i).val()));
    _args.push($('#ddlBookCategory').val() || '0');
    _call('GetResults', function (res) {
        if (res.error) { $('#divResults').html(res.error); return; }
        $('#divResults').html(res.value[0] + (res.value[1] == '0' ? '<span class="style24">No books found</span>' : ''));
        _paging(parseInt(res.value[1]));
    });
}
function _page(step) {
    _start = Math.max(1, _start + step * _size);
    _call('getRows', function (res) {
        if (res.error) { alert(res.error); return; }
        $('#tblResults tr:gt(0)').remove();
        $('#tblResults').append(res.value[0]);
        _paging(parseInt(res.value[1]));
    });
}
</script>
</asp:Content>
