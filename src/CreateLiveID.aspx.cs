/*
 * Lets a signed-in full user of a company view, define and delete the company's Live IDs. The
 * current session decides what happens: without an ID entry the visitor goes to the login page,
 * and limited users go back to the default page. Every action is scoped by the session's Company
 * value. The page shows the list of existing IDs when it first loads and rebuilds that list after
 * each successful create or delete. The ControlLiveIDs helper reports success with an empty
 * string, and any other text it returns is shown as the error message.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web.UI.WebControls;

namespace Main
{
    public class CreateLiveID : System.Web.UI.Page
    {
        protected Table Table1;
        protected Label lblExistingLiveID;
        protected TextBox txtExistingLiveID;
        protected Label lblLiveID;
        protected TextBox txtLiveID;
        protected Label lblLivePW;
        protected TextBox txtLivePW;
        protected Button btnCreate;
        protected Button btnDelete;
        protected Button btnReset;
        protected Label lblError;

        /// <summary>
        /// One helper instance per page request, shared by the create and delete handlers.
        /// </summary>
        ControlLiveIDs.Control control = new ControlLiveIDs.Control();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ID"] != null)
            {
                // A null LIMITEDUSER entry marks a full user, and only a full user gets the list
                // filled on the first load.
                if (Session["LIMITEDUSER"] == null)
                {
                    if (!IsPostBack)
                    {
                        btnDelete.Visible = false;
                        ListExistingLiveIDs();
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

        private void ListExistingLiveIDs()
        {
            PelraRelMainDataContext dc = new PelraRelMainDataContext();
            // Rows with an empty WL_ID are skipped, and only rows whose Company matches the
            // session's Company are kept, sorted by WL_ID.
            var liveIds = from u in dc.WindowsLiveIDs
                          where u.WL_ID != string.Empty && u.Company == Session["Company"].ToString()
                          orderby u.WL_ID
                          select u;
            txtExistingLiveID.Text = string.Empty;
            foreach (WindowsLiveID wi in liveIds)
            {
                if (wi == null)
                {
                    txtExistingLiveID.Text = "No existing Live IDs";
                    btnDelete.Visible = false;
                    break;
                }

                // IDs are joined with a " ; " suffix, so two IDs a and b show as "a ; b ; ".
                txtExistingLiveID.Text += wi.WL_ID + " ; ";
                btnDelete.Visible = true;
            }
            // When the query yields no rows the loop never runs, so this branch is what shows the
            // placeholder text and hides Delete.
            if (txtExistingLiveID.Text == string.Empty)
            {
                txtExistingLiveID.Text = "No existing Live IDs";
                btnDelete.Visible = false;
            }
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is trimmed and lowercased, while the password is only trimmed.
                string check = control.CreateWindowsLiveId(txtLiveID.Text.Trim().ToLower(), txtLivePW.Text.Trim(), Session["Company"].ToString());

                if (check == string.Empty)
                {
                    lblError.Text = "Your Windows Live ID has been successfully defined!";
                    ListExistingLiveIDs();
                }
                else
                    lblError.Text = check;
            }
            catch (Exception exc)
            {
                // The full exception text, including its stack trace, goes to the label.
                lblError.Text = exc.ToString();
            }
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the session's company is passed, so the call does not depend on any ID
                // typed on the page.
                string check = control.DeleteWindowsLiveId(Session["Company"].ToString());

                if (check == string.Empty)
                {
                    lblError.Text = "Existing Windows Live ID has been successfully deleted!";
                    txtExistingLiveID.Text = string.Empty;
                    txtLiveID.Text = string.Empty;
                    ListExistingLiveIDs();
                }
                else
                    lblError.Text = check;
            }
            catch (Exception exc)
            {
                lblError.Text = exc.ToString();
            }
        }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            // The existing-IDs box is left as it is.
            txtLiveID.Text = string.Empty;
            txtLivePW.Text = string.Empty;
            lblError.Text = string.Empty;
        }
    }
}
