namespace ToolManager.Helpers
{
    /// <summary>
    /// This class is an alternative to the 'C# void' keyword. We sometimes encountered the following problem when
    /// creating generic functions : we could sometimes return "null", but sometimes it is not possible to return null (automatic boxing).
    /// This class allows the return of such a "void" type that is always valid to return.
    /// <example> Example of a use : you can create a function that used to return void but now you have
    /// the possibility to return something. It would have been a breaking change if you simply changed the signature to return a System.Object.
    /// </example>
    /// </summary>
    public class Void
    {
        /// <summary>
        /// Private so that Type stays the only instance; callers always get the same non-null
        /// object to return in place of void.
        /// </summary>
        private Void() { }
        public static Void Type { get; } = new Void();
    }
}
