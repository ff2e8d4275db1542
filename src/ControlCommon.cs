/*
 * Helpers shared by the web pages: path mapping, an XML log file, a user insert and a username
 * lookup, folding Turkish letters to ASCII, MD5 hashing and checking, and a nested random password
 * generator. CreateLog is the common error sink, and CreateSqlRecord writes its exception text
 * there instead of throwing. The password generator takes every random choice from a cryptographic
 * source through NextRandom. getMd5Hash and verifyMd5Hash must hash the same way for a stored hash
 * to verify again. The instance methods keep no state between calls, so a fresh ControlCommon can
 * be made wherever one is needed.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.IO;
using System.Security;
using System.Security.Principal;

using System.Security.Cryptography;
using System.Security.Permissions;
using System.Security.Cryptography.X509Certificates;

using System.Runtime.InteropServices;

using System.Web;
using System.Web.Security;

namespace Main
{
    public class ControlCommon
    {
        /// <summary>
        /// Prefixing "~/" makes the path relative to the application root, and MapPath returns the
        /// matching physical path on disk; "logs.xml" maps to that file in the site's root folder.
        /// It reads HttpContext.Current, so it works only while a request is being served.
        /// </summary>
        public string getPath(string path)
        {
            return HttpContext.Current.Server.MapPath("~/" + path);
        }

        /// <summary>
        /// Static, so every ControlCommon instance in the application domain shares one lock; an
        /// instance field would give each caller its own lock and serialize nothing.
        /// </summary>
        private static readonly object logLock = new object();

        public string CreateLog(string message)
        {
            // Requests log at the same time: one at a time loads, adds to and saves the file,
            // so none reads it half written and saves a new file over the earlier entries.
            lock (logLock)
            {
                // The log sits at the application root, and the path is worked out again on each
                // call from the current request.
                string filePath = HttpContext.Current.Server.MapPath("~/logs.xml");
                XmlDocument doc = new XmlDocument();
                XmlElement root = null; //root element
                try
                {
                    // Load fails when the file does not exist yet or does not hold well-formed
                    // XML. In both cases the catch starts a new document, so a damaged log is
                    // replaced on the next save and its earlier entries are lost.
                    doc.Load(filePath);
                    root = doc.DocumentElement;
                }
                catch (Exception ex)
                {
                    // A new document replaces the one the failed load may have partly filled.
                    doc = new XmlDocument();
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", null, null);
                    doc.AppendChild(xmldecl);

                    //create a new element with root element tag
                    root = doc.CreateElement("logs");
                    doc.AppendChild(root); //add the root element to document
                }

                // Each call appends one entry of the form log holding dateTime and then message
                // under the root, so entries stay in the order of the calls.
                XmlElement elem = doc.CreateElement("log"); //create log element
                root.AppendChild(elem);

                //append dateTime element to log element
                XmlElement child = doc.CreateElement("dateTime");
                // Local server time in the current culture's default format, so how the text looks
                // depends on the server's regional settings.
                child.InnerText = DateTime.Now.ToString();
                elem.AppendChild(child);

                //append message element to log element
                XmlElement child1 = doc.CreateElement("message");
                // InnerText escapes characters such as < and &, so exception text with markup in
                // it is stored as text and the file stays valid XML.
                child1.InnerText = message; //log message
                elem.AppendChild(child1);

                // The whole document is written again on every call, so each entry costs more as
                // the log grows.
                doc.Save(filePath);
                return filePath;
            }
        }

        /// <summary>
        /// Inserts the user as a new row and reports the result as a number instead of throwing. It
        /// returns 1 once SubmitChanges succeeds, and -1 after any exception, whose full text
        /// (type, message and stack trace) is logged first.
        /// </summary>
        public int CreateSqlRecord(User user)
        {
            try
            {
                PelraRelMainDataContext dc = new PelraRelMainDataContext();
                dc.Users.InsertOnSubmit(user);
                dc.SubmitChanges();
                dc.Dispose();
                return 1;
            }
            catch (Exception ex)
            {
                CreateLog(ex.ToString());
                return -1;
            }
        }

        //using text generator
        public class RandomPassword
        {
            // Define default min and max password lengths.
            private static int DEFAULT_MIN_PASSWORD_LENGTH = 8;
            /// <summary>
            /// With the minimum of 8, the parameterless Generate returns 8, 9 or 10 characters.
            /// </summary>
            private static int DEFAULT_MAX_PASSWORD_LENGTH = 10;

            // Define supported password characters divided into groups.
            // You can add (or remove) characters to (from) these groups.
            private static string PASSWORD_CHARS_LCASE = "abcdefgijkmnopqrstwxyz";
            /// <summary>
            /// The uppercase group omits I, O, U and V, the lowercase group omits h, l, u and v,
            /// and the digit group starts at 2, so 0 and 1 never appear.
            /// </summary>
            private static string PASSWORD_CHARS_UCASE = "ABCDEFGHJKLMNPQRSTWXYZ";
            private static string PASSWORD_CHARS_NUMERIC = "23456789";
            private static string PASSWORD_CHARS_SPECIAL = "*$-+?_&=!%{}/";

            /**
             * Generates a random password.
             * @Return 
             *      Randomly generated password.
             *      Password length  between 8-10 (DEFAULT).
             */
            public static string Generate()
            {
                return Generate(DEFAULT_MIN_PASSWORD_LENGTH,
                    DEFAULT_MAX_PASSWORD_LENGTH);
            }

            /**
             * Generates a random password.
             * @Params
             *      length  Exact Length of the passwoord.
             * @Return 
             *      Randomly generated password.
             *      with length of the password equal to length.
             */
            public static string Generate(int length)
            {
                // Equal bounds take the fixed-length branch of the two-argument overload, so no
                // random length is drawn; a length of zero or less returns null.
                return Generate(length, length);
            }                

            /**
             * Generates a random password.
             * @Params
             *      minLength  Minimum Length of the passwoord.
             *      maxLength  Maximum Length of the passwoord.
             * @Return 
             *      Randomly generated password.
             */
            public static string Generate(int minLength, int maxLength)
            {
                // Make sure that input parameters are valid.
                if (minLength <= 0 || maxLength <= 0 || minLength > maxLength)
                    return null;

                // Create a local array containing supported password characters
                // grouped by types. You can remove character groups from this
                // array, but doing so will weaken the password strength.
                char[][] charGroups = new char[][]
        {
            PASSWORD_CHARS_LCASE.ToCharArray(),
            PASSWORD_CHARS_UCASE.ToCharArray(),
            PASSWORD_CHARS_NUMERIC.ToCharArray()
        };

                // Use this array to track the number of unused characters in each
                // character group.
                int[] charsLeftInGroup = new int[charGroups.Length];

                // Initially, all characters in each group are not used.
                for (int i = 0; i < charsLeftInGroup.Length; i++)
                    charsLeftInGroup[i] = charGroups[i].Length;

                // Use this array to track (iterate through) unused character groups.
                int[] leftGroupsOrder = new int[charGroups.Length];

                // Initially, all character groups are not used.
                for (int i = 0; i < leftGroupsOrder.Length; i++)
                    leftGroupsOrder[i] = i;

                // Use a cryptographic random number generator for all random choices.
                RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();

                // This array will hold password characters.
                char[] password = null;

                // Allocate appropriate memory for the password.
                if (minLength < maxLength)
                    password = new char[NextRandom(rng, minLength, maxLength + 1)];
                else
                    password = new char[minLength];

                // Index of the next character to be added to password.
                int nextCharIdx;

                // Index of the next character group to be processed.
                int nextGroupIdx;

                // Index which will be used to track not processed character groups.
                int nextLeftGroupsOrderIdx;

                // Index of the last non-processed character in a group.
                int lastCharIdx;

                // Index of the last non-processed group.
                int lastLeftGroupsOrderIdx = leftGroupsOrder.Length - 1;

                // Generate password characters one at a time.
                for (int i = 0; i < password.Length; i++)
                {
                    // If only one character group remained unprocessed, process it;
                    // otherwise, pick a random character group from the unprocessed
                    // group list. To allow a special character to appear in the
                    // first position, increment the second parameter of the Next
                    // function call by one, i.e. lastLeftGroupsOrderIdx + 1.
                    if (lastLeftGroupsOrderIdx == 0)
                        nextLeftGroupsOrderIdx = 0;
                    else
                        nextLeftGroupsOrderIdx = NextRandom(rng, 0,
                            lastLeftGroupsOrderIdx);

                    // Get the actual index of the character group, from which we will
                    // pick the next character.
                    nextGroupIdx = leftGroupsOrder[nextLeftGroupsOrderIdx];

                    // Get the index of the last unprocessed characters in this group.
                    lastCharIdx = charsLeftInGroup[nextGroupIdx] - 1;

                    // If only one unprocessed character is left, pick it; otherwise,
                    // get a random character from the unused character list.
                    if (lastCharIdx == 0)
                        nextCharIdx = 0;
                    else
                        nextCharIdx = NextRandom(rng, 0, lastCharIdx + 1);

                    // Add this character to the password.
                    password[i] = charGroups[nextGroupIdx][nextCharIdx];

                    // If we processed the last character in this group, start over.
                    if (lastCharIdx == 0)
                        charsLeftInGroup[nextGroupIdx] =
                            charGroups[nextGroupIdx].Length;
                    // There are more unprocessed characters left.
                    else
                    {
                        // Swap processed character with the last unprocessed character
                        // so that we don't pick it until we process all characters in
                        // this group.
                        if (lastCharIdx != nextCharIdx)
                        {
                            // Moving the used character to the end and lowering the group's count
                            // keeps it out of the random range, so a group repeats no character
                            // until all of its characters have been used. The lowercase group has
                            // 22 letters, so a 10-character password never repeats a lowercase
                            // letter. charGroups holds arrays made by ToCharArray, so this
                            // reordering leaves the static strings as they are, and each call
                            // starts from their original order.
                            char temp = charGroups[nextGroupIdx][lastCharIdx];
                            charGroups[nextGroupIdx][lastCharIdx] =
                                charGroups[nextGroupIdx][nextCharIdx];
                            charGroups[nextGroupIdx][nextCharIdx] = temp;
                        }
                        // Decrement the number of unprocessed characters in
                        // this group.
                        charsLeftInGroup[nextGroupIdx]--;
                    }

                    // If we processed the last group, start all over.
                    if (lastLeftGroupsOrderIdx == 0)
                        lastLeftGroupsOrderIdx = leftGroupsOrder.Length - 1;
                    // There are more unprocessed groups left.
                    else
                    {
                        // Swap processed group with the last unprocessed group
                        // so that we don't pick it until we process all groups.
                        if (lastLeftGroupsOrderIdx != nextLeftGroupsOrderIdx)
                        {
                            // Groups follow the same move-to-end scheme, so each run of three
                            // characters takes one from every group. Any password of three or more
                            // characters therefore has a lowercase letter, an uppercase letter and
                            // a digit, and a 10-character one takes 4 characters from one group
                            // and 3 from each of the others.
                            int temp = leftGroupsOrder[lastLeftGroupsOrderIdx];
                            // NextRandom excludes its upper bound, so the group in the last open
                            // slot is picked only once it is the only one left. In the first round
                            // that slot holds the digits, so the first character is a lowercase or
                            // uppercase letter and never a digit.
                            leftGroupsOrder[lastLeftGroupsOrderIdx] =
                                leftGroupsOrder[nextLeftGroupsOrderIdx];
                            leftGroupsOrder[nextLeftGroupsOrderIdx] = temp;
                        }
                        // Decrement the number of unprocessed groups.
                        lastLeftGroupsOrderIdx--;
                    }
                }

                // Convert password characters into a string and return the result.
                return new string(password);

            }

            // Returns a uniformly distributed value in [minValue, maxValue).
            private static int NextRandom(RNGCryptoServiceProvider rng, int minValue, int maxValue)
            {
                // Equal or reversed bounds give an empty range, and returning minValue here keeps
                // the modulo below from dividing by zero.
                if (maxValue <= minValue)
                    return minValue;

                uint range = (uint)(maxValue - minValue);
                // limit is the largest multiple of range that fits in a uint, and draws at or
                // above it are taken again, so value % range gives every result equally often. For
                // range 10, uint.MaxValue % 10 is 5, so limit is 4294967290 and only the six
                // highest values are drawn again.
                uint limit = uint.MaxValue - (uint.MaxValue % range);
                byte[] randomBytes = new byte[4];
                uint value;
                do
                {
                    rng.GetBytes(randomBytes);
                    value = BitConverter.ToUInt32(randomBytes, 0);
                } while (value >= limit);

                // Adding minValue moves the result into [minValue, maxValue); with 8 and 11 the
                // result is 8, 9 or 10.
                return minValue + (int)(value % range);
            }
        }

        /// <summary>
        /// True when some stored user has exactly this username. Any is translated into a database
        /// query, so no user rows are loaded into memory.
        /// </summary>
        public bool IsUserExist(string userName)
        {
            PelraRelMainDataContext dc = new PelraRelMainDataContext();
            if (dc.Users.Any(u => u.username == userName)) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Replaces the six Turkish letters ı ğ ü ş ö ç and their capitals with plain ASCII letters
        /// and copies every other character unchanged, so "Gümüş" becomes "Gumus". A null text
        /// throws as soon as the loop starts. Each step builds a new string, so the work grows with
        /// the square of the length.
        /// </summary>
        public string ConvertToEnglish(string text)
        {
            string convertedText = string.Empty;
            foreach (char x in text)
            {
                switch (x)
                {
                    // Dotless ı becomes i and dotted capital İ becomes I, so both dot forms end up
                    // as the ASCII letters.
                    case ('ı'):
                        convertedText = convertedText + "i";
                        continue;
                    case ('ğ'):
                        convertedText = convertedText + "g";
                        continue;
                    case ('ü'):
                        convertedText = convertedText + "u";
                        continue;
                    case ('ş'):
                        convertedText = convertedText + "s";
                        continue;
                    case ('ö'):
                        convertedText = convertedText + "o";
                        continue;
                    case ('ç'):
                        convertedText = convertedText + "c";
                        continue;
                    case ('İ'):
                        convertedText = convertedText + "I";
                        continue;
                    case ('Ğ'):
                        convertedText = convertedText + "G";
                        continue;
                    case ('Ü'):
                        convertedText = convertedText + "U";
                        continue;
                    case ('Ş'):
                        convertedText = convertedText + "S";
                        continue;
                    case ('Ö'):
                        convertedText = convertedText + "O";
                        continue;
                    case ('Ç'):
                        convertedText = convertedText + "C";
                        continue;
                    default:
                        convertedText = convertedText + x;
                        continue;
                }
            }
            return convertedText;
        }

        /// <summary>
        /// Returns the 16-byte MD5 digest as 32 lowercase hex characters. The bytes come from
        /// Encoding.Default, the system's ANSI code page. ASCII input therefore hashes the same on
        /// every machine, but a letter such as "ş" hashes by that code page.
        /// </summary>
        public static string getMd5Hash(string input)
        {
            // Create a new instance of the MD5CryptoServiceProvider object.
            MD5 md5Hasher = MD5.Create();

            // Convert the input string to a byte array and compute the hash.
            byte[] data = md5Hasher.ComputeHash(Encoding.Default.GetBytes(input));

            // Create a new Stringbuilder to collect the bytes
            // and create a string.
            StringBuilder sBuilder = new StringBuilder();

            // Loop through each byte of the hashed data 
            // and format each one as a hexadecimal string.
            for (int i = 0; i < data.Length; i++)
            {
                // "x2" pads each byte to two digits, so 0x0A becomes "0a" and the result always
                // has 32 characters.
                sBuilder.Append(data[i].ToString("x2"));
            }

            // Return the hexadecimal string.
            return sBuilder.ToString();
        }

        /// <summary>
        /// Hashes the input again with getMd5Hash and compares the hex strings. The ordinal
        /// ignore-case comparer lets a stored hash written in uppercase hex still match the
        /// lowercase output.
        /// </summary>
        public static bool verifyMd5Hash(string input, string hash)
        {
            // Hash the input.
            string hashOfInput = getMd5Hash(input);

            // Create a StringComparer an comare the hashes.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;

            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
