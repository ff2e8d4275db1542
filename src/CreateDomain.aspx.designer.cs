namespace Main
{
    public partial class CreateDomain
    {
        protected global::System.Web.UI.WebControls.Table Table1;
        protected global::System.Web.UI.WebControls.Label lblExistingDomain;
        protected global::System.Web.UI.WebControls.TextBox txtExistingDomain;
        protected global::System.Web.UI.WebControls.Label lblDomainName;
        protected global::System.Web.UI.WebControls.TextBox txtDomainName;
        protected global::System.Web.UI.WebControls.Button btnCreate;
        protected global::System.Web.UI.WebControls.Button btnReset;
        protected global::System.Web.UI.WebControls.Label lblVerify;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl verifyDiv;
        protected global::System.Web.UI.WebControls.Button btnVerify;
        protected global::System.Web.UI.WebControls.Label lblError;
    }
}
