using System;

namespace ToolManager.Helpers
{
    public static class PipeExtension
    {
        /// <summary>Hands the value to the function: a.Pipe(f) is f(a).</summary>
        public static TResult Pipe<T, TResult>(this T value, Func<T, TResult> function) => function(value);
    }
}
