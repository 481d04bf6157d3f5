<%@ Page Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" CodeFile="bookrenewal.aspx.cs" Inherits="Library_bookrenewal" Title="Untitled Page" %>


<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">
<div  style="width:500px; margin:0 auto;">
<b>BOOK RENEWAL IS NOT ALLOWED.</b>
</div>
</asp:Content>
