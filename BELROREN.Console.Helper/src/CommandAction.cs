/*
 * Wraps a delegate as a runnable action whose parameters are filled by name from a dictionary of
 * strings. Enumerating an action yields the delegate's parameters. Validation checks that every
 * parameter type gets a TypeDescriptor converter. Execute converts each argument and may ask the
 * user to confirm. It then invokes the delegate, prints any non-null result and reports the
 * outcome as a CommanActionResultType.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace BELROREN.Console.Helper
{
    public class CommandAction : IEnumerable<ParameterInfo>
    {
        private readonly Delegate _delegate;
        public bool Confirmation { get; set; }

        public CommandAction(Delegate @delegate, bool confirmation = false)
        {
            _delegate = @delegate;
            Confirmation = confirmation;
        }

        public Command Parent { get; internal set; }

        public IEnumerator<ParameterInfo> GetEnumerator()
        {
            // The parameter list is read from the delegate's method on every enumeration, in
            // declaration order.
            return _delegate.Method.GetParameters().ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public static bool IsValidDelegate(Delegate @delegate)
        {
            return IsValidMethodInfo(@delegate.Method);
        }

        public static bool IsValidMethodInfo(MethodInfo methodinfo)
        {
            // All returns true on an empty sequence, so a delegate with no parameters counts as
            // valid.
            return methodinfo.GetParameters().Select(parameterInfo => TypeDescriptor.GetConverter(parameterInfo.ParameterType)).All(a => a != null);
        }

        public bool IsValid()
        {
            return IsValidDelegate(_delegate);
        }

        /// <summary>
        /// Arguments are looked up by parameter name. One missing name returns Failed before any
        /// prompt or invocation. A bad value surfaces as an exception from int.Parse or
        /// ConvertFromString, not as Failed.
        /// </summary>
        public CommanActionResultType Execute(Dictionary<string, string> arguments)
        {
            // Slots are filled in declaration order through i, matching the order DynamicInvoke
            // expects.
            var parameters = new object[_delegate.Method.GetParameters().Length];

            int i = 0;
            foreach (ParameterInfo parameterInfo in _delegate.Method.GetParameters())
            {
                if (!arguments.ContainsKey(parameterInfo.Name))
                    return CommanActionResultType.Failed;

                var converter = TypeDescriptor.GetConverter(parameterInfo.ParameterType);
                if (converter == null)
                    return CommanActionResultType.Failed;
                if (parameterInfo.ParameterType == typeof(int[]))
                {
                    // Empty entries are dropped, so "1,,2" becomes {1, 2} and an empty string
                    // becomes an empty array.
                    parameters[i++] = arguments[parameterInfo.Name].Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(c => int.Parse(c)).ToArray();
                }
                else
                    parameters[i++] = converter.ConvertFromString(arguments[parameterInfo.Name]);
            }

            // The prompt comes only after every argument has converted, so bad input never reaches
            // the question. Parent must be set here, because its Name is printed.
            if (Confirmation)
            {
                ConsoleHelper.WriteLine(ConsoleColor.Red, "Are you sure about executing funtion {0} y/n", Parent.Name);
                // Only a lowercase 'y' proceeds; any other key aborts. Piped input answers with a line.
                var answer = System.Console.IsInputRedirected ? (System.Console.ReadLine() ?? "").FirstOrDefault() : System.Console.ReadKey().KeyChar;
                // When redirected input has ended, ReadLine gives null, which becomes '\0' and so
                // aborts.
                if (answer != 'y')
                {
                    ConsoleHelper.WriteLine(ConsoleColor.Red, "Execution aborted by user: {0}", Parent.Name);
                    return CommanActionResultType.Aborted;
                }
                else
                {
                    ConsoleHelper.WriteLine("");
                }
            }

            // Methods that return void give null here, so nothing is printed for them. Exceptions
            // thrown by the delegate arrive wrapped in TargetInvocationException.
            var result = _delegate.DynamicInvoke(parameters);
            if (result != null)
                ConsoleHelper.WriteLine(ConsoleColor.Green, ConsoleColor.Black, result.ToString());

            return CommanActionResultType.Executed;
        }
    }

    public enum CommandType
    {
        Class,
        Method,
        Property
    }

    public enum CommanActionResultType
    {
        Executed,
        Aborted,
        Failed
    }
}
