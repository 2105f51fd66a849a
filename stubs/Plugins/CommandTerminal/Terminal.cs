// Stand-in for CommandTerminal (in-game debug console): finds [RegisterCommand] methods and runs typed lines against them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace CommandTerminal
{
    /// <summary>Marks a static method taking CommandArg[] as a console command; its name is the method name unless Name is set.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RegisterCommandAttribute : Attribute
    {
        public int MinArgCount = 0;
        public int MaxArgCount = -1;
        public string Name { get; set; }
        public string Help { get; set; }
        public string Hint { get; set; }

        public RegisterCommandAttribute(string command_name = null)
        {
            Name = command_name;
        }
    }

    public enum TerminalLogType
    {
        Error,
        Assert,
        Warning,
        Message,
        Exception,
        Input,
        ShellMessage,
    }

    /// <summary>One argument of a typed line; the typed accessors report a type error to the shell when the text does not parse.</summary>
    public struct CommandArg
    {
        public string String { get; set; }

        public int Int
        {
            get
            {
                int value;
                if (int.TryParse(String, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) return value;
                TypeError("int");
                return 0;
            }
        }

        public override string ToString() { return String; }

        void TypeError(string expected_type)
        {
            Terminal.Shell.IssueErrorMessage("Incorrect type for {0}, expected <{1}>", String, expected_type);
        }
    }

    public struct CommandInfo
    {
        public Action<CommandArg[]> proc;
        public int max_arg_count;
        public int min_arg_count;
        public string help;
        public string hint;
    }

    public class CommandShell
    {
        readonly Dictionary<string, CommandInfo> commands = new Dictionary<string, CommandInfo>();
        bool registered;

        public string IssuedErrorMessage { get; private set; }

        public Dictionary<string, CommandInfo> Commands
        {
            get
            {
                RegisterCommands();
                return commands;
            }
        }

        /// <summary>Finds every static method marked [RegisterCommand] in the loaded assemblies (once).</summary>
        public void RegisterCommands()
        {
            if (registered) return;
            registered = true;
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (var type in types)
                {
                    if (type == null) continue;
                    foreach (var method in type.GetMethods(flags))
                    {
                        // A method's other attributes may name types its host cannot load (test runners); such a method is no command.
                        RegisterCommandAttribute attribute;
                        try { attribute = method.GetCustomAttribute<RegisterCommandAttribute>(false); }
                        catch (TypeLoadException) { continue; }
                        if (attribute == null) continue;
                        Action<CommandArg[]> proc;
                        try
                        {
                            proc = (Action<CommandArg[]>)Delegate.CreateDelegate(typeof(Action<CommandArg[]>), method);
                        }
                        catch (ArgumentException)
                        {
                            IssueErrorMessage("{0}.{1} is not a valid command (it must be static and take CommandArg[])", type.Name, method.Name);
                            continue;
                        }
                        AddCommand(attribute.Name ?? method.Name, new CommandInfo
                        {
                            proc = proc,
                            min_arg_count = attribute.MinArgCount,
                            max_arg_count = attribute.MaxArgCount,
                            help = attribute.Help,
                            hint = attribute.Hint,
                        });
                    }
                }
            }
        }

        public void AddCommand(string name, CommandInfo info)
        {
            name = name.ToUpperInvariant();
            if (commands.ContainsKey(name))
            {
                IssueErrorMessage("Command {0} is already defined.", name);
                return;
            }
            commands.Add(name, info);
        }

        /// <summary>Parses one typed line ("name arg1 \"arg two\" ...") and runs it; errors are logged and kept in IssuedErrorMessage.</summary>
        public void RunCommand(string line)
        {
            IssuedErrorMessage = null;
            string remaining = line ?? "";
            var arguments = new List<CommandArg>();
            while (remaining.Trim() != "")
            {
                arguments.Add(EatArgument(ref remaining));
            }
            if (arguments.Count == 0) return;
            string command_name = arguments[0].String.ToUpperInvariant();
            arguments.RemoveAt(0);
            RunCommand(command_name, arguments.ToArray());
        }

        public void RunCommand(string command_name, CommandArg[] arguments)
        {
            IssuedErrorMessage = null;
            CommandInfo command;
            if (!Commands.TryGetValue(command_name.ToUpperInvariant(), out command))
            {
                IssueErrorMessage("Command {0} could not be found", command_name);
                return;
            }
            int count = arguments.Length;
            if (count < command.min_arg_count)
            {
                IssueErrorMessage("{0} requires at least {1} argument{2}", command_name, command.min_arg_count, command.min_arg_count == 1 ? "" : "s");
                return;
            }
            if (command.max_arg_count > -1 && count > command.max_arg_count)
            {
                IssueErrorMessage("{0} takes at most {1} argument{2}", command_name, command.max_arg_count, command.max_arg_count == 1 ? "" : "s");
                return;
            }
            command.proc(arguments);
        }

        public void IssueErrorMessage(string format, params object[] message)
        {
            IssuedErrorMessage = message.Length > 0 ? string.Format(format, message) : format;
            Terminal.Log(TerminalLogType.Error, IssuedErrorMessage);
        }

        static CommandArg EatArgument(ref string s)
        {
            s = s.TrimStart();
            var arg = new StringBuilder();
            int i = 0;
            if (s.Length > 0 && s[0] == '"')
            {
                i = 1;
                while (i < s.Length && s[i] != '"') arg.Append(s[i++]);
                if (i < s.Length) i++;
            }
            else
            {
                while (i < s.Length && !char.IsWhiteSpace(s[i])) arg.Append(s[i++]);
            }
            s = s.Substring(i);
            return new CommandArg { String = arg.ToString() };
        }
    }

    public class CommandAutocomplete
    {
        readonly List<string> known_words = new List<string>();

        public void Register(string word)
        {
            known_words.Add(word.ToLowerInvariant());
        }
    }

    public struct LogItem
    {
        public TerminalLogType type;
        public string message;
    }

    public class CommandLog
    {
        readonly List<LogItem> logs = new List<LogItem>();

        /// <summary>Keeps the line and prints it to the console.</summary>
        public void HandleLog(string message, TerminalLogType type)
        {
            logs.Add(new LogItem { message = message, type = type });
            if (type == TerminalLogType.Error || type == TerminalLogType.Exception || type == TerminalLogType.Assert)
                Console.Error.WriteLine(message);
            else
                Console.Out.WriteLine(message);
        }
    }

    public class Terminal
    {
        public static CommandShell Shell { get; private set; } = new CommandShell();
        public static CommandAutocomplete Autocomplete { get; private set; } = new CommandAutocomplete();
        public static CommandLog Buffer { get; private set; } = new CommandLog();

        public static void Log(string format, params object[] message)
        {
            Log(TerminalLogType.ShellMessage, format, message);
        }

        public static void Log(TerminalLogType type, string format, params object[] message)
        {
            Buffer.HandleLog(message.Length > 0 ? string.Format(format, message) : format, type);
        }
    }
}
