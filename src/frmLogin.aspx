<%-- Stand-in for the program's own sign-in page, which is not part of this project: it takes a
     user id (a whole number) with no password and opens the Test Category page. --%>
<%@ Page Language="C#" %>
<script runat="server">
    protected void btnSignIn_Click(object sender, EventArgs e) {
        int userId;
        if (int.TryParse(txtUserId.Text, out userId)) {
            Session["UserId"] = userId;
            Session["UserRole"] = "User";
            Response.Redirect("~/MasterForms/frmTestCategory.aspx");
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
<form id="form1" runat="server">
    User id: <asp:TextBox ID="txtUserId" runat="server" />
    <asp:Button ID="btnSignIn" runat="server" Text="Sign in" OnClick="btnSignIn_Click" />
</form>
</body>
</html>
