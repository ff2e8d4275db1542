/*
 * Maps the PelraRelMain tables to LINQ to SQL entity classes and builds the data context the
 * Control classes use. Every new context makes its own connection from the
 * PelraRelMainConnectionString entry. The table and column mapping comes from the attributes on
 * the entity classes, read through one shared mapping source. Customers reach their invoices, and
 * invoices their product, through association properties keyed on ID columns.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace Main
{
    /// <summary>
    /// The LINQ to SQL map of the PelraRelMain database. Its connection is opened through the ADO.NET
    /// provider that Web.config names for PelraRelMainConnectionString.
    /// </summary>
    public class PelraRelMainDataContext : DataContext
    {
        /// <summary>
        /// This mapping source is shared by every context, so the attribute model of each entity
        /// type is built once rather than per context.
        /// </summary>
        private static readonly MappingSource mappingSource = new AttributeMappingSource();

        public PelraRelMainDataContext() : base(CreateConnection(), mappingSource)
        {
        }

        private static DbConnection CreateConnection()
        {
            // A missing entry leaves settings null and fails with a NullReferenceException on the
            // next line. A provider name that is not registered makes GetFactory throw.
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["PelraRelMainConnectionString"];
            // The connection is created but not opened. LINQ to SQL opens and closes it itself
            // around each query and SubmitChanges.
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        /// <summary>
        /// GetTable caches its Table objects per DataContext, so repeated access within one context
        /// returns the same table.
        /// </summary>
        public Table<User> Users { get { return GetTable<User>(); } }
        public Table<VerifiedDomain> VerifiedDomains { get { return GetTable<VerifiedDomain>(); } }
        public Table<WindowsLiveID> WindowsLiveIDs { get { return GetTable<WindowsLiveID>(); } }
        public Table<Customer> Customers { get { return GetTable<Customer>(); } }
        public Table<Product> Products { get { return GetTable<Product>(); } }
        public Table<Invoice> Invoices { get { return GetTable<Invoice>(); } }
    }

    [Table(Name = "Users")]
    public class User
    {
        /// <summary>
        /// The database assigns ID on insert. LINQ to SQL copies it back into the object during
        /// SubmitChanges, so a new User's ID is 0 until then.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string name { get; set; }
        [Column] public string surname { get; set; }
        [Column] public string username { get; set; }
        [Column] public string email { get; set; }
        [Column] public string password { get; set; }
        [Column] public string phone { get; set; }
        [Column] public string company { get; set; }
        [Column] public bool isadmin { get; set; }
    }

    [Table(Name = "VerifiedDomains")]
    public class VerifiedDomain
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string DomainName { get; set; }
        [Column] public string DNSSRV { get; set; }
        [Column] public string Company { get; set; }
    }

    [Table(Name = "WindowsLiveIDs")]
    public class WindowsLiveID
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string WL_ID { get; set; }
        [Column] public string WL_Password { get; set; }
        [Column] public string Company { get; set; }
    }

    [Table(Name = "Customers")]
    public class Customer
    {
        /// <summary>
        /// Created together with the object, so Invoices is never null. LINQ to SQL fills it on
        /// first use with the Invoices rows whose customerno equals this ID.
        /// </summary>
        private EntitySet<Invoice> _Invoices = new EntitySet<Invoice>();

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string name { get; set; }
        [Column] public string surname { get; set; }
        [Column] public string email { get; set; }
        [Column] public string phone { get; set; }
        [Column] public string address { get; set; }
        [Column] public string company { get; set; }
        [Column] public string CompanyLogin { get; set; }

        [Association(Storage = "_Invoices", ThisKey = "ID", OtherKey = "customerno")]
        public EntitySet<Invoice> Invoices
        {
            get { return _Invoices; }
            // Assign replaces the contents of the existing set instead of swapping the EntitySet
            // object. The field named as Storage therefore stays the same instance.
            set { _Invoices.Assign(value); }
        }
    }

    [Table(Name = "Products")]
    public class Product
    {
        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public string name { get; set; }
        [Column] public string type { get; set; }
        /// <summary>
        /// Mapped as int, so a price has no fractional part.
        /// </summary>
        [Column] public int price { get; set; }
        [Column] public string Company { get; set; }
    }

    [Table(Name = "Invoices")]
    public class Invoice
    {
        /// <summary>
        /// EntityRef is a struct and needs no initialiser. On first read of Product it loads the
        /// row whose ID equals productno.
        /// </summary>
        private EntityRef<Product> _Product;

        [Column(IsPrimaryKey = true, IsDbGenerated = true)] public int ID { get; set; }
        [Column] public int customerno { get; set; }
        [Column] public int productno { get; set; }
        [Column] public int amount { get; set; }
        [Column] public int totalprice { get; set; }
        [Column] public string Company { get; set; }

        /// <summary>
        /// IsForeignKey marks productno on this side as the key that points at Products.ID.
        /// </summary>
        [Association(Storage = "_Product", ThisKey = "productno", OtherKey = "ID", IsForeignKey = true)]
        public Product Product
        {
            get { return _Product.Entity; }
            set { _Product.Entity = value; }
        }
    }
}
