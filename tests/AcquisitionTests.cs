using System.Collections.Generic;
using Xunit;

namespace CAP.Tests
{
    // Acquisition area; seeded rows use ids and names with the prefix 8105.
    public class AcquisitionTests
    {
        /// <summary>
        /// insertUpdtSupplier answers "" on success and a message otherwise. Id 0 adds a row, and
        /// the name is stored in title case: "acq8105 book house" is read back as 'Acq8105 Book
        /// House'.
        /// </summary>
        [Fact]
        public void SupplierIsAddedEditedAndDeleted()
        {
            var site = new Site();
            Assert.Contains("BooksSuppliers.getBookSupplDtes", site.Get("Library/BooksSuppliers.aspx"));
            // A name of one space counts as blank and is refused with this exact message, so
            // changing the wording breaks the test.
            Assert.Equal("Enter the supplier name", (string)site.Call("BooksSuppliers", "insertUpdtSupplier", 0, " ", "", "", "", "", "B", "-"));

            Assert.Equal("", (string)site.Call("BooksSuppliers", "insertUpdtSupplier", 0, "acq8105 book house", "Abids", "040-1", "a@b.in", "Ravi", "B", "-"));
            int id = (int)Site.Scalar("select supplier_id from suppliers where supplier_name = 'Acq8105 Book House'");
            // The same id updates the row instead of adding one. The "W" given last reappears in
            // the edit link of the list filtered by "M".
            Assert.Equal("", (string)site.Call("BooksSuppliers", "insertUpdtSupplier", id, "acq8105 magazines", "Abids", "040-1", "a@b.in", "Ravi", "M", "W"));
            Assert.Contains("OnEditClick(this," + id + ",'W')", (string)site.Call("BooksSuppliers", "getBookSupplDtes", true, true, "M"));
            Assert.Equal("", (string)site.Call("BooksSuppliers", "insertUpdtSupplier", 0, "acq8105 pages & co", "Door 4 < 5", "040-2", "", "", "B", "-"));
            Assert.Contains("<td>Acq8105 Pages &amp; Co</td><td>Door 4 &lt; 5</td>", (string)site.Call("BooksSuppliers", "getBookSupplDtes", true, true, "B"));
            // Removed directly so that, with the first supplier renamed to type "M", no Acq8105
            // row of type "B" is left.
            Site.Sql("delete from suppliers where supplier_name = 'Acq8105 Pages & Co'");
            Assert.DoesNotContain("Acq8105", (string)site.Call("BooksSuppliers", "getBookSupplDtes", true, true, "B"));

            var visitor = new Site(false);
            Assert.Contains("sign in", (string)visitor.Call("BooksSuppliers", "DelSupplier", id));
            Assert.Contains("sign in", (string)visitor.Call("BooksSuppliers", "insertUpdtSupplier", id, "acq8105 renamed", "", "", "", "", "B", "-"));
            Assert.Equal("Acq8105 Magazines", Site.Scalar("select supplier_name from suppliers where supplier_id = " + id));
            Assert.Equal("", (string)site.Call("BooksSuppliers", "DelSupplier", id));
            Assert.Equal(0L, Site.Scalar("select count(*) from suppliers where supplier_id = " + id));
            // Seed suppliers 1 and 3 cannot be deleted. For 3 the message must mention
            // subscriptions, and the row must stay.
            Assert.NotEqual("", (string)site.Call("BooksSuppliers", "DelSupplier", 1));
            Assert.Contains("subscriptions", (string)site.Call("BooksSuppliers", "DelSupplier", 3));
            Assert.Equal(1L, Site.Scalar("select count(*) from suppliers where supplier_id = 3"));
        }

        [Fact]
        public void EquipmentIsAddedEditedAndDeleted()
        {
            var site = new Site();
            Assert.Contains("Library_equipment.ShowEquipments", site.Get("Library/equipment.aspx"));
            Assert.Equal("", (string)site.Call("Library_equipment", "SaveLibEquipment", 0, "Acq8105 scanner", "A4", "Sai", "S1", "D1", "05/03/2024", "", true));
            int id = (int)Site.Scalar("select equipment_id from library_equipment where equip_description = 'Acq8105 scanner'");
            Assert.Equal("", (string)site.Call("Library_equipment", "SaveLibEquipment", id, "Acq8105 scanner", "A3 & A4", "Sai", "S1", "D1", "", "old", false));
            string list = (string)site.Call("Library_equipment", "ShowEquipments", true, true);
            Assert.Contains("<td>A3 &amp; A4</td>", list);
            Assert.Contains("_onDeleteClick(" + id + ")", list);
            Assert.Equal(1L, Site.Scalar("select count(*) from library_equipment where equipment_id = " + id + " and not in_use and install_date is null"));

            Assert.Contains("sign in", (string)new Site(false).Call("Library_equipment", "DeleteLibEquipment", id));
            Assert.Equal("", (string)site.Call("Library_equipment", "DeleteLibEquipment", id));
            Assert.DoesNotContain("Acq8105", (string)site.Call("Library_equipment", "ShowEquipments", true, true));
        }

        [Fact]
        public void PartialReceiptLowersThePendingQuantity()
        {
            // PO 8105 is seeded with one item: title 3, author 8, publisher 3, no volume, 5
            // ordered at 1045 each.
            Site.Sql("insert into purchase_orders (po_id, po_number, po_date, supplier_id) values (8105, 'ACQ/8105', '2024-03-01', 2); " +
                     "insert into purchase_order_items (po_id, title_id, author_id, publisher_id, volume, req_qty, unit_rate) values (8105, 3, 8, 3, '', 5, 1045)");
            var site = new Site();
            Assert.Contains("getPODdl()", site.Get("Library/LibraryReceipts.aspx"));
            Assert.Contains("<option value='8105'>ACQ/8105</option>", (string)site.Call("LibraryReceipts", "getPOddl"));
            Assert.Contains("id='rQty0' disabled='disabled' style='width:60%' value='5'", (string)site.Call("LibraryReceipts", "getPODetails", 8105, true));

            // Items are '*'-separated (title*author*publisher*volume*qty) and end with '|'. This
            // receives 2 of the 5, for 2090 = 2 × 1045.
            Assert.Equal("", (string)site.Call("LibraryReceipts", "saveReceipt", 8105, "01/03/2024", "3*8*3**2|", "B8105", 2090, 10));
            // Pending is now 5 − 2 = 3.
            Assert.Contains("value='3'", (string)site.Call("LibraryReceipts", "getPODetails", 8105, true));
            Assert.NotEqual("", (string)site.Call("LibraryReceipts", "saveReceipt", 8105, "01/03/2024", "3*8*3**4|", "B8105", 4180, 0));
            Assert.Equal(2L, Site.Scalar("select sum(rec_qty) from library_receipt_items i join library_receipts r using (receipt_id) where r.po_id = 8105"));
        }

        [Fact]
        public void BudgetEntryIsSavedAndListedBetweenTwoDates()
        {
            // Two seeded entries, dated 10 Feb and 1 Apr 2019, bracket the February search below.
            Site.Sql("insert into library_budget (serial_no, budget_date, amount, area_id, dept_type, coverage, remarks) values " +
                     "(81051, '2019-02-10', 5000, 202, '-', 'F', 'acq8105 foreign journals'), (81052, '2019-04-01', 7000, 201, '-', '-', 'acq8105 april')");
            var site = new Site();
            // Dates are typed day first. "radMain" is saved as dept_type 'M', and the amount keeps
            // its paise.
            string page = site.Post("Library/libbudget.aspx", new Dictionary<string, string>
            {
                ["txtDate"] = "15/02/2019", ["txtAmount"] = "150000.55", ["ddlArea"] = "2", ["DeptType"] = "radMain",
                ["txtRemarks"] = "acq8105 ece books", ["btnSave"] = "Save"
            });
            Assert.Contains("Transaction completed successfully", page);
            Assert.Equal(1L, Site.Scalar("select count(*) from library_budget where remarks = 'acq8105 ece books' and area_id = 2 and dept_type = 'M' and amount = 150000.55"));

            // 1–28 Feb takes the seeded 10 Feb entry and the one saved for 15 Feb, but not the
            // April one.
            page = site.Post("Library/libbudget.aspx", new Dictionary<string, string> { ["txtFrom"] = "01/02/2019", ["txtTo"] = "28/02/2019", ["btnSearch"] = "Search" });
            Assert.Contains("acq8105 foreign journals", page);
            Assert.Contains("acq8105 ece books", page);
            Assert.DoesNotContain("acq8105 april", page);

            page = site.Post("Library/libbudget.aspx", new Dictionary<string, string> { ["txtFrom"] = "01/01/2001", ["txtTo"] = "31/01/2001", ["btnSearch"] = "Search" });
            Assert.Contains("No budget entries between these dates", page);
        }

        [Fact]
        public void BookBankMembershipIsSavedAndCleared()
        {
            // Three students share branch 3, semester 7 and section 2, which is the group listed
            // and saved below.
            Site.Sql("insert into students (student_id, roll_no, student_name, course_id, branch_id, semester_id, section_id) values " +
                     "(81051, '8105A1', 'Acq One', 1, 3, 7, 2), (81052, '8105A2', 'Acq Two', 1, 3, 7, 2), (81053, '8105A3', 'Acq Three', 1, 3, 7, 2)");
            var site = new Site();
            Assert.Contains("ddlCBSSemester", site.Get("Library/bookbank.aspx"));
            Assert.DoesNotContain("checked='checked'", (string)site.Call("Library_bookbank", "ShowStudents", 3, 7, 2));

            Assert.Equal("", (string)site.Call("Library_bookbank", "SaveBookbankStudents", 3, 7, 2, "81051,81053", false));
            string list = (string)site.Call("Library_bookbank", "ShowStudents", 3, 7, 2);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(list, "checked='checked'").Count);
            Assert.Contains("<td title='81052'>", list);

            // An empty list with true clears the whole group. Student 2 must keep its flag.
            Assert.Equal("", (string)site.Call("Library_bookbank", "SaveBookbankStudents", 3, 7, 2, "", true));
            Assert.Equal(0L, Site.Scalar("select count(*) from students where student_id between 81051 and 81053 and book_bank"));
            Assert.Equal(true, Site.Scalar("select book_bank from students where student_id = 2"));
        }

        [Fact]
        public void ProjectIsAddedEditedAndDeleted()
        {
            var site = new Site();
            Assert.Contains("Library_projectdetails.getProjDetails", site.Get("Library/projectdetails.aspx"));
            Assert.Contains("<option value='E1004'>Ramesh Naidu</option>", (string)site.Call("Library_projectdetails", "getGuides", 1));

            // The guide is passed as "id-name", and id 0 adds the project.
            Assert.Equal("", (string)site.Call("Library_projectdetails", "insertUpdtProject", 0, 2, 1, 1, 2025, "Acq8105 shelf", "E1004-Ramesh Naidu", "A, B", "Campus"));
            int id = (int)Site.Scalar("select sl_no from projects where title = 'Acq8105 shelf'");
            Assert.Equal("", (string)site.Call("Library_projectdetails", "insertUpdtProject", id, 3, 1, 1, 2024, "Acq8105 shelf", "E1001-Dr. Venkat Rao", "A, B, C", "Campus & Lab"));
            Assert.Equal("3*Dr. Venkat Rao*A, B, C*Computer Science and Engineering*2024*Acq8105 shelf*1*Campus & Lab",
                         (string)site.Call("Library_projectdetails", "getProjDetBySNO", id));
            Assert.Contains("<td>Acq8105 shelf</td><td>Campus &amp; Lab</td><td><span class='spanLink' onclick='OnEditClick(" + id + ")'",
                            (string)site.Call("Library_projectdetails", "getProjDetails", true, true));
            var visitor = new Site(false);
            Assert.Contains("sign in", (string)visitor.Call("Library_projectdetails", "DelProject", id));
            Assert.Contains("sign in", (string)visitor.Call("Library_projectdetails", "insertUpdtProject", 0, 2, 1, 1, 2025, "Acq8105 visitor", "E1004-Ramesh Naidu", "A", "X"));
            Assert.Equal(0L, Site.Scalar("select count(*) from projects where title = 'Acq8105 visitor'"));

            Assert.Equal("", (string)site.Call("Library_projectdetails", "DelProject", id));
            Assert.DoesNotContain("Acq8105", (string)site.Call("Library_projectdetails", "getProjDetails", true, true));
        }
    }
}
