<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="deletebook.aspx.cs" Inherits="Library_deletebook" Title="Untitled Page" %>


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
           ID="Button1" runat="server" CssClass="buttonStyle" Text="Select" /></td> 
 </tr>
 </table>
 </div>
 </fieldset>
 </div>
   <br>
</asp:Content>
