// Stand-in for the PureMVC package (PureMVC.Patterns.Command): SimpleCommand and MacroCommand.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns.Observer;

namespace PureMVC.Patterns.Command
{
    public class SimpleCommand : Notifier, ICommand
    {
        public virtual void Execute(INotification notification)
        {
        }
    }

    /// <summary>
    /// Runs its sub-commands in the order they were added, a new instance of each.
    /// </summary>
    public class MacroCommand : Notifier, ICommand
    {
        readonly List<Func<ICommand>> subCommands = new List<Func<ICommand>>();

        public MacroCommand()
        {
            InitializeMacroCommand();
        }

        protected virtual void InitializeMacroCommand()
        {
        }

        protected void AddSubCommand(Func<ICommand> commandFunc)
        {
            subCommands.Add(commandFunc);
        }

        public virtual void Execute(INotification notification)
        {
            while (subCommands.Count > 0)
            {
                Func<ICommand> commandFunc = subCommands[0];
                subCommands.RemoveAt(0);
                commandFunc().Execute(notification);
            }
        }
    }
}
