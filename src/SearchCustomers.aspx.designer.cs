namespace Main
{
    public partial class SearchCustomers
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearch;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.Label lblError;
        protected global::System.Web.UI.WebControls.Table tblResult;
        protected global::System.Web.UI.WebControls.ListBox listResult;
        protected global::System.Web.UI.WebControls.Table tblBtn;
        protected global::System.Web.UI.WebControls.Button btnShow;
        protected global::System.Web.UI.WebControls.Table tblInvoice;
        protected global::System.Web.UI.WebControls.ListBox listInvoice;
        protected global::System.Web.UI.WebControls.Table tblCreateInvoice;
        protected global::System.Web.UI.WebControls.Label lblProduct;
        protected global::System.Web.UI.WebControls.DropDownList ddlProduct;
        protected global::System.Web.UI.WebControls.Label lblAmount;
        protected global::System.Web.UI.WebControls.TextBox txtAmonut;
        protected global::System.Web.UI.WebControls.Button btnSave;
        protected global::System.Web.UI.WebControls.Button btnReset;
        protected global::System.Web.UI.WebControls.Label lblInvoiceError;
    }
}
