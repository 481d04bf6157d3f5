using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: core members and those called from pages of more than one area.
    public partial class CAPAdminDAL
    {
        public CAPAdminDAL()
        {
        }

        // many pages, as GetCourses(false)[0]
        public DataTableCollection GetCourses(bool flag)
        {
            throw new NotImplementedException();
        }

        // many pages, as GetDepartments(0)
        public DataTable GetDepartments(int departmentId)
        {
            return Db.Table("select department_id as DepartmentId, department_name as DepartmentName " +
                "from departments where @p0 = 0 or department_id = @p0 order by department_name", departmentId);
        }

        // projectdetails, listreport
        public DataSet GetBranches(int courseId)
        {
            throw new NotImplementedException();
        }

        // bookbank, listreport
        public DataTable GetParentsAddress(int branchId, int semesterId, int section)
        {
            throw new NotImplementedException();
        }
    }
}
