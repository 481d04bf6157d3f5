using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from reports pages.
    public partial class CAPAdminDAL
    {
        // listreport
        public DataTable GetDesignations(char staffType)
        {
            throw new NotImplementedException();
        }

        // listreport
        public DataTable GetStudentsList(int batch, int branchId, int courseId)
        {
            throw new NotImplementedException();
        }
    }
}
