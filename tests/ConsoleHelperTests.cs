/*
 * Tests the ConsoleHelper command dispatcher by giving it command lines and capturing what it
 * writes to the console. A registered delegate is called with named arguments parsed from the
 * line. Unmatched or unknown commands produce messages, help lists the registered names, and
 * ProcessUserInput reads lines from Console.In until a quit is confirmed. The Console collection
 * makes xUnit run these tests one after another with the other class in that collection, because
 * both swap the process-wide console.
 */
using System;
using System.IO;
using BELROREN.Console.Helper;
using Xunit;

namespace BELROREN.Tests
{
    [Collection("Console")]
    public class ConsoleHelperTests
    {
        /// <summary>
        /// Redirects Console.Out to a StringWriter while the action runs and returns everything
        /// written. The previous writer is restored in finally, so an action that throws does not
        /// leave the console redirected for later tests.
        /// </summary>
        static string Capture(Action action)
        {
            var old = System.Console.Out;
            var writer = new StringWriter();
            System.Console.SetOut(writer);
            try { action(); }
            finally { System.Console.SetOut(old); }
            return writer.ToString();
        }

        [Fact]
        public void TypedCommandLineReachesItsActionWithNamedArguments()
        {
            var helper = new ConsoleHelper();
            string seenName = null;
            int seenCount = 0;
            helper.RegisterAction(new Action<string, int>((name, count) => { seenName = name; seenCount = count; }),
                                  "greet", "Greets");

            // The arguments come in a different order from the delegate's parameters, and the
            // quoted value keeps its space, so matching is by name and not by position.
            var output = Capture(() => helper.ProcessCommand("greet count=3 name=\"two words\""));

            Assert.Equal("two words", seenName);
            Assert.Equal(3, seenCount);
            Assert.Contains("Executed: greet", output);
        }

        [Fact]
        public void MissingArgumentMatchesNoMethod()
        {
            var helper = new ConsoleHelper();
            var called = false;
            // The line below supplies only an argument named other, which matches no parameter of
            // this delegate, so the command is rejected rather than called with a default count.
            helper.RegisterAction(new Action<int>(count => called = true), "count", "Counts");

            var output = Capture(() => helper.ProcessCommand("count other=1"));

            Assert.False(called);
            Assert.Contains("No method matched the argument list!", output);
        }

        [Fact]
        public void UnknownCommandIsReported()
        {
            var output = Capture(() => new ConsoleHelper().ProcessCommand("nosuchcommand a=1"));

            Assert.Contains("No matching method found!", output);
        }

        [Fact]
        public void HelpListsTheRegisteredCommands()
        {
            var helper = new ConsoleHelper();
            helper.RegisterAction(new Action(() => { }), new[] { "st", "status" }, "Prints the status");

            var output = Capture(() => helper.ProcessCommand("help"));

            Assert.Contains("st, status - Prints the status", output);
            Assert.Contains("h, help - Print Help", output);
            Assert.Contains("q - Quit", output);
        }

        [Fact]
        public void PipedInputRunsEachLineAndQuitAsksForConfirmation()
        {
            var helper = new ConsoleHelper();
            var runs = 0;
            var quit = false;
            helper.RegisterAction(new Action(() => runs++), "tick", "Ticks");
            helper.ConsoleQuit += sender => quit = true;
            var oldIn = System.Console.In;
            // Trace: tick runs (1), the blank line runs nothing, q then n declines quitting, tick
            // runs (2), q then y quits and raises ConsoleQuit. The last tick is never read, so
            // runs ends at 2.
            System.Console.SetIn(new StringReader("tick\n  \nq\nn\ntick\nq\ny\ntick\n"));
            try { Capture(helper.ProcessUserInput); }
            finally { System.Console.SetIn(oldIn); }

            Assert.True(quit);
            Assert.Equal(2, runs);
        }
    }
}
