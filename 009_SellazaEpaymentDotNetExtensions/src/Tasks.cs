/*
 * Provides static helpers that wait or poll on a thread-pool task in 100 ms steps, block the
 * caller until a task finishes, and run a main piece of work while a background loop calls a ping
 * action at fixed intervals. Every RunWithPing overload follows the same order: create an
 * auto-reset wait handle, start the ping loop on it, run or await the main work, then in a finally
 * block signal the handle and await the loop before the handle is disposed. The ping loop waits up
 * to pingTime milliseconds on the handle, exits when signalled and otherwise calls the ping,
 * logging its failures through the optional logger.
 */
namespace Sellaza.Epayment.DotNetExtensions
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Sellaza.Epayment.DotNetExtensions.Interfaces;

    public static class Tasks
    {
        /// <summary>
        /// Awaitable Delay method that is stoppable even with a task cancellation token, that takes milliseconds with int.
        /// </summary>
        /// <param name="milliseconds">delay time in milliseconds</param>
        /// <returns>awaitable Task</returns>
        public static async Task Delay(int milliseconds)
        {
            // The caller awaits while a thread-pool thread sleeps in 100 ms steps until a deadline
            // fixed once from the clock, so it can overshoot by up to one step. For example, 250
            // ms gives waits starting at 0, 100 and 200 ms and returns after about 300 ms.
            await Task.Factory.StartNew(() =>
            {
                DateTime returnDate = DateTime.Now.AddMilliseconds(milliseconds);
                while (DateTime.Now < returnDate)
                {
                    try
                    {
                        Task.Delay(100).Wait();
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Awaitable Delay method that is stoppable even with a task cancellation token, 
        /// that takes milliseconds with int and cancellationToken
        /// <param name="milliseconds">delay time in milliseconds</param>
        /// <param name="cancellationToken">Awaitable task cancellation token</param>
        /// <returns>awaitable Task</returns>
        public static async Task Delay(int milliseconds, CancellationToken cancellationToken)
        {
            await Task.Factory.StartNew(() =>
            {
                DateTime returnDate = DateTime.Now.AddMilliseconds(milliseconds);
                while (DateTime.Now < returnDate)
                {
                    try
                    {
                        // Wait(cancellationToken) throws OperationCanceledException once the token
                        // is cancelled, so the loop breaks and the returned task completes
                        // normally rather than as cancelled.
                        Task.Delay(100).Wait(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Awaitable WaitUntil method that takes until time condition method.
        /// </summary>
        /// <param name="untilCondition">condition that return true or false when waitUntil stops the wait</param>
        /// <returns>awaitable Task</returns>
        public static async Task WaitUntil(Func<bool> untilCondition)
        {
            await Task.Factory.StartNew(() =>
            {
                // The condition is checked before the first wait, so one that is already true
                // returns at once. It is then called on a thread-pool thread about every 100 ms,
                // and without a token the loop runs until it returns true.
                while (!untilCondition.Invoke())
                {
                    try
                    {
                        Task.Delay(100).Wait();
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            });
        }

        /// <summary>
        /// Awaitable WaitUntil method that takes until time condition method and cancellation token.
        /// </summary>
        /// <param name="untilCondition">condition that return true or false when waitUntil stops the wait</param>
        /// <param name="cancellationToken">Awaitable task cancellation token</param>
        /// <returns>awaitable Task</returns>
        public static async Task WaitUntil(Func<bool> untilCondition, CancellationToken cancellationToken)
        {
            await Task.Factory.StartNew(() =>
            {
                while (!untilCondition.Invoke())
                {
                    try
                    {
                        // Cancelling the token ends the polling early even if the condition never
                        // becomes true.
                        Task.Delay(100).Wait(cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            });
        }

        public static void AsyncWait(Task method)
        {
            // The awaited task runs inside Task.Run and the caller's thread blocks on Wait, so a
            // failure surfaces as an AggregateException from Wait.
            Task.Run(async () =>
            {
                await method;
            }).Wait();
        }

        public static T AsyncWait<T>(Task<T> method)
        {
            // Same blocking pattern, returning the task's value once Wait has returned.
            var task = Task.Run(async () =>
            {
                return await method;
            });
            task.Wait();
            if (task.Exception != null)
                throw new Exception("Error in task execution", task.Exception);
            return task.Result;
        }

        /// <summary>
        /// WaitOne returns true when the handle is signalled, which ends the loop, and false on
        /// timeout, which triggers a ping. With a pingTime of 1000 and main work taking 2500 ms,
        /// pings run at about 1000 and 2000 ms.
        /// </summary>
        private static Task PingTask(Action aPing, int pingTime, EventWaitHandle h, ILogger log)
        {
            return Task.Run(() =>
            {
                while (true)
                {
                    if (h.WaitOne(pingTime))
                        break;
                    try
                    {
                        aPing();
                    }
                    catch (Exception ex)
                    {
                        // A failing ping is only logged, when a logger is given, and the loop
                        // keeps pinging.
                        log?.Warn("Run ping task failed", ex);
                    }
                }
            });
        }

        public static async Task RunWithPing(Action fMain, Action aPing, int pingTime, ILogger log)
        {
            // An auto-reset handle releases its single waiter on one Set. The using block disposes
            // it only after the ping loop has been awaited, so the loop never waits on a disposed
            // handle.
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(aPing, pingTime, h, log);

                try
                {
                    // fMain runs synchronously on the caller's thread, so its exception propagates
                    // only after the finally block has stopped the ping loop.
                    fMain();
                }
                finally
                {
                    // Set must come before await t, or the loop would keep pinging and the await
                    // would never finish. A ping that is already running is allowed to complete
                    // first.
                    h.Set();
                    await t;
                }
            }
        }

        public static async Task<T> RunWithPing<T>(Func<T> fMain, Action aPing, int pingTime, ILogger log)
        {
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(aPing, pingTime, h, log);
                try
                {
                    T result = fMain();
                    return result;
                }
                finally
                {
                    h.Set();
                    await t;
                }
            }
        }

        public static async Task RunWithPing(Task fMain, Action aPing, int pingTime, ILogger log)
        {
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(aPing, pingTime, h, log);

                try
                {
                    // The task was started by the caller, so pings continue until it completes,
                    // including when it faults.
                    await fMain;
                }
                finally
                {
                    h.Set();
                    await t;
                }
            }
        }

        public static async Task<T> RunWithPing<T>(Task<T> fMain, Action aPing, int pingTime, ILogger log)
        {
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(aPing, pingTime, h, log);
                try
                {
                    T result = await fMain;
                    return result;
                }
                finally
                {
                    h.Set();
                    await t;
                }
            }
        }

        private static Task PingTask(Func<Task> fPing, int pingTime, EventWaitHandle h, ILogger log)
        {
            // Each ping is awaited before the next wait starts, so pings never overlap and the
            // interval counts from the end of the previous ping.
            return Task.Run(async () =>
            {
                while (true)
                {
                    // The wait still blocks a thread-pool thread between pings.
                    if (h.WaitOne(pingTime))
                        break;
                    try
                    {
                        await fPing();
                    }
                    catch (Exception ex)
                    {
                        log?.Warn("Run ping task failed", ex);
                    }
                }
            });
        }

        public static async Task RunWithPing(Task fMain, Func<Task> fPing, int pingTime, ILogger log)
        {
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(fPing, pingTime, h, log);

                try
                {
                    await fMain;
                }
                finally
                {
                    h.Set();
                    await t;
                }
            }
        }

        public static async Task<T> RunWithPing<T>(Task<T> fMain, Func<Task> fPing, int pingTime, ILogger log)
        {
            using (EventWaitHandle h = new EventWaitHandle(false, EventResetMode.AutoReset))
            {
                Task t = PingTask(fPing, pingTime, h, log);

                try
                {
                    T result = await fMain;
                    return result;
                }
                finally
                {
                    h.Set();
                    await t;
                }
            }
        }
    }
}
