<%@ Page Language="C#" CodeFile="reg.aspx.cs" Inherits="reg" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员注册</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:CreateUserWizard ID="CreateUserWizard1" runat="server" OnCreatedUser="CreateUserWizard1_CreatedUser1" OnContinueButtonClick="ContinueButton_Click"
            UserNameLabelText="用户名：" PasswordLabelText="密码：" ConfirmPasswordLabelText="确认密码：" EmailLabelText="邮箱："
            QuestionLabelText="密码问题：" AnswerLabelText="密码答案：" CreateUserButtonText="注册" ContinueButtonText="继续">
            <WizardSteps>
                <asp:CreateUserWizardStep ID="CreateUserWizardStep1" runat="server" Title="注册新会员" />
                <asp:CompleteWizardStep ID="CompleteWizardStep1" runat="server" Title="注册完成" />
            </WizardSteps>
        </asp:CreateUserWizard>
    </form>
</body>
</html>
