/*
 * Code-behind for a page where a signed-in, non-limited user registers a domain for their company
 * and then verifies it. Page_Load admits only sessions with an ID and no LIMITEDUSER flag, and on
 * first load fills the read-only list of the company's domains. Create asks ControlDomains.Control
 * for a token, shows the TXT-record steps containing it and reveals Verify; Verify asks the same
 * control to check the domain. Both steps use the same trimmed, lower-cased domain text and the
 * Session Company value set by Login.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

namespace Main
{
    public partial class CreateDomain : System.Web.UI.Page
    {
        #region Declaration
        /// <summary>
        /// One instance per page request, used by every handler.
        /// </summary>
        ControlDomains.Control control = new ControlDomains.Control();
        #endregion

        #region Form Load
        protected void Page_Load(object sender, EventArgs e)
        {
            // Session ID is set by Login only after a successful sign-in; without it the user is
            // sent to Login.aspx.
            if (Session["ID"] != null)
            {
                if (Session["LIMITEDUSER"] == null)
                {
                    // Page_Load runs before click handlers on every postback, so Verify is hidden
                    // here and only the Create or Verify handlers make it visible again for that
                    // response.
                    btnVerify.Visible = false;
                    // On postbacks the text box keeps its earlier text, and Create rebuilds it
                    // itself.
                    if (!IsPostBack)
                        ListExistingDomains(control.ViewDomainName(Session["Company"].ToString()));
                }
                else if (Session["LIMITEDUSER"] == "true")
                    Response.Redirect("Default.aspx");
            }
            else
                Response.Redirect("Login.aspx");
        }

        /// <summary>
        /// Builds the text from a fresh VerifiedDomains query for the session company, sorted by
        /// name, appending each name with " ; "; for example b.com and a.com give "a.com ; b.com ;
        /// ". No rows leaves the text empty, which the final check turns into "No existing
        /// domains".
        /// </summary>
        private void ListExistingDomains(List<VerifiedDomain> list)
        {
            PelraRelMainDataContext dc = new PelraRelMainDataContext();
            var query = from u in dc.VerifiedDomains.OrderBy(u => u.DomainName)
                        where u.DomainName != string.Empty && u.Company == Session["Company"].ToString()
                        select u;
            // Cleared first so repeated calls within one request don't append twice.
            txtExistingDomain.Text = string.Empty;
            foreach (var item in query)
            {
                if (item == null)
                {
                    txtExistingDomain.Text = "No existing domains";
                    break;
                }
                else
                    txtExistingDomain.Text += item.DomainName + " ; ";
            }
            if (txtExistingDomain.Text == string.Empty)
                txtExistingDomain.Text = "No existing domains";

        }
        #endregion

        #region Button Control

        #region OnClick

        /// <summary>
        /// This event is fired when user clicks on Create button.
        /// It instructs the user on how to proceed with verification
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // CreateDomainName runs while this string is built, so its return value is the
                // text the user must enter after MS=; if it throws, the catch shows the error and
                // Verify stays hidden.
                verifyDiv.InnerHtml = "1.Sign in to your domain registrar’s website, and then select the domain that you’re verifying." +
                                  "<br>2.In the DNS management area for your account, choose the option to add a TXT record for your domain." +
                                  "<br>3.In the TXT box for the domain, type the following: @<br>4.In the Fully qualified domain name (FQDN) or Points to box, " +
                                  "type the following: <b>MS=" + control.CreateDomainName(txtDomainName.Text.Trim().ToLower(), Session["Company"].ToString()) + "</b>" +
                                  "<br>5.Where it asks for TTL information, type the following: 1 Hour" +
                                  "<br>6.Save your changes, and then sign out of your domain registrar’s website. Wait at least 15 minutes for this change to take effect.";
                btnVerify.Visible = true;
                // Rebuilt after CreateDomainName so the list reflects whatever that call stored.
                ListExistingDomains(control.ViewDomainName(Session["Company"].ToString()));
            }
            catch (Exception ex)
            {
                lblError.Text = ex.ToString();
            }
        }
        /// <summary>
        /// Clears only the input and error; instructions, domain list and Verify visibility stay as
        /// they are.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e)
        {
            txtDomainName.Text = string.Empty;
            lblError.Text = string.Empty;
        }
        /// <summary>
        /// This event is fired when user clicks on verify button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnVerify_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the exact string "true" counts as verified; any other return is treated as
                // failure.
                if (control.VerifyDomainOn365(txtDomainName.Text.Trim().ToLower(), Session["Company"].ToString()) == "true")
                {
                    lblVerify.Text = "Domain name has been successfully verified!";
                    verifyDiv.InnerHtml = string.Empty;
                    lblError.Text = string.Empty;
                }
                else
                {
                    lblError.Text = "Verification failed! Try again!";
                    // Shown again because Page_Load hid it at the start of this postback.
                    btnVerify.Visible = true;
                }
            }
            catch (Exception ex)
            {
                lblError.Text = ex.ToString();
                btnVerify.Visible = true;
            }
        }


        #endregion
        #endregion

    }
}
