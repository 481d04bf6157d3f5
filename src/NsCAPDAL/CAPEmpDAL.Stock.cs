using System;
using System.Data;

namespace NsCAPDAL
{
    // Data layer: members called only from stock pages.
    public partial class CAPEmpDAL
    {
        // Library_BarcodeGeneration: accno is the accession no (the bars), acc_no the title's call no (small line).
        // A range takes the serials fromNo..toNo of one prefix; a list (commas, spaces or lines) keeps its order.
        public DataTable AccessionNoSearch(int fromNo, int toNo, string prefix, string accNos)
        {
            string select = "select b.acc_no as accno, t.call_no as acc_no from books b " +
                "join book_editions e on e.edition_id = b.edition_id join titles t on t.title_id = e.title_id ";
            if (!string.IsNullOrEmpty(accNos))
            {
                string[] list = accNos.Split(new[] { ',', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                return Db.Table(select + "join unnest(@p0::text[]) with ordinality l(acc, n) on l.acc = b.acc_no order by l.n", (object)list);
            }
            return Db.Table(select + "where b.acc_prefix = @p0 and b.acc_serial between @p1 and @p2 order by b.acc_serial",
                prefix ?? "", fromNo, toNo);
        }

        // stockverify: the books that should be on the shelves (lost and withdrawn copies are not).
        public DataTable GetAccNos()
        {
            try
            {
                return Db.Table(
                    "select b.acc_no as AccNo, t.title as Title, " + TitleAuthors + " as Authors, " +
                    "coalesce(p.publisher_name, '') as PublisherName, e.cost as Cost, e.currency as Currency " +
                    "from books b join book_editions e on e.edition_id = b.edition_id join titles t on t.title_id = e.title_id " +
                    "left join publishers p on p.publisher_id = e.publisher_id where b.status not in ('L', 'W') " +
                    "order by b.acc_prefix, b.acc_serial");
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
