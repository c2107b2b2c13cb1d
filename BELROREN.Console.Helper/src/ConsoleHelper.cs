/*
 * Runs an interactive command console: callers register delegates or whole objects under command
 * names, then ProcessUserInput reads keys (or whole lines when input or output is redirected),
 * edits a prompt kept on the bottom row, and hands each finished line to ProcessCommand.
 * ProcessCommand splits the first word on dots into a command path, parses the rest into
 * name=value pairs with ParseArguments, and tries each action of the matched command against them.
 * Tab completion walks the same command tree, history is kept in a linked list mirrored to
 * history.log, and a timer rotates registered values through the window title. All output goes
 * through static WriteLine helpers that lock one shared object, set colours, pad the text and then
 * redraw the prompt through the singleton Instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;

namespace BELROREN.Console.Helper {
    using Console = System.Console;

    /// <summary>
    /// The static writers always redraw the prompt of Instance, so a helper built separately with
    /// new keeps its own commands and prompt but is never redrawn by them.
    /// </summary>
    public class ConsoleHelper {
        #region "Delegates"
        public delegate T GetValue<out T>();
        public delegate void SetValue<in T>(T value);
        #endregion
		/// <summary>
		/// Created by the first read of Instance, which also runs the constructor's built-in
		/// registrations and the history load.
		/// </summary>
		static ConsoleHelper _instance = null;
		public static ConsoleHelper Instance{
			get {return _instance ?? (_instance = new ConsoleHelper());}
		}      
        /// <summary>
        /// Raised by Quit after the loop flag is set; each handler receives this helper.
        /// </summary>
        public event QuitDelegate ConsoleQuit;
		
		/// <summary>
		/// An exception from a handler is printed instead of propagating, so a failing subscriber
		/// does not stop Quit from returning.
		/// </summary>
		private void OnConsoleQuit(){
			try{
				if(ConsoleQuit!=null){
					ConsoleQuit(this);
				}
			}
			catch(Exception ex){
				WriteLine(ex);
			}
		}
		/// <summary>
		/// The path is wrapped in quotes so a directory containing spaces reaches explorer.exe as
		/// one argument.
		/// </summary>
		public static void OpenFileExplorer(){
			Process.Start("explorer.exe", "\""+Directory.GetCurrentDirectory()+"\"");
		}
		#region "Class implementation"
        /// <summary>
        /// Static, so every instance and every static writer serialises console access through the
        /// same monitor; colour and cursor changes made inside it are restored before it is
        /// released.
        /// </summary>
        static readonly object _consoleLock = new object();
        /// <summary>
        /// Entered lines, oldest first; AddToHistory moves a repeated line to the end, so a line
        /// appears once.
        /// </summary>
        private readonly LinkedList<string> _history;
        /// <summary>
        /// Maps every alias to its Command; several keys can point at one Command object, and
        /// PrintSubHelp groups them back together by reference.
        /// </summary>
        readonly Dictionary<string, Command> _commands = new Dictionary<string, Command>();
        /// <summary>
        /// History node currently shown by Up/Down; it starts null, meaning nothing has been
        /// recalled yet.
        /// </summary>
        LinkedListNode<string> _current;
        /// <summary>
        /// The prompt being edited; _cursorIndex below is the insertion point in it, kept between 0
        /// and its length by the key handlers.
        /// </summary>
        private string _commandText = "";
        private int _cursorIndex = 0;
        /// <summary>
        /// Set by Quit; both input loops test it before reading the next line or key.
        /// </summary>
        private bool _quit = false;
		/// <summary>
		/// Title entries by key; values pass through ObjectToString, so a Func&lt;string&gt; value
		/// is evaluated again on every refresh.
		/// </summary>
		private Dictionary<string, object> _titleData;
		/// <summary>
		/// How many key-sorted title entries have been shown in the current rotation.
		/// </summary>
		private int _lastIndex=0;
		private System.Timers.Timer _titleUpdateTimer;
		
        /// <summary>
        /// Group 1 is the text up to the first whitespace or end: for "math.add a=1" it is
        /// "math.add", and the whole match, 9 characters, includes the trailing space.
        /// </summary>
        readonly Regex _commandNameRegEx = new Regex(@"(^.+?)(\s|$)");
        readonly Regex _commandArgumentRegEx = new Regex(@"(\w+)=(.+)(\s|$)");

        /// <summary>
        /// Registers the built-in commands, then loads history.log line by line; a read failure is
        /// printed and the console still starts. In each array the first name creates the Command
        /// and the later ones become aliases of it.
        /// </summary>
        public ConsoleHelper() {
			_titleData = new Dictionary<string, object>();
            RegisterAction(new Action(PrintVersion), "assembly", "Prints executings assembly info");
			RegisterAction(new Action(PrintHelp), new string[]{"h","help"}, "Print Help");

			// Quit is the only built-in registered with the confirmation flag set.
			RegisterAction(new Action(Quit), new string[]{"q"}, "Quit",true);
			
			RegisterAction(new Action(PrintCommandHistory), "history", "Print command history");
			RegisterAction(new Action(()=>Console.Clear()), new string[]{"c","clr"}, "Clear console");
			RegisterAction(new Action(OpenFileExplorer),"fileexplorer","Opens file explorer in current directory");
            _history = new LinkedList<string>();
            try {
                if (File.Exists("history.log")) {
                    foreach(string historyCommand in File.ReadAllLines("history.log"))
						_history.AddLast(historyCommand);
                }
            }
            catch(Exception ex) {
                // Uses System.Console directly: the static WriteLine reads Instance, which is
                // still unassigned while this constructor runs and would construct another helper.
                Console.WriteLine(ex);
            }
			
			// Both values are fixed strings captured now; a Func<string> registered here would
			// instead be re-evaluated on every title tick.
			RegisterTitleData("Path", "Path: "+Environment.CurrentDirectory);
			RegisterTitleData("Started","Started: "+DateTime.Now);
        }
		/// <summary>
		/// Remove then Add replaces an existing key, so registering the same key twice never
		/// throws.
		/// </summary>
		public void RegisterTitleData(string key, object value){
			_titleData.Remove(key);	
			_titleData.Add(key,value);	
		}
		/// <summary>
		/// Null becomes an empty string, a Func&lt;string&gt; is invoked for fresh text, and
		/// anything else uses ToString.
		/// </summary>
		string ObjectToString(object obj){
			if(obj==null)return "";
			if(obj is Func<string>)return (obj as Func<string>).Invoke();
			return obj.ToString();
		}
		
		/// <summary>
		/// Timer callback that shows one title entry per tick in key order. The timer is switched
		/// off during the update and back on in finally, so the rotation resumes even after an
		/// exception, which is swallowed. With keys Path and Started: tick one skips 0 and shows
		/// Path, _lastIndex becomes 1; tick two shows Started, becomes 2; tick three finds nothing
		/// after skipping 2, shows Path again and resets to 1.
		/// </summary>
		private void UpdateTitle(object sender, System.Timers.ElapsedEventArgs elapsedEventArgs){         
			try{
				_titleUpdateTimer.Enabled = false;
				if(_titleData.Count==0)return;
				// A single entry is shown directly and leaves the rotation counter alone.
				if(_titleData.Count==1){
	                Console.Title =
	                    Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) +
	                    ": " + ObjectToString(_titleData.Values.FirstOrDefault());
					return;
				}
				var items =_titleData.OrderBy(c=>c.Key).Skip(_lastIndex);
				if(items.Count()!=0){
	                Console.Title =
	                    Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) +
	                    ": " + ObjectToString(items.FirstOrDefault().Value);					
					_lastIndex++;
					return;
				}
                Console.Title =
                    Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName) +
                    ": " + 
					ObjectToString(_titleData.OrderBy(c=>c.Key).FirstOrDefault().Value);
				_lastIndex=1;
			}
	        catch (Exception) {
	        }
			finally{
				_titleUpdateTimer.Enabled = true;			
			}
		}
        /// <summary>
        /// The flag is set before ConsoleQuit is raised; the loops test it only before reading, so
        /// a loop blocked on ReadKey or ReadLine ends after the next key or line.
        /// </summary>
        public void Quit() {
            _quit = true;
            OnConsoleQuit();
        }
        /// <summary>
        /// Splits the full assembly name on commas and spaces and joins the parts with commas, so
        /// the name and its fields print without the spaces.
        /// </summary>
        public static void PrintVersion() {
            string[] versionInfo =
                Assembly.GetExecutingAssembly().FullName.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            WriteLine(" {0}", string.Join(",", versionInfo));
        }
		/// <summary>
		/// Builds the whole listing first and writes it with one WriteLine, so the lock is taken
		/// once and entries print oldest first.
		/// </summary>
		public void PrintCommandHistory(){
            string str = "**********************History****************************\r\n";
            foreach (string item in _history) {
                str += item + "\r\n";
            }
            WriteLine(ConsoleColor.Green, ConsoleColor.Black, str);
		}
		
        public void PrintHelp() {
            string str = "**********************Commands****************************\r\n";
			str=PrintSubHelp(_commands, str, "");
            WriteLine(ConsoleColor.Green, ConsoleColor.Black, str);
        }
		/// <summary>
		/// Appends help for one level of the command tree and recurses into each command's
		/// SubCommands with one more tab of indent. Distinct collapses aliases sharing a Command,
		/// and ordering by Category then Name keeps a category's commands together, so a
		/// "+Category:" header is written only when the category changes. Each entry shows all
		/// aliases, the first letter of CommandType (for example M for Method), the description,
		/// and one indented line per action that has parameters, as name='Type'.
		/// </summary>
		private string PrintSubHelp(Dictionary<string, Command> commands, string value, string indent) {
			var category="";
            foreach (Command subCommand in commands.Values.Distinct().OrderBy(c=>c.Category).ThenBy(c=>c.Name))
            {
				if(subCommand.Category!=category){
                	value += string.Format(indent+"+{0}:\r\n", subCommand.Category);
					category=subCommand.Category;
				}
                // Reference comparison collects every key mapped to this exact Command, giving "h,
                // help" for the help command; at least one key always exists because subCommand
                // came from these values, so the unseeded Aggregate has input.
                var cmdStr = commands.Where(c => (object)c.Value == (object)subCommand).Select(c => c.Key).Distinct().Aggregate((c, d) => c + ", " + d);
                value += string.Format(indent+"[{2}] {0} - {1}\r\n", cmdStr, subCommand.Description, ((subCommand.CommandType).ToString()).First());
                foreach (var commandAction in subCommand.Where(commandAction=>commandAction.Count()>0))
                {
					value+=indent+"\t";
                    value = commandAction.Aggregate(
                            value,
                            (current, parameterInfo) => current + (parameterInfo.Name + "='" + parameterInfo.ParameterType.Name + "' ")
                        );
                    value += "\r\n";
                }
                value = PrintSubHelp(subCommand.SubCommands, value,indent+"\t");
            }
            return value;
        }
        /// <summary>
        /// The delegate type is built from the parameter types plus the return type;
        /// Expression.GetDelegateType gives an Action type for a void method and a Func type
        /// otherwise, and the delegate is bound to target so an instance method runs on that
        /// object.
        /// </summary>
        public static Delegate CreateDelegate(MethodInfo method, object target) {
            return Delegate.CreateDelegate(Expression.GetDelegateType(
                                               (from parameter in method.GetParameters() select parameter.ParameterType)
                                               .Concat(new[] { method.ReturnType })
                                               .ToArray()), target, method);
        }

        /// <summary>
        /// Adds an alias for an existing Command; a name already taken keeps its current Command.
        /// </summary>
        public void RegisterAction(Command command, string commandStr) {
            if (_commands.ContainsKey(commandStr))return;
            _commands.Add(commandStr, command);
        }
        /// <summary>
        /// The first name creates or extends a Command and each later name becomes an alias of that
        /// same object; an empty array returns null.
        /// </summary>
        public Command RegisterAction(Delegate @delegate, string[] commandStr, string description, bool confirmation=false){
			Command item=null;
			foreach(var str in commandStr){
				if(item==null)item=RegisterAction(@delegate,str,description, confirmation);
				else RegisterAction(item, str);
			}
			return item;
        }
        /// <summary>
        /// Forwards with an empty category.
        /// </summary>
        public Command RegisterAction(Action action, string commandStr, string description, bool confirmation=false) {
            return RegisterAction(action, commandStr, description, "", confirmation);
        }
        public Command RegisterAction(Delegate @delegate, string commandStr, string description, bool confirmation=false){
            return RegisterAction(@delegate, commandStr, description, "", confirmation);
        }
		
        /// <summary>
        /// Same aliasing as the array overload above, with a category and always without
        /// confirmation.
        /// </summary>
        public Command RegisterAction(Delegate @delegate, string[] commandStrs, string description, string category){
			Command item=null;
			foreach(var str in commandStrs){
				if(item==null)item=RegisterAction(@delegate,str,description, category, false);
				else RegisterAction(item, str);
			}
			return item;
		}		
        /// <summary>
        /// Registering under an existing name adds another action to that Command rather than
        /// replacing it, which gives overloads; the category is overwritten on every call. Only a
        /// newly created Command is marked as a Method command.
        /// </summary>
        public Command RegisterAction(Delegate @delegate, string commandStr, string description, string category, bool confirmation=false) {
            if (!_commands.ContainsKey(commandStr)) {
                _commands.Add(commandStr, new Command(commandStr, description));
				_commands[commandStr].CommandType = CommandType.Method;
            }
			var cmd = _commands[commandStr];
			cmd.Category = category;
            cmd.AddAction(@delegate, confirmation);
			return cmd;
        }
				
        /// <summary>
        /// Exposes the object's non-public instance methods declared on its own runtime type, not
        /// inherited ones, as sub-commands reached as name.Method. Description and Category
        /// attributes fill each sub-command's help; methods that CommandAction.IsValidMethodInfo
        /// rejects are skipped. Dictionary.Add throws here if commandStr is already registered,
        /// unlike RegisterAction.
        /// </summary>
        public void RegisterClass(object obj, string commandStr, string description, string category) {
            var command = new Command(commandStr, description);
			command.CommandType= CommandType.Class;
			command.Category = category;
            _commands.Add(commandStr, command);
            foreach (var method in obj.GetType().GetMethods(BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.NonPublic)) {
                if (!CommandAction.IsValidMethodInfo(method)) continue;
                var description2 = (Attribute.GetCustomAttribute(method, typeof(System.ComponentModel.DescriptionAttribute)) as System.ComponentModel.DescriptionAttribute);
                var descriptionStr2 = description2 != null?description2.Description:"";
                var category2 = (Attribute.GetCustomAttribute(method, typeof(System.ComponentModel.CategoryAttribute)) as System.ComponentModel.CategoryAttribute);
                var categoryStr = category2 != null?category2.Category:"";
                var del = CreateDelegate(method, obj);
                var subCommand = command.AddSubCommand(del, method.Name, descriptionStr2, categoryStr);
				subCommand.CommandType = CommandType.Method;
            }
        }
		/// <summary>
		/// Prints help, starts the title timer, then reads input until Quit. On Enter the line goes
		/// to ProcessCommand, the bottom row is blanked and an empty prompt is drawn; other keys
		/// edit _commandText at _cursorIndex and redraw. Exceptions from a command are printed and
		/// reading continues; any other exception ends the loop silently, and finally stops the
		/// timer either way.
		/// </summary>
		public void ProcessUserInput() {
			PrintHelp();
            // 4000 ms between title updates.
            _titleUpdateTimer = new System.Timers.Timer(4000);
            _titleUpdateTimer.Elapsed += UpdateTitle;
            _titleUpdateTimer.Start();
			try{
	            // Without a terminal on both sides there are no keys to read: each line is a command, and the end
	            // of input ends the loop.
	            if (Console.IsInputRedirected || Console.IsOutputRedirected) {
	                string line;
	                while (!_quit && (line = Console.ReadLine()) != null)
	                    try { ProcessCommand(line); }
	                    catch (Exception ex) { WriteLine(ex); }
	                return;
	            }
	            while (!_quit) {
	                // Intercepting keeps them from echoing; the prompt is drawn only by
	                // WriteCommandToConsole.
	                ConsoleKeyInfo keyInput = Console.ReadKey(true);
	                switch (keyInput.Key) {
	                    case ConsoleKey.Enter: {
	                            // The buffer is cleared before the command runs, so output it
	                            // writes redraws an empty prompt rather than the line just
	                            // entered.
	                            string command = _commandText;
	                            _commandText = "";
	                            _cursorIndex = 0;
	                            WriteLine("\r\n");
	                            try { ProcessCommand(command); }
	                            catch (Exception ex) { WriteLine(ex); }
								// Blanks the prompt row after the command's output has been
								// written.
								WriteAtPosition(ConsoleColor.Green, ConsoleColor.Black, "".PadLeft(Console.WindowWidth-1), 0, Top);
								_commandText = "";
	                            _cursorIndex = 0;
	                            WriteCommandToConsole();
	                        }
	                        break;
	                    case ConsoleKey.Backspace: {
	                            // Removes the character left of the cursor: "abc" with the cursor
	                            // at 2 becomes "ac" with the cursor at 1; at position 0 nothing
	                            // happens.
	                            if (0< _cursorIndex && _cursorIndex <= _commandText.Length && _commandText.Length>0) {
	                                _commandText = _commandText.Remove(_cursorIndex-1, 1);
	                                _cursorIndex = Math.Max(_cursorIndex-1, 0);
	                                WriteCommandToConsole();
	                            }
	                        }
	                        break;
	                    case ConsoleKey.Tab: {
	                            Intellisense();
                            }
	                        break;
			            case ConsoleKey.Delete:{
			            		// Removes the character under the cursor, which stays where it is;
			            		// at the end of the line nothing happens.
			            		if(0<=_cursorIndex && _cursorIndex< _commandText.Length && _commandText.Length>0){
			            			_commandText = _commandText.Remove(_cursorIndex,1);
			            			WriteCommandToConsole();
			            		}
			            	}break;
			            // Starts at the first history entry and moves toward the last; one press
			            // past the last sets _current to null, so the next press starts over at
			            // the first.
			            case ConsoleKey.UpArrow:{
			            		if(_current==null){
			            			_current = _history.First;
			            		}else {
			            			_current = _current.Next;
			            		}
			            		if(_current!=null){
			            			_commandText = _current.Value.Trim();
			            			_cursorIndex = _commandText.Length;
			            			WriteCommandToConsole();
			            		}
			            	}break;
			            // Mirror of Up: starts at the last entry and moves toward the first,
			            // wrapping the same way; both keys share _current, so mixing them
			            // continues from the node shown.
			            case ConsoleKey.DownArrow:{
			            		if(_current==null){
			            			_current = _history.Last;
			            		}else {
			            			_current = _current.Previous;
			            		}
			            		if(_current!=null){
			            			_commandText = _current.Value.Trim();
			            			_cursorIndex = _commandText.Length;
			            			WriteCommandToConsole();
			            		}
			            	}break;
			            case ConsoleKey.LeftArrow:{
			            		_cursorIndex = Math.Max(0,_cursorIndex-1);
			            		WriteCommandToConsole();
			            	}break;
			            case ConsoleKey.RightArrow:{
			            		_cursorIndex = Math.Min(_commandText.Length,_cursorIndex+1);
			            		WriteCommandToConsole();
			            	}break;
			            case ConsoleKey.Escape:{
			            		_commandText ="";
			            		_cursorIndex = 0;
			            	}break;
	                    // Inserts the typed character at the cursor: "ac" with the cursor at 1 and
	                    // key b gives "abc" with the cursor at 2. The lock is re-entrant, so the
	                    // redraw inside it, which locks again in WriteAtPosition, does not block.
	                    default: {
			                lock (_consoleLock) {
								var left=""; if(0<_cursorIndex)left = _commandText.Substring(0, _cursorIndex);
								var middle = "";if(_cursorIndex<_commandText.Length && _cursorIndex>=0)middle = _commandText.Substring(_cursorIndex);
	                            _commandText = left + keyInput.KeyChar + middle;
	                            _cursorIndex++;
	                            WriteCommandToConsole();
							}
	                        break;
	                    }
	                }
				}
			}
            catch (Exception) { }
			finally{
				_titleUpdateTimer.Stop();
				_titleUpdateTimer.Close();
			}
        }
        /// <summary>
        /// Nothing is between pairs, ArgumentName inside a name, ArgumentNext just after '=',
        /// ArgumentValue inside a bare value and ArgumentValueQuote inside a quoted one.
        /// </summary>
        public enum ArgParseState {
            Nothing,
            ArgumentName,
            ArgumentValue,
            ArgumentValueQuote,
            ArgumentNext
        }
        /// <summary>
        /// Scans name=value pairs one character at a time. A name starts at a letter or digit and
        /// runs to the next '=', so "x a=1" gives the name "x a"; a value is quoted up to the next
        /// '"' and may hold spaces, or bare up to the next space. Example: a=1 b="x y" gives a "1"
        /// and b "x y". A trailing "a=" or an unclosed quote leaves the value empty, and a repeated
        /// name makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, string> ParseArguments(string argStr) {
            string argName = null;
            Dictionary<string, string> args = new Dictionary<string, string>();
            int argStart = -1;
            int i = 0;
            ArgParseState state = ArgParseState.Nothing;
            while (i < argStr.Length) {
                if (!Char.IsLetterOrDigit(argStr[i]) && state == ArgParseState.Nothing) {
                    i++;
                }
                else if (Char.IsLetterOrDigit(argStr[i]) && state == ArgParseState.Nothing) {
                    argStart = i;
                    i++;
                    state = ArgParseState.ArgumentName;
                }
                else {
                    if (argStr[i] == '=' && state == ArgParseState.ArgumentName) {
                        argName = argStr.Substring(argStart, i - argStart);
                        args.Add(argName, "");
                        state = ArgParseState.ArgumentNext;
                        i++;
                        argStart = i;
                        if (i >= argStr.Length) break;
                    }
                    if (argStr[i] == '"' && state == ArgParseState.ArgumentNext) {
                        state = ArgParseState.ArgumentValueQuote;
                        i++;
                        argStart = i;
                        continue;
                    }
                    if (argStr[i] == '"' && state == ArgParseState.ArgumentValueQuote) {
                        var value = argStr.Substring(argStart, i - argStart);
                        args[argName] = value;
                        state = ArgParseState.Nothing;
                        i++;
                    }
                    else if (state == ArgParseState.ArgumentNext) {
                        state = ArgParseState.ArgumentValue;
                        argStart = i;
                        i++;
                    }
                    else if ((argStr[i] == ' ' || i == argStr.Length) && state == ArgParseState.ArgumentValue) {
                        var value = argStr.Substring(argStart, i - argStart);
                        args[argName] = value;
                        state = ArgParseState.Nothing;
                        i++;
                    }
                    else i++;
                }
            }
            // A bare value running to the end of the string is stored here, since inside the loop
            // a value is stored only when a space follows it.
            if (i == argStr.Length && state == ArgParseState.ArgumentValue) {
                var value = argStr.Substring(argStart, i - argStart);
                args[argName] = value;
            }
            return args;
        }

        /// <summary>
        /// Runs the ParseArguments scan over the text after the command name; if it ends inside a
        /// name that spans the cursor and exactly one parameter of the command's actions starts
        /// with that name, the partial name is replaced by the full one and the cursor moves to the
        /// end.
        /// </summary>
        protected void Intellisense2() {
            var command = GetCommandFromString(_commandText);
            if (command != null) {

                var nameMatch = _commandNameRegEx.Match(_commandText);

                var argStr = _commandText.Substring(nameMatch.Length).Trim();

                var cursorIndex = _cursorIndex - nameMatch.Length;

                string argName = null;
                var args = new Dictionary<string, string>();
                int argStart = -1;
                int i = 0;
                ArgParseState state = ArgParseState.Nothing;
                while (i < argStr.Length) {
                    if (!Char.IsLetterOrDigit(argStr[i]) && state == ArgParseState.Nothing) {
                        i++;
                    }
                    else if (Char.IsLetterOrDigit(argStr[i]) && state == ArgParseState.Nothing) {
                        argStart = i;
                        i++;
                        state = ArgParseState.ArgumentName;
                    }
                    else {
                        if (argStr[i] == '=' && state == ArgParseState.ArgumentName) {
                            argName = argStr.Substring(argStart, i - argStart);
                            args.Add(argName, "");
                            state = ArgParseState.ArgumentNext;
                            i++;
                            argStart = i;
                        }
                        if (argStr[i] == '"' && state == ArgParseState.ArgumentNext) {
                            state = ArgParseState.ArgumentValueQuote;
                            i++;
                            argStart = i;
                            continue;
                        }
                        if (argStr[i] == '"' && state == ArgParseState.ArgumentValueQuote) {
                            var value = argStr.Substring(argStart, i - argStart);
                            args[argName] = value;
                            state = ArgParseState.Nothing;
                            i++;
                        }
                        else if (state == ArgParseState.ArgumentNext) {
                            state = ArgParseState.ArgumentValue;
                            argStart = i;
                            i++;
                        }
                        else if ((argStr[i] == ' ' || i == argStr.Length) && state == ArgParseState.ArgumentValue) {
                            var value = argStr.Substring(argStart, i - argStart);
                            args[argName] = value;
                            state = ArgParseState.Nothing;
                            i++;
                        }
                        else i++;
                    }
                }
				if(state==ArgParseState.ArgumentName){
					if(argStart<=cursorIndex && cursorIndex<=i){
						argName = argStr.Substring(argStart,i-argStart);
						HashSet<string> possibleMatches = new HashSet<string>();
						foreach(var commandAction in command){
							foreach(var param in commandAction){
								if(param.Name.IndexOf(argName)==0){
									possibleMatches.Add(param.Name);
								}
							}
						}
						if(possibleMatches.Count==1){
							var newArgStr=_commandText.Substring(0,_cursorIndex-argName.Length);
							newArgStr+=possibleMatches.FirstOrDefault();
							_commandText = newArgStr;
							_cursorIndex = _commandText.Length;
							WriteCommandToConsole();						
						}
					}
				}
                if (i == argStr.Length && state == ArgParseState.ArgumentValue) {
                    var value = argStr.Substring(argStart, i - argStart);
                    args[argName] = value;
                }
            }
        }
        /// <summary>
        /// Tab handler with two modes chosen by the cursor position. Inside the first word,
        /// completion of the dotted command path goes to IntellisenseSub. Past it, the command is
        /// resolved and each action's parameter names are printed; for an action with exactly one
        /// parameter, the rest of its name plus ="" is inserted and the cursor is placed between
        /// the quotes. Any exception is printed rather than ending the input loop.
        /// </summary>
        protected void Intellisense() {
            try {
				var nameMatch = _commandNameRegEx.Match(_commandText.Trim());
	            if (nameMatch.Success) {
	                var cmdStr = nameMatch.Groups[1].Value.Split(new[] { ".", " " }, StringSplitOptions.RemoveEmptyEntries);
					// The match is anchored, so Index is 0 and the cursor must lie within the
					// first word but not before its first character.
					if(nameMatch.Index<_cursorIndex && _cursorIndex<=(nameMatch.Index+nameMatch.Groups[1].Length)){
						IntellisenseSub(cmdStr, _commands.Values, null);
					}else{
						var command = GetCommandFromString(_commandText.Trim());
						if(command!=null){
							foreach(var commandAction in command){
								WriteLine(ConsoleColor.Yellow,ConsoleColor.Black, commandAction.Select(c=>c.Name).Aggregate((c,d)=>c+", "+d));
								if(commandAction.Count()==1){
									// Counts the characters of the current word typed before the
									// cursor, so only the rest of the name is appended: typed "v"
									// and parameter "value" add "alue".
									var asdf =_cursorIndex - _commandText.LastIndexOf(" ",_cursorIndex)-1;
									var newString=_commandText.Substring(0,_cursorIndex)+commandAction.FirstOrDefault().Name.Substring(asdf)+"=\"\"";
									var pos = newString.Length;
									if(_cursorIndex < _commandText.Length)
										newString+=" "+_commandText.Substring(_cursorIndex);
									_cursorIndex = pos-1;
									_commandText = newString;
									this.WriteCommandToConsole();
									
								}
							}
						}
					}
				}
            }
            catch(Exception ex) {
                WriteLine(ex);
            }
        }

        /// <summary>
        /// Resolves a dotted path such as "a.b.c": the first part is looked up among registered
        /// names and each later part by sub-command Name, returning null as soon as a part is not
        /// found.
        /// </summary>
        protected Command GetCommandFromString(string command) {
            var match = _commandNameRegEx.Match(_commandText.Trim());
            if (match.Success) {
                var cmdStr = match.Groups[1].Value.Split(new[] { ".", " " }, StringSplitOptions.RemoveEmptyEntries);
                if (!_commands.ContainsKey(cmdStr.FirstOrDefault())) return null;
                var sourceCommand = _commands[cmdStr[0]];
                cmdStr = cmdStr.Skip(1).ToArray();
                while (cmdStr.Length != 0) {
                    sourceCommand = sourceCommand.SubCommands.Where(c => c.Value.Name == cmdStr[0]).Select(c => c.Value).FirstOrDefault();
                    if (sourceCommand == null) return null;
                    cmdStr = cmdStr.Skip(1).ToArray();
                }
                return sourceCommand;
            }
            return null;
        }

        /// <summary>
        /// Completes one segment of a dotted command path. With more than one segment left it
        /// descends into the exactly named command's SubCommands, passing it as parent. At the last
        /// segment it gathers commands whose names start with it, ignoring case: one candidate is
        /// either already complete, so its sub-command names are listed, or is written out as its
        /// full dotted path; several candidates extend the prompt by their longest common prefix
        /// and are all listed.
        /// </summary>
        private void IntellisenseSub(string[] cmdStr, IEnumerable<Command> commands, Command parent) {
            Command sourceCommand;
            if (cmdStr.Length > 1) {
                var commandStr = cmdStr.FirstOrDefault();
                sourceCommand = commands.Where(c => c.Name == commandStr).FirstOrDefault();
                if (sourceCommand != null) {
                    IntellisenseSub(cmdStr.Skip(1).ToArray(), sourceCommand.SubCommands.Values, sourceCommand);
                }
            }
            else {
                // Values can hold one Command several times under its aliases, which is why the
                // list printed at the end is made Distinct.
                var possibleCommands = commands.Where(c => c.Name.IndexOf(cmdStr[0], StringComparison.InvariantCultureIgnoreCase) == 0);
                if (possibleCommands.Count() == 1) {
                    if (cmdStr[0] == possibleCommands.FirstOrDefault().Name) {
                        var completeCommand = commands.Where(c => c.Name == cmdStr[0]).FirstOrDefault();
                        if (completeCommand.SubCommands.Count() != 0)
                            WriteLine(ConsoleColor.Red, ConsoleColor.Black, completeCommand.SubCommands.Select(c => c.Value.Name).Aggregate((c, d) => c + ", " + d));
                    }
                    else {
						var newCommandStr="";
						var currentCommand = possibleCommands.FirstOrDefault();
						while(currentCommand!=null){
							// Builds the path from the leaf up through Parent links: for "add"
							// under "math" the loop gives ".math.add" and the leading dot is cut
							// off.
							newCommandStr = "."+currentCommand.Name+newCommandStr;
							currentCommand = currentCommand.Parent;
						}
						newCommandStr = newCommandStr.Substring(1);
						var ending="";
						if(_cursorIndex+1<_commandText.Length)
							ending=_commandText.Substring(_cursorIndex+1);
						
					    _cursorIndex = newCommandStr.Length;
						_commandText = newCommandStr+ending;
						WriteCommandToConsole();
                    }
                }
                else if(possibleCommands.Count()>0){
                    // Finds j, the length of the prefix shared by all candidates, comparing
                    // case-sensitively: for "history" and "help" it stops at j=1 because 'i' and
                    // 'e' differ. chr stays '\0' when the first name runs out, which ends the
                    // scan.
                    var strArray = possibleCommands.Select(c => c.Name).ToArray();
                    int j = 0;
                    while (true) {
                        char chr = '\0';
                        int i = 0;
                        for (; i < strArray.Length; i++) {
                            if (i == 0) {
                                if (j < strArray[i].Length)
                                    chr = strArray[i][j];
                                else {
                                    break;
                                }
                            }
                            else {
                                if (!(j < strArray[i].Length && strArray[i][j] == chr))
                                    break;
                            }
                        }
                        if(chr=='\0' || i!=strArray.Length) {
                            break;
                        }
                        j++;
                    }

                    if (j!= 0) {
						var newCommandStr="";
						var currentCommand = parent;
						while(currentCommand!=null){
							newCommandStr = "."+currentCommand.Name+newCommandStr;
							currentCommand = currentCommand.Parent;
						}
						// At top level there is no parent and only the prefix is written; under a
						// parent the path gets a trailing dot before the prefix.
						if(parent!=null)newCommandStr = newCommandStr.Substring(1)+".";
				        newCommandStr += strArray.FirstOrDefault().Substring(0,j);

					    var ending="";
						if(_cursorIndex+1<_commandText.Length)
							ending=_commandText.Substring(_cursorIndex+1);
					    _cursorIndex = newCommandStr.Length;
						_commandText = newCommandStr+ending;
						WriteCommandToConsole();
                    }
                    WriteLine(ConsoleColor.Red, ConsoleColor.Black, possibleCommands.Select(c => c.Name).Where(c => c.Length != 0).Distinct().Aggregate((c, d) => c + ", " + d));
                }
            }
        }

        /// <summary>
        /// Splits the first word into a dotted path, parses the rest with ParseArguments and
        /// dispatches to the root command named by the first part. The line is then added to
        /// history whether or not it matched, including an empty line that fails the name match; if
        /// ParseArguments throws, for example on a repeated name, the exception leaves before the
        /// line is recorded.
        /// </summary>
        public void ProcessCommand(string command) {
            var nameMatch = _commandNameRegEx.Match(command);
            if (nameMatch.Success) {
                var cmdStr = nameMatch.Groups[1].Value.Split(new[] { ".", " " }, StringSplitOptions.RemoveEmptyEntries);
                // Cut at the full match length, which includes the whitespace after the name.
                var argStr = command.Substring(nameMatch.Length).Trim();

                var args = ParseArguments(argStr);

                // An input line holding only whitespace gives an empty cmdStr, which matches no
                // command.
                if (cmdStr.Length != 0 && _commands.ContainsKey(cmdStr[0])) {
                    ProcessCommand(command, _commands[cmdStr[0]], args, cmdStr.Skip(1).ToArray());
                }
                else
                    WriteLine(ConsoleColor.Red, ConsoleColor.Black, "No matching method found!");
            }
            AddToHistory(command);
        }

        /// <summary>
        /// Walks subCmdStrs down the tree, recursing into every sub-command whose Name equals the
        /// next segment; a segment matching none produces no output. With no segments left it tries
        /// every action of the reached Command: each one returning Executed prints a confirmation,
        /// so all overloads accepting the arguments run, Aborted counts as handled silently, and
        /// Failed lets the next action try. The error line is printed only when none executed or
        /// aborted.
        /// </summary>
        protected void ProcessCommand(string commandStr, Command command, Dictionary<string, string> args, params string[] subCmdStrs) {
            bool executed = false;
            if (subCmdStrs == null || subCmdStrs.Length == 0) {
                foreach (var commandAction in command) {
                    try {
                        switch (commandAction.Execute(args)) {
                            case CommanActionResultType.Aborted:
                            {
                                executed = true;
                                break;
                            }
                            case CommanActionResultType.Executed:
                            {
                                // ConsoleWaitLockTime becomes the sleep, in milliseconds, held
                                // inside the console lock after this line is written, pausing
                                // other writers for that long.
                                WriteLine(ConsoleColor.Green, ConsoleColor.Black, command.ConsoleWaitLockTime, "Executed: " + commandStr);
                                executed = true;
                                break;
                            }
                            case CommanActionResultType.Failed:
                                break;
                        }
                    }
                    catch (Exception ex) {
                        WriteLine(ConsoleColor.Red, ConsoleColor.Black, ex);
                    }
                }
                if (!executed)
                    WriteLine(ConsoleColor.Red, ConsoleColor.Black, "No method matched the argument list!");
            }
            else {
                foreach (var subCommand in command.SubCommands) {
                    if (subCommand.Value.Name == subCmdStrs[0]) {
                        ProcessCommand(commandStr, subCommand.Value, args, subCmdStrs.Skip(1).ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Row for the prompt: the larger of window height and cursor row, capped at the last
        /// buffer row. A 30-row window, cursor at row 10 and a 300-row buffer give 30.
        /// </summary>
        static int Top { get { return Math.Min(Console.BufferHeight - 1, Math.Max(Console.WindowHeight, Console.CursorTop)); } }

        /// <summary>
        /// The window width, at least 1: a console without a size (redirected output) reports 0.
        /// </summary>
        static int Width { get { return Math.Max(1, Console.WindowWidth); } }
        
        /// <summary>
        /// Redraws the prompt on row Top: blanks the row, writes _commandText one row higher for
        /// each full buffer width the cursor has passed, then sets the column to _cursorIndex
        /// modulo the width. Width 80 and cursor 85 give one row up and column 5. The caret is
        /// hidden while the prompt is empty.
        /// </summary>
        private void WriteCommandToConsole() {
            // Without a console to draw on there is no prompt row to redraw.
            if (Console.IsOutputRedirected || Console.BufferWidth == 0) return;
            if (this._commandText.Length == 0)
                Console.CursorVisible = false;
            else
                Console.CursorVisible = true;
            var addRow = 0;
            addRow = _cursorIndex / Console.BufferWidth;
            string str="";

            str.PadRight(Console.BufferWidth-2-_cursorIndex);
            WriteAtPosition(ConsoleColor.Green, ConsoleColor.Black, str, 0, Top);
            if(!string.IsNullOrEmpty(this._commandText))
                WriteAtPosition(ConsoleColor.Green, ConsoleColor.Black, _commandText, 0, Top-addRow);
            Console.SetCursorPosition(_cursorIndex % Console.BufferWidth, Top);
        }

        /// <summary>
        /// Remove drops the first equal entry before the line is appended, and history.log is
        /// rewritten in full with CRLF between entries for the constructor to read back line by
        /// line. The list cannot be empty after AddLast, so the unseeded Aggregate has input.
        /// </summary>
        protected void AddToHistory(string command) {
            _history.Remove(command);
            _history.AddLast(command);
            File.WriteAllText("history.log",
                              _history.Aggregate((d, c) => d + "\r\n" + c)
                );
        }

        #region "Console writeline/readline etc"

        /// <summary>
        /// Writes one entry to the Windows event log with the given source, id and category.
        /// </summary>
        public static void LogEvent(string message, EventLogEntryType eventLogEntryType, int eventId, short category, string source) {
            var eventLog = new EventLog();
            eventLog.Source = source;
            eventLog.WriteEntry(message, eventLogEntryType, eventId, category);
        }
        /// <summary>
        /// For a ReflectionTypeLoadException each loader exception with a new message is logged
        /// first as its own entry, recursively and with an empty message; then the outer message
        /// and the exception message are written together.
        /// </summary>
        public static void LogEvent(string message, Exception exception, EventLogEntryType eventLogEntryType, string source, int eventId, short category) {
            var eventLog = new EventLog();
            eventLog.Source = source;

            if (exception is ReflectionTypeLoadException) {
                HashSet<string> hashSet = new HashSet<string>();
                foreach (var currentException in (exception as ReflectionTypeLoadException).LoaderExceptions) {
                    if (hashSet.Add(currentException.Message)) {
                        LogEvent("", currentException, eventLogEntryType, source, eventId, category);
                    }
                }
            }
            eventLog.WriteEntry(message+"\r\n"+exception.Message, eventLogEntryType, eventId, category);
        }
        /// <summary>
        /// Shortcut with a black background.
        /// </summary>
        public static void WriteLine(ConsoleColor forGround, string format, params object[] objects) {
            WriteLine(forGround, ConsoleColor.Black, format, objects);
        }
        /// <summary>
        /// Formats only when there are arguments and a non-empty format, so a plain string
        /// containing braces is written as is. Padding uses Width minus the length modulo Width: at
        /// width 80 a 10-character string becomes 70 characters and a 50-character one stays 50. A
        /// new line is started first if the cursor is mid-row, such as after the prompt, and the
        /// prompt is redrawn afterwards.
        /// </summary>
        public static void WriteLine(ConsoleColor forGround, ConsoleColor background, string format, params object[] objects) {
            lock (_consoleLock) {
                var bgc = Console.BackgroundColor;
                var fgc = Console.ForegroundColor;
                Console.BackgroundColor = background;
                Console.ForegroundColor = forGround;
                string str = "";
                if (objects != null && !string.IsNullOrEmpty(format) && objects.Any())
                    str = string.Format(format, objects);
                else
                    str = format;
                if (str == null)
                    str = "";

                str = str.PadRight(Width - str.Length % Width);
                if (Console.CursorLeft != 0)
                    Console.WriteLine("\r\n"+str);
                else
                    Console.WriteLine(str);

                Console.BackgroundColor = bgc;
                Console.ForegroundColor = fgc;
                Instance.WriteCommandToConsole();
            }
        }
        /// <summary>
        /// Always calls string.Format, so braces in format are read as placeholders even with no
        /// arguments; after redrawing the prompt it sleeps locktime milliseconds while still
        /// holding the lock.
        /// </summary>
        public static void WriteLine(ConsoleColor forGround, ConsoleColor background, int locktime, string format, params object[] objects) {
            lock (_consoleLock) {
                var bgc = Console.BackgroundColor;
                var fgc = Console.ForegroundColor;
                Console.BackgroundColor = background;
                Console.ForegroundColor = forGround;
                string str = "";
                if (objects != null)
                    str = string.Format(format, objects);
                else
                    str = string.Format(format);

                str = str.PadRight(Width - str.Length % Width);
                Console.WriteLine(str);

                Console.BackgroundColor = bgc;
                Console.ForegroundColor = fgc;
                Instance.WriteCommandToConsole();
                Thread.Sleep(locktime);
            }
        }
        /// <summary>
        /// Writes value at (left, height) and restores the earlier cursor position and colours, so
        /// the prompt can be drawn without moving the caret. Padding is one column shorter than in
        /// WriteLine: width 80 and a 10-character value give 69 characters.
        /// </summary>
        public static void WriteAtPosition(ConsoleColor forGround, ConsoleColor background, string value, int left, int height) {

            lock (_consoleLock) {
                var bgc = Console.BackgroundColor;
                var fgc = Console.ForegroundColor;
                Console.BackgroundColor = background;
                Console.ForegroundColor = forGround;
                var cursorLeft = Console.CursorLeft;
                var cursorTop = Console.CursorTop;
                Console.SetCursorPosition(left, height);
                value = value.PadRight(Width - value.Length % Width-1);
                Console.Write(value);
                Console.SetCursorPosition(cursorLeft, cursorTop);
                Console.BackgroundColor = bgc;
                Console.ForegroundColor = fgc;
            }
        }
        /// <summary>
        /// Prints exception.ToString() without width padding, then redraws the prompt.
        /// </summary>
        public static void WriteLine(ConsoleColor forGround, ConsoleColor background, Exception exception) {
            lock (_consoleLock) {
                var bgc = Console.BackgroundColor;
                var fgc = Console.ForegroundColor;
                Console.BackgroundColor = background;
                Console.ForegroundColor = forGround;
                Console.WriteLine(exception);
                Console.BackgroundColor = bgc;
                Console.ForegroundColor = fgc;
                Instance.WriteCommandToConsole();
            }
        }
        /// <summary>
        /// Background is always black here, whatever colours are current.
        /// </summary>
        public static void WriteLine(ConsoleColor forGround, Exception exception) {
            lock (_consoleLock) {
                var bgc = Console.BackgroundColor;
                var fgc = Console.ForegroundColor;
                Console.BackgroundColor = ConsoleColor.Black;
                Console.ForegroundColor = forGround;
                Console.WriteLine(exception);
                Console.BackgroundColor = bgc;
                Console.ForegroundColor = fgc;
                Instance.WriteCommandToConsole();
            }
        }
        public static void WriteLine(Exception exception) {
            WriteLine(ConsoleColor.Red, ConsoleColor.Black, exception);
        }
        /// <summary>
        /// The message line gets a white background, the exception a black one.
        /// </summary>
        public static void WriteLine(Exception exception, string message) {
            WriteLine(ConsoleColor.Red, ConsoleColor.White, message);
            WriteLine(ConsoleColor.Red, ConsoleColor.Black, exception);
        }
        /// <summary>
        /// args are passed on as the format arguments.
        /// </summary>
        public static void WriteLine(string format, params object[] args) {
            WriteLine(ConsoleColor.White, ConsoleColor.Black, format, args);
        }
        /// <summary>
        /// Goes to the colour overload with no arguments, so no formatting happens and braces print
        /// literally.
        /// </summary>
        public static void WriteLine(string str) {
            WriteLine(ConsoleColor.White, ConsoleColor.Black, str);
        }
		#endregion
		#endregion
	}
}
