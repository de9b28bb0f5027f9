using LevelOptionsDataParsers;
using Rennelor.Tools.MVVM;

/// <summary>
/// One tag on a level browser tile or on the options page. A tag of type None shows its text as given; a typed
/// tag shows the current value of its rulebook option and refreshes it from the option's parser.
/// </summary>
public class LevelEditor_LevelBrowserTileTagViewModel : ViewModel
{
	public class TileTagData
	{
		public LevelEditorOptionsDataParserGatherer.OptionSetParserType Type { get; }
		public string Text { get; private set; }

		public TileTagData(LevelEditorOptionsDataParserGatherer.OptionSetParserType type, string text)
		{
			Type = type;
			Text = text;
		}

		public void UpdateDataFromParsers()
		{
			if (Type == LevelEditorOptionsDataParserGatherer.OptionSetParserType.None)
			{
				return;
			}

			LevelEditorOptionsDataParserGatherer.ILevelEditorOptionsChoiceSetParser parser = LevelEditorOptionsDataParserGatherer.GetParsedData(Type);
			if (parser != null)
			{
				Text = parser.GetCurrentValue;
			}
		}
	}

	private TileTagData _data;

	public string Text => _data != null ? _data.Text : string.Empty;

	public override void SetData(object data)
	{
		_data = data as TileTagData;
		RaisePropertyChanged(nameof(Text));
	}
}
