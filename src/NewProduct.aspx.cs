/*
 * Code-behind for the page that adds a product to the signed-in user's company and lists that
 * company's products. Page_Load sends a visitor without a session ID to Login.aspx and fills the
 * list only on the first request. btnCreate_Click checks the three boxes, saves through
 * ControlProducts, and reloads the list on success. btnReset_Click clears the form.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Main
{
    public partial class NewProduct : System.Web.UI.Page
    {
        ControlProducts.Control prod = new ControlProducts.Control();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["ID"] != null)
            {
                // On postbacks the list keeps its items through view state. It is therefore
                // rebuilt only here and after a successful save.
                if (!IsPostBack)
                    ListProducts(prod.ViewProduct(Session["Company"].ToString()));
            }
            else
                Response.Redirect("Login.aspx");
        }

        private void ListProducts(List<Product> list)
        {
            listProducts.Items.Clear();
            foreach (Product x in list)
                listProducts.Items.Add(x.name + " - " + x.type + " - $" + x.price);
        }

        protected void btnCreate_Click(object sender, EventArgs e)
        {
            try
            {
                // Emptiness is tested before trimming. A box holding only spaces therefore passes
                // this check, and for the price it then fails in Convert.ToInt32.
                if (txtName.Text != string.Empty && txtType.Text != string.Empty && txtPrice.Text != string.Empty)
                {
                    ControlCommon common = new ControlCommon();

                    // Convert.ToInt32 throws on text such as 12.5 or abc. The catch below then
                    // shows the exception text in lblError.
                    string result = prod.CreateNewProduct(common.ConvertToEnglish(txtName.Text.Trim()), common.ConvertToEnglish(txtType.Text.Trim()), Convert.ToInt32(txtPrice.Text.Trim()), Session["Company"].ToString());

                    if (result == string.Empty)
                    {
                        lblError.Text = "New product has been successfully created!";
                        ListProducts(prod.ViewProduct(Session["Company"].ToString()));
                    }
                    else
                        lblError.Text = result;
                }
                else
                    lblError.Text = "Please give all the required information!";
            }
            catch (Exception ex)
            {
                lblError.Text = ex.ToString();
            }
        }

        protected void btnReset_Click(object sender, EventArgs e)
        {
            txtName.Text = string.Empty;
            txtType.Text = string.Empty;
            txtPrice.Text = string.Empty;

            lblError.Text = string.Empty;
        }
    }
}
