/*
 * Declares remote calls that read, complete and reset the training state, each yielding a
 * SettingsDto, plus an IsTrainingDone flag and a Load that yields a Message.
 */
using System;
using Catapult.Network.RemoteServices;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.Settings;

namespace BrisaRa.CatapultServices
{
    public interface IPlayerOnboardingService : IConnectionRemoteService
    {
        IObservable<Message> Load();
        IObservable<Result<SettingsDto>> GetTrainingState();
        IObservable<Result<SettingsDto>> CompleteTraining();

        bool IsTrainingDone { get; }
        IObservable<Result<SettingsDto>> ResetTraining();
    }
}
