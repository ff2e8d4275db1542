/*
 * Adds and verifies customer domain names by pairing a LINQ to SQL table of verified domains with
 * MSOnline PowerShell cmdlets run in an in-process runspace. CreateDomainName inserts a
 * VerifiedDomain row and then calls CreateDomainNameOn365. That method signs in with the company's
 * stored WL_ID and WL_Password, runs New-MsolDomain and Get-MsolDomainVerificationDns, and writes
 * the start of the returned Label into the row's DNSSRV. If CreateDomainNameOn365 returns "false",
 * the inserted row is deleted again. VerifyDomainOn365 runs Confirm-MsolDomain for a name, and
 * ViewDomainName lists a company's stored domains. Results come back as strings, with "false" as
 * the failure marker, and progress and errors go to ControlCommon's log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Data.Linq;
using System.Text;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Collections.ObjectModel;
using System.IO;
using System.Data;
using System.Security;

namespace Main
{
    public class ControlDomains
    {
        #region Model
        public class Model
        {
            #region VerifiedDomainName
            /// <summary>
            /// Plain data holder for one domain entry: its name, the DNSSRV text and a numeric Id,
            /// each backed by its own private field.
            /// </summary>
            public class VerifiedDomainName
            {
                private string _domainName;
                public string DomainName
                {
                    get { return _domainName; }
                    set { _domainName = value; }
                }

                private string _DNSSRV;
                public string DNSSRV
                {
                    get { return _DNSSRV; }
                    set { _DNSSRV = value; }
                }

                private int _id;
                public int Id
                {
                    get { return _id; }
                    set { _id = value; }
                }
            }
            #endregion
        }
        #endregion

        #region Control
        public class Control
        {
            /// <summary>
            /// One ControlCommon per Control instance, used only for CreateLog calls.
            /// </summary>
            ControlCommon common = new ControlCommon();

            /// <summary>
            /// Builds a PowerShell single-quoted literal, where no variable expansion happens.
            /// Embedded quotes are doubled so the value stays one argument: O'Neil.com becomes
            /// 'O''Neil.com', and null becomes ''.
            /// </summary>
            private static string QuoteForScript(string value)
            {
                return "'" + (value == null ? string.Empty : value.Replace("'", "''")) + "'";
            }

            /// <summary>
            /// Copies the password into a SecureString one character at a time; a null password
            /// gives an empty secure string. The string is made read-only before it is wrapped, so
            /// it cannot be changed after it reaches the PSCredential.
            /// </summary>
            private static PSCredential CreateCredential(string userName, string password)
            {
                SecureString securePassword = new SecureString();
                if (password != null)
                    foreach (char c in password)
                        securePassword.AppendChar(c);
                securePassword.MakeReadOnly();
                return new PSCredential(userName, securePassword);
            }

            #region CreateDomainName
            /// <summary>
            /// Can return three kinds of text: the DNS text from CreateDomainNameOn365, a fixed
            /// "NOT been created" sentence, or a full exception string. Callers must tell success
            /// from failure by the content.
            /// </summary>
            public string CreateDomainName(string domainName, string companyName)
            {
                try
                {
                    common.CreateLog("Starting saving of Domain Name on SQL Azure for: " + domainName);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();

                    VerifiedDomain newVerifiedDomain = new VerifiedDomain();
                    newVerifiedDomain.DomainName = domainName;
                    newVerifiedDomain.Company = companyName;

                    dataContext.VerifiedDomains.InsertOnSubmit(newVerifiedDomain);
                    // The row has to be committed before CreateDomainNameOn365 runs, because that
                    // method looks the row up again by name and company to store DNSSRV.
                    dataContext.SubmitChanges();
                    dataContext.Dispose();
                    common.CreateLog("Stopping Successful saving of Domain Name on SQL Azure for: " + domainName);

                    string domainDNS = CreateDomainNameOn365(domainName, companyName);
                    // CreateDomainNameOn365 reports every failure, including caught exceptions, as
                    // the literal "false", so no other value is treated as failure here.
                    if (domainDNS != "false")
                        return domainDNS;
                    else
                    {
                        // A new context is needed because the first one was disposed. Deleting by
                        // the inserted entity's ID removes the row again when the PowerShell step
                        // failed.
                        dataContext = new PelraRelMainDataContext();
                        dataContext.VerifiedDomains.DeleteAllOnSubmit(dataContext.VerifiedDomains.Where(u => u.ID == newVerifiedDomain.ID));
                        dataContext.SubmitChanges();
                        dataContext.Dispose();

                        return "Domain Name has NOT been created!";
                    }
                }

                catch (Exception ex)
                {
                    // Exceptions are not rethrown; they are logged and returned as text in place
                    // of a result.
                    common.CreateLog(ex.ToString());
                    return ex.ToString();
                }
            }
            #endregion

            #region CreateDomainNameOn365
            /// <summary>
            /// Returns the first ten characters of the verification Label on success, or "false" on
            /// any error, empty output or exception.
            /// </summary>
            public string CreateDomainNameOn365(string domainName, string companyName)
            {
                try
                {
                    common.CreateLog("Starting Enabling of Domain Name on 365 for: " + domainName);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    // The ID and the password are read by two separate queries with the same
                    // filter. SingleOrDefault throws when more than one nonblank WL_ID row matches
                    // the company. When none matches it returns null, so reading WL_ID throws.
                    // Both cases end in the catch and return "false".
                    var queryWlid = from u in dataContext.WindowsLiveIDs where u.WL_ID != string.Empty && u.Company == companyName select new { u.WL_ID };
                    string wlid = queryWlid.SingleOrDefault().WL_ID;

                    var queryPwd = from u in dataContext.WindowsLiveIDs where u.WL_ID != string.Empty && u.Company == companyName select new { u.WL_Password };
                    string pwd = queryPwd.SingleOrDefault().WL_Password;

                    // The lines are joined with newlines into one script. $credential comes from
                    // the runspace variable set below, so the password never appears in the script
                    // text. The trailing empty entry only adds a final newline.
                    string[] script = {
                                          "Import-Module MSOnline"
                                        , "Connect-MsolService -Credential $credential"
                                        , "New-MsolDomain -Name " + QuoteForScript(domainName)
                                        , "Get-MsolDomainVerificationDns -DomainName " + QuoteForScript(domainName)
                                        ,""};
                    
                    RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                    Runspace runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                    runspace.Open();
                    // The variable has to exist before Invoke, or Connect-MsolService would run
                    // with no credential.
                    runspace.SessionStateProxy.SetVariable("credential", CreateCredential(wlid, pwd));

                    Pipeline pipeline = runspace.CreatePipeline(string.Join(Environment.NewLine, script));

                    StringBuilder returnString = new StringBuilder();
                    Collection<PSObject> returnResults = pipeline.Invoke();
                    // Any error record marks the whole call as failed, even when output objects
                    // were also returned. The records are formatted much like PowerShell console
                    // error output.
                    if (pipeline.Error.Count > 0)
                    {
                        while (!pipeline.Error.EndOfPipeline)
                        {
                            // Entries that are not PSObjects wrapping an ErrorRecord are read and
                            // skipped without adding text.
                            var value = pipeline.Error.Read() as PSObject;
                            if (value != null)
                            {
                                var r = value.BaseObject as ErrorRecord;
                                if (r != null)
                                {
                                    returnString.AppendLine(r.InvocationInfo.MyCommand.Name + " : " + r.Exception.Message);
                                    returnString.AppendLine(r.InvocationInfo.PositionMessage);
                                    returnString.AppendLine(string.Format("+ CategoryInfo: {0}", r.CategoryInfo));
                                    returnString.AppendLine(string.Format("+ FullyQualifiedErrorId: {0}", r.FullyQualifiedErrorId));
                                }
                            }
                        }

                        common.CreateLog("Stopping Enabling of Domain Name on 365 for: " + domainName + " with the following ERROR: " + returnString.ToString());

                        pipeline.Dispose();
                        runspace.Close();
                        runspace.Dispose();
                        runspaceConfiguration = null;

                        dataContext.Dispose();

                        return "false";
                    }

                    // Only the Label property of each returned object is kept, one line per
                    // object. The first object's label decides the stored value.
                    if (returnResults.Count > 0)
                    {
                        returnString = new StringBuilder();
                        foreach (PSObject obj in returnResults)
                        {
                            foreach (PSPropertyInfo info in obj.Properties)
                            {
                                if (info.Name == "Label")
                                    returnString.AppendLine(info.Value.ToString());
                            }
                        }

                        pipeline.Dispose();
                        runspace.Close();
                        runspace.Dispose();
                        runspaceConfiguration = null;

                        string psOutput = returnString.ToString();
                        // Keeps the first ten characters. For example, a first Label of
                        // abcdefghijkl.example.com becomes abcdefghij. If the text is shorter than
                        // ten characters, Substring throws and the catch returns "false".
                        psOutput = psOutput.Substring(0, 10);

                        // Depends on the row that CreateDomainName inserted beforehand; name and
                        // company together must match exactly one VerifiedDomain.
                        var querySRV = from u in dataContext.VerifiedDomains where u.DomainName == domainName && u.Company == companyName select u ;
                        VerifiedDomain changeSRV = querySRV.SingleOrDefault();
                        changeSRV.DNSSRV = psOutput;
                        dataContext.SubmitChanges();
                        dataContext.Dispose();

                        common.CreateLog("Stopping Successful Enabling of Domain Name on 365 for: " + domainName + "    PS output: " + psOutput);
                        return psOutput;
                    }
                    else
                    {
                        // No output and no errors is also treated as failure. This
                        // runspaceConfiguration is not cleared, unlike on the other exits.
                        pipeline.Dispose();
                        runspace.Close();
                        runspace.Dispose();
                        dataContext.Dispose();
                        return "false";
                    }
                }

                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return "false";
                }
            }
            #endregion

            #region ViewDomainName
            /// <summary>
            /// Returns the company's rows with a nonblank DomainName, sorted by name. ToList runs
            /// the query before returning, so the caller gets loaded entities.
            /// </summary>
            public List<VerifiedDomain> ViewDomainName(string companyName)
            {
                PelraRelMainDataContext dataContext = new PelraRelMainDataContext();

                var query = from u in dataContext.VerifiedDomains orderby u.DomainName where u.DomainName != string.Empty && u.Company == companyName select u;

                return query.ToList();
            }
            #endregion

            #region VerifyDomain
            /// <summary>
            /// Returns "true" only when Confirm-MsolDomain leaves no error records. Its output
            /// objects are not inspected, and no database row is changed.
            /// </summary>
            public string VerifyDomainOn365(string domainName, string companyName)
            {
                try
                {
                    common.CreateLog("Starting Verifying of Domain Name on 365 for: " + domainName);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    var queryWlid = from u in dataContext.WindowsLiveIDs where u.WL_ID != string.Empty && u.Company == companyName select new { u.WL_ID };
                    // The same two-query credential lookup as in CreateDomainNameOn365. No match
                    // or multiple matches throw into the catch, which returns "false".
                    string wlid = queryWlid.SingleOrDefault().WL_ID;

                    var queryPwd = from u in dataContext.WindowsLiveIDs where u.WL_ID != string.Empty && u.Company == companyName select new { u.WL_Password };
                    string pwd = queryPwd.SingleOrDefault().WL_Password;

                    string[] script = {
                                          "Import-Module MSOnline"
                                        , "Connect-MsolService -Credential $credential"
                                        , "Confirm-MsolDomain -DomainName " + QuoteForScript(domainName)
                                        ,""};


                    RunspaceConfiguration runspaceConfiguration = RunspaceConfiguration.Create();
                    Runspace runspace = RunspaceFactory.CreateRunspace(runspaceConfiguration);
                    runspace.Open();
                    runspace.SessionStateProxy.SetVariable("credential", CreateCredential(wlid, pwd));

                    Pipeline pipeline = runspace.CreatePipeline(string.Join(Environment.NewLine, script));

                    StringBuilder returnString = new StringBuilder();
                    Collection<PSObject> returnResults = pipeline.Invoke();
                    // Error records are collected and logged the same way as in
                    // CreateDomainNameOn365, and only the log receives the details. The caller
                    // just gets "false".
                    if (pipeline.Error.Count > 0)
                    {
                        while (!pipeline.Error.EndOfPipeline)
                        {
                            var value = pipeline.Error.Read() as PSObject;
                            if (value != null)
                            {
                                var r = value.BaseObject as ErrorRecord;
                                if (r != null)
                                {
                                    returnString.AppendLine(r.InvocationInfo.MyCommand.Name + " : " + r.Exception.Message);
                                    returnString.AppendLine(r.InvocationInfo.PositionMessage);
                                    returnString.AppendLine(string.Format("+ CategoryInfo: {0}", r.CategoryInfo));
                                    returnString.AppendLine(string.Format("+ FullyQualifiedErrorId: {0}", r.FullyQualifiedErrorId));
                                }
                            }
                        }

                        common.CreateLog("Stopping Verifying of Domain Name on 365 for: " + domainName + " with the following ERROR: " + returnString.ToString());

                        pipeline.Dispose();
                        runspace.Close();
                        runspace.Dispose();
                        runspaceConfiguration = null;

                        dataContext.Dispose();

                        return "false";
                    }

                    // The success path releases the pipeline, runspace and context in the same
                    // order as the error path above.
                    pipeline.Dispose();
                    runspace.Close();
                    runspace.Dispose();
                    runspaceConfiguration = null;

                    dataContext.Dispose();

                    common.CreateLog("Stopping Successful Verifying of Domain Name on 365 for: " + domainName);

                    return "true";
                }

                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return "false";
                }
            }
            #endregion
        }
        #endregion
    }
}
