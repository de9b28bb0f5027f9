// Stand-in for the services' conversion of an account id to its string form.
namespace Epic.OnlineServices
{
    public sealed partial class EpicAccountId
    {
        public static explicit operator Utf8String(EpicAccountId accountId) => accountId?.Value;
    }
}
