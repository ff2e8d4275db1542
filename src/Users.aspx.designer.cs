namespace Main
{
    public partial class Users
    {
        protected global::System.Web.UI.WebControls.Table tblButtons;
        protected global::System.Web.UI.WebControls.Button btnShowUsers;
        protected global::System.Web.UI.WebControls.Button btnNewUser;
        protected global::System.Web.UI.WebControls.Table tblUsers;
        protected global::System.Web.UI.WebControls.ListBox listUsers;
    }
}
