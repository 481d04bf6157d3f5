using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from fines pages.
    public partial class CAPAdminDAL
    {
        // librules (0 = all designations)
        public DataTable GetDesignations(int designationId)
        {
            return Db.Table("select designation_id as DesignationID, designation as Designation from designations " +
                "where @p0 = 0 or designation_id = @p0 order by designation", designationId);
        }
    }
}
