using Events;

/// <summary>The checklist's data changed (an item was met or lost).</summary>
public struct OnCheckListDataChanged : IEvent { }

/// <summary>The reticle changed what it shows.</summary>
public struct OnReticleVisualTypeChanged : IEvent { }

/// <summary>The reticle changed colour.</summary>
public struct OnReticleVisualColorChanged : IEvent { }

/// <summary>The advanced-settings notification data changed.</summary>
public struct OnAdvancedNotifDataChanged : IEvent { }

/// <summary>The play-mode prompt text changed.</summary>
public struct OnPlayModeTextChanged : IEvent { }
