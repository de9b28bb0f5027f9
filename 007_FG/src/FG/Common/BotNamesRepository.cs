/*
 * Stores bot names as one fallback list plus per-region lists, looked up by exact region string.
 * Each list lives in a collection that trims entries, drops blank ones and removes duplicates, and
 * that restores this cleaned form after Unity deserializes it. Regions keep insertion order and
 * are searched linearly, and the first matching region wins.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FG.Common {
  public class BotNamesRepository : ScriptableObject, IBotNamesRepository
  {
      /// <summary>
      /// The serialized _names list is the stored form and _distinctNames does the deduplication.
      /// For example, the input "Bob", " Bob ", "  " yields the single name "Bob". Because the list
      /// is rebuilt from a HashSet, the input order of the names is not kept.
      /// </summary>
      [Serializable] private class NameCollection : ISerializationCallbackReceiver
      {
          public NameCollection(IEnumerable<string> names) {
              SetNames(names);
          }
          
          public IReadOnlyList<string> GetNames() {
              return _names;
          }

          public void SetNames(IEnumerable<string> names) {
              if (_distinctNames == null) {
                  _distinctNames = new HashSet<string>();
              }

              _distinctNames.Clear();
              _distinctNames.UnionWith(FilterNames(names));
              _names = new List<string>(_distinctNames);
          }

          private IEnumerable<string> FilterNames(IEnumerable<string> names) {
              return from name in names select name.Trim() into name where !string.IsNullOrEmpty(name) select name;
          }

          /// <summary>
          /// Rebuilds the serialized list from the set, so Unity writes out the cleaned, distinct
          /// names.
          /// </summary>
          public void OnBeforeSerialize() {
              if (_distinctNames == null) {
                  _distinctNames = new HashSet<string>();
              }

              _names = new List<string>(_distinctNames);
          }


          /// <summary>
          /// Runs the filter again on whatever Unity loaded, so hand-edited or duplicate entries in
          /// the asset are cleaned on load.
          /// </summary>
          public void OnAfterDeserialize() {
              SetNames(_names);
          }

          [SerializeField] private List<string> _names = new List<string>();
          private              HashSet<string>  _distinctNames = new HashSet<string>();
      }
      
      [Serializable] private class LocalisedNameCollection : NameCollection
      {
          public string Region {
              get => _region;
              // Blank or whitespace-only region names are rejected with ArgumentException. The
              // constructor writes _region directly, so that path does not go through this check.
              set => _region = !string.IsNullOrWhiteSpace(value) ? value : throw new ArgumentException("The region can't be null or composed of spaces only");
          }

          public LocalisedNameCollection(string region, IEnumerable<string> names) : base(names) {
              _region = region;
          }

          [SerializeField] private string _region = "Region";
      }

      public List<string> SupportedRegions => _localisedNameCollections.ConvertAll(x => x.Region);

      public bool TryGetNames(string region, out IReadOnlyList<string> names) {
          if (TryGetCollection(region, out var collection)) {
              names = collection.GetNames();
              return true;
          }

          names = null;
          return false;
      }

      private bool TryGetCollection(string region, out LocalisedNameCollection collectionOfRegion) {
          foreach (var collection in _localisedNameCollections) {
              // String == is an ordinal, case-sensitive comparison, so "EU" and "eu" count as
              // different regions.
              if (collection.Region == region) {
                  collectionOfRegion = collection;
                  return true;
              }
          }

          collectionOfRegion = null;
          return false;
      }

      /// <summary>
      /// Replaces the names of an existing region, or appends a new region at the end of the list.
      /// </summary>
      public void SetNames(string region, IEnumerable<string> names) {
          if (TryGetCollection(region, out var collection)) {
              collection.SetNames(names);
          }
          else {
              _localisedNameCollections.Add(new LocalisedNameCollection(region, names));
          }
      }

      public void SetFallbackNames(IEnumerable<string> names) {
          _fallbackNameCollection.SetNames(names);
      }

      public void DeleteNames(string region) {
          if (TryGetCollection(region, out var collection)) {
              _localisedNameCollections.Remove(collection);
          }
      }

      public bool TryRenameRegion(string oldRegion, string newRegion) {
          // Returns false when the old region is missing or the new name is already in use. A
          // blank newRegion that passes these checks makes the Region setter throw instead.
          if (TryGetCollection(oldRegion, out var collection) && !TryGetCollection(newRegion, out _)) {
              collection.Region = newRegion;
              return true;
          }

          return false;
      }

      public IReadOnlyList<string> GetNames(string region) {
          // An unknown region gives a new empty list rather than null, unlike TryGetNames.
          return TryGetNames(region, out var names) ? names : new List<string>();
      }

      public IReadOnlyList<string> GetFallbackNames() {
          return _fallbackNameCollection.GetNames();
      }

      [SerializeField] private NameCollection _fallbackNameCollection;
      [SerializeField] private List<LocalisedNameCollection> _localisedNameCollections = new List<LocalisedNameCollection>();
  }
}
