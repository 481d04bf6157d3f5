using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: core members and those called from pages of more than one area.
    public partial class CAPEmpDAL
    {
        // The author rows (ta, a) of a title (t = titles alias).
        const string TitleAuthorRows = " from title_authors ta join authors a on a.author_id = ta.author_id where ta.title_id = t.title_id";

        // Authors of a title in order, as one text (t = titles alias).
        const string TitleAuthors = "coalesce((select string_agg(a.author_name, ', ' order by ta.author_order)" + TitleAuthorRows + "), '')";

        // A circulation record with its copy, edition, title and publisher (c, b, e, t, p).
        const string IssueFrom = " from circulation c join books b on b.book_id = c.book_id join book_editions e on e.edition_id = b.edition_id " +
            "join titles t on t.title_id = e.title_id left join publishers p on p.publisher_id = e.publisher_id ";

        public CAPEmpDAL()
        {
        }

        // deletebook: Title, CallNo, Publisher, Author of one copy; null on a database error, no rows if unknown.
        public DataTable GetBookDetails(string AccNo)
        {
            try
            {
                return Db.Table(
                    "select t.title as Title, t.call_no as CallNo, coalesce(p.publisher_name, '') as Publisher, " +
                    TitleAuthors + " as Author " +
                    "from books b join book_editions e on e.edition_id = b.edition_id join titles t on t.title_id = e.title_id " +
                    "left join publishers p on p.publisher_id = e.publisher_id where b.acc_no = @p0",
                    (AccNo ?? "").Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        // deletebook: "" when deleted; a book on issue is kept. The copy stays in book_copies, marked deleted, for its past issues' fines.
        public string DeleteBookByAccNo(string AccNo)
        {
            try
            {
                DataTable dt = Db.Table(
                    "select b.book_id, b.status in ('I', 'D') or exists (select 1 from circulation c " +
                    "where c.book_id = b.book_id and c.return_date is null) as issued from books b where b.acc_no = @p0",
                    (AccNo ?? "").Trim());
                if (dt.Rows.Count == 0)
                {
                    return "Invalid Acc.No";
                }
                if ((bool)dt.Rows[0]["issued"])
                {
                    return "The book is issued; return it before deleting it.";
                }
                Db.Execute("update book_copies set deleted = true where book_id = @p0", dt.Rows[0]["book_id"]);
                return "";
            }
            catch (Exception ex)
            {
                return "Database error: " + ex.Message;
            }
        }

        // BooksSuppliers, librarysubjects ('J')
        // 'A' all; 'B' and 'J' include the suppliers of both ('T').
        public DataTable GetBooksSuppliersList(char supplierFor)
        {
            return Db.Table(
                "select supplier_id as SupplierId, supplier_name as SupplierName, address as Address, phone as Phone, email_id as EmailId, " +
                "contact_person as ContactPerson, supplier_for as SupplierFor, magazine_type as MagazineType from suppliers " +
                "where @p0 = 'A' or supplier_for = @p0 or (supplier_for = 'T' and @p0 in ('B', 'J')) order by supplier_name",
                supplierFor.ToString());
        }

        // LibrarySubjects, BookSearchUC, booktitles, backvolumes
        public DataTable GetLibrarySubjects()
        {
            return Db.Table("select subject_id as SubjectId, subject_name as SubjectName, call_no as CallNo from subjects order by subject_name");
        }

        // BookSearchUC, librarysubjects
        public DataTable SearchBookPublisher()
        {
            return SearchBookPublisher("");
        }
    }
}
