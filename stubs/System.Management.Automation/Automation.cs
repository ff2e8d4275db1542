// Stand-in for Windows PowerShell's hosting API and Office 365's MSOnline module, which can't be had
// here. It has only what ControlDomains calls: a runspace that runs a script line by line (a command,
// then -Parameter arguments that are bare words, single-quoted literals or $variables), and the
// MSOnline commands, whose tenants live in memory while the process runs. Errors go to
// Pipeline.Error as ErrorRecords, as PowerShell's non-terminating errors do.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security;
using System.Text.RegularExpressions;

namespace System.Management.Automation
{
    public enum ErrorCategory { ObjectNotFound, ResourceExists, ResourceUnavailable, AuthenticationError, InvalidOperation }

    public sealed class PSCredential
    {
        /// <summary>
        /// The password is dropped in this stub. PowerShell's PSCredential keeps it in its Password
        /// property.
        /// </summary>
        public PSCredential(string userName, SecureString password)
        {
            UserName = userName;
        }

        public string UserName { get; private set; }
    }

    public sealed class PSPropertyInfo
    {
        internal PSPropertyInfo(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }
        public object Value { get; private set; }
    }

    /// <summary>Wraps an object; its public properties are the PSObject's properties.</summary>
    public sealed class PSObject
    {
        public PSObject(object obj) { BaseObject = obj; }

        public object BaseObject { get; private set; }

        public IEnumerable<PSPropertyInfo> Properties
        {
            get { return BaseObject.GetType().GetProperties().Select(p => new PSPropertyInfo(p.Name, p.GetValue(BaseObject, null))); }
        }
    }

    public sealed class CommandInfo
    {
        internal CommandInfo(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public sealed class InvocationInfo
    {
        internal InvocationInfo(string command, int line, string text)
        {
            MyCommand = new CommandInfo(command);
            PositionMessage = "At line:" + line + " char:1" + Environment.NewLine + "+ " + text;
        }

        public CommandInfo MyCommand { get; private set; }
        public string PositionMessage { get; private set; }
    }

    public sealed class ErrorCategoryInfo
    {
        private readonly ErrorRecord record;
        internal ErrorCategoryInfo(ErrorRecord record) { this.record = record; }

        public override string ToString()
        {
            object target = record.TargetObject;
            return string.Format("{0}: ({1}:{2}) [{3}], {4}", record.Category, target,
                target == null ? "" : target.GetType().Name, record.InvocationInfo.MyCommand.Name, record.Exception.GetType().Name);
        }
    }

    public sealed class ErrorRecord
    {
        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject)
        {
            Exception = exception;
            Category = errorCategory;
            TargetObject = targetObject;
            CategoryInfo = new ErrorCategoryInfo(this);
            this.errorId = errorId;
        }

        private readonly string errorId;
        internal ErrorCategory Category { get; private set; }
        public Exception Exception { get; private set; }
        public object TargetObject { get; private set; }
        public ErrorCategoryInfo CategoryInfo { get; private set; }
        public InvocationInfo InvocationInfo { get; internal set; }
        public string FullyQualifiedErrorId { get { return errorId + "," + InvocationInfo.MyCommand.Name; } }
    }
}

namespace System.Management.Automation.Runspaces
{
    public sealed class RunspaceConfiguration
    {
        public static RunspaceConfiguration Create() { return new RunspaceConfiguration(); }
    }

    public static class RunspaceFactory
    {
        public static Runspace CreateRunspace(RunspaceConfiguration runspaceConfiguration) { return new Runspace(); }
    }

    public sealed class SessionStateProxy
    {
        internal readonly Dictionary<string, object> Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public void SetVariable(string name, object value) { Variables[name] = value; }
    }

    public sealed class Runspace : IDisposable
    {
        internal Runspace() { SessionStateProxy = new SessionStateProxy(); }

        public SessionStateProxy SessionStateProxy { get; private set; }
        /// <summary>
        /// Open does nothing here, so a pipeline runs whether or not Open was called. PowerShell
        /// refuses to invoke a pipeline on a runspace that has not been opened.
        /// </summary>
        public void Open() { }
        public void Close() { }
        public void Dispose() { }
        public Pipeline CreatePipeline(string command) { return new Pipeline(this, command); }
    }

    public sealed class PipelineReader<T>
    {
        private readonly Queue<T> items = new Queue<T>();
        internal void Write(T item) { items.Enqueue(item); }

        public int Count { get { return items.Count; } }
        public bool EndOfPipeline { get { return items.Count == 0; } }
        public T Read() { return items.Count == 0 ? default(T) : items.Dequeue(); }
    }

    /// <summary>Runs the script line by line against the MSOnline stand-in.</summary>
    public sealed class Pipeline : IDisposable
    {
        private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|\S+");
        private static readonly Random random = new Random();
        // Tenants by the credential's user name: each maps its domains to their verification labels.
        private static readonly Dictionary<string, Dictionary<string, string>> tenants =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        private readonly Runspace runspace;
        private readonly string script;
        private bool msOnlineLoaded;
        private Dictionary<string, string> tenant;

        internal Pipeline(Runspace runspace, string script)
        {
            this.runspace = runspace;
            this.script = script;
            Error = new PipelineReader<object>();
        }

        public PipelineReader<object> Error { get; private set; }
        public void Dispose() { }

        public Collection<PSObject> Invoke()
        {
            Collection<PSObject> output = new Collection<PSObject>();
            string[] lines = script.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                List<string> tokens = Token.Matches(lines[i]).Cast<Match>().Select(m => m.Value).ToList();
                if (tokens.Count == 0)
                    continue;
                try
                {
                    lock (tenants)
                    {
                        object result = Run(tokens[0], Arguments(tokens.Skip(1)));
                        if (result != null)
                            output.Add(new PSObject(result));
                    }
                }
                catch (CommandError e)
                {
                    e.Record.InvocationInfo = new InvocationInfo(tokens[0], i + 1, lines[i].Trim());
                    Error.Write(new PSObject(e.Record));
                }
            }
            return output;
        }

        /// <summary>Named arguments by parameter name; positional ones under their position.</summary>
        private Dictionary<string, object> Arguments(IEnumerable<string> tokens)
        {
            Dictionary<string, object> arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            string parameter = null;
            int position = 0;
            foreach (string token in tokens)
            {
                // A parameter followed by another parameter, or by the end of the line, gets no
                // value and is lost. PowerShell instead binds a switch such as -Force to true or
                // reports a missing argument.
                if (token.StartsWith("-"))
                {
                    parameter = token.Substring(1);
                    continue;
                }
                object value;
                if (token.StartsWith("'"))
                    value = token.Substring(1, token.Length - 2).Replace("''", "'");
                else if (token.StartsWith("$"))
                    runspace.SessionStateProxy.Variables.TryGetValue(token.Substring(1), out value);
                else
                    value = token;
                arguments[parameter ?? (position++).ToString()] = value;
                parameter = null;
            }
            return arguments;
        }

        private object Run(string command, Dictionary<string, object> arguments)
        {
            if (command.Equals("Import-Module", StringComparison.OrdinalIgnoreCase))
            {
                string module = Argument(arguments, "0") as string;
                if (!"MSOnline".Equals(module, StringComparison.OrdinalIgnoreCase))
                    throw new CommandError("The specified module '" + module + "' was not loaded because no valid module file was found in any module directory.",
                        "Modules_ModuleNotFound", ErrorCategory.ResourceUnavailable, module);
                msOnlineLoaded = true;
                return null;
            }
            if (msOnlineLoaded)
                switch (command.ToLowerInvariant())
                {
                    case "connect-msolservice":
                        PSCredential credential = Argument(arguments, "Credential") as PSCredential;
                        // Only the user name is checked here and any password is accepted. The
                        // real Connect-MsolService authenticates the credential against Office
                        // 365.
                        if (credential == null || string.IsNullOrEmpty(credential.UserName))
                            throw new CommandError("Authentication Error: Bad username or password.",
                                "Microsoft.Online.Administration.Automation.MicrosoftOnlineException", ErrorCategory.AuthenticationError, credential);
                        if (!tenants.TryGetValue(credential.UserName, out tenant))
                            tenants[credential.UserName] = tenant = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        return null;
                    case "new-msoldomain":
                        string name = DomainArgument(arguments, "Name", false);
                        // The verification label is a new random value on each call here, not one
                        // issued by Office 365.
                        tenant[name] = "ms" + random.Next(100000000).ToString("D8");
                        return new { Name = name, Status = "Unverified" };
                    case "get-msoldomainverificationdns":
                        return new { Label = tenant[DomainArgument(arguments, "DomainName", true)] };
                    // Confirmation succeeds for any domain the tenant holds, without looking up
                    // the DNS record. The real Confirm-MsolDomain fails until that record has been
                    // published.
                    case "confirm-msoldomain":
                        return new { Name = DomainArgument(arguments, "DomainName", true), Status = "Verified" };
                }
            throw new CommandError("The term '" + command + "' is not recognized as the name of a cmdlet, function, script file, or operable program.",
                "CommandNotFoundException", ErrorCategory.ObjectNotFound, command);
        }

        private static object Argument(Dictionary<string, object> arguments, string name)
        {
            object value;
            arguments.TryGetValue(name, out value);
            return value;
        }

        /// <summary>The domain named by the argument, which the connected tenant must hold or must not hold.</summary>
        private string DomainArgument(Dictionary<string, object> arguments, string parameter, bool held)
        {
            if (tenant == null)
                throw new CommandError("You must call the Connect-MsolService cmdlet before calling any other cmdlets.",
                    "Microsoft.Online.Administration.Automation.MicrosoftOnlineException", ErrorCategory.AuthenticationError, null);
            string domain = Argument(arguments, parameter) as string;
            if (string.IsNullOrEmpty(domain))
                throw new CommandError("Cannot bind argument to parameter '" + parameter + "' because it is an empty string.",
                    "ParameterArgumentValidationErrorEmptyStringNotAllowed", ErrorCategory.InvalidOperation, domain);
            if (tenant.ContainsKey(domain) != held)
                throw new CommandError(held ? "Domain not found: " + domain + "." : "Domain " + domain + " already exists in this tenant.",
                    "Microsoft.Online.Administration.Automation.DomainException", held ? ErrorCategory.ObjectNotFound : ErrorCategory.ResourceExists, domain);
            return domain;
        }

        private sealed class CommandError : Exception
        {
            public readonly ErrorRecord Record;

            public CommandError(string message, string errorId, ErrorCategory category, object target)
            {
                Record = new ErrorRecord(new InvalidOperationException(message), errorId, category, target);
            }
        }
    }
}
