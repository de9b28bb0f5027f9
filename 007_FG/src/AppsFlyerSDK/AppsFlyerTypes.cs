/*
 * Declares the deep-link status and error enums, the email hashing choice, and three callback
 * interfaces through which attribution, invite-link and receipt-validation results arrive as
 * strings. Failures are reported through separate methods that take an error string.
 */
namespace AppsFlyerSDK
{
    public enum DeepLinkError
    {
        TIMEOUT,
        NETWORK,
        HTTP_STATUS_CODE,
        UNEXPECTED,
    }

    public enum DeepLinkStatus
    {
        FOUND,
        NOT_FOUND,
        ERROR,
    }

    public enum EmailCryptType
    {
        /// <summary>
        /// Values follow declaration order, so None is 0 and SHA256 is 1.
        /// </summary>
        EmailCryptTypeNone,
        EmailCryptTypeSHA256,
    }

    public interface IAppsFlyerConversionData
    {
        void onConversionDataSuccess(string conversionData);
        void onConversionDataFail(string error);
        void onAppOpenAttribution(string attributionData);
        void onAppOpenAttributionFailure(string error);
    }

    public interface IAppsFlyerUserInvite
    {
        void onInviteLinkGenerated(string link);
        void onInviteLinkGeneratedFailure(string error);
        void onOpenStoreLinkGenerated(string link);
    }

    public interface IAppsFlyerValidateReceipt
    {
        void didFinishValidateReceipt(string result);
        void didFinishValidateReceiptWithError(string error);
    }
}
