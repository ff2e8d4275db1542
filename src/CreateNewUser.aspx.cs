/*
 * Creates a new user for the signed-in company from a form with a domain picker. The access checks
 * match the Live ID page: no session ID sends the visitor to login, and limited users go to the
 * default page. On the first load the company's verified domains fill the dropdown. On create, the
 * name, surname and email are passed through ConvertToEnglish and sent to ControlUsers together
 * with the chosen domain and the admin flag. An empty string returned from that call means
 * success.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace Main
{
    public class CreateNewUser : System.Web.UI.Page
    {
        protected Table Table1;
        protected Label lblDomain;
        protected DropDownList ddlDomain;
        protected Label lblName;
        protected TextBox txtName;
        protected Label lblSurname;
        protected TextBox txtSurname;
        protected Label lblPersonalEmail;
        protected TextBox txtPersonalEmail;
        protected Label lblIsAdmin;
        protected CheckBox chkIsAdmin;
        protected Button btnCreate;
        protected Button btnReset;
        protected Table Table2;
        protected Label lblError;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ID"] != null)
            {
                if (Session["LIMITEDUSER"] == null)
                {
                    if (!IsPostBack)
                    {
                        ControlDomains.Control cdc = new ControlDomains.Control();
                        // Domains are only loaded on the first request.
                        ListExistingDomains(cdc.ViewDomainName(Session["Company"].ToString()));
                    }
                }
                else if (Session["LIMITEDUSER"] == "true")
                {
                    Response.Redirect("Default.aspx");
                }
            }
            else
                Response.Redirect("Login.aspx");
        }

        void ListExistingDomains(List<VerifiedDomain> list)
        {
            // Each verified domain name is appended as a dropdown item, so loading the list again
            // would add the names a second time.
            foreach (VerifiedDomain vd in list)
            {
                if (list.Count == 0)
                {
                    ddlDomain.Items.Add("No existing domains");
                    break;
                }

                ddlDomain.Items.Add(vd.DomainName);
            }
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                //If all the mandatory fields are filled 
                if (txtName.Text != string.Empty && txtSurname.Text != string.Empty && txtPersonalEmail.Text != string.Empty && ddlDomain.SelectedValue != string.Empty)
                {
                    bool isAdmin = false;

                    if (chkIsAdmin.Checked == true)
                        isAdmin = true;

                    ControlCommon cc = new ControlCommon();
                    ControlUsers.Control cuc = new ControlUsers.Control();
                    // The email is lowercased before it is trimmed, and the domain is passed
                    // exactly as selected.
                    string check = cuc.CreateUser(cc.ConvertToEnglish(txtName.Text.Trim()), cc.ConvertToEnglish(txtSurname.Text.Trim()), cc.ConvertToEnglish(txtPersonalEmail.Text.ToLower().Trim()), ddlDomain.SelectedValue, isAdmin, Session["Company"].ToString());
                    
                    if (check == string.Empty)
                    {
                        lblError.Text = "New user has been successfully created!";
                    }
                    else
                        lblError.Text = check;
                }
                else
                    lblError.Text = "Please give all the required information!";
            }
            catch (Exception exc)
            {
                // The full exception text, including its stack trace, goes to the label.
                lblError.Text = exc.ToString();
            }
        }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            // The domain selection is kept.
            txtName.Text = string.Empty;
            txtSurname.Text = string.Empty;
            txtPersonalEmail.Text = string.Empty;
            chkIsAdmin.Checked = false;
            lblError.Text = string.Empty;
        }
    }
}
