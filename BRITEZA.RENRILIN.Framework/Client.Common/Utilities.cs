/*
 * Runs work on a thread-pool thread and reports back on the caller's UI thread. It uses owner if
 * it can, then the captured synchronization context, and failing both, runs the callback directly
 * on the pool thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Client.Common
{
    public static class Utilities
    {
        /// <summary>
        /// 在线程池中执行 work,完成后在调用线程(界面线程)上执行 onDone,出错时执行 onError。
        /// owner 已释放时不再回调。
        /// </summary>
        public static void ExecuteAsync(Action work, Action onDone, Action<Exception> onError, Control owner)
        {
            // Captured before queueing, because on the pool thread Current is not the UI thread's
            // context.
            SynchronizationContext context = SynchronizationContext.Current;
            ThreadPool.QueueUserWorkItem(delegate
            {
                Exception error = null;
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    // Exceptions from work are caught and passed to onError, so they do not end
                    // the pool thread.
                    error = ex;
                }
                SendOrPostCallback back = delegate
                {
                    // Checked when the callback runs, because owner may be disposed while work is
                    // still running.
                    if (owner != null && owner.IsDisposed)
                        return;
                    if (error == null)
                    {
                        if (onDone != null)
                            onDone();
                    }
                    else if (onError != null)
                        onError(error);
                };
                if (owner != null && owner.IsHandleCreated)
                    owner.BeginInvoke(back, new object[] { null });
                else if (context != null)
                    context.Post(back, null);
                else
                    back(null);
            });
        }
    }
}
