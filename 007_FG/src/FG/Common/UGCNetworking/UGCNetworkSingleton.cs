namespace FG.Common.UGCNetworking
{
    /// <summary>
    /// Singleton Base Class. Provides a common instance using the generic type using the Singleton pattern.
    /// NOTE - Since there is a new() constraint, this is unsuitable if you want to do more complex initialisation that requires parameters, etc..
    /// </summary>
    public abstract class UGCNetworkSingleton<TDerivedType> where TDerivedType : UGCNetworkAzure, new()
    {
        private static TDerivedType _instance;

        /// <summary>
        /// Created lazily on first access with no locking, so it is meant for single-threaded use.
        /// </summary>
        public static TDerivedType Instance => _instance ?? (_instance = new TDerivedType());
    }
}
