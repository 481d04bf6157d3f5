<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="issuetostudent" Title="Issue Books" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<style type="text/css">img[name='popcal'] { background: #c9d9ee; }</style>
<fieldset style="width:90%">
<legend class="LegendLibrary">Issue Books</legend>
<input type="radio" name="issueTo" id="radStudent" value="S" checked="checked" /><label for="radStudent">Student (Roll No)</label>
<input type="radio" name="issueTo" id="radStaff" value="E" /><label for="radStaff">Staff (Employee Code)</label>
&nbsp;<input type="text" id="txtMember" onkeypress="if (event.keyCode == 13) { _showMember(); return false; }" />
<input type="button" class="buttonStyle" value="Show" onclick="_showMember()" />
</fieldset>
<div id="divMember"></div>
<div id="divSelected"></div>
<div id="divHeld"></div>
<script type="text/javascript">
var _issueTo = 'S', _books = [];
function InitializeControls() { $('#txtMember').focus(); }
function _showMember() {
    var id = $.trim($('#txtMember').val());
    _issueTo = $('#radStaff').prop('checked') ? 'E' : 'S';
    _books = [];
    $('#divMember, #divSelected, #divHeld').html('');
    if (id == '') { alert(_issueTo == 'S' ? 'Enter the roll no' : 'Enter the employee code'); return; }
    var show = function (res) {
        var html = res.error || res.value, i = html.indexOf('~');
        if (html == '') html = "<span class='style24'>Invalid roll number</span>";
        $('#divMember').html(i < 0 ? html : html.substring(0, i));
        $('#divHeld').html(i < 0 ? '' : html.substring(i + 1));
        $('#txtAccNo').focus();
    };
    if (_issueTo == 'S') issuetostudent.GetStudent(id, show); else issuetostudent.GetEmployee(id, show);
}
function _onAccNoKeyPress() {
    var e = window.event;
    if (e && e.keyCode == 13) { e.preventDefault(); LoadBookDetails(); }
}
function LoadBookDetails() {
    var acc = $.trim($('#txtAccNo').val());
    if (acc == '') { alert('Enter the acc no'); return; }
    for (var i = 0; i < _books.length; i++) if (_books[i].acc.toUpperCase() == acc.toUpperCase()) { alert('Already in the list'); return; }
    var held = Math.max($('#tblIssues tr').length - 2, 0);
    if (held + _books.length >= parseInt($('#spnLimit').text())) { alert('Books limit reached'); return; }
    issuetostudent.GetBookDetails(acc, function (res) {
        var p = (res.error || res.value).split('~');
        if (p.length < 6) { alert(p[0] || 'This book cannot be issued'); return; }
        _books.push({ acc: acc, title: p[0], author: p[1], publisher: p[2], callNo: p[3], category: p[4] });
        $('#txtAccNo').val('').focus();
        _showSelected('');
    });
}
function _showSelected(msg) {
    if (_books.length == 0) { $('#divSelected').html(msg); return; }
    var h = "<table width='100%' cellpadding='2' class='popupTable' id='tblSelected'><tr class='gvHeaderStyle'><td>Acc No</td><td>Title</td><td>Author</td><td>Publisher</td><td>Call No</td><td>Category</td><td></td></tr>";
    for (var i = 0; i < _books.length; i++) {
        var b = _books[i];
        h += '<tr><td>' + HtmlText(b.acc) + '</td><td>' + HtmlText(b.title) + '</td><td>' + HtmlText(b.author) + '</td><td>' + HtmlText(b.publisher) + '</td><td>' + HtmlText(b.callNo) + '</td><td>' + HtmlText(b.category) +
            "</td><td><span class='spanLink' onclick='_removeBook(" + i + ")'>Remove</span></td></tr>";
    }
    h += "<tr><td colspan='7'><input type='button' class='buttonStyle' value='Issue' onclick='_issueBooks()' /> <span class='subMainHead'>" + msg + '</span></td></tr></table>';
    $('#divSelected').html(h);
}
function _removeBook(i) { _books.splice(i, 1); _showSelected(''); }
function _issueBooks() {
    var accs = '', titles = '', authors = '', caste = $('#spnCaste').text();
    var category = caste == 'Book Bank' ? 'B' : caste == 'Social Welfare' ? 'S' : 'G';
    for (var i = 0; i < _books.length; i++) { accs += _books[i].acc + '|'; titles += _books[i].title + '|'; authors += _books[i].author + '|'; }
    issuetostudent.IssueBook(parseInt($('#hdnId').val()), accs, category, _issueTo, $('#txtDate').val(), $('#txtDueDate').val(), titles, authors, '', function (res) {
        var msg = res.error || res.value;
        if (msg != '') { _showSelected(msg); return; }
        var n = _books.length;
        _showMember();
        $('#divSelected').html("<span class='subMainHead'>" + n + ' book(s) issued</span>');
    });
}
</script>
</asp:Content>
