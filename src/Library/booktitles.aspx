<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_booktitles" Title="Book titles" %>
<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<table cellpadding="4" cellspacing="0"><tr valign="top">
<td><fieldset><legend class="LegendLibrary">Titles</legend>
  <asp:ListBox ID="lstLibrary" runat="server" Rows="12" Width="300px"></asp:ListBox><br/>
  Title<br/><input type="text" id="txtTitle" size="40"/><br/>
  Call No (blank keeps the current one)<br/><input type="text" id="txtCallNo" size="20"/><br/>
  Subject<br/><asp:DropDownList ID="ddlSubject" runat="server"></asp:DropDownList><br/>
  Departments<div id="divDepts"></div>
  <input type="button" value="New" class="buttonStyle" onclick="_new('Title')"/>
  <input type="button" value="Save" class="buttonStyle" onclick="_saveTitle()"/>
  <input type="button" value="Delete" class="buttonStyle" onclick="_delete('T', 'lstLibrary')"/></fieldset></td>
<td><fieldset><legend class="LegendLibrary">Authors</legend>
  <asp:ListBox ID="lstAuthors" runat="server" Rows="12" Width="220px"></asp:ListBox><br/>
  Name<br/><input type="text" id="txtAuthor" size="28"/><br/>
  <input type="button" value="New" class="buttonStyle" onclick="_new('Author')"/>
  <input type="button" value="Save" class="buttonStyle" onclick="_saveName('Author', 'lstAuthors')"/>
  <input type="button" value="Delete" class="buttonStyle" onclick="_delete('A', 'lstAuthors')"/></fieldset></td>
<td><fieldset><legend class="LegendLibrary">Publishers</legend>
  <asp:ListBox ID="lstPublishers" runat="server" Rows="12" Width="220px"></asp:ListBox><br/>
  Name<br/><input type="text" id="txtPublisher" size="28"/><br/>
  <input type="button" value="New" class="buttonStyle" onclick="_new('Publisher')"/>
  <input type="button" value="Save" class="buttonStyle" onclick="_saveName('Publisher', 'lstPublishers')"/>
  <input type="button" value="Delete" class="buttonStyle" onclick="_delete('P', 'lstPublishers')"/></fieldset></td>
</tr></table>
<script type="text/javascript">
function _list(id) { return $('[id$=' + id + ']'); }
function _selected(id) { var v = _list(id).val(); return v ? parseInt(v) : 0; }
function _done(res) {
    var msg = res.error || res.value;
    if (msg == '') location.href = location.pathname; else alert(msg);
}
function _onbodyLoad() {
    Library_booktitles.FillDepartments(function (res) { $('#divDepts').html(res.error || res.value); });
}
function funLibraryTitle() {
    var o = _list('lstLibrary').find('option:selected');
    $('#txtTitle').val(o.text()); $('#txtCallNo').val('');
    _list('ddlSubject').val(o.attr('name') || '0');
    var depts = (o.attr('title') || '').split(',');
    $('.chkDept').each(function () { this.checked = $.inArray(this.value, depts) >= 0; });
}
function funAuthors() { $('#txtAuthor').val(_list('lstAuthors').find('option:selected').text()); }
function funPublishers() { $('#txtPublisher').val(_list('lstPublishers').find('option:selected').text()); }
function _new(kind) {
    _list(kind == 'Title' ? 'lstLibrary' : 'lst' + kind + 's').val(null);
    $('#txt' + kind).val('').focus();
    if (kind == 'Title') { $('#txtCallNo').val(''); _list('ddlSubject').val('0'); $('.chkDept').prop('checked', false); }
}
function _saveTitle() {
    var title = $.trim($('#txtTitle').val()), depts = [];
    if (title == '') { alert('Enter the title'); return; }
    $('.chkDept:checked').each(function () { depts.push(this.value); });
    Library_booktitles._saveTitles(_selected('lstLibrary'), $.trim($('#txtCallNo').val()), title, parseInt(_list('ddlSubject').val()), depts.join(','), _done);
}
function _saveName(kind, list) {
    var name = $.trim($('#txt' + kind).val());
    if (name == '') { alert('Enter the name'); return; }
    Library_booktitles['_save' + kind + 's'](_selected(list), name, _done);
}
function _delete(type, list) {
    var id = _selected(list);
    if (id == 0) { alert('Select an item to delete'); return; }
    if (confirm('Delete the selected item?')) Library_booktitles.DeleteBookTitle(type, id, _done);
}
</script>
</asp:Content>
