<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_issuebyrfid" Title="Issue by RFID" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<fieldset style="width:90%">
<legend class="LegendLibrary">Issue by RFID</legend>
No RFID reader is connected. Issue books from the <a href="issuetostudent.aspx">Issue Books</a> page.
</fieldset>
</asp:Content>
