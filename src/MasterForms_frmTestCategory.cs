/*
 * Runs an ASP.NET admin page that lists, adds, edits and deletes test categories through one
 * stored procedure, sp_tbTestCategory, whose @flag input picks the action (here 2 lists, 3 reads
 * one, 1 adds, 5 updates, 4 deletes). Page_Load checks the session and does the first bind; grid
 * events then sort, page, open the edit popup or delete the checked rows, and the two popup
 * buttons post the add and edit forms. Every database call goes through the shared dbobj: open,
 * eight indexed parameters, execute, read the output slots, then dispose in finally. ViewState
 * carries the sort expression, the toggled direction and the id being edited across postbacks.
 * Successful writes add an audit entry, and results reach the user as startup-script alerts.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Web;
using System.Web.SessionState;
using System.Web.Caching;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using global::System.Runtime.CompilerServices;
using global::System.CodeDom.Compiler;
using global::AjaxControlToolkit;
using System.Data.Common;

/// <summary>
/// Implements IRequiresSessionState so Session is available, which Page_Load needs for the UserId
/// and UserRole check and the audit calls need for UserId.
/// </summary>
public class MasterForms_frmTestCategory : System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    
    protected global::System.Web.UI.WebControls.Label lblTestCategoryList;
    
    protected global::System.Web.UI.WebControls.Label lblMsg;
    
    protected global::System.Web.UI.WebControls.GridView gdvTestCategorys;
    
    protected global::System.Web.UI.WebControls.Button btnAddTestCategory;
    
    protected global::System.Web.UI.WebControls.Button btnDeleteTestCategory;
    
    protected global::System.Web.UI.WebControls.Button btnShowPopup;
    
    protected global::AjaxControlToolkit.ModalPopupExtender mdlPopupNewTestCategory;
    
    /// <summary>
    /// Shown from RowCommand only after GetCategoryDetails has filled the edit fields, so the popup
    /// opens already holding the chosen category's values.
    /// </summary>
    protected global::AjaxControlToolkit.ModalPopupExtender mdlPopupUpdateTestCategory;

    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }

    
    protected global::System.Web.UI.UpdatePanel upTestCategoryMaster;
    
    protected global::System.Web.UI.WebControls.Label lblEnterTestCategory;
    
    protected global::System.Web.UI.WebControls.Label lblEnterTestCategoryName;
    
    protected global::System.Web.UI.WebControls.Label lblcTestCategory;
    
    protected global::System.Web.UI.WebControls.TextBox txtTestCatNm;
    
    protected global::System.Web.UI.WebControls.Label Label11;
    
    protected global::System.Web.UI.WebControls.RadioButton rdbtnSingle;
    
    protected global::System.Web.UI.WebControls.RadioButton rdbtnMultiple;
    
    protected global::System.Web.UI.WebControls.Label lblEnterDescription;
    
    protected global::System.Web.UI.WebControls.TextBox txtTestCatDesc;
    
    protected global::System.Web.UI.WebControls.Button btnSaveTestCategory;
    
    protected global::System.Web.UI.WebControls.Button btnCancel;
    
    protected global::System.Web.UI.UpdatePanel upTestCategoryInfo;
    
    protected global::System.Web.UI.WebControls.Panel pnlTestCategory;
    
    protected global::System.Web.UI.WebControls.Panel pnlNewTestCategory;
    
    protected global::System.Web.UI.WebControls.Label lblUpdateTestCategory;
    
    protected global::System.Web.UI.WebControls.Label lblUpdateTestCategoryName;
    
    protected global::System.Web.UI.WebControls.Label lblcuTestCategory;
    
    protected global::System.Web.UI.WebControls.TextBox txtUpdateTestCatNm;
    
    protected global::System.Web.UI.WebControls.Label Label1;
    
    protected global::System.Web.UI.WebControls.RadioButton rdbtneditSingle;
    
    protected global::System.Web.UI.WebControls.RadioButton rdbtneditMultiple;
    
    protected global::System.Web.UI.WebControls.Label lblUpdateDesc;
    
    protected global::System.Web.UI.WebControls.TextBox txtUpdateTestCatDesc;
    
    protected global::System.Web.UI.WebControls.Button btnUpdateTestCategory;
    
    protected global::System.Web.UI.WebControls.Button btnUpdateCancel;
    
    protected global::System.Web.UI.UpdatePanel upUpdateTestCategory;
    
    protected global::System.Web.UI.WebControls.Panel pnlUTestCategory;
    
    protected global::System.Web.UI.WebControls.Panel pnlUpdateTestCategory;
    
    protected global::AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender1;
    
    protected global::AjaxControlToolkit.RoundedCornersExtender RoundedCornersExtender2;
    
    /// <summary>
    /// One data helper shared by every method; each use runs Open, CreateParameters(8),
    /// AddParameters for indexes 0 to 7, executes, reads Parameters[5..7] if needed, and disposes
    /// in finally, so every method opens it again before use.
    /// </summary>
    private AccessDB dbobj = new AccessDB();

    private int newcatid;

    private string stroperation = "";

    protected void Page_Load(object sender, System.EventArgs e) {
        // A request with an empty session or without UserId or UserRole is sent to the login page.
        if (((Session.Count == 0) 
                    || ((Session["UserId"] == null) 
                    || (Session["UserRole"] == null)))) {
            Response.Redirect("~/frmLogin.aspx");
        }
        if (!this.Page.IsPostBack) {
            // The sortOrder getter calls ToString on this entry, so it must exist before any sort;
            // ViewState keeps it for all later postbacks.
            this.ViewState["sortOrder"] = "";
            this.BindTestCategoryData("", "");
            this.ViewState["TestCatID"] = "";
        }
    }

    /// <summary>
    /// Each read flips the stored direction: "desc" becomes "asc", and anything else, including the
    /// initial "", becomes "desc". For example, the first sort after load gives "desc", the next
    /// "asc". Saves, updates and deletes also read it when they rebind, so they flip it too.
    /// </summary>
    public string sortOrder {
        get {
            if ((this.ViewState["sortOrder"].ToString() == "desc")) {
                this.ViewState["sortOrder"] = "asc";
            }
            else {
                this.ViewState["sortOrder"] = "desc";
            }
            return this.ViewState["sortOrder"].ToString();
        }
        set {
            this.ViewState["sortOrder"] = value;
        }
    }

    private void BindTestCategoryData(string sortExp, string sortDir) {
        try {
            // Paging binds again with this expression and the stored direction, so a page change
            // keeps the order of the list it pages through.
            this.ViewState["sortExp"] = sortExp;
            // Unbinds the grid first, so an empty result or an error leaves no rows from an
            // earlier bind.
            this.gdvTestCategorys.DataSource = null;
            this.gdvTestCategorys.DataBind();
            System.Data.DataSet dstestcategory = new System.Data.DataSet();
            dbobj.dbManager.Open();
            // Every call to the procedure sends the same eight parameters in the same order;
            // inputs that the chosen flag does not use still get placeholder values.
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 2, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@TestCatId", 0, "Input", 0);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", "temp", "Input", 0);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", 0, "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Quantity", 0, "Input", 0);
            // Output slots sized 150; save, update and delete read them back by index after the
            // call, as Parameters[5], [6] and [7].
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", "Output", 150);
            dstestcategory = dbobj.dbManager.ExecuteDataSet(System.Data.CommandType.StoredProcedure, "sp_tbTestCategory");
            // An empty DataSet and a table with no rows are handled the same way: the grid is
            // hidden and lblMsg is shown.
            if ((dstestcategory.Tables.Count != 0)) {
                if ((dstestcategory.Tables[0].Rows.Count > 0)) {
                    System.Data.DataView dv = new System.Data.DataView();
                    dv = dstestcategory.Tables[0].DefaultView;
                    this.gdvTestCategorys.Visible = true;
                    if ((sortExp != string.Empty)) {
                        // The DataView sorts by "expression direction"; for example, sortExp
                        // "TestCatNm" with sortDir "desc" gives "TestCatNm desc".
                        dv.Sort = string.Format("{0} {1}", sortExp, sortDir);
                    }
                    this.gdvTestCategorys.DataSource = dv;
                    this.gdvTestCategorys.DataBind();
                    this.lblMsg.Visible = false;
                }
                else {
                    this.gdvTestCategorys.Visible = false;
                    this.lblMsg.Visible = true;
                }
            }
            else {
                this.gdvTestCategorys.Visible = false;
                this.lblMsg.Visible = true;
            }
        }
        catch (System.Exception ex) {
            // Any failure, including in opening the connection, ends here, and the alert replaces
            // the list.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "LoadMessage", "<script language=\"javascript\">alert(\'Test Categories Could Not Be Loaded. \');</script>", false);
        }
        finally {
            // Runs on every path, so the connection is released after each bind.
            this.ViewState["TestCatID"] = "";
            this.dbobj.dbManager.Dispose();
        }
    }

    private void GetCategoryDetails(int testcatid) {
        try {
            System.Data.DataSet dstestcategorydetails = new System.Data.DataSet();
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 3, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@TestCatId", testcatid, "Input", 0);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", "temp", "Input", 0);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", 0, "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Quantity", 0, "Input", 0);
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", "Output", 150);
            dstestcategorydetails = dbobj.dbManager.ExecuteDataSet(System.Data.CommandType.StoredProcedure, "sp_tbTestCategory");
            if (((dstestcategorydetails.Tables.Count != 0) 
                        && (dstestcategorydetails.Tables[0].Rows.Count != 0))) {
                this.txtUpdateTestCatNm.Text = System.Convert.ToString(dstestcategorydetails.Tables[0].Rows[0]["TestCatNm"]).Trim();
                this.txtUpdateTestCatDesc.Text = System.Convert.ToString(dstestcategorydetails.Tables[0].Rows[0]["TestCatDescription"]).Trim();
                // An empty Quantity leaves both edit radios as they were; "1" checks Single, and
                // any other value checks Multiple.
                if ((System.Convert.ToString(dstestcategorydetails.Tables[0].Rows[0]["Quantity"]) != "")) {
                    if ((System.Convert.ToString(dstestcategorydetails.Tables[0].Rows[0]["Quantity"]) == "1")) {
                        this.rdbtneditSingle.Checked = true;
                        this.rdbtneditMultiple.Checked = false;
                    }
                    else {
                        this.rdbtneditSingle.Checked = false;
                        this.rdbtneditMultiple.Checked = true;
                    }
                }
            }
        }
        catch (System.Exception ex) {
        }
        finally {
            this.dbobj.dbManager.Dispose();
        }
    }

    private void fnSaveTestCategory() {
        string strErrMesg = string.Empty;
        string testcategoryask = string.Empty;
        // Stays 0 when neither radio is checked; Single sends 1 and Multiple sends 2, the same
        // codes that GetCategoryDetails reads back.
        int Quantity = 0;
        if (this.rdbtnSingle.Checked) {
            Quantity = 1;
        }
        else {
            if (this.rdbtnMultiple.Checked) {
                Quantity = 2;
            }
        }
        try {
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 1, "Input", 0);
            dbobj.dbManager.AddParameters(1, "@TestCatId", "0", "Input", 0);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", this.txtTestCatNm.Text, "Input", 0);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", this.txtTestCatDesc.Text, "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Quantity", Quantity, "Input", 0);
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", "Output", 150);
            dbobj.dbManager.ExecuteNonQuery(System.Data.CommandType.StoredProcedure, "sp_tbTestCategory");
            // @ResultId is read as trimmed text: "1" is success and "2" is a duplicate name.
            if ((this.dbobj.dbManager.Parameters[5].Value.ToString().Trim() == "1")) {
                if ((this.dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")) {
                    // Parsed only when not empty, so a missing id leaves newcatid at its earlier
                    // value instead of throwing.
                    this.newcatid = System.Convert.ToInt32(this.dbobj.dbManager.Parameters[6].Value.ToString().Trim());
                }
                if ((this.dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")) {
                    this.stroperation = this.dbobj.dbManager.Parameters[7].Value.ToString().Trim();
                }
                clsFunction objAudit = new clsFunction();
                // Audit time is formatted as a 24-hour "MM/dd/yy HH:mm" string. For example, 14:05
                // on March 9 2024 gives "03/09/24 14:05".
                string AuditDateTime = System.DateTime.Now.ToString("MM/dd/yy HH:mm");
                // The audit entry takes the session user id, the time string, the ADD_TESTCATEGORY
                // category, the new id and the operation text, all converted to int where the call
                // needs numbers.
                objAudit.Insert_AuditData(System.Convert.ToInt32(Session["UserId"]), AuditDateTime, System.Convert.ToInt32(clsFunction.eActionCategory.ADD_TESTCATEGORY), this.newcatid, stroperation, System.Convert.ToInt32(clsFunction.eActionComment.TESTCATEGORY_ADD), "Received");
                // Hides both popup panels on the client through inline display style, before the
                // alert runs.
                this.pnlNewTestCategory.Style.Add("display", "none");
                this.pnlUpdateTestCategory.Style.Add("display", "none");
                strErrMesg = "Record Saved Successfully. ";
                testcategoryask = ("<script language=\"javascript\">alert(\'" 
                            + (strErrMesg + "\'); </script>"));
                // The alerts of a save, update or delete register under the key "UserMessage", so
                // only one of them is emitted per postback.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", testcategoryask, false);
                this.BindTestCategoryData("", this.sortOrder);
            }
            else if ((this.dbobj.dbManager.Parameters[5].Value.ToString().Trim() == "2")) {
                this.pnlNewTestCategory.Style.Add("display", "none");
                this.pnlUpdateTestCategory.Style.Add("display", "none");
                strErrMesg = "TestType Already Exist! ";
                testcategoryask = ("<script language=\"javascript\">alert(\'" 
                            + (strErrMesg + "\');</script>"));
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", testcategoryask, false);
            }
            // Resets the display style of the form buttons after either outcome, so they show the
            // next time the popup opens.
            this.btnCancel.Style.Add("Display", "");
            this.btnSaveTestCategory.Style.Add("Display", "");
        }
        catch (System.Exception ex) {
            // A failure in the call or in the audit write shows this alert; the finally block
            // still clears the form.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", "<script language=\"javascript\">alert(\'Record Not Saved. \');</script>", false);
        }
        finally {
            // Runs even on failure, so the add form always comes back blank and the connection is
            // released on every path.
            this.txtTestCatNm.Text = string.Empty;
            this.txtTestCatDesc.Text = string.Empty;
            this.dbobj.dbManager.Dispose();
        }
    }

    private void fnUpdateTestCategory() {
        try {
            int Quantity = 0;
            if (this.rdbtneditSingle.Checked) {
                Quantity = 1;
            }
            else {
                if (this.rdbtneditMultiple.Checked) {
                    Quantity = 2;
                }
            }
            dbobj.dbManager.Open();
            dbobj.dbManager.CreateParameters(8);
            dbobj.dbManager.AddParameters(0, "@flag", 5, "Input", 0);
            // The id comes from ViewState as text; a value that does not parse makes Convert
            // throw, and the catch then shows the not-updated alert.
            dbobj.dbManager.AddParameters(1, "@TestCatId", System.Convert.ToInt32(this.ViewState["TestCatId"]), "Input", 0);
            dbobj.dbManager.AddParameters(2, "@TestCatNm", this.txtUpdateTestCatNm.Text, "Input", 0);
            dbobj.dbManager.AddParameters(3, "@TestCatDescription", this.txtUpdateTestCatDesc.Text, "Input", 0);
            dbobj.dbManager.AddParameters(4, "@Quantity", Quantity, "Input", 0);
            dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", "Output", 150);
            dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", "Output", 150);
            dbobj.dbManager.ExecuteNonQuery(System.Data.CommandType.StoredProcedure, "sp_tbTestCategory");
            string strErrMesg = string.Empty;
            string testcategoryask = string.Empty;
            if ((this.dbobj.dbManager.Parameters[5].Value.ToString().Trim() == "1")) {
                if ((this.dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")) {
                    this.newcatid = System.Convert.ToInt32(this.dbobj.dbManager.Parameters[6].Value.ToString().Trim());
                }
                if ((this.dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")) {
                    this.stroperation = this.dbobj.dbManager.Parameters[7].Value.ToString().Trim();
                }
                clsFunction objAudit = new clsFunction();
                string AuditDateTime = System.DateTime.Now.ToString("MM/dd/yy HH:mm");
                objAudit.Insert_AuditData(System.Convert.ToInt32(Session["UserId"]), AuditDateTime, System.Convert.ToInt32(clsFunction.eActionCategory.UPDATE_TESTCATEGORY), this.newcatid, stroperation, System.Convert.ToInt32(clsFunction.eActionComment.TESTCATEGORY_UPDATE), "Received");
                // Clears the stored id once the update succeeds, so a later update postback cannot
                // reuse it.
                this.ViewState["TestCatId"] = "";
                this.pnlUpdateTestCategory.Style.Add("display", "none");
                this.pnlUTestCategory.Style.Add("display", "none");
                strErrMesg = "Record Updated Successfully. ";
                testcategoryask = ("<script language=\"javascript\">alert(\'" 
                            + (strErrMesg + "\'); </script>"));
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", testcategoryask, false);
                this.BindTestCategoryData("", this.sortOrder);
            }
            else if ((this.dbobj.dbManager.Parameters[5].Value.ToString().Trim() == "2")) {
                // On a duplicate name, the update panel and pnlTestCategory are hidden, instead of
                // the pnlUTestCategory panel hidden on success.
                this.pnlUpdateTestCategory.Style.Add("display", "none");
                this.pnlTestCategory.Style.Add("display", "none");
                strErrMesg = "TestType Already Exist! ";
                testcategoryask = ("<script language=\"javascript\">alert(\'" 
                            + (strErrMesg + "\');</script>"));
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", testcategoryask, false);
            }
            this.btnUpdateCancel.Style.Add("Display", "");
            this.btnUpdateTestCategory.Style.Add("Display", "");
        }
        catch (System.Exception ex) {
            // The finally block still clears the edit fields and disposes the connection after
            // this alert.
            System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", "<script language=\"javascript\">alert(\'Record Not Updated. \');</script>", false);
        }
        finally {
            this.txtUpdateTestCatNm.Text = string.Empty;
            this.txtUpdateTestCatDesc.Text = string.Empty;
            this.dbobj.dbManager.Dispose();
        }

    }
        
    /// <summary>
    /// Only the page index changes. The last bind's sort expression and the stored direction are
    /// read without the toggling getter, so the order stays as it was.
    /// </summary>
    protected void gdvTestCategorys_PageIndexChanging(object sender, System.Web.UI.WebControls.GridViewPageEventArgs e) {
        this.gdvTestCategorys.PageIndex = e.NewPageIndex;
        this.BindTestCategoryData(System.Convert.ToString(this.ViewState["sortExp"]), this.ViewState["sortOrder"].ToString());
    }
    
    /// <summary>
    /// Only the "View" command does anything: its argument is the category id, which is kept for
    /// the later update postback, used to fill the edit form, and then the edit popup is shown.
    /// </summary>
    protected void gdvTestCategorys_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e) {
        if ((e.CommandName.Trim() == "View")) {
            int testcatid = System.Convert.ToInt32(e.CommandArgument);
            // Stored as a string because ViewState must carry it to the postback of the update
            // button, where fnUpdateTestCategory reads it back.
            this.ViewState["TestCatId"] = System.Convert.ToString(testcatid);
            this.GetCategoryDetails(testcatid);
            this.mdlPopupUpdateTestCategory.Show();
        }
    }
    
    /// <summary>
    /// Binds with the clicked column and a direction from the toggling getter, so each sort click
    /// flips the direction, whichever column is clicked. For example, clicking Name and then
    /// Description gives "desc" for the first and "asc" for the second.
    /// </summary>
    protected void gdvTestCategorys_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e) {
        this.BindTestCategoryData(e.SortExpression, this.sortOrder);
    }
    
    /// <summary>
    /// Wires each data row checkbox to the client function ChildClick and passes the client id of
    /// the header ChkAll checkbox, so the page script can keep the header and row boxes in step.
    /// </summary>
    protected void gdvTestCategorys_RowCreated(object sender, System.Web.UI.WebControls.GridViewRowEventArgs e) {
        if ((e.Row.RowType == System.Web.UI.WebControls.DataControlRowType.DataRow)) {
            // Only rows in the plain Normal or Alternate state are wired; a row whose state
            // combines flags, such as Selected or Edit, matches neither test.
            if (((e.Row.RowState == System.Web.UI.WebControls.DataControlRowState.Normal) 
                        || (e.Row.RowState == System.Web.UI.WebControls.DataControlRowState.Alternate))) {
                System.Web.UI.WebControls.CheckBox chkChild = ((System.Web.UI.WebControls.CheckBox)(e.Row.Cells[1].FindControl("Chk")));
                System.Web.UI.WebControls.CheckBox chkHeader = ((System.Web.UI.WebControls.CheckBox)(this.gdvTestCategorys.HeaderRow.FindControl("ChkAll")));
                chkChild.Attributes["onclick"] = string.Format("javascript:ChildClick(this,\'{0}\');", chkHeader.ClientID);
            }
        }
    }
    
    protected void btnAddTestCategory_Click(object sender, System.EventArgs e) {
    }
    
    protected void btnDeleteTestCategory_Click(object sender, System.EventArgs e) {
        int testcategoryid = 0;
        string myTestCategoryName = "";
        string strAlert = string.Empty;
        string strScript = string.Empty;
        foreach (System.Web.UI.WebControls.GridViewRow row in this.gdvTestCategorys.Rows) {
            System.Web.UI.WebControls.CheckBox ChkBoxRows;
            ChkBoxRows = ((System.Web.UI.WebControls.CheckBox)(row.FindControl("Chk")));
            if (ChkBoxRows.Checked) {
                // The category id comes from the grid's DataKeys at the row's index, not from the
                // row's cells.
                testcategoryid = System.Convert.ToInt32(this.gdvTestCategorys.DataKeys[row.RowIndex].Value.ToString());
                try {
                    dbobj.dbManager.Open();
                    dbobj.dbManager.CreateParameters(8);
                    dbobj.dbManager.AddParameters(0, "@flag", 4, "Input", 0);
                    dbobj.dbManager.AddParameters(1, "@TestCatId", testcategoryid, "Input", 0);
                    dbobj.dbManager.AddParameters(2, "@TestCatNm", "", "Input", 0);
                    dbobj.dbManager.AddParameters(3, "@TestCatDescription", "", "Input", 0);
                    dbobj.dbManager.AddParameters(4, "@Quantity", 0, "Input", 0);
                    dbobj.dbManager.AddParameters(5, "@ResultId", "inoutparam", "Output", 150);
                    dbobj.dbManager.AddParameters(6, "@OutParaID", "inoutparam", "Output", 150);
                    dbobj.dbManager.AddParameters(7, "@OutParaTable", "inoutparam", "Output", 150);
                    dbobj.dbManager.ExecuteNonQuery(System.Data.CommandType.StoredProcedure, "sp_tbTestCategory");
                    // A delete counts as done when @ResultId is "0", and only then is an audit
                    // entry written; any other result adds the row's name to the failed list.
                    if ((this.dbobj.dbManager.Parameters[5].Value.ToString().Trim() == "0")) {
                        if ((this.dbobj.dbManager.Parameters[6].Value.ToString().Trim() != "")) {
                            this.newcatid = System.Convert.ToInt32(this.dbobj.dbManager.Parameters[6].Value.ToString().Trim());
                        }
                        if ((this.dbobj.dbManager.Parameters[7].Value.ToString().Trim() != "")) {
                            this.stroperation = this.dbobj.dbManager.Parameters[7].Value.ToString().Trim();
                        }
                        clsFunction objAudit = new clsFunction();
                        string AuditDateTime = System.DateTime.Now.ToString("MM/dd/yy HH:mm");
                        objAudit.Insert_AuditData(System.Convert.ToInt32(Session["UserId"]), AuditDateTime, System.Convert.ToInt32(clsFunction.eActionCategory.DELETE_TESTCATEGORY), this.newcatid, stroperation, System.Convert.ToInt32(clsFunction.eActionComment.TESTCATEGORY_DELETE), "Received");
                    }
                    else if ((myTestCategoryName == "")) {
                        // The first failed name starts the list; later names are appended after a
                        // comma.
                        myTestCategoryName = ((System.Web.UI.WebControls.LinkButton)(row.FindControl("lnkbtnTestCategoryName"))).Text;
                    }
                    else {
                        myTestCategoryName = (myTestCategoryName 
                                    + ("," + ((System.Web.UI.WebControls.LinkButton)(row.FindControl("lnkbtnTestCategoryName"))).Text));
                    }
                }
                catch (System.Exception ex) {
                    // A row whose delete fails is listed with the rows that could not be deleted.
                    myTestCategoryName = (((myTestCategoryName == "") ? "" : (myTestCategoryName + ",")) 
                                + ((System.Web.UI.WebControls.LinkButton)(row.FindControl("lnkbtnTestCategoryName"))).Text);
                }
            }
        }
        // An empty list means every checked row was deleted, including the case where no row was
        // checked.
        if ((myTestCategoryName == "")) {
            strAlert = "Record Deleted Successfully. ";
        }
        else {
            // For example, with the list "A,B" the message is "Cannot Delete A,B Because It is in
            // used".
            strAlert = ("Cannot Delete " 
                        + (myTestCategoryName + " Because It is in used"));
        }
        // JavaScriptStringEncode escapes quotes and backslashes in the category names, so the text
        // stays inside the single-quoted alert argument.
        strScript = ("<script language=\"javascript\">alert(\'" 
                    + (System.Web.HttpUtility.JavaScriptStringEncode(strAlert) + "\'); </script>"));
        System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, typeof(System.Web.UI.Page), "UserMessage", strScript, false);
        // Rebinds unsorted after every delete pass, so removed rows disappear from the grid.
        this.BindTestCategoryData("", this.sortOrder);
    }
    
    /// <summary>
    /// The add popup's save button; all the work, including rebinding on success, is in
    /// fnSaveTestCategory.
    /// </summary>
    protected void btnSaveTestCategory_Click(object sender, System.EventArgs e) {
        this.fnSaveTestCategory();
    }

    /// <summary>
    /// The edit popup's update button; it relies on RowCommand having stored the category id in
    /// ViewState earlier.
    /// </summary>
    protected void btnUpdateTestCategory_Click(object sender, System.EventArgs e) {
        this.fnUpdateTestCategory();
    }
}
