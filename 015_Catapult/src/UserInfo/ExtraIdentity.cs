namespace Catapult.UserInfo
{
    /// <summary>
    /// An identity linked to the account besides the one used to log in.
    /// </summary>
    public class ExtraIdentity
    {
        public string TypeId { get; set; }

        public string Value { get; set; }
    }
}
