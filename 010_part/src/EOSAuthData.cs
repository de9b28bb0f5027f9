/*
 * Plain holder for an EOS stats interface, an achievements interface and a product user ID.
 */
using Epic.OnlineServices.Stats;
using Epic.OnlineServices.Auth;
using Epic.OnlineServices;
using Epic.OnlineServices.Achievements;

class EOSAuthData
{
    public StatsInterface statInterface;
    public ProductUserId UserId;
    public AchievementsInterface achievementsInterface;
}
