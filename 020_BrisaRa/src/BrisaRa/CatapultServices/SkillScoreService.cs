/*
 * Sends a debug command that overrides the player's skill score on the server and logs whether it
 * succeeded.
 */
using Catapult.Network;
using Catapult.Network.Requests;
using Catapult.Protocol;
using FallGuys.Player.Protocol.Client.SkillScores;
using System;
using UniRx;
using UnityEngine;

namespace BrisaRa.CatapultServices
{
    public class SkillScoreService : RemoteRefreshService, ISkillScoreService
    {
        public void DebugChangeSkillScore(int newSkillScore)
        {
            // Only ScoreOverride gets a value; EpisodesCompletedOverride is sent as null.
            var command = new DebugOverrideSkillScoreCommand()
            {
                EpisodesCompletedOverride = null,
                ScoreOverride = newSkillScore
            };

            // Subscribed here rather than returned, so callers cannot wait on or cancel the
            // change; the result body is ignored, and only success or the exception message is
            // logged.
            SendRequest<DebugOverrideSkillScoreCommand>(CatapultServicesManager.CreateDefaultRequestSender(), RequestSenderConfig.Defaults.Config, command.ToMessage())
            .Subscribe(result =>
            {
                Debug.Log($"[SkillScoreService] Updated skill score to {newSkillScore}");
            },
            (Exception exception) =>
            {
                Debug.LogError($"[SkillScoreService] Skill score update to {newSkillScore} failed with error: {exception.Message}");
            });
        }
    }
}
