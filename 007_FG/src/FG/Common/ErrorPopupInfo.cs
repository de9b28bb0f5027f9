using System;

namespace FG.Common
{
    /// <summary>
    /// Error shown to the user as area and code, e.g. area 2, code 15 formats as "002_015".
    /// </summary>
    public class ErrorPopupInfo
    {
        public ErrorArea Area { get; private set; }
        public int Code { get; private set; }

        /// <summary>
        /// Debug only. This error will be shown in the error message.
        /// No release/production build will ever show this error.
        /// </summary>
        public Exception Debug_Error { get; set; }

        /// <summary>
        /// Debug only. If true, we will add a "backoff applied" message at the end of the error code.
        /// No release/production build will ever show this message.
        /// </summary>
        public bool Debug_IsBackoff { get; set; }

        public ErrorPopupInfo(ErrorArea area, int code)
        {
            Area = area;
            Code = code;
        }

        /// <summary>
        /// Party and lobby reasons are mapped to internal areas, using the enum value as the code.
        /// </summary>
        public ErrorPopupInfo(PartyService.CreateFailedReason reason) : this(ErrorArea.Internal_Party, (int)reason) { }

        public ErrorPopupInfo(PartyService.JoinFailedReason reason) : this(ErrorArea.Internal_Party, (int)reason) { }

        public ErrorPopupInfo(PartyService.LeaveReason reason) : this(ErrorArea.Internal_Party, (int)reason) { }

        public ErrorPopupInfo(LeaveLobbyReason reason) : this(ErrorArea.Internal_Lobby, (int)reason) { }

        public ErrorPopupInfo(ErrorArea area, Epic.OnlineServices.Result result) : this(area, (int)result) { }

        /// <summary>
        /// True only for the EOS login, party and report-player areas.
        /// </summary>
        public bool IsEosArea()
        {
            return Area == ErrorArea.Eos_Login
                || Area == ErrorArea.Eos_Party
                || Area == ErrorArea.Eos_ReportPlayer;
        }

        public override string ToString()
        {
            string str = string.Format("{0:D3}_{1:D3}", (int)Area, Code);
            if (Debug_IsBackoff)
            {
                str += " (backoff applied)";
            }

            // The debug text is added only when an exception is attached.
            if (Debug_Error != null)
            {
                str += $"\n\nDEBUG:\nArea: {Area}\n<i>\"{Debug_Error.Message}\"</i>";
                if (Debug_Error.InnerException != null)
                {
                    str += $"\n<i>\"{Debug_Error.InnerException.Message}\"</i>";
                }
            }

            return str;
        }
    }
}
