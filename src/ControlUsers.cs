/*
 * Adds users to the Users table and lists them per company. RegisterUser and CreateUser both go
 * through SaveUser, which refuses an e-mail already registered and writes the record through
 * ControlCommon. CreateUser also builds the address from the name and domain and generates the
 * password. It mails both only after the save has succeeded. Results are an empty string on
 * success and a message otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Main
{
    public class ControlUsers
    {
        public class Control
        {
            private ControlCommon common = new ControlCommon();

            /// <summary>
            /// Registers the company's admin; the login e-mail is also the username.
            /// </summary>
            public string RegisterUser(string name, string surname, string company, string email, string password)
            {
                try
                {
                    // The admin flag is always true on this path. A refusal message from SaveUser
                    // is returned as it is, and only an exception reaches the catch.
                    return SaveUser(name, surname, company, email, password, true);
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.ToString();
                }
            }

            /// <summary>
            /// Creates name.surname@domain with a random password and mails both to the personal e-mail.
            /// </summary>
            public string CreateUser(string name, string surname, string personalEmail, string domain, bool isAdmin, string company)
            {
                try
                {
                    string email = (name + "." + surname + "@" + domain).ToLower();
                    string password = ControlCommon.RandomPassword.Generate();
                    string check = SaveUser(name, surname, company, email, password, isAdmin);
                    // Only the hash is stored, so this mail carries the only plain copy of the
                    // password. No mail is sent when the address is taken or the record was not
                    // written. The value returned by SendEMail does not change the result.
                    if (check == string.Empty)
                        ControlFunctions.SendEMail(personalEmail, "Your new account",
                            "Your e-mail address: " + email + Environment.NewLine + "Your password: " + password, company);
                    return check;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.ToString();
                }
            }

            /// <summary>
            /// Refuses an e-mail that is registered already; the password is stored as its MD5 hash.
            /// </summary>
            private string SaveUser(string name, string surname, string company, string email, string password, bool isAdmin)
            {
                common.CreateLog("Starting saving of a New User on SQL Azure for: " + email);
                // This check comes before the record is built, so a taken address returns with
                // nothing written.
                if (common.IsUserExist(email))
                    return "This e-mail address has already been registered: " + email;

                User user = new User();
                user.name = name;
                user.surname = surname;
                user.company = company;
                user.username = email;
                user.email = email;
                user.password = ControlCommon.getMd5Hash(password);
                user.isadmin = isAdmin;
                // Any result other than 1 from CreateSqlRecord is reported as a failed save, and
                // the success log line is then skipped.
                if (common.CreateSqlRecord(user) != 1)
                    return "The user has NOT been saved!";

                common.CreateLog("Stopping Successful saving of a New User on SQL Azure for: " + email);
                return string.Empty;
            }

            public List<User> ViewUsers(string company)
            {
                PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                // Users are matched on the company name and sorted by first name. ToList runs the
                // query before returning.
                return (from u in dataContext.Users where u.company == company orderby u.name select u).ToList();
            }
        }
    }
}
