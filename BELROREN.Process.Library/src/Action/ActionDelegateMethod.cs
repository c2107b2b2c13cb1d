/*
 * Wraps a parameterless System.Action delegate as an ActionCommand with a name chosen by the
 * caller. ActionHandler uses it to queue its own periodic Cleanup.
 */
using System;

namespace BELROREN.Process.Library.Action
{
    public class ActionDelegateMethod : ActionCommand
    {
        private readonly System.Action _actionDelegate;
        private readonly string _name;

        public ActionDelegateMethod(System.Action actionDelegate, string name)
        {
            _actionDelegate = actionDelegate;
            _name = name;
        }

        public System.Action ActionDelegate
        {
            get { return _actionDelegate; }
        }

        public override String Name
        {
            get { return _name; }
        }

        protected override void ProcessCommand()
        {
            // Exceptions from the delegate propagate to ActionCommand.Execute, which catches them
            // and marks the command Failed.
            _actionDelegate.Invoke();
        }
    }
}
