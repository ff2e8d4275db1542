/*
 * Stores and lists invoices for one company login through a LINQ to SQL data context.
 * CreateInvoice prices an invoice from the company's product record, inserts it and logs progress
 * through ControlCommon. It reports failure as a message string rather than throwing. ViewInvoice
 * returns the company's invoices reached through their customers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace Main
{
    public class ControlInvoices
    {
        public class Model
        {
            /// <summary>
            /// Plain data holder with integer fields for an invoice's customer, product, amount,
            /// total price and id.
            /// </summary>
            public class Invoice
            {
                int _customerid;

                public int Customerid
                {
                    get { return _customerid; }
                    set { _customerid = value; }
                }
                int _productid;

                public int Productid
                {
                    get { return _productid; }
                    set { _productid = value; }
                }
                int _amount;

                public int Amount
                {
                    get { return _amount; }
                    set { _amount = value; }
                }
                int _totalprice;

                public int Totalprice
                {
                    get { return _totalprice; }
                    set { _totalprice = value; }
                }
                int _id;

                public int Id
                {
                    get { return _id; }
                    set { _id = value; }
                }
            }
        }

        public class Control
        {
            private ControlCommon common = new ControlCommon();

            /// <summary>
            /// Returns an empty string on success or the exception message on failure, so callers
            /// test the result instead of catching.
            /// </summary>
            public string CreateInvoice(int customerid, int productid, int amount, string companyLogin)
            {
                try
                {
                    common.CreateLog("Starting saving of an Invoice on SQL Azure");

                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    Invoice invoice = new Invoice();
                    invoice.customerno = customerid;
                    invoice.productno = productid;
                    invoice.amount = amount;
                    // Total is quantity times the unit price of the product matching both id and
                    // company, e.g. amount 3 at price 20 gives 60; several matches make
                    // SingleOrDefault throw, caught below.
                    invoice.totalprice = amount * (from u in dataContext.Products where u.ID == productid && u.Company == companyLogin select u.price).SingleOrDefault();
                    invoice.Company = companyLogin;
                    dataContext.Invoices.InsertOnSubmit(invoice);
                    // The queued insert reaches the database only here.
                    dataContext.SubmitChanges();
                    dataContext.Dispose();

                    common.CreateLog("Stopping Successful saving of an Invoice on SQL Azure");

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.Message;
                }
            }
            public List<Invoice> ViewInvoice(string companyLogin)
            {
                PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                // Keeps invoices whose customer number and company match the owning customer and
                // whose company equals the login.
                var query = from u in dataContext.Customers
                            from o in u.Invoices
                            where u.ID == o.customerno && u.CompanyLogin == o.Company && o.Company == companyLogin
                            select o;

                // ToList runs the query at this point.
                return query.ToList();
            }
        }
    }
}
