/*
 * End-to-end tests drive the web pages through Browser objects, filling named form fields and
 * clicking buttons, then check the page text, redirects, database rows, mail files and log files
 * the site leaves behind. Each test starts from its own random company, so the Users, Customers,
 * Products, VerifiedDomains and WindowsLiveIDs rows it creates never collide with other tests
 * sharing the same database. The private helpers build the usual preconditions in the order the
 * pages need them: sign up, then log in, then add a Live ID before a domain, and a product and
 * customer before an invoice. Mail and SMS tests read the files that Site.AppData and Site.Root
 * point at instead of real services.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Main.Tests
{
    /// <summary>What the site does, each test with a company of its own.</summary>
    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// xUnit builds a new class instance for every test, so each test gets a fresh "Co" plus
        /// ten hex characters; Email and Domain use its lowercase form.
        /// </summary>
        private readonly string company = "Co" + Guid.NewGuid().ToString("N").Substring(0, 10);
        private string Email { get { return "ann@" + company.ToLower() + ".example"; } }
        private string Domain { get { return company.ToLower() + ".example"; } }

        private Browser SignUp()
        {
            // Registers Ann Lee as this company's account with password Secret1; the returned
            // Browser shows the sign-up result page.
            return new Browser().Open("Signup.aspx").Click("btnRegister", "txtName=Ann", "txtSurname=Lee",
                "txtCompany=" + company, "txtEmail=" + Email, "txtPassword=Secret1");
        }

        private static Browser LogIn(string email, string password)
        {
            // A new Browser per call means each login starts without the cookies of earlier
            // sessions.
            return new Browser().Open("Login.aspx").Click("btnLogin", "txtUsername=" + email, "txtPassword=" + password);
        }

        private Browser SignUpAndLogIn()
        {
            // The sign-up Browser is discarded; only the logged-in session is returned.
            SignUp();
            return LogIn(Email, "Secret1");
        }

        /// <summary>What an operator adds with SQL: the admin account or a company's PELRAREL INFO account.</summary>
        private void AddUser(string name, string surname, string email, string password, bool isadmin)
        {
            // Writes the row directly, bypassing the pages, with the password stored exactly as
            // given, so callers pass either plain text or an MD5 hash.
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
            {
                dc.Users.InsertOnSubmit(new User { name = name, surname = surname, username = email, email = email, password = password, company = company, isadmin = isadmin });
                dc.SubmitChanges();
            }
        }

        private Browser AddDomain(Browser admin)
        {
            // A Live ID must exist before CreateDomain succeeds (see the domain test), so it is
            // defined first.
            admin.Open("CreateLiveID.aspx").Click("btnCreate", "txtLiveID=admin@" + company + ".onmicrosoft.com", "txtLivePW=pw");
            return admin.Open("CreateDomain.aspx").Click("btnCreate", "txtDomainName=" + Domain);
        }

        /// <summary>Logged in, with a product at $40 and a customer, on SearchCustomers with the customer shown.</summary>
        private Browser ShowCustomer()
        {
            Browser b = SignUpAndLogIn();
            b.Open("NewProduct.aspx").Click("btnCreate", "txtName=Widget" + company, "txtType=Tool", "txtPrice=40");
            b.Open("NewCustomer.aspx").Click("btnCreate", "txtName=Carl Ed", "txtSurname=" + company, "txtEmail=carl@x.example",
                "txtPhone=555", "txtAddress=Main St", "txtCompany=XCo");
            b.Open("SearchCustomers.aspx").Click("btnSearch", "txtSearch=" + company);
            // Option looks up the value of the list entry whose text is "Carl Ed <company>", so
            // the click selects that customer.
            return b.Click("btnShow", "listResult=" + b.Option("Carl Ed " + company));
        }

        private static string Mail(string to)
        {
            // Polls up to 100 times, sleeping 100 ms after each try, so mail delivered
            // asynchronously has about ten seconds to appear.
            for (int i = 0; i < 100; i++, Thread.Sleep(100))
            {
                // CreateDirectory also returns an existing folder and never fails on one, so
                // GetFiles works before any mail has been written; the first file whose text has
                // the To header wins.
                string mail = Directory.CreateDirectory(Path.Combine(Site.AppData, "Mail")).GetFiles().Select(f => File.ReadAllText(f.FullName)).FirstOrDefault(m => m.Contains("To: " + to));
                if (mail != null)
                    return mail;
            }
            // Returns an empty string on timeout, which makes the caller's Contains assertions
            // fail.
            return "";
        }

        [Fact]
        public void SignUpStoresTheCompanyAdminOnce()
        {
            Browser b = SignUp();
            Assert.Contains("You have been successfully registered!", b.Text);
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
            {
                User user = dc.Users.Single(u => u.username == Email);
                // One assertion checks company, admin flag and that the stored password is the MD5
                // hash of Secret1, not the plain text.
                Assert.Equal(new object[] { company, true, ControlCommon.getMd5Hash("Secret1") }, new object[] { user.company, user.isadmin, user.password });
            }
            // A second sign-up with the same email is refused.
            Assert.Contains("already been registered", SignUp().Text);
            Assert.Contains("Please give all the required information!", new Browser().Open("Signup.aspx").Click("btnRegister", "txtName=Ann").Text);
            // Reset must clear the posted name from the re-rendered page.
            Assert.DoesNotContain("value=\"Ann\"", new Browser().Open("Signup.aspx").Click("btnReset", "txtName=Ann").Page);
            Assert.Equal("/Login.aspx", b.Click("btnBack").Location.AbsolutePath);
        }

        [Fact]
        public void LogInTakesTheMd5PasswordOrTheAdminAccountsPlainOne()
        {
            SignUp();
            Assert.Equal("/Default.aspx", LogIn(Email, "Secret1").Location.AbsolutePath);
            string adminPassword = Guid.NewGuid().ToString("N");
            // The admin row keeps its password in plain text, unlike signed-up users.
            AddUser("admin", "admin", "admin", adminPassword, true);
            Assert.Equal("/Default.aspx", LogIn("admin", adminPassword).Location.AbsolutePath);
            // Each refusal marks two fields with a red border; the admin account refuses the MD5
            // hash of its own password, so it only takes the plain one.
            foreach (Browser refused in new[] { LogIn(Email, "Wrong"), LogIn(Email, ""), LogIn("admin", ControlCommon.getMd5Hash(adminPassword)) })
                Assert.Equal(2, Regex.Matches(refused.Page, "border-color:Red").Count);
            Assert.Equal("/Signup.aspx", new Browser().Open("Login.aspx").Click("btnSignUp").Location.AbsolutePath);
        }

        [Fact]
        public void HomeAndAboutShowTheMenuToEveryPage()
        {
            // The empty path checks the site root as well as the two named pages.
            foreach (string page in new[] { "", "Default.aspx", "About.aspx" })
                foreach (string link in new[] { "Default", "Login", "Signup", "Users", "CreateNewUser", "CreateDomain", "CreateLiveID", "NewCustomer", "SearchCustomers", "NewProduct", "About" })
                    Assert.Contains("href=\"" + link + ".aspx\"", new Browser().Open(page).Page);
        }

        [Fact]
        public void UsersListsTheCompanysUsersToItsAdminsOnly()
        {
            Browser b = SignUpAndLogIn().Open("Users.aspx");
            AddUser("PELRAREL", "INFO", "info@" + Domain, "x", false);
            AddUser("Lim", "Ited", "lim@" + Domain, ControlCommon.getMd5Hash("pw"), false);
            string users = b.Click("btnShowUsers").Text;
            Assert.Contains("Ann   Lee, " + Email, users);
            // The triple spaces and "-   IsAdmin" spacing match the list's rendered text exactly.
            Assert.Contains("Lim   Ited, lim@" + Domain + " -   IsAdmin: False", users);
            Assert.DoesNotContain("PELRAREL", users);
            Assert.Equal("/CreateNewUser.aspx", b.Click("btnNewUser").Location.AbsolutePath);
            // A non-admin user opening Users is sent to Default.
            Assert.Equal("/Default.aspx", LogIn("lim@" + Domain, "pw").Open("Users.aspx").Location.AbsolutePath);
            // Without a login, Users redirects to Login.
            Assert.Equal("/Login.aspx", new Browser().Open("Users.aspx").Location.AbsolutePath);
        }

        [Fact]
        public void CreateNewUserMailsAPasswordThatLogsTheUserIn()
        {
            Browser admin = SignUpAndLogIn();
            AddDomain(admin);
            Assert.Contains("New user has been successfully created!", admin.Open("CreateNewUser.aspx").Click("btnCreate", "ddlDomain=" + Domain, "txtName=Eve", "txtSurname=Ray", "txtPersonalEmail=eve@x.example").Text);
            // Eve's creation still reports success on the page although no mail can be sent yet.
            Thread.Sleep(1000); // Eve's mail fails meanwhile: the company has no info account yet.
            AddUser("PELRAREL", "INFO", "info@" + Domain, "x", false);
            // Once the info account exists, the mail to Bob can be sent from it.
            Browser b = admin.Open("CreateNewUser.aspx").Click("btnCreate", "ddlDomain=" + Domain, "txtName=Bob", "txtSurname=Ray", "txtPersonalEmail=bob@" + company + ".home");
            Assert.Contains("New user has been successfully created!", b.Text);
            // The mail is searched under the lowercase form of the personal address.
            string mail = Mail("bob@" + company.ToLower() + ".home");
            Assert.Contains("From: info@" + Domain, mail);
            // The generated password is the run of word characters after "Your password: "; the
            // new account's username is name.surname at the chosen domain.
            string password = Regex.Match(mail, "Your password: (\\w+)").Groups[1].Value;
            Assert.Equal("/Default.aspx", LogIn("bob.ray@" + Domain, password).Location.AbsolutePath);
            // b is still on CreateNewUser, so creating Bob Ray again collides on the same username
            // even with another personal email.
            Assert.Contains("already been registered", b.Click("btnCreate", "ddlDomain=" + Domain, "txtName=Bob", "txtSurname=Ray", "txtPersonalEmail=x@y.example").Text);
            Assert.Contains("Please give all the required information!", admin.Open("CreateNewUser.aspx").Click("btnCreate", "txtName=Bob").Text);
        }

        [Fact]
        public void CreateDomainShowsAndStoresTheVerificationLabelOnlyWithALiveId()
        {
            Browser admin = SignUpAndLogIn();
            // Without a Live ID for the company, domain creation fails.
            Assert.Contains("MS=Domain Name has NOT been created!", admin.Open("CreateDomain.aspx").Click("btnCreate", "txtDomainName=" + Domain).Text);
            Browser b = AddDomain(admin);
            // The verification label is "ms" followed by eight digits and must be shown after
            // creation.
            string label = Regex.Match(b.Text, "MS=(ms\\d{8}) ").Groups[1].Value;
            Assert.NotEqual("", label);
            Assert.Contains(Domain + " ; ", b.Page);
            // Creating the same domain again still lists it.
            Assert.Contains(Domain + " ; ", b.Click("btnCreate", "txtDomainName=" + Domain).Page);
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
                Assert.Equal(label, dc.VerifiedDomains.Single(d => d.Company == company).DNSSRV);
        }

        [Fact]
        public void VerifyConfirmsOnlyTheCreatedDomain()
        {
            Browser b = AddDomain(SignUpAndLogIn());
            Assert.Contains("Verification failed! Try again!", b.Click("btnVerify", "txtDomainName=other." + Domain).Text);
            Assert.Contains("Domain name has been successfully verified!", b.Click("btnVerify", "txtDomainName=" + Domain).Text);
        }

        [Fact]
        public void LiveIdIsDefinedOncePerCompanyAndDeleted()
        {
            Browser b = SignUpAndLogIn().Open("CreateLiveID.aspx");
            Assert.Contains("Your Windows Live ID has been successfully defined!", b.Click("btnCreate", "txtLiveID=Ops@" + Domain, "txtLivePW=pw").Text);
            // The Live ID is listed once and lowercased, although it was entered as "Ops@".
            Assert.Single(Regex.Matches(b.Page, "ops@" + Domain + " ; "));
            // A company can hold only one Live ID, so a second one is refused.
            Assert.Contains("already been defined", b.Click("btnCreate", "txtLiveID=two@" + Domain, "txtLivePW=pw").Text);
            Assert.Contains("successfully deleted", b.Click("btnDelete").Text);
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
                Assert.False(dc.WindowsLiveIDs.Any(w => w.Company == company));
        }

        [Fact]
        public void NewCustomerIsStoredForTheLoggedInCompany()
        {
            Browser b = SignUpAndLogIn().Open("NewCustomer.aspx");
            // Leaving required fields empty stores nothing and shows the prompt.
            Assert.Contains("Please give all the required information!", b.Click("btnCreate", "txtName=Carl").Text);
            Assert.Contains("New customer has been successfully created!", b.Click("btnCreate", "txtName=Carl", "txtSurname=Diaz",
                "txtEmail=Carl@X.example", "txtPhone=555", "txtAddress=Main St", "txtCompany=XCo").Text);
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
                Assert.Equal("carl@x.example", dc.Customers.Single(c => c.CompanyLogin == company).email);
        }

        [Fact]
        public void SearchMatchesTheCompanysCustomers()
        {
            Browser b = SignUpAndLogIn();
            foreach (string name in new[] { "Carl", "Dora" })
                b.Open("NewCustomer.aspx").Click("btnCreate", "txtName=" + name, "txtSurname=" + name + "son", "txtEmail=" + name + "@x.example",
                    "txtPhone=555", "txtAddress=Main St", "txtCompany=" + name + company);
            // Searching by Dora's company name must return Dora and not Carl.
            string found = b.Open("SearchCustomers.aspx").Click("btnSearch", "txtSearch=Dora" + company).Text;
            Assert.Contains("Dora Dorason, dora@x.example - 555 - Main St - Dora" + company, found);
            Assert.DoesNotContain("Carl" + company, found);
            // An empty search lists all of the company's customers.
            string all = b.Click("btnSearch", "txtSearch=").Text;
            Assert.Contains("Carl" + company, all);
            Assert.Contains("Dora" + company, all);
            // A random GUID matches no customer.
            Assert.Contains("No customer found!", b.Click("btnSearch", "txtSearch=" + Guid.NewGuid()).Text);
        }

        [Fact]
        public void ShowTellsWhenThereIsNoInvoiceOrNoCustomerSelected()
        {
            Browser b = ShowCustomer();
            Assert.Contains("No invoice found!", b.Text);
            // Clicking Show without a list selection asks for a customer.
            Assert.Contains("Please select a customer!", b.Click("btnShow").Text);
        }

        [Fact]
        public void SaveCreatesAnInvoiceTotallingAmountTimesPrice()
        {
            using (PelraRelMainDataContext dc = new PelraRelMainDataContext())
            {
                // Same-named customer and $10 product are stored under another company, so the
                // expected total proves this company's $40 product was used.
                dc.Customers.InsertOnSubmit(new Customer { name = "Carl Ed", surname = company, CompanyLogin = "Other" + company });
                dc.Products.InsertOnSubmit(new Product { name = "Widget" + company, price = 10, Company = "Other" + company });
                dc.SubmitChanges();
            }
            Browser b = ShowCustomer();
            Assert.Contains("No invoice found!", b.Text);
            b.Click("btnSave", "listResult=" + b.Option("Carl Ed " + company), "ddlProduct=" + b.Option("Widget" + company), "txtAmonut=3");
            Assert.Contains("New invoice has been successfully created!", b.Text);
            // Three units at $40 give $120; the other company's $10 product would have given $30.
            Assert.Contains("Product: Widget" + company + " -Price: $40 -Amount: 3 -Total Price: $120", b.Text);
            // A non-numeric amount must surface as a message on the page.
            string error = b.Click("btnSave", "listResult=" + b.Option("Carl Ed " + company), "ddlProduct=" + b.Option("Widget" + company), "txtAmonut=three").Text;
            Assert.Contains("Input string was not in a correct format.", error);
            // The exception type name must not leak into the page.
            Assert.DoesNotContain("FormatException", error);
        }

        [Fact]
        public void NewProductIsListedForTheCompany()
        {
            Browser b = SignUpAndLogIn().Open("NewProduct.aspx");
            Assert.Contains("Please give all the required information!", b.Click("btnCreate", "txtName=Widget").Text);
            // After creation the product list shows name, type and price.
            Assert.Contains("Widget - Tool - $40", b.Click("btnCreate", "txtName=Widget", "txtType=Tool", "txtPrice=40").Text);
            Assert.Contains("Widget - Tool - $40", b.Open("NewProduct.aspx").Text);
        }

        [Fact]
        public void ViewInvoiceListsTheCompanysInvoices()
        {
            Browser b = ShowCustomer();
            b.Click("btnSave", "listResult=" + b.Option("Carl Ed " + company), "ddlProduct=" + b.Option("Widget" + company), "txtAmonut=2");
            // Exactly one invoice exists for this company: amount 2 at $40 gives a total of 80.
            Invoice invoice = Assert.Single(new ControlInvoices.Control().ViewInvoice(company));
            Assert.Equal(new[] { 2, 80 }, new[] { invoice.amount, invoice.totalprice });
        }

        [Fact]
        public void SendEMailSendsFromTheCompanysInfoAccount()
        {
            AddUser("PELRAREL", "INFO", "info@" + Domain, "x", false);
            // Sending needs the company's info account as sender and reports success by returning
            // true.
            Assert.True(ControlFunctions.SendEMail("to@" + Domain, "Hello", "Hi there", company));
            string mail = Mail("to@" + Domain);
            Assert.Contains("From: info@" + Domain, mail);
            Assert.Contains("Subject: Hello", mail);
        }

        [Fact]
        public void SendSmsReachesTheGateway()
        {
            // The number and text must reach the gateway unchanged.
            ControlFunctions.SendSMS("905551112233", "Hello " + company);
            // The gateway stub writes each request to messages.txt, where the JSON fields are
            // matched literally.
            Assert.Contains("\"to\": \"905551112233\", \"text\": \"Hello " + company + "\"",
                File.ReadAllText(Path.Combine(Site.Root, "stubs", "SmsGateway", "messages.txt")));
        }

        [Fact]
        public void ControlClassesLogToLogsXml()
        {
            SignUp();
            // Sign-ups at the same time each add their lines and erase none.
            System.Threading.Tasks.Parallel.For(0, 10, i => new Browser().Open("Signup.aspx").Click("btnRegister", "txtName=Ann", "txtSurname=Lee",
                "txtCompany=" + company, "txtEmail=" + i + Email, "txtPassword=Secret1"));
            // logs.xml is read from the source folder under Site.Root.
            string log = File.ReadAllText(Path.Combine(Site.Root, "src", "logs.xml"));
            Assert.Contains("<message>Starting saving of a New User on SQL Azure for: " + Email + "</message>", log);
            // Every parallel sign-up, with its email prefixed by 0 to 9, must have its own
            // "Stopping" line.
            for (int i = 0; i < 10; i++)
                Assert.Contains("<message>Stopping Successful saving of a New User on SQL Azure for: " + i + Email + "</message>", log);
        }
    }
}
