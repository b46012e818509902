namespace ToolManager.Model.Enums
{
    public enum APIErrorCode
    {
        /// <summary>
        /// Values are numbered in order from zero, so inserting a member shifts every later code.
        /// </summary>
        Ok = 0, /* Success */
        Unknown,
        BadParameterType,  /* A ParameterType value was used that is not valid */
        BadPointer,    /* A bad pointer/handle was given */
        InvalidXMLState, /* The XML is in an invalid state */
        BadGuid,    /* A GUID was badly formatted */
        InvalidAssemblyKey,  /* The supplied assembly key was invalid */
        StringBufferTooSmall,  /* The string buffer is too small for the output */
        /// <summary>
        /// Pinned to 12, leaving 8 to 11 unused; the members after it continue from 13.
        /// </summary>
        BadType = 12,
        BadItemType,
        PathTooLong,
        InvalidPath,
        UnauthorisedDirectoryAccess,
        IndexOutOfRange,
        InvalidStroke,
        InvalidTransformation,
        BadEnumValue
    }
}
