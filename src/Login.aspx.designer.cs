namespace Main
{
    public partial class Login
    {
        protected global::System.Web.UI.WebControls.Table tblLogin;
        protected global::System.Web.UI.WebControls.TextBox txtUsername;
        protected global::System.Web.UI.WebControls.TextBox txtPassword;
        protected global::System.Web.UI.WebControls.Button btnLogin;
        protected global::System.Web.UI.WebControls.Button btnSignUp;
    }
}
