/*
 * Keeps at most one Windows Live ID, with its password, per company in the WindowsLiveIDs table.
 * Creating refuses a company that already has a row. Deleting removes every row for the company,
 * so replacing an ID takes a delete followed by a create. Both methods return an empty string on
 * success, and otherwise a refusal message or the full exception text.
 */
using System;
using System.Linq;

namespace Main
{
    public class ControlLiveIDs
    {
        public class Control
        {
            private ControlCommon common = new ControlCommon();

            /// <summary>
            /// A company has one Windows Live ID: ControlDomains signs in to Office 365 with it.
            /// </summary>
            public string CreateWindowsLiveId(string liveId, string password, string company)
            {
                try
                {
                    common.CreateLog("Starting saving of a Windows Live ID on SQL Azure for: " + liveId);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    // The duplicate check is by company only, so a second ID is refused even when
                    // liveId differs. This early return skips SubmitChanges and the success log.
                    if (dataContext.WindowsLiveIDs.Any(u => u.Company == company))
                        return "A Windows Live ID has already been defined! Delete it first.";

                    WindowsLiveID windowsLiveId = new WindowsLiveID();
                    windowsLiveId.WL_ID = liveId;
                    windowsLiveId.WL_Password = password;
                    windowsLiveId.Company = company;
                    dataContext.WindowsLiveIDs.InsertOnSubmit(windowsLiveId);
                    dataContext.SubmitChanges();
                    dataContext.Dispose();

                    common.CreateLog("Stopping Successful saving of a Windows Live ID on SQL Azure for: " + liveId);
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    // Unlike ControlCustomers, the whole exception text is returned, including the
                    // stack trace, not just the message.
                    return ex.ToString();
                }
            }

            public string DeleteWindowsLiveId(string company)
            {
                try
                {
                    common.CreateLog("Starting deleting of the Windows Live ID on SQL Azure for: " + company);
                    PelraRelMainDataContext dataContext = new PelraRelMainDataContext();
                    // When the company has no row, Where matches nothing and SubmitChanges has no
                    // work to do, so the method still returns an empty string.
                    dataContext.WindowsLiveIDs.DeleteAllOnSubmit(dataContext.WindowsLiveIDs.Where(u => u.Company == company));
                    dataContext.SubmitChanges();
                    dataContext.Dispose();

                    common.CreateLog("Stopping Successful deleting of the Windows Live ID on SQL Azure for: " + company);
                    return string.Empty;
                }
                catch (Exception ex)
                {
                    common.CreateLog(ex.ToString());
                    return ex.ToString();
                }
            }
        }
    }
}
