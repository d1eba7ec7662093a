/*
 * Drives the running site over HTTP through Site, and reads the database directly through Db for
 * what the page does not show. Every test starts from the constructor, which clears the tables and
 * signs in. Parallel runs are turned off because all tests share one site and one database, and
 * each test's clean-up would wipe another's rows.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TestCategory.Tests;

/// <summary>
/// One test a job of the Test Category page, through the running site. Each starts from empty
/// tables and a signed-in user.
/// </summary>
public class TestCategoryPageTests
{
    /// <summary>
    /// Used both to sign in and as the UserId every audit row is expected to carry.
    /// </summary>
    private const int UserId = 7;

    private readonly Site site;

    public TestCategoryPageTests()
    {
        // The trigger is dropped first in case a failed run left it behind. tbTest rows are
        // cleared before the categories they point to by TestCatId.
        Db.Rows("DROP TRIGGER IF EXISTS DeleteFails; DELETE FROM tbTest; DELETE FROM tbTestCategory; DELETE FROM tbAuditData");
        site = new Site().SignIn(UserId);
    }

    /// <summary>
    /// The audit rows of one action: the signed-in user, the action's enum values, the record ids,
    /// 'tbTestCategory', 'Received', and a 24-hour time of this minute or the last (run.sh test
    /// sets a time zone where it is afternoon, so a 12-hour time shows).
    /// </summary>
    private static void AssertAudits(int action, params string[] recordIds)
    {
        // Ordering by AuditId keeps the rows in insertion order, so they line up with recordIds.
        var rows = Db.Rows("SELECT UserId, ActionCategory, RecordId, Operation, ActionComment, Status, AuditDateTime FROM tbAuditData WHERE ActionCategory = @value ORDER BY AuditId", action);
        // Compares only the first six columns; the time is checked on its own below. For example,
        // AssertAudits(0, "5") expects exactly one row: 7, 0, 5, tbTestCategory, 0, Received.
        Assert.Equal(recordIds.Select(id => new[] { $"{UserId}", $"{action}", id, "tbTestCategory", $"{action}", "Received" }), rows.Select(row => row[..6]));
        // Two candidate minutes, so a row written at 14:59:59 and checked at 15:00:01 still
        // matches the 14:59 candidate.
        var times = new[] { DateTime.Now, DateTime.Now.AddMinutes(-1) }.Select(time => time.ToString("MM/dd/yy HH:mm", CultureInfo.InvariantCulture));
        Assert.All(rows, row => Assert.Contains(row[6], times));
    }

    [Fact]
    public void SignInGateSendsAVisitorWithNoSessionToSignInFirst()
    {
        // A fresh Site has no session cookie yet.
        var visitor = new Site().Get(Site.PagePath);
        Assert.EndsWith("/frmLogin.aspx", visitor.Address.AbsolutePath);
        // Posts the form of the sign-in page it was sent to; after signing in, the site returns
        // the visitor to the page first asked for.
        visitor.Post(("txtUserId", "3"), ("btnSignIn", "Sign in"));
        Assert.EndsWith(Site.PagePath, visitor.Address.AbsolutePath);
        Assert.Contains("Test Category List", visitor.Html);
    }

    [Fact]
    public void ListShowsTheMessageOnAnEmptyTableAndTheGridOnceARowExists()
    {
        Assert.Contains("id=\"lblMsg\"", site.Html);
        Assert.DoesNotContain("id=\"gdvTestCategorys\"", site.Html);
        site.Add("Blood");
        Assert.Equal(new[] { "Blood" }, site.Get(Site.PagePath).Names);
        Assert.DoesNotContain("id=\"lblMsg\"", site.Html);
        // With the table renamed, the page's load fails and shows its load-error message. The
        // table is renamed back before the assert, so a failing assert cannot leave it renamed.
        Db.Rows("RENAME TABLE tbTestCategory TO tbTestCategoryAway");
        site.Get(Site.PagePath);
        Db.Rows("RENAME TABLE tbTestCategoryAway TO tbTestCategory");
        Assert.Contains("Test Categories Could Not Be Loaded.", site.Html);
    }

    [Fact]
    public void SortOrdersByTheClickedColumnAndASecondClickReversesIt()
    {
        // Rows are added out of name order. The first Sort click then gives descending order and
        // the second gives ascending.
        site.Add("Cardio").Add("Blood").Add("Derma").Get(Site.PagePath);
        Assert.Equal(new[] { "Derma", "Cardio", "Blood" }, site.Event("gdvTestCategorys", "Sort$TestCatNm").Names);
        Assert.Equal(new[] { "Blood", "Cardio", "Derma" }, site.Event("gdvTestCategorys", "Sort$TestCatNm").Names);
    }

    [Fact]
    public void PagingShowsTheRowsPastThePageSizeOnTheSecondPage()
    {
        // Zero-padding makes text order match number order, e.g. Category 02 before Category 10.
        var names = Enumerable.Range(1, 11).Select(i => $"Category {i:00}").ToArray();
        foreach (var name in names)
        {
            site.Add(name);
        }
        // Only ten rows fit on the first page; the eleventh appears on page 2.
        Assert.Equal(names[..10], site.Names);
        Assert.Equal(names[10..], site.Event("gdvTestCategorys", "Page$2").Names);
        site.Get(Site.PagePath).Event("gdvTestCategorys", "Sort$TestCatNm");
        // Sorted descending, Category 11 down to Category 02 fill page 1, leaving only Category 01
        // on page 2.
        Assert.Equal(names[..1], site.Event("gdvTestCategorys", "Page$2").Names);
    }

    [Fact]
    public void AddSavesTheRowWithItsAuditRowAndRefusesTheSameNameAgain()
    {
        site.Add("Blood", "rdbtnMultiple", "blood tests");
        Assert.Contains("Record Saved Successfully.", site.Html);
        Assert.Matches(">Blood</a>\\s*</td><td>blood tests</td><td>Multiple</td>", site.Html);
        AssertAudits(0, Db.Id("Blood"));
        // Snapshot of open connections taken before three refused saves; the count must not grow
        // past it.
        var connections = Db.Connections();
        site.Add("Blood").Add("Blood").Add("Blood");
        Assert.Contains("TestType Already Exist!", site.Html);
        Assert.True(Db.Connections() <= connections, "a refused save keeps its connection");
        // A 501-character description makes the insert fail, giving the not-saved message.
        site.Add("Serum", "rdbtnSingle", new string('x', 501));
        Assert.Contains("Record Not Saved.", site.Html);
        Assert.Equal(new[] { "Blood" }, site.Get(Site.PagePath).Names);
        // Still one audit row, because neither refused nor failed saves write one.
        AssertAudits(0, Db.Id("Blood"));
    }

    [Fact]
    public void EditFillsTheFormUpdatesTheRowAndRefusesAnotherCategorysName()
    {
        site.Add("Blood", "rdbtnMultiple", "blood tests").Add("Urine");
        // Posts the name link's own postback, which fills the edit form.
        site.ClickName("Blood");
        Assert.Contains("value=\"Blood\" name=\"txtUpdateTestCatNm\"", site.Html);
        Assert.Matches("id=\"txtUpdateTestCatDesc\">\\s*blood tests</textarea>", site.Html);
        Assert.Contains("value=\"rdbtneditMultiple\" checked=\"checked\"", site.Html);
        site.Post(("txtUpdateTestCatNm", "Serum"), ("txtUpdateTestCatDesc", "serum tests"), ("EditQuantity", "rdbtneditSingle"), ("btnUpdateTestCategory", "Update"));
        Assert.Contains("Record Updated Successfully.", site.Html);
        Assert.Matches(">Serum</a>\\s*</td><td>serum tests</td><td>Single</td>", site.Html);
        AssertAudits(1, Db.Id("Serum"));
        var connections = Db.Connections();
        for (var i = 0; i < 3; i++)
        {
            // Each round reopens Serum and tries to take Urine, another category's name.
            site.ClickName("Serum").Post(("txtUpdateTestCatNm", "Urine"), ("btnUpdateTestCategory", "Update"));
            Assert.Contains("TestType Already Exist!", site.Html);
        }
        Assert.True(Db.Connections() <= connections, "a refused update keeps its connection");
        // Keeping its own name passes the duplicate check, so the failure here comes from the
        // over-long description.
        site.ClickName("Serum").Post(("txtUpdateTestCatNm", "Serum"), ("txtUpdateTestCatDesc", new string('x', 501)), ("btnUpdateTestCategory", "Update"));
        Assert.Contains("Record Not Updated.", site.Html);
        Assert.Equal(new[] { "Serum", "Urine" }, site.Get(Site.PagePath).Names);
    }

    [Fact]
    public void DeleteRemovesCheckedRowsAndKeepsOneThatATestUses()
    {
        site.Add("Blood").Add("Urine").Add("Serum");
        string blood = Db.Id("Blood"), urine = Db.Id("Urine");
        // A tbTest row pointing at Urine marks that category as in use.
        Db.Rows("INSERT INTO tbTest (TestNm, TestCatId) VALUES ('Haemoglobin', @value)", urine);
        // "on" is the value a checked box posts; RowBox supplies the box's form name.
        site.Post((site.RowBox("Blood"), "on"), (site.RowBox("Urine"), "on"), ("btnDeleteTestCategory", "Delete"));
        Assert.Contains("Cannot Delete Urine Because It is in used", site.Html);
        Assert.Equal(new[] { "Urine", "Serum" }, site.Names);
        AssertAudits(2, blood);
        // The trigger makes every delete on tbTestCategory raise an error, whether or not the
        // category is used. The page still reports it with the in-use message.
        Db.Rows("CREATE TRIGGER DeleteFails BEFORE DELETE ON tbTestCategory FOR EACH ROW SIGNAL SQLSTATE '45000'");
        site.Post((site.RowBox("Serum"), "on"), ("btnDeleteTestCategory", "Delete"));
        Db.Rows("DROP TRIGGER DeleteFails");
        Assert.Contains("Cannot Delete Serum Because It is in used", site.Html);
    }

    [Fact]
    public void CheckAllWiresEveryRowBoxToChildClickOnBindAndOnPostback()
    {
        site.Add("Blood").Add("Urine");
        // Checks one page from a plain load and one from a postback. The repeated "Blood" is
        // refused as a duplicate, so both pages show the same two rows.
        foreach (var page in new[] { site.Get(Site.PagePath).Html, site.Add("Blood").Html })
        {
            var header = Regex.Match(page, "id=\"([^\"]*ChkAll[^\"]*)\"").Groups[1].Value;
            var boxes = Regex.Matches(page, "<input [^>]*\\$Chk\"[^>]*>").Select(m => m.Value).ToArray();
            Assert.Equal(2, boxes.Length);
            // Each row box must call ChildClick with the header box's id.
            Assert.All(boxes, box => Assert.Contains($"onclick=\"javascript:ChildClick(this,&#39;{header}&#39;);\"", box));
        }
    }
}
