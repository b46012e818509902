// Stands in for the subscription machinery of OpcLabs QuickOPC (not served): samples one item of
// the simulated server at its interval and reports each change (the first sample always).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace OpcLabs.Simulation
{
    internal sealed class Sampler : IDisposable
    {
        private readonly object gate = new object();
        private readonly Func<object> sample;
        private readonly Action<object, Exception> notify;
        private readonly Timer timer;
        private string last;
        private bool disposed;

        public Sampler(int intervalMilliseconds, Func<object> sample, Action<object, Exception> notify)
        {
            this.sample = sample;
            this.notify = notify;
            timer = new Timer(Tick, null, 0, Math.Max(intervalMilliseconds, 10));
        }

        private void Tick(object state)
        {
            lock (gate)
            {
                if (disposed)
                    return;
                object value = null;
                Exception error = null;
                try { value = sample(); }
                catch (Exception e) { error = e; }
                // A change is found by comparing invariant-culture text, so 1 and 1.0 count as the
                // same value, and an error with an unchanged message is reported only once. An OPC
                // UA server with the default data change filter reports any change of value or
                // status.
                string text = error != null ? "\u0001" + error.Message
                    : value is Array array ? string.Join("\u0002", array.Cast<object>().Select(Text)) : Text(value);
                if (text == last)
                    return;
                last = text;
                notify(value, error);
            }
        }

        private static string Text(object value) => Convert.ToString(value, CultureInfo.InvariantCulture);

        /// <summary>Stops sampling; no notification is raised once this returns.</summary>
        public void Dispose()
        {
            lock (gate)
            {
                disposed = true;
                timer.Dispose();
            }
        }
    }

    /// <summary>The subscriptions of one client: a sampler per item, handles numbered from 1.</summary>
    internal sealed class SamplerList
    {
        private readonly List<Sampler> samplers = new List<Sampler>();

        public int[] Subscribe<T>(T[] argumentsArray, Func<T, int> interval, Func<T, object> read, Action<T, object, Exception> notify)
        {
            var handles = new int[argumentsArray.Length];
            lock (samplers)
            {
                for (int i = 0; i < argumentsArray.Length; i++)
                {
                    T arguments = argumentsArray[i];
                    samplers.Add(new Sampler(interval(arguments), () => read(arguments), (value, error) => notify(arguments, value, error)));
                    handles[i] = samplers.Count;
                }
            }
            return handles;
        }

        public void Clear()
        {
            lock (samplers)
            {
                samplers.ForEach(s => s.Dispose());
                samplers.Clear();
            }
        }
    }
}
