/*
 * Signs a user in by matching email and password against the Users table and, on success, fills
 * the Session keys other pages check: ID, UserName, Company and, for non-admin users, LIMITEDUSER.
 * Failed or incomplete attempts stay on the page and outline both boxes in red; sign-up is a
 * redirect to Signup.aspx.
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
using System.Drawing;
using System.Data.SqlClient;
using System.Data.Linq;

namespace Main
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
        protected void btnLogin_Click(object sender, EventArgs e)
        {
            // Both boxes must be non-empty before any database lookup.
            if (txtUsername.Text != string.Empty && txtPassword.Text != string.Empty)
            {
                PelraRelMainDataContext dc = new PelraRelMainDataContext();
                User user=new User();
                // The account named admin is matched on the password as typed; every other account
                // is matched on ControlCommon.getMd5Hash of it, so their stored passwords must be
                // in that hashed form.
                if (txtUsername.Text=="admin")
                    user = (from u in dc.Users.Where(u => u.email == txtUsername.Text
                                && u.password == txtPassword.Text)
                                select u).SingleOrDefault();
                else
                    user = (from u in dc.Users.Where(u => u.email == txtUsername.Text
                                && u.password == ControlCommon.getMd5Hash(txtPassword.Text))
                                select u).SingleOrDefault();


                if (user != null)
                {
                    Session["ID"] = user.ID.ToString();
                    Session["UserName"] = user.email;
                    Session["Company"]=user.company;
                    // LIMITEDUSER is set only for non-admin users; CreateDomain sends sessions
                    // carrying it back to Default.aspx.
                    if (user.isadmin == false)
                    {
                        Session["LIMITEDUSER"] = "true";
                        Response.Redirect("Default.aspx");
                    }
                    else
                    {
                        Response.Redirect("Default.aspx");
                    }
                }
                else
                {
                    // Same red outline as the empty-field case, so the page does not say which
                    // value was wrong.
                    txtUsername.BorderColor = Color.Red;
                    txtUsername.BorderWidth = 1;
                    txtUsername.BorderStyle = BorderStyle.Solid;

                    txtPassword.BorderColor = Color.Red;
                    txtPassword.BorderWidth = 1;
                    txtPassword.BorderStyle = BorderStyle.Solid;
                }
            }
            else
            {
                txtUsername.BorderColor = Color.Red;
                txtUsername.BorderWidth = 1;
                txtUsername.BorderStyle = BorderStyle.Solid;

                txtPassword.BorderColor = Color.Red;
                txtPassword.BorderWidth = 1;
                txtPassword.BorderStyle = BorderStyle.Solid;
            }
        }
        protected void btnSignUp_Click(object sender, EventArgs e)
        {
            Response.Redirect("Signup.aspx");
        }
    }
}
