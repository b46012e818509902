using System;
using ToolManager.Model.Enums;

namespace ToolManager.Helpers
{
    public static partial class CppHelper
    {
        /// <summary>
        /// A failure of a host call, with the code the host receives for it.
        /// </summary>
        public class ErrorCodeException : Exception
        {
            public APIErrorCode ErrorCode { get; }

            public ErrorCodeException(APIErrorCode errorCode, string message) : base(message)
            {
                ErrorCode = errorCode;
            }
        }
    }
}
