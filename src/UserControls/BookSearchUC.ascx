<%@ Control Language="C#" AutoEventWireup="true" Inherits="BookSearchUC" %>
<table cellpadding="2" cellspacing="2" width="100%">
<tr valign="top">
  <td style="width:25%">Subject<br/><asp:ListBox ID="lstSubject" runat="server" Rows="6" Width="95%"></asp:ListBox></td>
  <td style="width:25%">Titles <input type="text" id="txtTitleFilter" size="10" onkeyup="loadTitles()"/><br/><div id="divTitles"></div></td>
  <td style="width:25%">Authors <input type="text" id="txtAuthorFilter" size="10" onkeyup="_filterUC('Author')"/><br/><div id="divAuthor" runat="server"></div></td>
  <td style="width:25%">Publishers <input type="text" id="txtPublisherFilter" size="10" onkeyup="_filterUC('Publisher')"/><br/><div id="divPublisher" runat="server"></div></td>
</tr>
<tr><td colspan="4">Departments <div id="divUCDepartments"></div></td></tr>
</table>
<script type="text/javascript">
function loadTitles() {
    var subj = $('#<%= lstSubject.ClientID %>').val();
    if (!subj || subj == '0') { $('#divTitles').html(''); return; }
    var f = $.trim($('#txtTitleFilter').val());
    BookSearchUC.getTitlesDDL(subj, f, function (res) {
        if (f == $.trim($('#txtTitleFilter').val()) && subj == $('#<%= lstSubject.ClientID %>').val()) $('#divTitles').html(res.error || res.value);
    });
}
function _filterUC(kind) {
    var div = kind == 'Author' ? '#<%= divAuthor.ClientID %>' : '#<%= divPublisher.ClientID %>';
    var f = $.trim($('#txt' + kind + 'Filter').val());
    BookSearchUC['get' + kind + 's'](f, function (res) { if (f == $.trim($('#txt' + kind + 'Filter').val())) $(div).html(res.error || res.value); });
}
$(function () { BookSearchUC.FillDepartments(function (res) { $('#divUCDepartments').html(res.error || res.value); }); });
</script>
