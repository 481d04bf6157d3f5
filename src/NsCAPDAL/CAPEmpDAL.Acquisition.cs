using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from acquisition pages.
    public partial class CAPEmpDAL
    {
        // BooksSuppliers
        public string InsertUpdateBooksSupplier(int suppId, string suppName, string address, string phone, string emailId, string contactPerson, char supplierFor, char magazineType)
        {
            throw new NotImplementedException();
        }

        // BooksSuppliers
        public string DeleteBooksSupplier(int supplierId)
        {
            throw new NotImplementedException();
        }

        // LibraryReceipts
        public DataTable GetLibraryPOList()
        {
            throw new NotImplementedException();
        }

        // LibraryReceipts
        public DataTable GetLibraryPODetails(int poId)
        {
            throw new NotImplementedException();
        }

        // LibraryReceipts
        public string InsertLibraryReceipt(int poId, string poDate, DataTable items, string billNo, int amount, int misCharges)
        {
            throw new NotImplementedException();
        }

        // equipment
        public string SaveLibraryEquipment(int equipId, string description, string equipSpec, string supplier, string supplierNo, string deptInvNo, bool inUse, string remarks, string installDate)
        {
            throw new NotImplementedException();
        }

        // equipment
        public string DeleteLibraryEquipment(int equipId)
        {
            throw new NotImplementedException();
        }

        // equipment
        public DataTable GetLibraryEquipments()
        {
            throw new NotImplementedException();
        }

        // libbudget
        public string SaveLibraryBudget(int serialNo, float amount, string date, int area, char deptType, char covType, string remarks)
        {
            throw new NotImplementedException();
        }

        // libbudget
        public DataTable GetLibraryBudget(string fromDate, string toDate)
        {
            throw new NotImplementedException();
        }

        // libbudget
        public string DeleteLibraryBudget(int serialNo)
        {
            throw new NotImplementedException();
        }

        // bookbank
        // students: comma-separated ids of the members; the other students of the branch, semester and section are not members.
        public string SaveBookbankStudents(int branchId, int semesterId, int section, string students, bool allUnCheck)
        {
            try
            {
                Db.Execute("update students set book_bank = not @p3 and student_id = any(@p4) " +
                           "where semester_id = @p1 and (@p0 = 0 or branch_id = @p0) and (@p2 = 0 or section_id = @p2)",
                           branchId, semesterId, section, allUnCheck, Ids(students));
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message.Replace("'", "");
            }
        }

        static int[] Ids(string list)
        {
            return Array.ConvertAll((list ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
        }

        // projectdetails
        public DataTable GetProjectsList()
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public DataTable GetProjectsList(int slNo)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public string InsertUpdateProject(int slNo, int teamSize, int courseId, int branchId, int year, string title, string projGuide, string studentNames, string place)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public string DeleteProject(int slNo)
        {
            throw new NotImplementedException();
        }

        // projectdetails
        public DataTable GetEmployeesByBranch(int branchId)
        {
            throw new NotImplementedException();
        }
    }
}
