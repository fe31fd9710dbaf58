using System;
using System.Threading.Tasks;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// How an action sheet shows an action that destroys: Default, as its destruction button.
    /// </summary>
    public enum DestructionMode
    {
        Default
    }

    /// <summary>
    /// One action of an action sheet: its title and what it does.
    /// </summary>
    public class Action
    {
        public Action(string title, Func<Task> execute)
        {
            Title = title;
            Execute = execute;
        }

        public Action(string title, DestructionMode destructionMode, Func<Task> execute) : this(title, execute)
        {
            DestructionMode = destructionMode;
        }

        public string Title { get; }

        public DestructionMode? DestructionMode { get; }

        public Func<Task> Execute { get; }
    }
}
