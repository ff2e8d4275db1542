/*
 * Offers user management only to users without the limited flag. Requests without a session go to
 * the login page, and limited users go to the home page. The buttons open the create-user page or
 * list the users of the session's company, leaving out two reserved names.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


namespace Main
{
    public partial class Users : System.Web.UI.Page
    {
        


        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ID"] != null)
            {
                // Without the LIMITEDUSER flag, both buttons are shown and the list stays hidden
                // until ShowUser_Click.
                if (Session["LIMITEDUSER"] == null)
                {
                    btnNewUser.Visible = true;
                    btnShowUsers.Visible = true;
                    listUsers.Visible = false;
                   

                }
                else if (Session["LIMITEDUSER"] == "true") {
                    Response.Redirect("Default.aspx");
                }
                
            }
            else
                Response.Redirect("Login.aspx");

        }
        protected void NewUser_Click(object sender, EventArgs e)
        {
            Response.Redirect("~/CreateNewUser.aspx");
        }
        protected void ShowUser_Click(object sender, EventArgs e)
        {
            listUsers.Visible = true;
            listUsers.Items.Clear();

            ControlUsers.Control user = new ControlUsers.Control();

            // Only users of Session["Company"] are loaded, and the list was cleared just before,
            // so the item count reflects this call alone.
            if (!ListAllUsers(user.ViewUsers(Session["Company"].ToString())))
            {
                listUsers.Items.Add("There are no users defined!");
            }
        }

        /// <summary>
        /// Skips users named "admin" and "PELRAREL" and returns true only if at least one user was
        /// added. A company that has only those two users gets the no-users message.
        /// </summary>
        private bool ListAllUsers(List<User> list)
        {
            ListItem item;
            if (list.Count == 0)
            {
                return false;
            }

            foreach (User x in list)
            {
                if (x.name != "admin" && x.name != "PELRAREL")
                {
                    item = new ListItem();
                    item.Text = x.name + "   " + x.surname + ", " + x.email + " - " + x.phone + "  IsAdmin: " + x.isadmin;
                    listUsers.Items.Add(item);
                }
            }
            return listUsers.Items.Count > 0;
        }
    }
}
