/*
 * Code-behind of the page that adds a customer to the logged-in user's company. A session check
 * guards the page. The create button requires all six fields, folds Turkish letters in the text
 * fields to ASCII, and sends the values with Session["Company"] to the customers control, then
 * shows that control's answer in lblError.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Main
{
    public partial class NewCustomer : System.Web.UI.Page
    {
  
        /// <summary>
        /// Session["ID"] marks a logged-in user; without it the request is sent to the login page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ID"] != null)
            {    }
            else
                Response.Redirect("Login.aspx");
        }
        protected void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtName.Text != string.Empty && txtSurname.Text != string.Empty && txtPhone.Text != string.Empty && txtAddress.Text != string.Empty && txtEmail.Text != string.Empty && txtCompany.Text != string.Empty)
                {
                    ControlCommon common = new ControlCommon();
                    ControlCustomers.Control cus = new ControlCustomers.Control();

                    // Phone is only trimmed, while the other fields also go through
                    // ConvertToEnglish; email is also lowercased before that.
                    string result = cus.CreateNewCustomer(common.ConvertToEnglish(txtName.Text.Trim()), common.ConvertToEnglish(txtSurname.Text.Trim()), common.ConvertToEnglish(txtEmail.Text.Trim().ToLower()), txtPhone.Text.Trim(), common.ConvertToEnglish(txtAddress.Text.Trim()), common.ConvertToEnglish(txtCompany.Text.Trim()), Session["Company"].ToString());
                   
                    // CreateNewCustomer signals success with an empty string and failure with a
                    // message, which is shown as it is.
                    if (result == string.Empty)
                    {
                        lblError.Text = "New customer has been successfully created!";
                    }

                    else
                        lblError.Text = result;
                }
                else
                    lblError.Text = "Please give all the required information!";
                
            }
            catch (Exception ex)
            {
                // Any exception, including a missing Session["Company"], shows its message in the
                // label instead of an error page.
                lblError.Text = ex.Message;
            }
        }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            txtName.Text = string.Empty;
            txtSurname.Text = string.Empty;
            txtEmail.Text = string.Empty;
            txtPhone.Text = string.Empty;
            txtAddress.Text = string.Empty;
            txtCompany.Text = string.Empty;

            lblError.Text = string.Empty;
        }
    }
}
