using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from fines pages.
    public partial class CAPAdminDAL
    {
        // librules (0)
        public DataTable GetDesignations(int staffType)
        {
            throw new NotImplementedException();
        }
    }
}
