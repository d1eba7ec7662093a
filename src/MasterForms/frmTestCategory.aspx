<%@ Page Language="C#" Inherits="MasterForms_frmTestCategory" EnableEventValidation="false" %>
<%-- Event validation is off because Mono's RadioButton refuses its own grouped post value. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Test Category</title>
    <style>.popup { position: fixed; top: 15%; left: 30%; background: #fff; border: 1px solid #888; padding: 12px; }</style>
    <script type="text/javascript">
        function RowBoxes(headerId) {
            var table = document.getElementById(headerId), inputs, boxes = [];
            while (table.tagName != 'TABLE') table = table.parentNode;
            inputs = table.getElementsByTagName('input');
            for (var i = 0; i < inputs.length; i++)
                if (inputs[i].type == 'checkbox' && inputs[i].id != headerId) boxes.push(inputs[i]);
            return boxes;
        }
        // Keeps the header box checked only while every row box is checked.
        function ChildClick(rowBox, headerId) {
            var boxes = RowBoxes(headerId), all = true;
            for (var i = 0; i < boxes.length; i++) if (!boxes[i].checked) all = false;
            document.getElementById(headerId).checked = all;
        }
        function HeaderClick(headerBox) {
            var boxes = RowBoxes(headerBox.id);
            for (var i = 0; i < boxes.length; i++) boxes[i].checked = headerBox.checked;
        }
    </script>
</head>
<body>
<form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="upTestCategoryMaster" runat="server">
        <ContentTemplate>
            <h2><asp:Label ID="lblTestCategoryList" runat="server" Text="Test Category List" /></h2>
            <asp:Label ID="lblMsg" runat="server" Text="No Test Category Found" Visible="false" />
            <asp:GridView ID="gdvTestCategorys" runat="server" DataKeyNames="TestCatId" AllowPaging="true" AllowSorting="true"
                AutoGenerateColumns="false" OnPageIndexChanging="gdvTestCategorys_PageIndexChanging"
                OnRowCommand="gdvTestCategorys_RowCommand" OnSorting="gdvTestCategorys_Sorting" OnRowCreated="gdvTestCategorys_RowCreated">
                <Columns>
                    <asp:TemplateField>
                        <HeaderTemplate><asp:CheckBox ID="ChkAll" runat="server" onclick="HeaderClick(this);" /></HeaderTemplate>
                        <ItemTemplate><asp:CheckBox ID="Chk" runat="server" /></ItemTemplate>
                    </asp:TemplateField>
                    <asp:TemplateField HeaderText="Test Category" SortExpression="TestCatNm">
                        <ItemTemplate>
                            <asp:LinkButton ID="lnkbtnTestCategoryName" runat="server" Text='<%# Eval("TestCatNm") %>'
                                CommandName="View" CommandArgument='<%# Eval("TestCatId") %>' />
                        </ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TestCatDescription" HeaderText="Description" SortExpression="TestCatDescription" />
                    <asp:TemplateField HeaderText="Quantity">
                        <ItemTemplate><%# Eval("Quantity").ToString() == "1" ? "Single" : Eval("Quantity").ToString() == "2" ? "Multiple" : "" %></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <asp:Button ID="btnAddTestCategory" runat="server" Text="Add" OnClick="btnAddTestCategory_Click" />
            <asp:Button ID="btnDeleteTestCategory" runat="server" Text="Delete" OnClick="btnDeleteTestCategory_Click" />
            <asp:Button ID="btnShowPopup" runat="server" style="display: none" />
            <ajaxToolkit:ModalPopupExtender ID="mdlPopupNewTestCategory" runat="server" TargetControlID="btnAddTestCategory"
                PopupControlID="pnlNewTestCategory" CancelControlID="btnCancel" />
            <ajaxToolkit:ModalPopupExtender ID="mdlPopupUpdateTestCategory" runat="server" TargetControlID="btnShowPopup"
                PopupControlID="pnlUpdateTestCategory" CancelControlID="btnUpdateCancel" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Panel ID="pnlNewTestCategory" runat="server" CssClass="popup" style="display: none">
        <asp:Panel ID="pnlTestCategory" runat="server">
            <asp:UpdatePanel ID="upTestCategoryInfo" runat="server">
                <ContentTemplate>
                    <h3><asp:Label ID="lblEnterTestCategory" runat="server" Text="New Test Category" /></h3>
                    <asp:Label ID="lblEnterTestCategoryName" runat="server" Text="Test Category" />
                    <asp:Label ID="lblcTestCategory" runat="server" Text=":" />
                    <asp:TextBox ID="txtTestCatNm" runat="server" /><br />
                    <asp:Label ID="Label11" runat="server" Text="Quantity :" />
                    <asp:RadioButton ID="rdbtnSingle" runat="server" GroupName="Quantity" Text="Single" Checked="true" />
                    <asp:RadioButton ID="rdbtnMultiple" runat="server" GroupName="Quantity" Text="Multiple" /><br />
                    <asp:Label ID="lblEnterDescription" runat="server" Text="Description :" />
                    <asp:TextBox ID="txtTestCatDesc" runat="server" TextMode="MultiLine" /><br />
                    <asp:Button ID="btnSaveTestCategory" runat="server" Text="Save" OnClick="btnSaveTestCategory_Click" />
                    <asp:Button ID="btnCancel" runat="server" Text="Cancel" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:Panel>
    </asp:Panel>
    <asp:Panel ID="pnlUpdateTestCategory" runat="server" CssClass="popup" style="display: none">
        <asp:Panel ID="pnlUTestCategory" runat="server">
            <asp:UpdatePanel ID="upUpdateTestCategory" runat="server">
                <ContentTemplate>
                    <h3><asp:Label ID="lblUpdateTestCategory" runat="server" Text="Update Test Category" /></h3>
                    <asp:Label ID="lblUpdateTestCategoryName" runat="server" Text="Test Category" />
                    <asp:Label ID="lblcuTestCategory" runat="server" Text=":" />
                    <asp:TextBox ID="txtUpdateTestCatNm" runat="server" /><br />
                    <asp:Label ID="Label1" runat="server" Text="Quantity :" />
                    <asp:RadioButton ID="rdbtneditSingle" runat="server" GroupName="EditQuantity" Text="Single" />
                    <asp:RadioButton ID="rdbtneditMultiple" runat="server" GroupName="EditQuantity" Text="Multiple" /><br />
                    <asp:Label ID="lblUpdateDesc" runat="server" Text="Description :" />
                    <asp:TextBox ID="txtUpdateTestCatDesc" runat="server" TextMode="MultiLine" /><br />
                    <asp:Button ID="btnUpdateTestCategory" runat="server" Text="Update" OnClick="btnUpdateTestCategory_Click" />
                    <asp:Button ID="btnUpdateCancel" runat="server" Text="Cancel" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:Panel>
    </asp:Panel>
    <ajaxToolkit:RoundedCornersExtender ID="RoundedCornersExtender1" runat="server" TargetControlID="pnlTestCategory" />
    <ajaxToolkit:RoundedCornersExtender ID="RoundedCornersExtender2" runat="server" TargetControlID="pnlUTestCategory" />
</form>
</body>
</html>
