using System.ComponentModel;
using Rennelor.RemoteDebugger;
using Xunit;

namespace Tests.Tools
{
    public class RemoteDebugTarget : IRemoteDebugger
    {
        [Category("Movement")]
        [DisplayName("Run Speed")]
        public float RunSpeed { get; set; } = 2.5f;

        public string Label { get; set; } = "a";

        public void Respawn() { }

        public int Add(int value) => value;
    }

    public class RemoteDebuggerTests
    {
        [Fact]
        public void Parse_BuildsCommandsWithTypedValues_AndBadValueFailsToParse()
        {
            // The parse reads every loaded debugger's options, and the game's read the debug object of the scene. The
            // object goes again after the parse: each frame it runs, it reaches for the input manager, which later tests set up.
            var globalDebug = new UnityEngine.GameObject("GlobalDebug");
            globalDebug.AddComponent<FGDebug.GlobalDebug>();
            bool parsed = CommandParser.Parse(out var interfaces, out var commands);
            UnityEngine.Object.DestroyImmediate(globalDebug);
            Assert.True(parsed);
            Assert.IsType<RemoteDebugTarget>(interfaces[typeof(RemoteDebugTarget).FullName]);

            var speed = commands["Tests.Tools.RemoteDebugTarget.RunSpeed"];
            Assert.Equal("Movement", speed.MetaData.Category);
            Assert.Equal("Run Speed", speed.MetaData.DisplayName);
            var property = Assert.IsType<PropertyCommand>(speed.Command);
            Assert.Equal(PropertyValueType.Float, property.ValueType);
            Assert.Equal(2.5f, property.Value);

            // The game's debug options name their commands with their own display-name attribute.
            Assert.Equal("Open Server Stats", commands["SROptions.LaunchServerStats"].MetaData.DisplayName);

            var respawn = commands["Tests.Tools.RemoteDebugTarget.Respawn"];
            Assert.Equal(CommandType.Method, respawn.Command.Type);
            Assert.Equal("Default", respawn.MetaData.Category);
            Assert.False(commands.ContainsKey("Tests.Tools.RemoteDebugTarget.Add"));

            Assert.True(ParserUtils.TryParseValue("7.5", property.ValueType, out object value));
            Assert.Equal(7.5f, value);
            Assert.False(ParserUtils.TryParseValue("fast", property.ValueType, out value));
            Assert.Null(value);
        }

        [Theory]
        [InlineData("3000000000", PropertyValueType.Int)]
        [InlineData("1", PropertyValueType.Bool)]
        [InlineData("x", PropertyValueType.Undefined)]
        public void TryParseValue_RejectsWhatItsTypeCannotHold(string text, PropertyValueType type)
        {
            Assert.False(ParserUtils.TryParseValue(text, type, out object parsed));
            Assert.Null(parsed);
        }
    }
}
