// Stand-in for Serilog's internal MessageTemplateProcessor: parses a template and binds its properties to values.
using System.Collections.Generic;
using System.Linq;
using Serilog.Events;
using Serilog.Parsing;

namespace Serilog.Parameters
{
    public sealed class MessageTemplateProcessor
    {
        private readonly MessageTemplateParser _parser = new MessageTemplateParser();
        private readonly PropertyValueConverter _converter;

        public MessageTemplateProcessor(PropertyValueConverter propertyValueConverter)
        {
            _converter = propertyValueConverter;
        }

        public void Process(string messageTemplate, object[] messageTemplateParameters, out MessageTemplate parsedTemplate, out IEnumerable<LogEventProperty> properties)
        {
            parsedTemplate = _parser.Parse(messageTemplate);
            var tokens = parsedTemplate.Tokens.OfType<PropertyToken>().ToList();
            var bound = new List<LogEventProperty>();
            var positional = tokens.Count > 0 && tokens.All(t => t.IsPositional);
            for (var i = 0; i < tokens.Count; i++)
            {
                var token = tokens[i];
                var index = i;
                if (positional && !token.TryGetPositionalValue(out index)) continue;
                if (index >= messageTemplateParameters.Length || bound.Any(p => p.Name == token.PropertyName)) continue;
                // The $ (stringify) hint is not honoured here; such a value is converted normally,
                // where Serilog renders it with ToString.
                bound.Add(new LogEventProperty(token.PropertyName, _converter.CreatePropertyValue(messageTemplateParameters[index], token.Destructuring == Destructuring.Destructure)));
            }
            properties = bound;
        }
    }
}
