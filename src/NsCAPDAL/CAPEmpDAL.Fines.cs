using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from fines pages.
    public partial class CAPEmpDAL
    {
        // libfinesreceipt
        public DataSet ShowStudentLibraryFines(string rollNo)
        {
            throw new NotImplementedException();
        }

        // libfinesreceipt
        public string SaveLibraryFine(int studentId, string paidDate, double paidAmount, string remarks, ref int serialNo, short userId, DataTable fineReturns)
        {
            throw new NotImplementedException();
        }

        // librules
        public string UpdateLibraryRules(int serialNo, int issueBooks, int refBooks, int bookbankBooks, int courseId, int desigId, int swTickets)
        {
            throw new NotImplementedException();
        }

        // librules, LibraryRules
        public DataSet GetLibraryRules()
        {
            throw new NotImplementedException();
        }

        // librules, LibraryRules
        public string UpdateLibraryFines(int renewals, int lending, int finePeriod1, int period1Fine, int finePeriod2, int period2Fine, int period3Fine, int replacementCharges, int bbLending, int bbFine, int welfareLending, int welfareFine, int tsLending, int ntsLending, bool excludeSundays)
        {
            throw new NotImplementedException();
        }

        // librules
        public string DeleteLibraryRule(int serialNo)
        {
            throw new NotImplementedException();
        }

        // librules
        public DataTable ShowStudentExtraIssueBooks(string rollNo)
        {
            throw new NotImplementedException();
        }

        // librules
        public string SaveStudentExtraBooks(int studentId, int noOfBooks, char mode)
        {
            throw new NotImplementedException();
        }

        // libdaytransactions
        public DataSet GetLibraryDayTransactions(string transDate)
        {
            throw new NotImplementedException();
        }

        // accessionhistory
        public DataTable ShowAccessionHistory(string accNo, int startRow, int endRow, ref double totalRecords)
        {
            throw new NotImplementedException();
        }

        // accessionhistory ('A', 0, '-')
        public DataTable GetEmployeesListVELTEVIO(int deptId, char staffType, int desigId, char empType)
        {
            throw new NotImplementedException();
        }

        // accessionhistory
        public DataTable ShowStudentAccessionHistory(string rollNo, ref string section, ref string studentName, ref string branch)
        {
            throw new NotImplementedException();
        }

        // accessionhistory
        public DataTable ShowStaffAccessionHistory(int employeeId, ref string designation, ref string empName, char empType)
        {
            throw new NotImplementedException();
        }
    }
}
