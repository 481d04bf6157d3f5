<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_opac" Title="OPAC" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<div id="divSearch">
<fieldset style="width:560px"><legend class="LegendLibrary">OPAC</legend>
<table cellpadding="2" cellspacing="2">
<tr><td>Search</td><td>
  <label><input type="radio" name="rbKind" value="B" checked="checked" onclick="_kindChanged()"/>Books</label>
  <label><input type="radio" name="rbKind" value="J" onclick="_kindChanged()"/>Journals</label>
  <label><input type="radio" name="rbKind" value="P" onclick="_kindChanged()"/>Projects</label></td></tr>
<tr id="trBooks"><td>By</td><td><select id="ddlSearchBy">
  <option value="T">Title</option><option value="A">Author</option><option value="P">Publisher</option>
  <option value="S">Subject</option><option value="C">Call No</option><option value="N">Accession No</option></select></td></tr>
<tr id="trJournals" style="display:none"><td>Type</td><td><select id="ddlEntryType">
  <option value="JL">Journal</option><option value="MG">Magazine</option></select>
  <select id="ddlCoverage"><option value="A">Indian and foreign</option><option value="I">Indian</option><option value="F">Foreign</option></select></td></tr>
<tr><td>Word</td><td><input type="text" id="txtWord" onkeydown="if (event.keyCode == 13) { _search(); return false; }"/>
  <input type="button" value="Search" class="buttonStyle" onclick="_search()"/></td></tr>
</table></fieldset></div>
<div id="divResults"></div><div id="divDetails1"></div><div id="divDetails2"></div>
<style type="text/css">#tblPDetails a img { width:16px; height:16px; }</style>
<script type="text/javascript">
var _page = 1;
function _kind() { return $('input[name=rbKind]:checked').val(); }
function _onBodyLoad() { $('#txtWord').focus(); }
function _kindChanged() { $('#trBooks').toggle(_kind() == 'B'); $('#trJournals').toggle(_kind() == 'J'); }
function _show(id, html) {
    $('#divSearch,#divResults,#divDetails1,#divDetails2').hide();
    if (html !== undefined) $('#' + id).html(html);
    $('#' + id).show();
}
function _result(id) {
    return function (res) {
        _show(id, res.error ? '<span class="style24">' + res.error + '</span>' : res.value);
        if (id == 'divResults' && !$('#divResults table').length) $('#divSearch').show();
    };
}
function _search() {
    var w = $.trim($('#txtWord').val()), k = _kind();
    if (w == '' && k == 'B' && $('#ddlSearchBy').val() == 'N') { alert('Enter the Accession No'); return; }
    _page = 1;
    if (k == 'B') Library_opac.SearchResults($('#ddlSearchBy').val(), w, _result('divResults'));
    else if (k == 'J') Library_opac.SearchJournal($('#ddlEntryType').val(), w, $('#ddlCoverage').val(), _result('divResults'));
    else Library_opac.SearchProjects(w, _result('divResults'));
}
function _showSearch() { _show('divSearch'); $('#divResults').show(); }
function PageNavigation(mode, el) {
    var n = $('#ddlPages option').length;
    if (mode == 0) _page = parseInt($('#ddlPages').val());
    else if (mode == 1 && _page < n) _page++;
    else if (mode == 2 && _page > 1) _page--;
    for (var p = 1; p <= n; p++) $('#divResults #div' + p).toggle(p == _page);
    $('#ddlPages').val(_page);
    return false;
}
function _showDetails1(titleId, el, accno) { Library_opac.ShowDetails1(titleId, accno, _result('divDetails1')); }
function _showDetails2(slNo, titleId, el, accno) { Library_opac.ShowDetails2(slNo, titleId, accno, _result('divDetails2')); }
function _onClickBack(level) { _show(level == 1 ? 'divResults' : 'divDetails1'); }
function _showIssueDetails(accNo) { window.open('BookIssueDetails.aspx?AccNo=' + encodeURIComponent(accNo)); }
function _showJournalDetails(id, name) {
    Library_opac.ShowJournalDetails(id, $('#ddlEntryType').val(), $('#ddlCoverage').val(), name, _result('divDetails1'));
    return false;
}
function _showProjectDetails(abs, report, el) {
    var cells = $(el).closest('tr').children('td');
    Library_opac.ShowProjectDetails(parseInt(el.title), cells.eq(1).text(), parseInt(cells.eq(2).text()), cells.eq(3).text(), abs, report, _result('divDetails1'));
}
</script>
</asp:Content>
