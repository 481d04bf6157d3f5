using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from journals pages.
    public partial class CAPEmpDAL
    {
        // journalnew, librarysubjects
        public DataTable GetPeriodicities()
        {
            throw new NotImplementedException();
        }

        // librarysubjects ('J')
        public DataTable ShowEntryTypes(char entryFor)
        {
            throw new NotImplementedException();
        }

        // librarysubjects, backvolumes
        public DataTable GetJournalTitles(string searchWord)
        {
            throw new NotImplementedException();
        }

        // librarysubjects
        public string SaveSubscription(int serialNo, int titleId, string title, int periodicity, int supplierId, string fromPeriod, string toPeriod, double amount, string supplierName, string entryType, string subNo, int publisherId, string publisherName, char genOrTech, char indOrForeign, string chqNo, string chqDate, int deptId, string currency, char payMode, string inFavourOf, string mailingAddress)
        {
            throw new NotImplementedException();
        }

        // librarysubjects
        public DataTable GetSubscriptions(char subType)
        {
            throw new NotImplementedException();
        }

        // librarysubjects
        public string DeleteSubscription(int serialNo)
        {
            throw new NotImplementedException();
        }

        // journalnew
        public DataTable GetSubscriptions(int departmentId, int periodicity, int titleId)
        {
            throw new NotImplementedException();
        }

        // journalnew
        public string InsertJournal(int slNo, int departmentId, string entryType, char coverage, int noOfCopies, int publisher, int supplier, int periodicity, string journalDate, string volume, string serialNo, string receivedBy, int titleId, string receivedDate, double cost, string accessories, int noOfAccessories, int subRefNo, string currency)
        {
            throw new NotImplementedException();
        }

        // journalnew
        public DataTable SearchJournalTitles(int deptId, int periodicity)
        {
            throw new NotImplementedException();
        }

        // subscriptionreport
        public DataTable GetSubscriptions(int noOfDays)
        {
            throw new NotImplementedException();
        }

        // subscriptionreport
        public DataTable GetSubscriptions(int syear, int departmentId)
        {
            throw new NotImplementedException();
        }

        // subscriptionreport
        public DataTable GetSubscriptions(char coverage, char jtype)
        {
            throw new NotImplementedException();
        }

        // rptmissingjournals
        public DataTable GetMissingJournals(int searchYear)
        {
            throw new NotImplementedException();
        }

        // backvolumes, backvolumesreport
        public DataTable GetBackVolumes()
        {
            throw new NotImplementedException();
        }

        // backvolumesreport
        public DataTable GetBackVolumes(string searchPeriod)
        {
            throw new NotImplementedException();
        }

        // backvolumes
        public string SaveBackVolume(char action, int serialNo, string volNo, int titleId, int subjectId, string accNo, string periodFrom, string periodTo, int fromIssue, int toIssue, char coverage, char volumeType)
        {
            throw new NotImplementedException();
        }

        // backvolumes
        public string DeleteBackVolume(int serialNo)
        {
            throw new NotImplementedException();
        }
    }
}
