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
            return Db.Set("select course_id as CourseId, course_name as CourseName from courses order by course_name").Tables;
        }

        // many pages, as GetDepartments(0)
        public DataTable GetDepartments(int departmentId)
        {
            return Db.Table("select department_id as DepartmentId, department_name as DepartmentName from departments " +
                            "where @p0 = 0 or department_id = @p0 order by department_name", departmentId);
        }

        // projectdetails, listreport
        // courseId 0: all courses
        public DataSet GetBranches(int courseId)
        {
            return Db.Set("select branch_id as BranchId, branch_name as BranchName, course_id as CourseId from branches " +
                          "where @p0 = 0 or course_id = @p0 order by branch_name", courseId);
        }

        // courseBranchSemester; courseId 0: all courses
        public DataTable GetSemesters(int courseId)
        {
            return Db.Table("select semester_id as SemesterId, semester_name as SemesterName, course_id as CourseId from semesters " +
                            "where @p0 = 0 or course_id = @p0 order by course_id, semester_no", courseId);
        }

        // courseBranchSemester
        public DataTable GetSections()
        {
            return Db.Table("select section_id as SectionId, section_name as SectionName from sections order by section_name");
        }

        // bookbank, listreport
        // branchId 0: every branch (or none) of the semester's course; section 0: all sections. null on a database error.
        public DataTable GetParentsAddress(int branchId, int semesterId, int section)
        {
            try
            {
                return Db.Table(
                    "select student_id as StudentId, roll_no as RollNo, student_name as StudentName, book_bank as BookBank, " +
                    "mobile_number as MobileNumber, father_mobile_number as FatherMobileNumber, mother_mobile_number as MotherMobileNumber, " +
                    "local_address as LocalAddress, correspondence_address as CorrespondenceAddress, permanent_address as PermanentAddress " +
                    "from students where semester_id = @p1 and (@p0 = 0 or branch_id = @p0) and (@p2 = 0 or section_id = @p2) order by roll_no",
                    branchId, semesterId, section);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
