// Part of the stand-in phone: the phone's one UI (main) thread, as Android's main looper. Work is
// queued with Post and run in order; its SynchronizationContext is installed on the thread, so an
// `await` started on it comes back to it, and a continuation whose task completes on it runs inline.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace VelriBex.StandInPhone
{
    public sealed class UiThread : SynchronizationContext
    {
        readonly Queue<Action> _queue = new Queue<Action>();
        readonly Thread _thread;
        readonly Stopwatch _clock = Stopwatch.StartNew();
        bool _running;
        bool _stopped;
        long _lastWork;
        int _pendingAsync;
        long _posted;

        /// <summary>Exceptions thrown by queued work (an app crash on a real phone), oldest first.</summary>
        public List<Exception> Crashes { get; } = new List<Exception>();

        public UiThread()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "phone UI thread" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        /// <summary>How many pieces of work were ever queued.</summary>
        public long Posted => Interlocked.Read(ref _posted);

        /// <summary>Async void methods started on the UI thread and not finished yet.</summary>
        public int PendingAsync => Volatile.Read(ref _pendingAsync);

        /// <summary>Milliseconds since the queue last ran or received work.</summary>
        public long QuietMs
        {
            get
            {
                lock (_queue)
                {
                    return _queue.Count > 0 || _running ? 0 : _clock.ElapsedMilliseconds - _lastWork;
                }
            }
        }

        public void Post(Action action)
        {
            lock (_queue)
            {
                if (_stopped)
                    return;
                _queue.Enqueue(action);
                _posted++;
                _lastWork = _clock.ElapsedMilliseconds;
                Monitor.Pulse(_queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _pendingAsync);

        public override void OperationCompleted() => Interlocked.Decrement(ref _pendingAsync);

        /// <summary>Runs the function on the UI thread and waits for it; its exception is rethrown here.</summary>
        public T Invoke<T>(Func<T> func)
        {
            if (IsCurrent)
                return func();
            T result = default(T);
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                if (!done.Wait(TimeSpan.FromSeconds(60)))
                    throw new TimeoutException("The phone's UI thread did not answer within 60 s.");
            }
            if (error != null)
                throw new PhoneException(error);
            return result;
        }

        public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

        public void Stop()
        {
            lock (_queue)
            {
                _stopped = true;
                Monitor.Pulse(_queue);
            }
            if (!IsCurrent)
                _thread.Join(TimeSpan.FromSeconds(5));
        }

        void Loop()
        {
            while (true)
            {
                Action next;
                lock (_queue)
                {
                    while (_queue.Count == 0 && !_stopped)
                        Monitor.Wait(_queue);
                    if (_stopped)
                        return;
                    next = _queue.Dequeue();
                    _running = true;
                }
                SetSynchronizationContext(this);
                try
                {
                    next();
                }
                catch (Exception ex)
                {
                    lock (Crashes)
                        Crashes.Add(ex);
                }
                lock (_queue)
                {
                    _running = false;
                    _lastWork = _clock.ElapsedMilliseconds;
                }
            }
        }
    }

    /// <summary>An exception thrown on the phone's UI thread while it ran an input.</summary>
    public class PhoneException : Exception
    {
        public PhoneException(Exception inner) : base(inner.GetType().Name + ": " + inner.Message, inner)
        {
        }
    }
}
