<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_deptreturn" Title="Department Returns" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Return Books Issued to Departments</legend>
Acc No : <input type="text" id="txtAccNo" onkeypress="if (event.keyCode == 13) { _addBook(); return false; }" />
<input type="button" class="buttonStyle" value="Add" onclick="_addBook()" />
</fieldset>
<div id="divMsg" class="subMainHead"></div>
<div id="divBooks"></div>
<script type="text/javascript">
var _books = [];
function _onBodyLoad() { $('#txtAccNo').focus(); }
function _addBook() {
    var acc = $.trim($('#txtAccNo').val());
    $('#divMsg').html('');
    if (acc == '') { alert('Enter the acc no'); return; }
    for (var i = 0; i < _books.length; i++) if (_books[i][0].toUpperCase() == acc.toUpperCase()) { alert('Already in the list'); return; }
    Library_deptreturn.GetBookDetails(acc, function (res) {
        var p = (res.error || res.value).split('~');
        if (p.length < 4) { $('#divMsg').html(p[0]); return; }
        _books.push([acc].concat(p));
        $('#txtAccNo').val('').focus();
        _showBooks();
    });
}
function _showBooks() {
    if (_books.length == 0) { $('#divBooks').html(''); return; }
    var h = "<table width='100%' cellpadding='2' class='popupTable'><tr class='gvHeaderStyle'><td>Acc No</td><td>Title</td><td>Author</td><td>Publisher</td><td>Call No</td><td></td></tr>";
    for (var i = 0; i < _books.length; i++) {
        h += '<tr><td>' + _books[i].slice(0, 5).map(HtmlText).join('</td><td>') + "</td><td><span class='spanLink' onclick='_books.splice(" + i + ",1);_showBooks()'>Remove</span></td></tr>";
    }
    $('#divBooks').html(h + "</table><input type='button' class='buttonStyle' value='Return' onclick='_returnBooks()' />");
}
function _returnBooks() {
    var accs = '';
    for (var i = 0; i < _books.length; i++) accs += _books[i][0] + '|';
    Library_deptreturn.DeptBooksReturn(accs, function (res) {
        var msg = res.error || res.value;
        if (msg == '') { msg = _books.length + ' book(s) returned'; _books = []; _showBooks(); }
        $('#divMsg').html(msg);
    });
}
</script>
</asp:Content>
