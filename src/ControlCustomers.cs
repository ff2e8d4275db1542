/*
 * Saves and lists a company's customers in the PelraRelMain database through a new LINQ to SQL
 * data context per call. Each customer is tied to a CompanyLogin value, and listing filters on
 * that value. Saving reports its outcome as a string: empty on success, otherwise the exception's
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Main
{
    public class ControlCustomers
    {
        public class Control
        {
            private ControlCommon common = new ControlCommon();

            /// <summary>
            /// The customer belongs to companyLogin, the company of the user who creates it.
            /// </summary>
            public string CreateNewCustomer(string name, string surname, string email, string phone, string address, string company, string companyLogin)
            {
                // The exception is logged in full but only its message is returned, so failures
                // show up in the result rather than reaching the caller.
                try
                {
                    common.CreateLog("Starting saving of a New Customer on SQL Azure for: " + name + " " + surname);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    Customer customer = new Customer();
                    customer.name = name;
                    customer.surname = surname;
                    customer.email = email;
                    customer.phone = phone;
                    customer.address = address;
                    customer.company = company;
                    customer.CompanyLogin = companyLogin;
                    dataContext.Customers.InsertOnSubmit(customer);
                    // SubmitChanges sends the INSERT. ID is database generated, so customer.ID
                    // stays 0 until this call returns.
                    dataContext.SubmitChanges();
                    dataContext.Dispose();

                    common.CreateLog("Stopping Successful saving of a New Customer on SQL Azure for: " + name + " " + surname);
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.Message;
                }
            }

            public List<Customer> ViewCustomer(string companyLogin)
            {
                PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                // Rows are matched on CompanyLogin and sorted by first name. ToList runs the query
                // before returning, and a login with no customers gives an empty list.
                return (from u in dataContext.Customers where u.CompanyLogin == companyLogin orderby u.name select u).ToList();
            }
        }
    }
}
