using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from catalogue pages.
    public partial class CAPEmpDAL
    {
        // opac
        public DataTable OPACSearch(char searchBy, string searchWord)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataTable OPACSearch(int titleId, string accNo)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataSet OPACSearch(int slNo, int titleId, string accNo)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataTable OPACSearchForJournal(string searchBy, string searchWord, char coverage)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataTable OPACSearchJournalDetails(int journalId, string entryType, char coverage)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataTable ProjectSearch(string searchString)
        {
            throw new NotImplementedException();
        }

        // opac
        public DataTable GetProjectDetails(int projectId)
        {
            throw new NotImplementedException();
        }

        // BookSearch, Opac1
        public DataTable getBookTypes()
        {
            throw new NotImplementedException();
        }

        // BookSearch
        public DataTable getBookSearchNew(int titleCri, string titleStr, int authorCri, string authorStr, int publisherCri, string publisherStr, int callNoCri, string callNoStr, int accNoCri, string accNoStr, string category, int startRecord, int maxRecord)
        {
            throw new NotImplementedException();
        }

        // Opac1
        public DataTable getBookSearchNew(int columnId, string searchStr, string category, int startRecord, int maxRecord)
        {
            throw new NotImplementedException();
        }

        // BookSearchUC
        public DataTable SearchBookTitle(string subjVal)
        {
            throw new NotImplementedException();
        }

        // BookSearchUC
        public DataTable SearchBookTitle(string subjVal, string titleVal)
        {
            throw new NotImplementedException();
        }

        // BookSearchUC
        public DataTable SearchBookAuthor()
        {
            throw new NotImplementedException();
        }

        // BookSearchUC
        public DataTable SearchBookAuthor(string author)
        {
            throw new NotImplementedException();
        }

        // BookSearchUC
        public DataTable SearchBookPublisher(string publisher)
        {
            throw new NotImplementedException();
        }

        // LibrarySubjects
        public string InsertUpdateLibrarySubjects(int subjId, string subjectName, string callNo)
        {
            throw new NotImplementedException();
        }

        // LibrarySubjects
        public string DeleteLibrarySubject(int subjId)
        {
            throw new NotImplementedException();
        }

        // booktitles
        public DataSet GetBookTitlesAndPublishers()
        {
            throw new NotImplementedException();
        }

        // booktitles
        public string UpdateBookTitle(int titleId, string title, string callNo, int subjectId, string strDeptId)
        {
            throw new NotImplementedException();
        }

        // booktitles
        public string UpdateBookPublisher(int publisherId, string publisherName)
        {
            throw new NotImplementedException();
        }

        // booktitles
        public string UpdateBookAuthor(int authorId, string authorName)
        {
            throw new NotImplementedException();
        }

        // booktitles
        public string DeleteBookTitleAuthor(char tranType, int id)
        {
            throw new NotImplementedException();
        }

        // bookbinding
        public DataTable BookSearchNew(char searchBy, string accNo)
        {
            throw new NotImplementedException();
        }

        // bookbinding
        public string UpdateBookStatus(string accNo, char newStatus, char previousStatus)
        {
            throw new NotImplementedException();
        }
    }
}
