/*
 * Covers journal subscriptions and the reports built on them: adding, editing and deleting
 * subscriptions, receiving issues, missing issues, expiring subscriptions, yearly payments,
 * mailing lists and back volumes. Subscribe drives the subscription page's SaveSubscription with a
 * fixed set of supplier and payment fields, then finds the new serial number by title. Dmy formats
 * dates for the page arguments. Most periods are set relative to today, so the running and
 * expiring checks hold on any day. Titles start with T8104, so lookups by name find only these
 * rows.
 */
using System;
using Xunit;

namespace CAP.Tests
{
    public class JournalsTests
    {
        // Adds a monthly subscription through the page (titleId 0: found by name or added); returns its serial no.
        static int Subscribe(Site site, string title, int dept, string from, string to, string amount, string coverage = "I", string jtype = "G")
        {
            // Serial 0 and title id 0 ask the page to add a subscription and to find or add the
            // title by name.
            Assert.Equal("", (string)site.Call("Library_subscription", "SaveSubscription", 0, 0, title, 3, 1, from, to, amount, "JL", "S-8104",
                1, "PHI Learning", jtype, coverage, "8104", "02/01/2020", dept, "Sri Sai Book Distributors", "Rs", "D", "8104 Mail Road", "T8104 Favour"));
            // Takes the highest serial for the title, so a repeat subscription to the same title
            // returns the newest one.
            return Convert.ToInt32(Site.Scalar("select max(s.serial_no) from subscriptions s join journals j using (journal_id) where j.journal_name = '" + title + "'"));
        }

        static string Dmy(DateTime d)
        {
            // The pages take dates as day/month/year.
            return d.ToString("dd/MM/yyyy");
        }

        [Fact]
        public void AddsEditsListsAndDeletesASubscription()
        {
            var site = new Site();
            // The page's list offers a none option with value 0.
            Assert.Contains("<option value=\"0\">- None -</option>", site.Get("Library/subscription.aspx"));
            // Runs from ten days ago to 300 days ahead, so the subscription is current.
            int sn = Subscribe(site, "T8104 Subscribed & Journal", 1, Dmy(DateTime.Today.AddDays(-10)), Dmy(DateTime.Today.AddDays(300)), "1500");
            Assert.Contains("T8104 Subscribed &amp; Journal</option>", (string)site.Call("Library_subscription", "FillTitles", "T8104 Subscribed"));

            // Saving with its serial edits the subscription: the amount becomes 1750, the currency
            // $, the publisher 0, and the address gains an ampersand.
            Assert.Equal("", (string)site.Call("Library_subscription", "SaveSubscription", sn, 0, "T8104 Subscribed & Journal", 3, 1,
                Dmy(DateTime.Today.AddDays(-10)), Dmy(DateTime.Today.AddDays(300)), "1750", "JL", "S-8104", 0, "", "T", "F", "", "", 1, "", "$", "-", "Box 5 & 6", ""));
            // Publisher 0 is stored as null, which comes back as DBNull.Value.
            Assert.Equal(DBNull.Value, Site.Scalar("select publisher_id from subscriptions where serial_no = " + sn));
            string list = (string)site.Call("Library_subscription", "FillSubscriptions", "C");
            Assert.Contains("<span>1750.00</span><span>$</span>", list);
            Assert.Contains("T8104 Subscribed &amp; Journal</td>", list);
            // The title attribute joins fields with ~ and escapes the ampersand.
            Assert.Contains("title=\"-~Box 5 &amp; 6~\"", list);
            Assert.Contains("_onDeleteClick(" + sn + ")", (string)site.Call("Library_subscription", "FillSubscriptions", "X"));
            Assert.Contains("_onDeleteClick(" + sn + ")", list);
            // Filter E leaves the current subscription out, while C, X and A list it.
            Assert.DoesNotContain("_onDeleteClick(" + sn + ")", (string)site.Call("Library_subscription", "FillSubscriptions", "E"));

            Assert.Equal("", (string)site.Call("Library_subscription", "DeleteSubscription", sn));
            // After deletion, even filter A omits it.
            Assert.DoesNotContain("_onDeleteClick(" + sn + ")", (string)site.Call("Library_subscription", "FillSubscriptions", "A"));
        }

        [Fact]
        public void ASubscriptionNeedsATitleAndAPeriodInOrder()
        {
            var site = new Site();
            // A title made of a single space counts as blank.
            Assert.Equal("Enter the journal/magazine title", (string)site.Call("Library_subscription", "SaveSubscription", 0, 0, " ", 3, 1,
                "01/01/2020", "31/12/2020", "0", "JL", "", 0, "", "G", "I", "", "", 1, "", "Rs", "-", "", ""));
            // A period whose end comes before its start is refused.
            Assert.Equal("The period ends before it begins", (string)site.Call("Library_subscription", "SaveSubscription", 0, 0, "T8104 Backwards", 3, 1,
                "01/01/2020", "31/12/2019", "0", "JL", "", 0, "", "G", "I", "", "", 1, "", "Rs", "-", "", ""));
        }

        [Fact]
        public void ReceivesAnIssueOfTheRunningSubscription()
        {
            var site = new Site();
            Assert.Contains("ctl00_CapPlaceHolder_ddlPeriod", site.Get("Library/journalnew.aspx"));
            int sn = Subscribe(site, "T8104 Received Journal", 2, Dmy(DateTime.Today.AddDays(-40)), Dmy(DateTime.Today.AddDays(300)), "900");
            int titleId = Convert.ToInt32(Site.Scalar("select journal_id from subscriptions where serial_no = " + sn));
            Assert.Contains("T8104 Received Journal", (string)site.Call("Library_journalnew", "FillTitles", 2, 3));

            // The search returns the receiving form: the hidden spnData joins fields with ~ and
            // ends with the subscription's serial, followed by the accessories list and the
            // escaped department name.
            string form = (string)site.Call("Library_journalnew", "SearchSubscription", 2, 3, titleId, "E & C E", "Monthly", "T8104 Received Journal");
            Assert.Contains("<span id='spnData' style='display:none'>1~I~1~JL~" + sn + "</span>", form);
            Assert.Contains("ddlAccessories", form);
            Assert.Contains("<td align='left'>E &amp; C E</td>", form);

            // The array mirrors SaveJournal's arguments; the issue is dated five days ago and
            // carries the serial sn.
            object[] issue = { 0, 2, "JL", "I", 3, Dmy(DateTime.Today.AddDays(-5)), "12", "4", "Ravi", titleId, 1, 1, "", "250", "CD", 1, sn, "Rs" };
            Assert.Equal("", (string)site.Call("Library_journalnew", "SaveJournal", issue));
            // Saving the same issue for the same date again is refused.
            Assert.Equal("The issue of this date has been received already", (string)site.Call("Library_journalnew", "SaveJournal", issue));
            // Exactly one row exists, stamped with today's received date and the CD accessory.
            Assert.Equal(1L, Site.Scalar("select count(*) from journal_issues where subscription_id = " + sn + " and accessories = 'CD' and received_date = current_date"));
        }

        [Fact]
        public void MissingIssuesAreTheSlotsOfThePeriodicityWithNoIssueReceived()
        {
            var site = new Site();
            Assert.Contains("divreport", site.Get("Library/rptmissingjournals.aspx"));
            int monthly = Subscribe(site, "T8104 Monthly Missing", 1, "01/01/2012", "31/12/2012", "100");
            // Records issues for the first two months of the year only.
            Site.Sql("insert into journal_issues (subscription_id, journal_id, entry_code, journal_date) select serial_no, journal_id, 'JL', d::date " +
                     "from subscriptions, unnest(array['2012-01-20', '2012-02-03']) d where serial_no = " + monthly);
            // Adds a second subscription to the same title with no issues at all, starting two
            // months before the year and running into it.
            Site.Sql("insert into subscriptions (journal_id, entry_code, periodicity_id, department_id, from_period, to_period) " +
                     "select journal_id, 'JL', 5, 1, '2011-11-01', '2012-10-31' from journals where journal_name = 'T8104 Monthly Missing'");

            string report = (string)site.Call("Library_rptmissingjournals", "ShowMissingJournals", 2012);
            // The monthly row lists slots 3 to 12, every month after the two received.
            Assert.Contains("Mar 2012, Apr 2012, May 2012, Jun 2012, Jul 2012, Aug 2012, Sep 2012, Oct 2012, Nov 2012, Dec 2012</td><td class='cellBorder' align='left'>3, 4, 5, 6, 7, 8, 9, 10, 11, 12<", report);
            // The second row's expected slots are three months apart and numbered from the start
            // of its period. The first slot falls before the year and is left out, so the in-year
            // slots are 2, 3 and 4.
            Assert.Contains("Feb 2012, May 2012, Aug 2012</td><td class='cellBorder' align='left'>2, 3, 4<", report);
            // A year with no subscriptions reports no data.
            Assert.Contains("No data found", (string)site.Call("Library_rptmissingjournals", "ShowMissingJournals", 1990));
        }

        [Fact]
        public void ExpiringListsRunningSubscriptionsEndingWithinTheDays()
        {
            var site = new Site();
            Assert.Contains("ctl00_CapPlaceHolder_ddlDays", site.Get("Library/subscriptionreport.aspx?rtype=S"));
            // Three end dates around an 8-day window: 5 days ahead, yesterday and 9 days ahead.
            Subscribe(site, "T8104 Ends In Five", 3, Dmy(DateTime.Today.AddDays(-300)), Dmy(DateTime.Today.AddDays(5)), "10");
            Subscribe(site, "T8104 Ended Yesterday", 3, Dmy(DateTime.Today.AddDays(-300)), Dmy(DateTime.Today.AddDays(-1)), "10");
            Subscribe(site, "T8104 Ends In Nine", 3, Dmy(DateTime.Today.AddDays(-300)), Dmy(DateTime.Today.AddDays(9)), "10");

            string report = (string)site.Call("Library_subscriptionreport", "ShowSubscriptions", 8);
            // Within 8 days the five-day subscription shows with 5 days left.
            Assert.Contains("T8104 Ends In Five</td><td>" + Dmy(DateTime.Today.AddDays(-300)) + "</td><td>" + Dmy(DateTime.Today.AddDays(5)) + "</td><td>5</td>", report);
            Assert.DoesNotContain("T8104 Ended Yesterday", report);
            // The one that ended yesterday is excluded, and nine days falls outside an 8-day
            // window.
            Assert.DoesNotContain("T8104 Ends In Nine", report);
            // With the window at 9 the nine-day subscription appears, so the bound is inclusive.
            Assert.Contains("T8104 Ends In Nine", (string)site.Call("Library_subscriptionreport", "ShowSubscriptions", 9));
        }

        [Fact]
        public void YearPaymentsAreTotalledByDepartment()
        {
            var site = new Site();
            Subscribe(site, "T8104 Year A", 1, "01/04/2011", "31/03/2012", "1000.50");
            Subscribe(site, "T8104 Year B", 1, "01/06/2011", "31/05/2012", "499.50");
            Subscribe(site, "T8104 Year C", 2, "01/01/2011", "31/12/2011", "300");
            Subscribe(site, "T8104 Year D", 2, "01/01/2010", "31/12/2010", "7000");
            // Department ids and names are passed as parallel arrays.
            int[] ids = { 1, 2, 3 };
            string[] names = { "CSE", "ECE", "MECH" };

            string all = (string)site.Call("Library_subscriptionreport", "ShowSubscriptionsByYear", 2011, 0, ids, names);
            // The CSE total is 1000.50 + 499.50 = 1500; both subscriptions begin in the year even
            // though they run into the next.
            Assert.Contains("<b>CSE Total</b></td><td align='right' class='cellBorder'><b>1500</b>", all);
            // ECE has only Year C at 300, since Year D lies wholly in the year before.
            Assert.Contains("<b>ECE Total</b></td><td align='right' class='cellBorder'><b>300</b>", all);
            // The grand total is 1500 + 300 = 1800.
            Assert.Contains("<b>Grand Total</b></td><td align='right' class='cellBorder'><b>1800</b>", all);
            // A department with no payments gets no total row.
            Assert.DoesNotContain("MECH Total", all);

            // Filtering by department 2 shows only its subscription and leaves out the grand
            // total.
            string ece = (string)site.Call("Library_subscriptionreport", "ShowSubscriptionsByYear", 2011, 2, new[] { 2 }, new[] { "ECE" });
            Assert.Contains("T8104 Year C", ece);
            Assert.DoesNotContain("T8104 Year A", ece);
            Assert.DoesNotContain("Grand Total", ece);
        }

        [Fact]
        public void MailingListShowsRunningSubscriptionsOfACoverageAndType()
        {
            var site = new Site();
            Subscribe(site, "T8104 Foreign Technical", 1, Dmy(DateTime.Today.AddDays(-3)), Dmy(DateTime.Today.AddDays(100)), "45", "F", "T");
            string report = (string)site.Call("Library_subscriptionreport", "ShowMailingAddress", "F", "T");
            Assert.Contains("T8104 Foreign Technical", report);
            // The amount shows two decimals and the currency. The "D" argument shows as DD beside
            // the favour text, followed by the address.
            Assert.Contains("45.00 Rs</td><td class='cellBorder'>DD, T8104 Favour</td><td class='cellBorder'>8104 Mail Road</td>", report);
            Assert.DoesNotContain("T8104 Foreign Technical", (string)site.Call("Library_subscriptionreport", "ShowMailingAddress", "I", "T"));
        }

        [Fact]
        public void AddsEditsAndDeletesABackVolumeFoundInTheReportForItsMonth()
        {
            Site.Sql("insert into journals (journal_name) values ('T8104 Bound Journal')");
            int titleId = Convert.ToInt32(Site.Scalar("select journal_id from journals where journal_name = 'T8104 Bound Journal'"));
            var site = new Site();
            Assert.Contains("T8104 Bound Journal", site.Get("Library/backvolumes.aspx"));
            Assert.Contains("ctl00_CapPlaceHolder_ddlMonth", site.Get("Library/backvolumesreport.aspx"));

            // Serial 0 adds a volume covering three months.
            Assert.Equal("", (string)site.Call("Library_backvolumes", "SaveBackVolume", 0, "V8104", titleId, 1, "BV8104", "01/03/2009", "31/05/2009", 3, 5, "F", "L"));
            int sn = Convert.ToInt32(Site.Scalar("select serial_no from back_volumes where volume_no = 'V8104'"));
            Assert.Contains("<td align='left'> 01/03/2009 - 31/05/2009</td>", (string)site.Call("Library_backvolumes", "ShowBackVolumes"));
            // The edit ends the span a month earlier and puts an ampersand in the volume number.
            Assert.Equal("", (string)site.Call("Library_backvolumes", "SaveBackVolume", sn, "V8104 & 5", titleId, 1, "BV8104", "01/03/2009", "30/04/2009", 3, 4, "F", "B"));
            Assert.Contains(">V8104 &amp; 5</td>", (string)site.Call("Library_backvolumes", "ShowBackVolumes"));

            // The report finds volumes by month; after the edit the span stops before May, so only
            // April still shows the volume.
            Assert.Contains("V8104", (string)site.Call("Library_backvolumesreport", "ShowReport", "Apr-2009"));
            Assert.DoesNotContain("V8104", (string)site.Call("Library_backvolumesreport", "ShowReport", "May-2009"));
            // An empty month renders no table cells.
            Assert.DoesNotContain("cellBorder", (string)site.Call("Library_backvolumesreport", "ShowReport", "Jan-1990"));

            Assert.Equal("", (string)site.Call("Library_backvolumes", "DeleteVolume", sn));
            Assert.DoesNotContain("V8104", (string)site.Call("Library_backvolumes", "ShowBackVolumes"));
            // A blank volume number is refused with this message.
            Assert.Equal("Enter the volume no and choose the title", (string)site.Call("Library_backvolumes", "SaveBackVolume", 0, "", titleId, 0, "", "", "", 0, 0, "I", "B"));
        }
    }
}
