/*
 * Builds a tree of named commands in which each node holds a list of actions wrapping delegates
 * and a map of child commands keyed by their command string. AddSubCommand creates a child or
 * reuses one with the same name, then attaches an action to it and links it back to this command
 * as Parent. Enumerating a Command yields its actions in the order they were added.
 */
using System.Collections;
using System.Collections.Generic;

namespace BELROREN.Console.Helper
{
    public class Command : IEnumerable<CommandAction>
    {
        private readonly List<CommandAction> _commandActions;
        private readonly Dictionary<string, Command> _subCommands;

        public Command(string name, string description)
        {
            Name = name;
            Description = description;
            _commandActions = new List<CommandAction>();
            _subCommands = new Dictionary<string, Command>();
        }

        public CommandType CommandType { get; internal set; }
        public Command Parent { get; internal set; }
        public string Category { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ConsoleWaitLockTime { get; set; }

        public Dictionary<string, Command> SubCommands
        {
            get { return _subCommands; }
        }

        public List<CommandAction> CommandActions
        {
            get { return _commandActions; }
        }

        public IEnumerator<CommandAction> GetEnumerator()
        {
            return _commandActions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _commandActions.GetEnumerator();
        }

        /// <summary>
        /// Parent is set on the new action because CommandAction.Execute reads Parent.Name when it
        /// asks for confirmation. An action added this way has no owning command to name.
        /// </summary>
        public CommandAction AddAction(System.Delegate @delegate, bool confirmation = false)
        {
            var commandAction = new CommandAction(@delegate, confirmation);
            _commandActions.Add(commandAction);
            commandAction.Parent = this;
            return commandAction;
        }

        /// <summary>
        /// A repeated commandStr reuses the existing child, so its Description is kept. Adding
        /// "list" twice therefore leaves one child with two actions, and the second call's category
        /// replaces the first. The child's actions are added without confirmation.
        /// </summary>
        public Command AddSubCommand(System.Delegate @delegate, string commandStr, string description, string category)
        {
            if (!_subCommands.ContainsKey(commandStr))
            {
                _subCommands.Add(commandStr, new Command(commandStr, description));
            }
            var commandAction = _subCommands[commandStr];
            commandAction.Category = category;
            commandAction.AddAction(@delegate, false);
            commandAction.Parent = this;
            return commandAction;
        }

    }
}
