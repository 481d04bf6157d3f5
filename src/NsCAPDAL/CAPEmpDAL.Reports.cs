using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from reports pages.
    public partial class CAPEmpDAL
    {
        // libreports
        public DataSet GetIssuesReport(string fromDate, string toDate, bool dateRangeIssues, bool considerDueDate)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataSet GetReturnsReport(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetPurchasesReport(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetPurchasesReport(string fromDate, string toDate, int deptId)
        {
            throw new NotImplementedException();
        }

        // libreports (ShowMissingAccNosByYearwise)
        public DataTable GetPurchasesReport(string fromDate, string toDate, bool accNosOnly)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetPurchasesReportByInvoice(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libreports (0, 0, "YW")
        public DataTable ShowYearwiseData_BarChart(int deptId, int courseId, string chartType)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetLibraryFinesPaidReport(string fromDate, string toDate, string rollNo, string accNo)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetFinesReport(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable ShowReferenceBooks(int deptId, int courseId)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable ShowLibraryAccessories(string accessoryType, int courseId, int deptId)
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataSet ShowLibraryNonUsers()
        {
            throw new NotImplementedException();
        }

        // libreports
        public DataTable GetNewArrivalBooks(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libreports, rptlibgeneral
        public DataTable ShowMissiongDepartmentAccNos(char missingType, int deptId)
        {
            throw new NotImplementedException();
        }

        // listreport
        public DataTable GetEmployeesList(int deptId, int desigId, char staffType)
        {
            throw new NotImplementedException();
        }

        // rptlibgeneral
        public DataSet GetLibraryGeneralReport()
        {
            throw new NotImplementedException();
        }

        // rptlibgeneral
        public DataTable GetLibraryGeneralReport(int courseId)
        {
            throw new NotImplementedException();
        }

        // rptmasters
        public DataTable ShowMasterReport(char type)
        {
            throw new NotImplementedException();
        }

        // rptmasters
        public DataTable ShowMasterTitles(int deptId)
        {
            throw new NotImplementedException();
        }

        // rptmasters (serialised with JsonConvert)
        public DataTable ShowAccNosByTitle(int titleId)
        {
            throw new NotImplementedException();
        }
    }
}
