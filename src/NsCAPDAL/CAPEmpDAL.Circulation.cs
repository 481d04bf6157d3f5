using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from circulation pages.
    public partial class CAPEmpDAL
    {
        // issuetostudent, studentreturns
        public DataSet GetStudentBookIssues(string rollNo)
        {
            throw new NotImplementedException();
        }

        // issuetostudent
        public DataTable GetBookDetails(string accNo, ref char issued, bool flag)
        {
            throw new NotImplementedException();
        }

        // issuetostudent
        public string BookIssue(string accNos, int studentId, int employeeId, char category, string issueDate, string dueDate, int libUserId, string remarks)
        {
            throw new NotImplementedException();
        }

        // issuetostudent, staffreturns, employeebooklost
        public DataSet GetStaffBookIssues(string empCode)
        {
            throw new NotImplementedException();
        }

        // staffreturns, employeebooklost
        public DataTable GetIssueBookDetails(string accNo, int issueId)
        {
            throw new NotImplementedException();
        }

        // studentreturns
        public DataTable GetIssueBookDetails(string accNo, int issueId, char studentCategory)
        {
            throw new NotImplementedException();
        }

        // bookrenewal
        public DataSet GetIssueBookDetails(string accNo, ref string mess)
        {
            throw new NotImplementedException();
        }

        // studentreturns, staffreturns
        public string BookReturn(int memberId, string accNo, int fineAmount, int paidAmount, string issueDate, int issueId, bool isStudent, string remarks, int userId)
        {
            throw new NotImplementedException();
        }

        // bookrenewal
        public string BookRenewal(int issueId, int fine)
        {
            throw new NotImplementedException();
        }

        // employeebooklost
        public string InsertLostBook(int empId, int issueId, string accNo, bool replaceStat, int fineAmount, int replacementCharges, int amtBeingPaid, bool isStaff)
        {
            throw new NotImplementedException();
        }

        // deptreturn
        public DataTable GetDeptIssueBookDetails(string accNo)
        {
            throw new NotImplementedException();
        }

        // deptreturn
        public string ReturnDepartmentBooks(string returnAccNos)
        {
            throw new NotImplementedException();
        }

        // bookissuedetails
        public DataTable GetBookIssueDetails(string accNo)
        {
            throw new NotImplementedException();
        }
    }
}
