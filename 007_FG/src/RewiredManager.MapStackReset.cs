/// <summary>
/// Dropping the map history: the current state stays as the only node and the given category is
/// made the active one in place, so nothing earlier can be restored afterwards.
/// </summary>
public partial class RewiredManager
{
    public void ResetMapStackAndSetActive(int map, int playerIndex = 0)
    {
        _currentRewiredMapStateNode.PreviousNode = null;
        _currentRewiredMapStateNode.NextNode = null;
        _overlayRewiredMapStateNode = null;
        SetActiveMap(map, playerIndex, overrideCurrentMap: true);
    }
}
