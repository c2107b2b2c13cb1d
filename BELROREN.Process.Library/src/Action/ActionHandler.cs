/*
 * Keeps ActionCommands in insertion order in a linked list, paired with a dictionary from Id to
 * list node for lookup by Id and duplicate checks. Callers add commands, ask Next for the most
 * urgent due command and call Execute on it themselves. The constructor queues a Cleanup command
 * that repeats every minute and drops commands that finished or failed more than fifteen minutes
 * ago. Every addition and removal updates both collections so they stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BELROREN.Console.Helper;

namespace BELROREN.Process.Library.Action
{
    public class ActionHandler : IEnumerable<ActionCommand>
    {
        private readonly Dictionary<Guid, LinkedListNode<ActionCommand>> _actionLookup;
        private readonly LinkedList<ActionCommand> _actionQueue;

        public ActionHandler()
        {
            _actionLookup = new Dictionary<Guid, LinkedListNode<ActionCommand>>();
            _actionQueue = new LinkedList<ActionCommand>();

            // With Repeates at -1 the cleanup command always returns to Waiting, so Cleanup never
            // removes it unless it fails.
            var actionDelegateMethod = new ActionDelegateMethod(Cleanup, "Action Handler Queue Cleanup")
                                       {
                                           Repeates = -1,
                                           RepeateEvery = new TimeSpan(0, 1, 0)
                                       };
            AddAction(actionDelegateMethod);
        }

        public ActionCommand this[Guid id]
        {
            get
            {
                LinkedListNode<ActionCommand> ret;
                return _actionLookup.TryGetValue(id, out ret)
                           ? ret.Value
                           : null;
            }
        }

        public ActionCommand First
        {
            get
            {
                LinkedListNode<ActionCommand> first = _actionQueue.First;
                return first == null
                    ? null
                    : first.Value;
            }
        }

        public int Length
        {
            get { return _actionQueue.Count; }
        }

        public IEnumerator<ActionCommand> GetEnumerator()
        {
            return _actionQueue.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool AddAction(ActionCommand action)
        {
            // A duplicate Id returns false, and the command is neither queued nor given this
            // handler as Owner.
            if (_actionLookup.ContainsKey(action.Id))
                return false;
            _actionLookup.Add(action.Id, _actionQueue.AddLast(action));
            action.Owner = this;
            return true;
        }

        public ActionCommand Next()
        {
            // Only Waiting commands whose NextExecution is already past are considered. The
            // highest Priority wins and ties go to the earliest Created. For example, a priority 5
            // command created later beats a priority 0 one created earlier. The result is null
            // when nothing is due.
            ActionCommand action =
                _actionQueue.ToArray().
                    Where(c => c.State == ActionState.Waiting && c.NextExecution < DateTime.Now).
                    OrderByDescending(c => c.Priority).
                    ThenBy(c => c.Created).
                    FirstOrDefault();

            return action;
        }

        public void Cleanup()
        {
            // ToArray copies the matches first because removing nodes from the linked list while
            // it is being enumerated would throw.
            var toBeRemoved = _actionQueue.Where(
                c => (c.State == ActionState.Finished || c.State == ActionState.Failed)
                     && c.Ended < DateTime.Now.AddMinutes(-15)).ToArray();

            // Removes them from the queue and their Id entries from the lookup.
            foreach (ActionCommand r in toBeRemoved)
            {
                _actionQueue.Remove(r);
                _actionLookup.Remove(r.Id);
            }

            ConsoleHelper.WriteLine("Removed {0} executed action(s)", toBeRemoved.Length);
        }

        public IEnumerable<ActionCommand> GetActionsOfType(Type type)
        {
            // The comparison is an exact type match, so instances of subclasses of the given type
            // are not returned.
            var commands = _actionQueue.ToArray().Where(action => action.GetType() == type).ToList();
            return commands;
        }
    }
}
