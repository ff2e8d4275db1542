/*
 * Lets a logged-in user find customers of their company, view a chosen customer's invoices and add
 * new invoices. A search fills listResult, whose item values are customer IDs. Show reads the
 * selected ID to fill listInvoice. Save creates an invoice for that customer and the product in
 * the dropdown, then fills listInvoice again. View state carries the lists, the dropdown and the
 * tables' visibility between postbacks, and each handler switches tables on or off so that only
 * the step in use is shown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Collections.Generic;

namespace Main
{
    public partial class SearchCustomers : System.Web.UI.Page
    {
        /// <summary>
        /// Created anew with each page instance, that is once per request.
        /// </summary>
        ControlCustomers.Control cust = new ControlCustomers.Control();
        ControlInvoices.Control inv = new ControlInvoices.Control();
        ControlProducts.Control prod = new ControlProducts.Control();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Response.Redirect(string) ends the response, so the code below runs only for a
            // session with an ID.
            if (Session["ID"] != null)
            { }
            else
                Response.Redirect("Login.aspx");

            // Products are loaded only on the first request; on postbacks the dropdown keeps its
            // items through view state, and loading again would add duplicates.
            if (!IsPostBack) {
                Dictionary<int, string> dict = prod.ViewProductAsDict(Session["Company"].ToString());
                ListItem newItem;
                foreach ( KeyValuePair<int, string> x in dict)
	            {
                    newItem = new ListItem();
                    newItem.Text = x.Value;
                    // The product ID is the item's value, which btnSave_Click parses back to an
                    // int.
                    newItem.Value = x.Key.ToString();
                    ddlProduct.Items.Add(newItem);
	            }
            }
        }
        protected void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // A new search hides the invoice form, since it replaces the list the form's
                // customer was selected from.
                tblCreateInvoice.Visible = false;
                if (txtSearch.Text.Length > 0) {
                    listResult.Items.Clear();

                    // Text in the box filters by substring, and an empty box lists every customer
                    // of the company.
                    if (!ListMatchingCustomers(cust.ViewCustomer(Session["Company"].ToString()), txtSearch.Text))
                    {
                        lblError.Visible = true;
                        lblError.Text = "No customer found!";
                        tblResult.Visible = false;
                        tblBtn.Visible = false;

                        tblInvoice.Visible = false;
                        tblCreateInvoice.Visible = false;
                    }
                }
                else
                {
                    listResult.Items.Clear();

                    if (!ListAllCustomers(cust.ViewCustomer(Session["Company"].ToString())))
                    {
                        lblError.Visible = true;
                        lblError.Text = "No customer found!";
                        tblResult.Visible = false;
                        tblBtn.Visible = false;

                        tblInvoice.Visible = false;
                        tblCreateInvoice.Visible = false;
                    }
                } 
            }
            catch (Exception ex)
            {
                lblError.Visible = true;
                lblError.Text = ex.Message;
            }
        }

        /// <summary>
        /// The query matches across the whole customer table, but only IDs that are also in list
        /// are shown, so other companies' customers never appear. Returns false when either set is
        /// empty, and the caller then shows the no-customer message.
        /// </summary>
        private bool ListMatchingCustomers(List<Customer> list, string searchValue)
        {
            

            PelraRelMainDataContext db = new PelraRelMainDataContext();

            // Contains becomes a SQL LIKE with the value between wildcards, so "an" matches any
            // name, surname, email or company containing "an".
            IQueryable<int> matchingCustIDs = from u in db.Customers where (u.name.Contains(searchValue) == true || u.surname.Contains(searchValue) == true || u.email.Contains(searchValue) == true ||u.company.Contains(searchValue) == true) select u.ID;
            int[] matchingCustIDArray = matchingCustIDs.ToArray();


            if (list.Count == 0)
            {
                return false;
            }


            else if (matchingCustIDArray.Length == 0)
            {
                return false;
            }
            else
            {
                // Every listed customer is compared with every matching ID, so the work grows with
                // the product of the two counts.
                foreach (Customer x in list)
                {
                    foreach (int y in matchingCustIDArray)
                    { 
                        if (x.ID == y) { 
                            
                            ListItem item = new ListItem();
                            // The text shows the customer's details, and the value keeps the ID
                            // for btnShow_Click.
                            item.Text = x.name + " " + x.surname + ", " + x.email + " - " + x.phone + " - " + x.address + " - " + x.company;
                            item.Value = x.ID.ToString();
                            listResult.Items.Add(item);
                        }
                        else if (x.ID != y && listResult.Items.Count < 0)
                        {
                            return false;
                        }
                    }
                }
                tblBtn.Visible = true;
                tblResult.Visible = true;
                lblError.Visible = false;

                tblInvoice.Visible = false;
                db.Dispose();
                return true;
            }
        }


        /// <summary>
        /// Appends each customer to listResult, which the caller has already cleared; returns false
        /// for an empty list.
        /// </summary>
        private bool ListAllCustomers(List<Customer> list)
        {
            ListItem item;
            if (list.Count == 0)
            {
                return false;
            }

            foreach (Customer x in list)
            {
                item = new ListItem();
                item.Text = x.name + " " + x.surname + ", " + x.email + " - " + x.phone + " - " + x.address +" - "+x.company;
                item.Value = x.ID.ToString();
                listResult.Items.Add(item);
            }
            tblResult.Visible = true;
            tblBtn.Visible = true;
            lblError.Visible = false;

            tblInvoice.Visible = false;
            return true;
        }

        protected void btnShow_Click(object sender, EventArgs e)
        {
            
            try
            {
                 
                // SelectedIndex is -1 when nothing in listResult is chosen.
                if (listResult.SelectedIndex != -1) {
                    // The list and form are reset first, because ListMatchingInvoices only adds
                    // items.
                    listInvoice.Items.Clear();
                    ddlProduct.SelectedIndex = 0;
                    txtAmonut.Text = string.Empty;
                    lblInvoiceError.Text = string.Empty;
                    PelraRelMainDataContext db = new PelraRelMainDataContext();

                    int selectedCustID = Convert.ToInt32(listResult.SelectedValue);

                    // The ID is looked up again in the database; SingleOrDefault gives 0 when no
                    // row has that ID.
                    IQueryable<int> selectedCustomer = from u in db.Customers where u.ID == selectedCustID select u.ID;


                    // A customer with no invoices still gets the create form, so the first invoice
                    // can be added.
                    if (!ListMatchingInvoices(selectedCustomer.SingleOrDefault()))
                    {
                        lblError.Visible = true;
                        lblError.Text = "No invoice found!";

                        tblCreateInvoice.Visible = true;
                        listInvoice.Visible = false;
                    }
                }
                else
                {
                    lblError.Text = "Please select a customer!";
                    lblError.Visible = true;
                    tblCreateInvoice.Visible = false;
                    listInvoice.Visible = false;
                }
            }
            catch(Exception ex){
                lblError.Visible = true;
                lblError.Text = ex.Message;
            }
        }

        /// <summary>
        /// Appends one line per invoice of customer searchValue and shows the invoice tables;
        /// returns false when there are none. A line reads the product through the Product relation
        /// and the stored totalprice, for example "InvoiceNo: 5 Product: Pen -Price: $2 -Amount: 3
        /// -Total Price: $6".
        /// </summary>
        private bool ListMatchingInvoices(int searchValue)
        {

            PelraRelMainDataContext db = new PelraRelMainDataContext();

            IQueryable<Invoice> matchingInvoices = from u in db.Invoices where u.customerno == searchValue select u;


            if (matchingInvoices.ToArray().Length == 0)
            {
                return false;
            }
            else
            {
                foreach (Invoice x in matchingInvoices.ToArray())
                {
                    ListItem item = new ListItem();
                    item.Text = "InvoiceNo: " + x.ID + " Product: " + x.Product.name +" -Price: $" + x.Product.price +" -Amount: "+ x.amount + " -Total Price: $" + x.totalprice;
                    listInvoice.Items.Add(item);
                }

                tblInvoice.Visible = true;
                lblError.Visible = false;

                tblCreateInvoice.Visible = true;
                listInvoice.Visible = true;
                return true;
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                PelraRelMainDataContext db = new PelraRelMainDataContext();

                // With no customer selected, SelectedValue is an empty string and Convert.ToInt32
                // throws FormatException. A non-numeric amount throws the same way, and the catch
                // shows the message in lblInvoiceError.
                int selectedCustID = Convert.ToInt32(listResult.SelectedValue);
                int selectedProductID = Convert.ToInt32(ddlProduct.SelectedValue);

                IQueryable<int> selectedCustomer = from u in db.Customers where u.ID == selectedCustID  select u.ID;
                IQueryable<int> selectedProduct = from o in db.Products where o.ID == selectedProductID select o.ID;


                
                // CreateInvoice signals success with an empty string; any other value is the
                // message to show.
                string result = inv.CreateInvoice(selectedCustomer.SingleOrDefault(), selectedProduct.SingleOrDefault(), Convert.ToInt32(txtAmonut.Text), Session["Company"].ToString());
                if (result == string.Empty)
                {
                    lblInvoiceError.Visible = true;
                    lblInvoiceError.Text = "New invoice has been successfully created!";
                    listInvoice.Visible = true;
                    // Cleared before filling it again, since ListMatchingInvoices only adds items.
                    listInvoice.Items.Clear();
                    ListMatchingInvoices(selectedCustomer.SingleOrDefault());
                }
                else
                {
                    lblInvoiceError.Visible = true;
                    lblInvoiceError.Text = result;
                }
            }
            catch(Exception ex){
                lblInvoiceError.Visible = true;
                lblInvoiceError.Text = ex.Message;
            }

}

        /// <summary>
        /// Resets only the invoice form, so the search results and the customer selection stay as
        /// they are.
        /// </summary>
        protected void btnReset_Click(object sender, EventArgs e)
        {
            ddlProduct.SelectedIndex = 0;
            txtAmonut.Text = string.Empty;
            lblInvoiceError.Text = string.Empty;
        }
    }
}
