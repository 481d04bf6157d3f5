using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CAP.Tests
{
    public class CatalogueTests
    {
        // 16 titles "Paging8103 Title NN", one copy each, acc. nos 810301..810316.
        static CatalogueTests()
        {
            Site.Sql("insert into titles (title, call_no, subject_id) select 'Paging8103 Title ' || lpad(n::text, 2, '0'), '8103.' || n, 4 " +
                     "from generate_series(1, 16) n where not exists (select 1 from titles where title like 'Paging8103%');" +
                     "insert into book_editions (title_id, edition, publisher_id, supplier_id, bill_no) select t.title_id, '1st', 4, 2, 'B8103' from titles t " +
                     "where t.title like 'Paging8103%' and not exists (select 1 from book_editions e where e.title_id = t.title_id);" +
                     "insert into books (acc_no, acc_serial, edition_id) select (810300 + substr(t.title, 18)::int)::text, 810300 + substr(t.title, 18)::int, " +
                     "e.edition_id from titles t join book_editions e on e.title_id = t.title_id where t.title like 'Paging8103%' " +
                     "and not exists (select 1 from books b where b.edition_id = e.edition_id)");
        }

        static string Html(JToken t) { return (string)t; }
        [Fact]
        public void OpacOpensATitleDownToItsAccessionNos()
        {
            var site = new Site();
            Assert.Contains("Library_opac", site.Get("Library/opac.aspx"));
            int t = (int)Site.Scalar("select title_id from titles where title = 'Paging8103 Title 01'");
            int e = (int)Site.Scalar("select edition_id from book_editions where title_id = " + t);
            // The search text differs in case from the stored title and still finds it.
            Assert.Contains("_showDetails1(" + t + ",this,'')", Html(site.Call("Library_opac", "SearchResults", "T", "paging8103 title 01")));
            Assert.Contains("_showDetails2(" + e + "," + t + ",this,'')", Html(site.Call("Library_opac", "ShowDetails1", t, "")));
            string holding = Html(site.Call("Library_opac", "ShowDetails2", e, t, ""));
            Assert.Contains("B8103", holding);
            Assert.Contains((string)Site.Scalar("select supplier_name from suppliers where supplier_id = 2"), holding);
            Assert.Contains("Books Available</td><td align='left'>810301</td>", holding);
            // A copy on issue whose acc. no has letters and a leading zero: the link passes it as text.
            Site.Sql("insert into books (book_id, acc_no, acc_serial, edition_id, status) values (810390, '0B8103', 8103, " + e + ", 'I') on conflict do nothing; " +
                     "insert into circulation (issue_id, book_id, student_id, issue_date, due_date) values (810390, 810390, 2, current_date, current_date + 14) on conflict do nothing");
            Assert.Contains("onclick=\"_showIssueDetails('0B8103')\">0B8103</span>", Html(site.Call("Library_opac", "ShowDetails2", e, t, "")));
            Site.Sql("delete from circulation where issue_id = 810390; delete from book_copies where book_id = 810390");
            Assert.Contains("No data found", Html(site.Call("Library_opac", "SearchResults", "T", "no such title 8103")));
        }

        [Fact]
        public void OpacSearchesByCriterionAndPagesFifteenTitles()
        {
            var site = new Site();
            string author = Html(site.Call("Library_opac", "SearchResults", "A", "tanenbaum"));
            Assert.Contains("Computer Networks", author);
            Assert.Contains("'1004')", Html(site.Call("Library_opac", "SearchResults", "N", "1004")));
            // The raw & goes into the search, and the title comes back encoded.
            Site.Sql("insert into titles (title, call_no, subject_id) select 'Signals & Systems 8103', '8103.S', 4 where not exists (select 1 from titles where call_no = '8103.S')");
            Assert.Contains(">Signals &amp; Systems 8103</span>", Html(site.Call("Library_opac", "SearchResults", "T", "Signals & Systems 8103")));
            // 16 titles at 15 per page make two pages: div2 hidden, no div3, and page 2 as the
            // last option.
            string paged = Html(site.Call("Library_opac", "SearchResults", "T", "Paging8103"));
            Assert.Contains("<div id='div2' style='display:none'>", paged);
            Assert.DoesNotContain("id='div3'", paged);
            Assert.Contains("<option value='2'>2</option></select>", paged);
        }

        [Fact]
        public void OpacFindsAJournalAndItsSubscriptions()
        {
            var site = new Site();
            // The same search finds the journal with "A" but nothing with "I".
            Assert.Contains("_showJournalDetails(1,", Html(site.Call("Library_opac", "SearchJournal", "JL", "ieee", "A")));
            Assert.Contains("No data found", Html(site.Call("Library_opac", "SearchJournal", "JL", "ieee", "I")));
            string subs = Html(site.Call("Library_opac", "ShowJournalDetails", 1, "JL", "A", ""));
            Assert.Contains("556677", subs);
            Assert.Contains("12000.00 Rs", subs);
        }

        [Fact]
        public void OpacFindsAProjectAndItsTeam()
        {
            var site = new Site();
            string found = Html(site.Call("Library_opac", "SearchProjects", "rfid"));
            Assert.Contains("_showProjectDetails('.pdf','',this)\" title='1'>Details</span>", found);
            // The & in the course text must come back encoded, and the abstract link must serve a
            // real PDF.
            string team = Html(site.Call("Library_opac", "ShowProjectDetails", 1, "Library Management with RFID", 2024, "B.Tech, R & D", ".pdf", ""));
            Assert.Contains("21CS002", team);
            Assert.Contains("Library Management with RFID(2024)<br/>B.Tech, R &amp; D</td>", team);
            Assert.Contains("../ProjectAbstracts/abstract_1.pdf", team);
            Assert.Contains("%PDF", site.Get("ProjectAbstracts/abstract_1.pdf"));
        }

        [Fact]
        public void Opac1PagesPastTheFirstPage()
        {
            var site = new Site();
            Assert.Contains("Library_Opac1", site.Get("Library/Opac1.aspx"));
            Assert.Contains("<option value='Book Bank'>", Html(site.Call("Library_Opac1", "fillBookCategories")));
            // The reply is [html, count]. With page size 10, starts 1, 11 and 21 give 10, 6 (16 −
            // 10) and 0.
            var first = site.Call("Library_Opac1", "GetResults", 1, "paging8103", "0", 1, 10);
            Assert.Equal("10", (string)first[1]);
            var second = site.Call("Library_Opac1", "getRows", 1, "paging8103", "0", 11, 10);
            Assert.Equal("6", (string)second[1]);
            Assert.Contains("810316", (string)second[0]);
            Assert.Equal("0", (string)site.Call("Library_Opac1", "getRows", 1, "paging8103", "0", 21, 10)[1]);
        }

        [Fact]
        public void PagingBoundsAndCategory()
        {
            var site = new Site();
            // Start 0 acts as start 1: a full page beginning at 810301. A page size of 0 returns
            // no rows.
            var fromZero = site.Call("Library_Opac1", "getRows", 1, "paging8103", "0", 0, 10);
            Assert.Equal("10", (string)fromZero[1]);
            Assert.Contains("810301", (string)fromZero[0]);
            Assert.Equal("0", (string)site.Call("Library_Opac1", "getRows", 1, "paging8103", "0", 1, 0)[1]);
            // None of the seeded titles are in "Book Bank", and all 16 are in "General".
            Assert.Equal("0", (string)site.Call("Library_Opac1", "getRows", 1, "paging8103", "Book Bank", 1, 10)[1]);
            Assert.Equal("16", (string)site.Call("Library_Opac1", "getRows", 1, "paging8103", "General", 1, 20)[1]);
            // Criterion 5 with "810307" finds exactly that one copy.
            Assert.Equal("1", (string)site.Call("Library_Opac1", "getRows", 5, "810307", "0", 1, 10)[1]);
        }

        /// <summary>
        /// The unused criteria get 2 with empty text, and the page size is always 10.
        /// </summary>
        static JToken Search(Site site, int titleCri, string title, int accCri, string acc, string category, int start)
        {
            return site.Call("BookSearch", "getRows", titleCri, title, 2, "", 2, "", 2, "", accCri, acc, category, start, 10);
        }

        [Fact]
        public void BookSearchPagesPastTheFirstPage()
        {
            var site = new Site();
            Assert.Contains("BookSearch", site.Get("Library/BookSearch.aspx"));
            Assert.Contains("<option value='1'>Computer Science and Engineering</option>", Html(site.Call("BookSearch", "fillDepartments")));
            var first = site.Call("BookSearch", "GetResults", 2, "paging8103", 2, "", 2, "chand", 2, "", 2, "", "0", 1, 10);
            Assert.Equal("10", (string)first[1]);
            Assert.Contains("S. Chand", (string)first[0]);
            Assert.Equal("6", (string)Search(site, 2, "paging8103", 2, "", "0", 11)[1]);
        }

        [Fact]
        public void BookSearchCriteria()
        {
            var site = new Site();
            // Empty text with criterion 2 does not filter: a full page of 10.
            Assert.Equal("10", (string)Search(site, 2, "", 2, "", "0", 1)[1]);
            // With criterion 1, "8103", which every seeded title contains, finds none, while
            // "paging8103", their start, finds them all.
            Assert.Equal("0", (string)Search(site, 1, "8103", 2, "", "0", 1)[1]);
            Assert.Equal("10", (string)Search(site, 1, "paging8103", 2, "", "0", 1)[1]);
            // Criterion 3 with a full title finds only that title.
            Assert.Equal("1", (string)Search(site, 3, "paging8103 title 05", 2, "", "0", 1)[1]);
            // Acc criterion 3 needs the whole acc no: "810312" gives 1, "8103" gives 0.
            Assert.Equal("1", (string)Search(site, 2, "paging8103", 3, "810312", "0", 1)[1]);
            Assert.Equal("0", (string)Search(site, 2, "paging8103", 3, "8103", "0", 1)[1]);
            // Each author of a title on its own: 1011 and 1012 are by "R. S. Khurmi, J. K. Gupta".
            Assert.Equal("2", (string)site.Call("BookSearch", "getRows", 2, "", 3, "r. s. khurmi", 2, "", 2, "", 1, "101", "0", 1, 10)[1]);
            // The second author, "J. K.", is matched as well.
            Assert.Equal("2", (string)site.Call("BookSearch", "getRows", 2, "", 1, "J. K.", 2, "", 2, "", 1, "101", "0", 1, 10)[1]);
            // Book Bank copies with acc nos starting "BB": two, one of them BB102.
            var bb = Search(site, 2, "", 1, "BB", "Book Bank", 1);
            Assert.Equal("2", (string)bb[1]);
            Assert.Contains("BB102", (string)bb[0]);
        }

        [Fact]
        public void SearchPanelListsTheTitlesOfASubjectAlsoAfterAPostback()
        {
            var site = new Site();
            // After a postback, the panel's proxy script must still be registered, under the class
            // URL "ajax/BookSearchUC,CAP.ashx".
            string page = site.Post("Library/BookSearch.aspx", new Dictionary<string, string> { ["btnClear"] = "Clear" });
            Assert.Contains("ajax/BookSearchUC,CAP.ashx", page);
            Assert.Contains("value=\"1~004\"", page);
            Assert.Contains("id='ddlAuthor'", page);
            // An empty filter lists all titles of subject "1~004". "netw" narrows the list.
            string titles = Html(site.Call("BookSearchUC", "getTitlesDDL", "1~004", ""));
            Assert.Contains(">Introduction to Algorithms</option>", titles);
            Assert.DoesNotContain("Marketing", titles);
            Assert.Contains(">Computer Networks</option>", Html(site.Call("BookSearchUC", "getTitlesDDL", "1~004", "netw")));
            Assert.Contains(">Philip Kotler</option>", Html(site.Call("BookSearchUC", "getAuthors", "kotler")));
            Assert.Contains(">Pearson Education</option>", Html(site.Call("BookSearchUC", "getPublishers", "pears")));
            Assert.Contains("class='chkDept' value='3'", Html(site.Call("BookSearchUC", "FillDepartments")));
        }

        [Fact]
        public void AddsRenamesAndDeletesASubject()
        {
            var site = new Site();
            Assert.Contains("tblSubjects", Html(site.Call("LibrarySubjects", "getLibSubjects", true, true, true)));
            Assert.Equal("", (string)site.Call("LibrarySubjects", "InsertUpdateSubject", 0, "subject eight one", "8103"));
            int id = (int)Site.Scalar("select subject_id from subjects where subject_name = 'Subject Eight One'");
            Assert.Equal("", (string)site.Call("LibrarySubjects", "InsertUpdateSubject", id, "subject eight & two", "8103.1"));
            Assert.Contains("Subject Eight &amp; Two</td><td align='left'>8103.1", Html(site.Call("LibrarySubjects", "getLibSubjects", true, true, true)));
            Assert.Contains("sign in", (string)new Site(false).Call("LibrarySubjects", "delSubject", id));
            Assert.Equal("", (string)site.Call("LibrarySubjects", "delSubject", id));
            Assert.Equal(0L, Site.Scalar("select count(*) from subjects where subject_id = " + id));
        }

        [Fact]
        public void SubjectRules()
        {
            var site = new Site();
            // A name of one space is refused with this exact message.
            Assert.Equal("Enter the subject name", (string)site.Call("LibrarySubjects", "InsertUpdateSubject", 0, " ", "1"));
            Assert.NotEqual("", (string)site.Call("LibrarySubjects", "InsertUpdateSubject", 0, "mathematics", "1"));
            // Subject 4 holds the seeded paging titles, so deleting it is refused and the row
            // stays.
            Assert.NotEqual("", (string)site.Call("LibrarySubjects", "delSubject", 4));
            Assert.Equal(1L, Site.Scalar("select count(*) from subjects where subject_id = 4"));
        }

        [Fact]
        public void AddsRenamesAndDeletesATitleAnAuthorAndAPublisher()
        {
            var site = new Site();
            string page = site.Get("Library/booktitles.aspx");
            Assert.Contains("title=\"1,2\" name=\"1\">Computer Networks", page);

            // The arguments are id, call no, title, subject and a comma list of department ids,
            // and id 0 adds.
            Assert.Equal("", (string)site.Call("Library_booktitles", "_saveTitles", 0, "8103 TT", "title eight one", 1, "1,3"));
            int t = (int)Site.Scalar("select title_id from titles where title = 'Title Eight One'");
            Assert.Equal("", (string)site.Call("Library_booktitles", "_saveTitles", t, "", "title eight two", 2, "2"));
            Assert.Equal("Title Eight Two|8103 TT|2|2", (string)Site.Scalar("select title || '|' || call_no || '|' || subject_id || '|' || " +
                "(select string_agg(department_id::text, ',') from title_departments where title_id = " + t + ") from titles where title_id = " + t));
            Assert.Equal("", (string)site.Call("Library_booktitles", "DeleteBookTitle", "T", t));

            foreach (var kind in new[] { "Author", "Publisher" })
            {
                string table = kind.ToLower() + "s";
                Assert.Equal("", (string)site.Call("Library_booktitles", "_save" + kind + "s", 0, kind + " eight one"));
                int id = (int)Site.Scalar("select " + kind.ToLower() + "_id from " + table + " where " + kind.ToLower() + "_name = '" + kind + " Eight One'");
                Assert.Equal("", (string)site.Call("Library_booktitles", "_save" + kind + "s", id, kind + " eight two"));
                Assert.Equal(kind + " Eight Two", (string)Site.Scalar("select " + kind.ToLower() + "_name from " + table + " where " + kind.ToLower() + "_id = " + id));
                // DeleteBookTitle takes "T", "A" or "P", the first letter of the kind.
                Assert.Equal("", (string)site.Call("Library_booktitles", "DeleteBookTitle", kind.Substring(0, 1), id));
                Assert.Equal(0L, Site.Scalar("select count(*) from " + table + " where " + kind.ToLower() + "_id = " + id));
            }
        }

        [Fact]
        public void TitlesAuthorsAndPublishersInUseAreKept()
        {
            var site = new Site();
            Assert.NotEqual("", (string)site.Call("Library_booktitles", "DeleteBookTitle", "T", 1));
            Assert.NotEqual("", (string)site.Call("Library_booktitles", "DeleteBookTitle", "A", 1));
            Assert.NotEqual("", (string)site.Call("Library_booktitles", "DeleteBookTitle", "P", 1));
            Assert.Equal("Enter the title", (string)site.Call("Library_booktitles", "_saveTitles", 0, "1", " ", 0, ""));
            // An author name that already exists, typed in another case, is refused.
            Assert.NotEqual("", (string)site.Call("Library_booktitles", "_saveAuthors", 0, "thomas h. cormen"));
            Assert.Equal(3L, Site.Scalar("select (select count(*) from titles where title_id = 1) + (select count(*) from authors where author_id = 1) " +
                "+ (select count(*) from publishers where publisher_id = 1)"));
        }

        [Fact]
        public void SendsABookToBindingAndBack()
        {
            // The status is reset first, so the test starts from 'A' on every run.
            Site.Sql("update books set status = 'A' where acc_no = '810309'");
            var site = new Site();
            Assert.Contains("Library_bookbinding", site.Get("Library/bookbinding.aspx"));
            // "0810309", with a leading zero, finds copy 810309.
            Assert.Contains("<select id='ddlStatus' title='A'>", Html(site.Call("Library_bookbinding", "ShowBookDetails", "0810309")));
            Assert.Equal("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810309", "B", "A"));
            Assert.Contains("<select id='ddlStatus' title='B'>", Html(site.Call("Library_bookbinding", "ShowBookDetails", "810309")));
            Assert.Equal("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810309", "A", "B"));
            Assert.Equal("A", (string)Site.Scalar("select status::text from books where acc_no = '810309'"));
            Assert.Contains("Acc.No doesn't exists", Html(site.Call("Library_bookbinding", "ShowBookDetails", "8103999")));
        }

        [Fact]
        public void StatusChangeRules()
        {
            Site.Sql("update books set status = 'A' where acc_no = '810310'; update books set status = 'I' where acc_no = '810311'");
            var site = new Site();
            Assert.NotEqual("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810310", "B", "M"));
            Assert.NotEqual("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810310", "0", "A"));
            Assert.NotEqual("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810310", "I", "A"));
            Assert.NotEqual("", (string)site.Call("Library_bookbinding", "UpdateStatus", "810311", "B", "I"));
            Assert.Equal("AI", (string)Site.Scalar("select string_agg(status, '' order by acc_no) from books where acc_no in ('810310', '810311')"));
        }
    }
}
