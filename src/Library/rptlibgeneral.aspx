<%@ Page Title="" Language="C#" MasterPageFile="~/CAPMaster.master" AutoEventWireup="true" Inherits="Library_rptlibgeneral" %>

<%@ Register src="../UserControls/courseBranchSemester.ascx" tagname="coursebranchsemester" tagprefix="uc1" %>

<asp:Content ID="Content1" ContentPlaceHolderID="CapPlaceHolder" Runat="Server">

     <script language="javascript" type="text/javascript">
        function _onCancelClick() {
            Library_rptlibgeneral.FillMembersDetails(document.getElementById('<%=ddlMemType.ClientID %>').value, document.getElementById('ctl00_CapPlaceHolder_ddlStudentType').value, _showMembersDetails);
            return false;
        }

        function _showMembersDetails(result){
            document.getElementById('<%=divTransDet.ClientID %>').innerHTML = result.error || result.value;
        }

        function _editClick(RowId, BookId,accNo ,status,memType,memId){

            var flag = Library_rptlibgeneral.CheckBookId(accNo).value
            if(flag==1){
                alert('Sorry, Book Purchase details has been made')
                return;
            }
            
            _onCancelClick();

            document.getElementById('<%=spnBookId.ClientID %>').innerText = BookId;
            document.getElementById('<%=ddlStatus.ClientID %>').value = status;
            document.getElementById('<%=spnRowId.ClientID %>').innerText = RowId;
            document.getElementById('<%=spnMemType.ClientID %>').innerText = memType;
            document.getElementById('<%=spnMemId.ClientID %>').innerText = memId;
            
            document.getElementById('<%=txtBookReg.ClientID %>').value = accNo;
            document.getElementById('<%=txtAccountNo.ClientID %>').value = BookId;
            document.getElementById('<%=btnSave.ClientID %>').value = "Update"
        }

        function _checkParams() {
            var message = "";

            if (document.getElementById('<%=ddlStatus.ClientID %>').value == 0)
                message = "Enter status of transaction";
            else if (document.getElementById('<%=txtBookReg.ClientID %>').value == "")
                message = "Please enter book reg.accno.";
            
            if (message != "") {
                alert(message);
                return false;
            }


            return true;
        }

        function _isBookAvailable(bookId) {
            if (bookId != "") {
                Library_rptlibgeneral.IsBookAvailable(bookId, _Checkusage);
            }

            function _Checkusage(result) {
                if (result.value != "") {
                    var debts = result.value;
                    alert("Book is issued already")
                    document.getElementById('<%=spnBookId.ClientID %>').innerText = "";
                    document.getElementById('<%=txtBookReg.ClientID %>').value = "";
                    document.getElementById('<%=txtBookReg.ClientID %>').focus();
                }
            }
        }

        function _onUpdateClick(){
            if (_checkParams() == false) {
                return false;
            }

            Library_rptlibgeneral.UpdateBookTransaction(parseInt(document.getElementById('<%=spnRowId.ClientID %>').innerText, 10), document.getElementById('<%=txtBookReg.ClientID %>').value, document.getElementById('<%=ddlStatus.ClientID %>').value, function (result) { _checkResult(result); _completed(result); });

            function _checkResult(result) {
                if (result.value == "") {
                    alert('Sorry, database error');
                    return;
                }
                return;
            }
            function _completed(result) {
                _onCancelClick(document.getElementById('<%=spnType.ClientID %>').innerText)
            }
            return false;
        }

        function _showGeneral() {
            Library_rptlibgeneral.GeneralLibraryReport(function (res) { $('#divGeneral').html(res.error || res.value); $('#divaccnos').html(''); });
        }

        function _showByCourse() {
            var ids = [], names = [];
            $('#ddlCBSCourse option').each(function () { if (this.value != '0') { ids.push(parseInt(this.value, 10)); names.push($(this).text()); } });
            ids.push(0); names.push('No course');
            Library_rptlibgeneral.GeneralLibraryReportByCourse(parseInt($('#ddlCBSCourse').val(), 10) || 0, ids, names, function (res) { $('#divGeneral').html(res.error || res.value); $('#divaccnos').html(''); });
        }

        function showMissingDepartmentAccnos(type, deptId) {
            Library_rptlibgeneral.FillMissingDepartmentAccnos(type, deptId, function (res) { $('#divaccnos').html(res.error || res.value || '<span class="style24">No data found</span>'); });
        }

        $(function () { _onCancelClick(); });
    </script>
    <span id="spnBookId" runat="server" style='display:none'></span>

    <fieldset style="width:800px"><legend class="LegendLibrary">Library general report</legend>
    <uc1:coursebranchsemester ID="CourseBranchSemester1" runat="server" />
    <input type="button" class="buttonStyle" value="General report" onclick="_showGeneral()" />
    <input type="button" class="buttonStyle" value="Department-wise by course" onclick="_showByCourse()" />
    </fieldset>
    <div id="divGeneral"></div>
    <div id="divaccnos"></div>

    <div id="divAdd" runat="server">
        <table width="75%" cellpadding="2" cellspacing="2">
            <tr>
                <td valign="top">
                    <table style="border: 1px solid #C0C0C0;" width="100%" cellpadding="2" cellspacing="2">
                        <tr class="reportHeading2">
                            <td colspan="4" style="height: 21px">Add book cirulation/staffs in library</td>
                        </tr>                        
                        <tr align="left">
                            <td class="styleInstruction" style="width:150px">Member Type</td>
                            <td class="styleInstruction">
                                <asp:DropDownList ID="ddlMemType" runat="server">
                                    <asp:ListItem Value="S">Student</asp:ListItem>
                                    <asp:ListItem Value="E">Staff</asp:ListItem>
                                </asp:DropDownList>
                            </td>
                            <td class="styleInstruction" style="width:150px">Status</td>
                            <td class="styleInstruction">
                                <asp:DropDownList ID="ddlStatus" runat="server">
                                    <asp:ListItem Value="I">Issued</asp:ListItem>
                                    <asp:ListItem Value="R">Receipt</asp:ListItem>
                                    <asp:ListItem Value="T">Clearance/Tc</asp:ListItem>                                    
                                </asp:DropDownList>
                            </td>
                        </tr> 
                        <tr align="left">
                            <td class="styleInstruction">Member ID</td>
                            <td class="styleInstruction">
                                <asp:TextBox ID="txtAdmissionNo" runat="server" Width="100px" 
                                    class="textbox_mandetory" />
                                <span id="spnMemId" runat="server" style="display: none" />
                            </td>
                            <td class="styleInstruction">Student Type</td>
                            <td class="styleInstruction">
                                <asp:DropDownList ID="ddlStudentType" runat="server">
                                    <asp:ListItem Value="R">Regular</asp:ListItem>
                                    <asp:ListItem Value="U">Univ</asp:ListItem>                                    
                                </asp:DropDownList>
                            </td>                            
                        </tr>                        
                        <tr align="left">
                            <td class="styleInstruction">Book reg.accno</td>
                            <td class="styleInstruction">
                                <asp:TextBox ID="txtBookReg" runat="server" Width="100px" 
                                    class="textbox_mandetory" MaxLength="15" onchange="_isBookAvailable(this.value)" />                                
                            </td>
                            <td class="styleInstruction">Acc.No</td>
                            <td class="styleInstruction">
                                <asp:TextBox ID="txtAccountNo" runat="server" Width="150px" 
                                    class="textbox_mandetory" ReadOnly="True" />            
                            </td>
                        </tr>                     
                        <tr align="right">
                            <td colspan="6">
                                <asp:Button ID="btnSave" runat="server" Text="Save" 
                                    OnClientClick="return _onUpdateClick();" />
                                <input id="btnCancel" type="button" value="Clear" 
                                    onclick="return _onCancelClick();" />
                            </td>
                        </tr>
                    </table>
                </td>
            </tr>            
            <tr>
                <td id="tdInstitutionHead" align="center">
                </td>
            </tr>
            <tr>
                <td id="tdBranchName" align="center">
                </td>
            </tr>
        </table>
    </div>
     <div id="divTransDet" style="text-align: center;" runat="server">
        <table width="95%" cellspacing="2" cellpadding="2">
            <tr class="reportHeading2">
                <td align="center">
                    BOOK TRANSACTION DETAILS
                </td>
            </tr>
            <tr>
                <td>
                    <table width="100%" cellspacing="0" cellpadding="2">
                        <tr class="reportHeading2WithBackground">
                            <td>
                                Sl.No
                            </td>
                            <td>
                                Admn.No
                            </td>
                            <td>
                                Name of the member
                            </td>
                            <td>
                                Member type
                            </td>                            
                            <td>
                                Reg.Accno
                            </td>                            
                            <td>
                                Acc.No
                            </td> 
                            <td>
                                Book Title
                            </td>                           
                            <td>
                                Returned date
                            </td>
                            <td>
                                Status
                            </td>
                            <td>
                                Edit
                            </td>
                        </tr>
                    </table>
                </td>
            </tr>
        </table>
    </div>
    <span id='spnType' runat="server"></span>
    <span id='spnRowId' runat="server"></span>
    <span id='spnMemType' runat="server"></span>
</asp:Content>
