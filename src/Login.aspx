<%@ Page Language="C#" MasterPageFile="~/Site.master" Title="Σύνδεση" %>
<asp:Content ID="cnt_main" ContentPlaceHolderID="MainContent" runat="server">
    <asp:Login ID="lgn_login" runat="server" TitleText="Σύνδεση" UserNameLabelText="Όνομα χρήστη:"
        PasswordLabelText="Κωδικός:" RememberMeText="Να με θυμάσαι" LoginButtonText="Σύνδεση"
        FailureText="Λάθος όνομα χρήστη ή κωδικός." UserNameRequiredErrorMessage="Δώστε όνομα χρήστη."
        PasswordRequiredErrorMessage="Δώστε κωδικό." />
</asp:Content>
