// Stand-in for CommandTerminal (in-game debug console): finds [RegisterCommand] methods and runs typed lines against them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace CommandTerminal
{
    /// <summary>Marks a static method taking CommandArg[] as a console command named after the method; a negative
    /// MaxArgCount means no upper limit.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RegisterCommandAttribute : Attribute
    {
        public int MinArgCount = 0;
        public int MaxArgCount = -1;
        public string Help { get; set; }
    }

    /// <summary>One word of a typed line; Int reports to the shell when the word is not a whole number.</summary>
    public struct CommandArg
    {
        public string String { get; set; }

        public int Int
        {
            get
            {
                if (int.TryParse(String, NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)) return value;
                Terminal.Shell.Fail("'" + String + "' is not a whole number");
                return 0;
            }
        }

        public override string ToString() => String;
    }

    public class CommandShell
    {
        sealed class Command
        {
            public Action<CommandArg[]> Run;
            public int Min, Max;
        }

        Dictionary<string, Command> m_Commands;

        /// <summary>What went wrong in the last line run, or null.</summary>
        public string IssuedErrorMessage { get; private set; }

        /// <summary>Runs a typed line: the first word names the command (in any case), the rest are its arguments;
        /// a double-quoted argument may hold spaces.</summary>
        public void RunCommand(string line)
        {
            var commands = Commands();
            IssuedErrorMessage = null;
            var words = Split(line ?? "");
            if (words.Count == 0) return;
            var name = words[0].String;
            if (!commands.TryGetValue(name.ToUpperInvariant(), out var command))
            {
                Fail(name + ": the command could not be found");
                return;
            }
            var args = words.Skip(1).ToArray();
            if (args.Length < command.Min) Fail(name + " needs at least " + command.Min + " argument" + (command.Min == 1 ? "" : "s"));
            else if (command.Max >= 0 && args.Length > command.Max) Fail(name + " takes at most " + command.Max + " argument" + (command.Max == 1 ? "" : "s"));
            else command.Run(args);
        }

        internal void Fail(string message)
        {
            IssuedErrorMessage = message;
            Console.Error.WriteLine(message);
        }

        // Every static method marked [RegisterCommand] in the loaded assemblies, looked up on first use.
        Dictionary<string, Command> Commands()
        {
            if (m_Commands != null) return m_Commands;
            m_Commands = new Dictionary<string, Command>();
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (var type in types.Where(t => t != null))
                    foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static))
                    {
                        // A method's other attributes may name types its host cannot load (test runners); such a method is no command.
                        RegisterCommandAttribute attribute;
                        try { attribute = method.GetCustomAttribute<RegisterCommandAttribute>(false); }
                        catch (TypeLoadException) { continue; }
                        if (attribute == null) continue;
                        var run = (Action<CommandArg[]>)Delegate.CreateDelegate(typeof(Action<CommandArg[]>), method, false);
                        if (run == null) Fail(type.Name + "." + method.Name + " is marked as a command but does not take CommandArg[]");
                        else if (!m_Commands.TryAdd(method.Name.ToUpperInvariant(), new Command { Run = run, Min = attribute.MinArgCount, Max = attribute.MaxArgCount }))
                            Fail("two commands are named " + method.Name);
                    }
            }
            return m_Commands;
        }

        static List<CommandArg> Split(string line)
        {
            var words = new List<CommandArg>();
            int i = 0;
            while (true)
            {
                while (i < line.Length && char.IsWhiteSpace(line[i])) i++;
                if (i == line.Length) return words;
                int start;
                if (line[i] == '"')
                {
                    start = ++i;
                    while (i < line.Length && line[i] != '"') i++;
                    words.Add(new CommandArg { String = line.Substring(start, i - start) });
                    if (i < line.Length) i++;
                }
                else
                {
                    start = i;
                    while (i < line.Length && !char.IsWhiteSpace(line[i])) i++;
                    words.Add(new CommandArg { String = line.Substring(start, i - start) });
                }
            }
        }
    }

    public class CommandAutocomplete
    {
        // There is no console window to complete typed words in, so the words are not kept.
        public void Register(string word) { }
    }

    public class Terminal
    {
        public static CommandShell Shell { get; } = new CommandShell();
        public static CommandAutocomplete Autocomplete { get; } = new CommandAutocomplete();

        /// <summary>Prints a console line to standard output.</summary>
        public static void Log(string message) => Console.Out.WriteLine(message);
    }
}
