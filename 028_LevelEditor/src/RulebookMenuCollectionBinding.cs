/*
 * Rebuilds the rulebook menu rows each time the bound collection changes. Old rows are destroyed,
 * each content entry is instantiated from the prefab mapped to its node type, and a tick row is
 * added for each soundtrack in the CMS data. Only the selectable rows are passed to the carousel
 * input handler, in the order they were created. Node-select events are turned back into that
 * carousel index.
 */
using System.Collections.Generic;
using System.Linq;
using BrisaRa.UI.Core;
using Rennelor.Tools.MVVM;
using MIVAREX.Utility;
using UnityEngine;
using Albenia.Framework;

public class RulebookMenuCollectionBinding : PropertyBinding<System.Collections.IEnumerable>
{
    [SerializeField] private RulebookMenuNodeDefinitions _nodeDefinitions = null;
    [SerializeField] private SimpleCarrouselInputHandler _inputHandler = null;
    [SerializeField] private Transform _itemsParent = null;
    
    private readonly List<GameObject> _instances = new List<GameObject>();
    private readonly List<GameObject> _selectables = new List<GameObject>();
    private int _selectedIndex = 0;

    public int SelectedIndex
    { 
        get { return _selectedIndex; }
        set { _selectedIndex = value; }
    }

    protected override void HandleChanged(System.Collections.IEnumerable enumerable)
    {
        var enumerableArray = enumerable as RulebookMenuContentBase[];
        // Only arrays of RulebookMenuContentBase are handled; null or any other kind of collection
        // leaves the current rows as they are.
        if (enumerable.IsNull() || enumerableArray.IsNull())
        {
            return;
        }
        
        // Destroys the existing rows first, so repeated changes do not pile up duplicate rows.
        Cleanup();

        int count = 0;

        foreach (var entry in enumerableArray)
        {
            ProcessEntries(entry, ref count, false);
        }

        // For music type, we add special case entries to make tick list
        var entries = FG.Common.CMS.CMSLoader.Instance.CMSData.LevelsSoundtracks;

        for (int i = 0; i < entries.Count; i++)
        {
            var entry = entries.ElementAt(i);
            var soundtrack = entry.Value;

            // For exclusive group to work, must convert from a RulebookMenuContent to generate RulebookContentTick
            var converted = new RulebookMenuContentTick()
            {
                EntryName           = soundtrack.Label.Text,
                LocaliseName        = false,
                MusicEvent          = soundtrack.AudioData.EventName,
                CMSId               = soundtrack.Id,
                Ticked              = (i == 0),
                Selectable          = true,
                ExclusiveGroup      = RulebookMenuContentTick.RulebookTickExclusiveGroup.Music,
            };

            // Passing true lets ProcessEntries set Ticked by comparing this soundtrack's music
            // event with the level's selected music.
            ProcessEntries(converted, ref count, true);
        }

        // Set readable items
        _inputHandler.SetOptions(_selectables.ToArray(), _selectedIndex);
    }

    private void ProcessEntries(RulebookMenuContentBase entry, ref int count, bool processMusicTicks)
    {
        var prefabForType = GetPrefabForType(entry.NodeType);
        // The prefab is looked up and asserted before the availability check, so even entries that
        // are skipped need a mapped prefab.
        GDbg.assert(prefabForType.IsNotNull(), "Unable to find prefab for type " + entry.NodeType + " for entry" + entry);

        // Option-set entries whose parsed data reports them unavailable produce no row at all.
        if (!ContentTypeIsAvailable(entry))
        {
            return;
        }

        // None of these entries supported any data from the CMS. The scriptable objects are adequate displays anyway.
        var instance = Instantiate(prefabForType, _itemsParent);
        _instances.Add(instance.gameObject);

        if (entry.Selectable)
        {
            // Non-selectable rows are still shown but get no carousel index. For example, header,
            // slider, header, tick gives four instances but two selectables: the slider at 0 and
            // the tick at 1.
            _selectables.Add(instance.gameObject);
        }
        
        if (processMusicTicks && entry.NodeType == RulebookNodeType.TickBox)
        {
            var tickType = entry as RulebookMenuContentTick;
            if (tickType.IsNotNull() && tickType.ExclusiveGroup == RulebookMenuContentTick.RulebookTickExclusiveGroup.Music)
            {
                tickType.Ticked = tickType.MusicEvent == FG.Common.LevelEditorManager.Instance.IO.SelectedMusic;
            }
        }

        // SetData runs after the tick state is set, so the row view receives the final Ticked
        // value.
        instance.SetData(entry);
    }

    private void OnEnable()
    {
        Events.Broadcaster.Instance.Register<LevelEditorRulebookSelectNodeEvent>(OnNodeSelect);
    }

    private void OnDisable()
    {
        Events.Broadcaster.Instance.Deregister<LevelEditorRulebookSelectNodeEvent>(OnNodeSelect);
    }

    private static bool ContentTypeIsAvailable(RulebookMenuContentBase entry)
    {
        switch (entry)
        {
            case RulebookMenuContentWithOptionSet optionSet:
                var parsedData = LevelOptionsDataParsers.LevelEditorOptionsDataParserGatherer.GetParsedData(optionSet.OptionSet);
                return parsedData.IsAvailable;

            default:
                return true;
        }
    }

    private ViewModel GetPrefabForType(RulebookNodeType nodeType)
    => _nodeDefinitions.GetValueForType(nodeType);

    private void Cleanup()
    {
        _selectables.Clear();
        
        foreach (GameObject instance in _instances)
        {
            Destroy(instance);
        }
        
        _instances.Clear();
    }

    private void OnNodeSelect(LevelEditorRulebookSelectNodeEvent ev)
    {
        if (_selectables.IsNull() || ev.IsNull() || ev.SelectedNode.IsNull())
        {
            return;
        }

        for (int i = 0; i < _selectables.Count; i++)
        {
            // A position in _selectables equals the carousel index, because that same list, in the
            // same order, was passed to SetOptions.
            if (_selectables[i] == ev.SelectedNode)
            {
                _inputHandler.SelectByIndex(i);
                return;
            }
        }
    }
}
