/*
 * Holds a plain product model and a Control class that writes and reads products through
 * PelraRelMainDataContext, always scoped by a company login. CreateNewProduct inserts one row
 * stamped with the caller's company and reports the outcome as a string, logging through
 * ControlCommon. ViewProduct and ViewProductAsDict read the same table for one company, the first
 * as full entities and the second as an ID-to-name map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace Main
{
    /// <summary>
    /// Summary description for ControlProducts
    /// </summary>
    public class ControlProducts
    {
        #region Model
        public class Model
        {
            public Model()
            {

            }
            /// <summary>
            /// Plain property bag with Price held as text; it is a different type from the Product
            /// entity that Control writes, which has lowercase members and a Company column.
            /// </summary>
            public class Product
            {
                private string _name;
                private string _type;
                private string _price;
                private int _id;

                public Product()
                {

                }

                public int Id
                {
                    get { return _id; }
                    set { _id = value; }
                }
                public string Name
                {
                    get
                    {
                        return _name;
                    }
                    set
                    {
                        _name = value;
                    }
                }
                public string Type
                {
                    get
                    {
                        return _type;
                    }
                    set
                    {
                        _type = value;
                    }
                }
                public string Price
                {
                    get
                    {
                        return _price;
                    }
                    set
                    {
                        _price = value;
                    }
                }

            }
        }

        #endregion

        #region Control
        public class Control
        {
            /// <summary>
            /// Shared by every method of this Control instance to write log lines.
            /// </summary>
            ControlCommon common = new ControlCommon();
            #region Manipulating Products
            /// <summary>
            /// Never throws to the caller: returns string.Empty on success and the full exception
            /// text on failure, so callers test for an empty result.
            /// </summary>
            public string CreateNewProduct(string name, string type, int price, string companyLogin)
            {
                try
                {
                    common.CreateLog("Starting saving of New Product on SQL Azure for: " + name);

                    PelraRelMainDataContext dc = new PelraRelMainDataContext();
                    Product newProduct = new Product();
                    newProduct.name = name;
                    newProduct.type = type;
                    newProduct.price = price;
                    // Company stores the login passed in, which is the key both read methods
                    // filter on; a product saved under another login is invisible to them.
                    newProduct.Company = companyLogin;
                    dc.Products.InsertOnSubmit(newProduct);
                    // SubmitChanges is the step that writes the row; if it throws, control jumps
                    // to the catch, so the success log line is written only after a completed
                    // insert.
                    dc.SubmitChanges();
                    dc.Dispose();
                    common.CreateLog("Stopping Successful saving of New Product on SQL Azure for: " + name);

                    return string.Empty;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.ToString();
                }
            }

            /// <summary>
            /// To retrieve list of all the products names exist 
            /// </summary>
            /// <returns>List of products</returns>
            public List<Product> ViewProduct(string companyLogin)
            {
                PelraRelMainDataContext dc = new PelraRelMainDataContext();
                // Sorts by type, then name, and keeps only non-empty names for this company; for
                // example (Food, Tea), (Drink, Cola) and (Food, Apple) come back as Drink/Cola,
                // Food/Apple, Food/Tea.
                return dc.Products.OrderBy(p => p.type).ThenBy(p => p.name).Where(p => p.name != string.Empty && p.Company.Equals(companyLogin)).ToList();
            }
            /// <summary>
            /// Unlike ViewProduct, rows with empty names are kept here; Dictionary.Add throws on a
            /// repeated key, so each ID must occur once in the result.
            /// </summary>
            public Dictionary<int, string> ViewProductAsDict(string companyLogin)
            {
                Dictionary<int, string> dict = new Dictionary<int, string>();
                PelraRelMainDataContext db = new PelraRelMainDataContext();

                var query = from p in db.Products
                            where p.Company.Equals(companyLogin)
                            orderby p.name
                            select new { ID = p.ID, name = p.name };

                // The query is sent to the database when enumerated here, and rows arrive in name
                // order.
                foreach (var item in query)
                {
                    dict.Add(item.ID, item.name);
                }
                return dict;
            }
            #endregion

        }
        #endregion

    }
}
