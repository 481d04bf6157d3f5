<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_deletebook" Title="Untitled Page" %>


<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

 <div style="width:500px; margin:0 auto;">
 
 <fieldset style="width:445px">
 <legend class="LegendLibrary">Delete Book</legend>
 <div style="width:400px;margin-right:auto;margin-left:auto;">
 <table cellpadding="2" cellspacing="2">
 <tr align="left">
   <td ><asp:Label ID="Label1" CssClass="subMainHead" runat="server" Text="Accession No"></asp:Label></td> 
   <td ><asp:Label ID="Label2" runat="server" Text=":"></asp:Label></td>
   <td><asp:TextBox ID="txtAccNo" CssClass="installationBookStyle" runat="server" MaxLength="16"></asp:TextBox><asp:Button 
           ID="Button1" runat="server" CssClass="buttonStyle" Text="Select" OnClientClick="_selectBook(); return false;" /></td> 
 </tr>
 </table>
 </div>
 </fieldset>
 </div>
   <br>
 <div id="divDetails"></div>
 <script type="text/javascript">
 function _onBodyLoad() { $('#ctl00_CapPlaceHolder_txtAccNo').focus(); }
 function _selectBook() {
     var accNo = $.trim($('#ctl00_CapPlaceHolder_txtAccNo').val());
     if (accNo == '') { alert('Enter the Accession No'); return; }
     Library_deletebook.GetBookDetails(accNo, function (res) { $('#divDetails').html(res.error || res.value); });
 }
 function _deleteBook(accNo) {
     if (!confirm('Delete the book ' + accNo + '?')) return;
     Library_deletebook.DeleteBook(accNo, function (res) {
         var msg = res.error || res.value;
         $('#divDetails').html('<center><span class="subMainHead">' + (msg == '' ? 'Book ' + accNo + ' deleted' : msg) + '</span></center>');
     });
 }
 function _deleteCancel() { $('#divDetails').html(''); $('#ctl00_CapPlaceHolder_txtAccNo').val('').focus(); }
 </script>
</asp:Content>
