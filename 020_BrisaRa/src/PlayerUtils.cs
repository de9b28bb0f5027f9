using System;
using BrisaRa.CatapultServices;
using FallGuys.Player.Protocol.Client.Cosmetics;
using Catapult.Protocol;
using FG.Common;
using UniRx;

public static class PlayerUtils
{
    /// <summary>
    /// Equips the item into the given selections at once, then saves the whole loadout to the game
    /// services when the caller subscribes. onSuccess runs only once the services accept it; a
    /// failure comes to the caller's error handler, which rolls the selections back.
    /// </summary>
    public static IObservable<Result<LoadoutDto>> EquipItemAndSendConfigureLoadoutCommand(IItemDefinition item, CustomisationSelections selections, Action onSuccess)
    {
        item.TryEquipItem(selections);
        var command = CommandFactory.CreateConfigureLoadoutCommandInstance(selections);
        return CatapultServices.Instance.PlayerCosmeticsService.ConfigureLoadout(command)
            .Do(result =>
            {
                if (result.IsSuccess)
                {
                    onSuccess?.Invoke();
                }
            });
    }
}
