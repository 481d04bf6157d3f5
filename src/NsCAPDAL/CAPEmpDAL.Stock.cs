using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from stock pages.
    public partial class CAPEmpDAL
    {
        // Library_BarcodeGeneration
        public DataTable AccessionNoSearch(int fromNo, int toNo, string prefix, string accNos)
        {
            throw new NotImplementedException();
        }

        // stockverify
        public DataTable GetAccNos()
        {
            throw new NotImplementedException();
        }
    }
}
