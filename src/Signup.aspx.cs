/*
 * Collects name, surname, company, email and password and registers them through
 * ControlUsers.Control.RegisterUser, which reports success as an empty string and failure as
 * message text. Every field except the password is trimmed and passed through
 * ControlCommon.ConvertToEnglish first; the password goes through as typed. Success clears the
 * form and shows Table3, whose Back button leads to Login.aspx.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Main
{
    public partial class Signup : System.Web.UI.Page
    {
        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared only on first load; postbacks keep what the user typed.
            if (!IsPostBack)
            {
                txtName.Text = string.Empty;
                txtSurname.Text = string.Empty;
                txtCompany.Text = string.Empty;
                txtEmail.Text = string.Empty;
                txtPassword.Text = string.Empty;
                lblError.Text = string.Empty;
            }
        }
        #endregion

        #region Button Control
        #region Button Click
        protected void btnRegister_Click(object sender, EventArgs e)
        {
            try
            {

                    // All five fields are required; a field of only spaces passes this check and
                    // is sent as an empty string after Trim.
                    if (txtName.Text != string.Empty && txtSurname.Text != string.Empty && txtEmail.Text!=string.Empty
                        && txtCompany.Text != string.Empty && txtPassword.Text != string.Empty)
                    {
                        ControlCommon common = new ControlCommon();

                        ControlUsers.Control usersControl=new ControlUsers.Control();
                        // Arguments go in the order name, surname, company, email, password.
                        string errorMessage = usersControl.RegisterUser(common.ConvertToEnglish(txtName.Text.Trim()),
                              common.ConvertToEnglish(txtSurname.Text.Trim()), common.ConvertToEnglish(txtCompany.Text.Trim())
                              ,common.ConvertToEnglish(txtEmail.Text.Trim()),txtPassword.Text);
        
                        // An empty string from RegisterUser means success; anything else is shown
                        // as the error.
                        if (errorMessage == string.Empty)
                        {
                            lblError.Text = "You have been successfully registered!";
                            txtName.Text = string.Empty;
                            txtSurname.Text = string.Empty;
                            txtCompany.Text = string.Empty;
                            txtEmail.Text = string.Empty;
                            txtPassword.Text = string.Empty;
                            // Table3 is revealed only after a successful registration.
                            Table3.Visible = true;
                        }
                        else
                            lblError.Text = errorMessage;
                    }
                    else
                        lblError.Text = "Please give all the required information!";
            }
            catch (Exception ex)
            {
                // Any exception from conversion or registration is shown in full in lblError.
                lblError.Text = ex.ToString();
            }
        }
        protected void btnBack_Click(object sender, EventArgs e)
        {
            Response.Redirect("Login.aspx");
        }
        /// <summary>
        /// Unlike the success path, lblError is left unchanged here.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e)
        {
            txtName.Text = string.Empty;
            txtSurname.Text = string.Empty;
            txtCompany.Text = string.Empty;
            txtEmail.Text = string.Empty;
            txtPassword.Text = string.Empty;
        }
        #endregion
        #endregion
    }
}
