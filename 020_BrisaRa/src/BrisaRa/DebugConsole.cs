using System;
using System.Collections.Generic;
using MIVAREX.Utility;
using UnityEngine;

namespace BrisaRa
{
    /// <summary>
    /// Developer console: holds the commands that handlers add, each under its own name.
    /// </summary>
    public class DebugConsole : Singleton<DebugConsole>
    {
        private readonly Dictionary<string, DebugCommandHandlerBase.CommandData> _commands = new Dictionary<string, DebugCommandHandlerBase.CommandData>();

        /// <summary>
        /// Adds every command of the handler; a name already taken keeps its first command.
        /// </summary>
        public void AddCommandHandler(DebugCommandHandlerBase handler)
        {
            foreach (var command in handler.Commands)
            {
                if (!_commands.TryAdd(command.Name, command))
                {
                    Debug.LogWarning($"[{nameof(DebugConsole)}] Command '{command.Name}' is already registered");
                }
            }
        }
    }

    /// <summary>
    /// Base for a group of console commands; a subclass lists them in InitialiseCommandList.
    /// </summary>
    public abstract class DebugCommandHandlerBase
    {
        public readonly struct CommandData
        {
            public string Name { get; }
            public string Description { get; }
            public Action Command { get; }

            public CommandData(string name, string description, Action command)
            {
                Name = name;
                Description = description;
                Command = command;
            }
        }

        private CommandData[] _commands;

        /// <summary>
        /// Built on first read, so a subclass's constructor has run before its list is made.
        /// </summary>
        public IReadOnlyList<CommandData> Commands => _commands ??= InitialiseCommandList();

        protected abstract CommandData[] InitialiseCommandList();
    }
}
