/*
 * Keeps the crown count shown by the player-level view in step with the player level service.
 * RefreshView reads the cached level once, and a PlayerLevelUpdateEvent listener applies later
 * changes.
 */
using Events;
using BrisaRa.CatapultServices;

namespace BrisaRa.PlayerLevel.UI
{
  public class PlayerLevelViewModel : PlayerLevelBaseViewModel
  {
    private EventSystem.Handle? _playerLevelUpdateHandle;

    protected override void RefreshView()
    {
      // Null-conditional chain, so a missing service instance or a level not yet loaded leaves the
      // view unchanged.
      var playerLevelDto = CatapultServices.CatapultServices.Instance?.PlayerLevelService?.PlayerLevel;
      if (playerLevelDto == null) return;
      SetCrownCount(playerLevelDto.EarnedCrowns);
    }

    protected override void RegisterListeners()
    {
      base.RegisterListeners();
      _playerLevelUpdateHandle = Broadcaster.Instance.Register<PlayerLevelUpdateEvent>(OnPlayerLevelUpdate);
    }

    protected override void UnregisterListeners()
    {
      base.UnregisterListeners();
      Broadcaster.Instance.Deregister(_playerLevelUpdateHandle);
    }

    private void OnPlayerLevelUpdate(PlayerLevelUpdateEvent evt)
    {
      SetCrownCount(evt.PlayerLevel.EarnedCrowns);
    }
  }
}
