using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from reports pages.
    public partial class CAPAdminDAL
    {
        // listreport: staffType 'A' = all.
        public DataTable GetDesignations(char staffType)
        {
            try
            {
                return Db.Table("select designation_id as DesignationId, designation as Designation from designations " +
                    "where @p0 = 'A' or staff_type = @p0 order by designation", staffType.ToString());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // listreport: students admitted in a year (batch) to a course, branch 0 = all; never null.
        public DataTable GetStudentsList(int batch, int branchId, int courseId)
        {
            try
            {
                return Db.Table("select roll_no as RollNo, student_name as StudentName, landline_number as LandlineNumber, " +
                    "mobile_number as MobileNumber, permanent_address as PermanentAddress from students " +
                    "where batch = @p0 and course_id = @p2 and (@p1 = 0 or branch_id = @p1) order by roll_no", batch, branchId, courseId);
            }
            catch (Exception)
            {
                return new DataTable();
            }
        }
    }
}
