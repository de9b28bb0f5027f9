namespace Rennelor.Tools.ParsingUtils {
  /// <summary>
  /// One problem found while validating parsed CMS data: which group and item, which field, and
  /// what is wrong.
  /// </summary>
  public class CMSValidationEntry {
    public string GroupKey { get; }
    public string ItemId { get; }
    public string FieldName { get; }
    public string Message { get; }

    public CMSValidationEntry(string groupKey, string itemId, string fieldName, string message) {
      GroupKey = groupKey;
      ItemId = itemId;
      FieldName = fieldName;
      Message = message;
    }

    public override string ToString() {
      return $"[{GroupKey}:{ItemId}] {FieldName}: {Message}";
    }
  }
}
