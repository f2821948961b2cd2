using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Threading;

namespace ZALNERO.Common.CommonTools.MvvmTools
{
    /// <summary>
    /// Extensions for view models.
    /// </summary>
    public static class MvvmExtentions
    {
        /// <summary>
        /// Calls <paramref name="handler"/> with the new value whenever the property changes, on the thread that
        /// subscribed (e.g. the UI thread) when it has a synchronization context.
        /// </summary>
        /// <param name="source">The object that raises PropertyChanged.</param>
        /// <param name="property">The property, e.g. () => model.IsConnected.</param>
        /// <param name="handler">Gets the new value.</param>
        /// <param name="invokeNow">Whether the handler is also called at once with the current value.</param>
        public static void SubscribeInvoked<T>(this INotifyPropertyChanged source, Expression<Func<T>> property, Action<T> handler, bool invokeNow)
        {
            string name = ((MemberExpression)property.Body).Member.Name;
            Func<T> getValue = property.Compile();
            SynchronizationContext context = SynchronizationContext.Current;
            int threadId = Thread.CurrentThread.ManagedThreadId;
            source.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != name && !string.IsNullOrEmpty(e.PropertyName))
                {
                    return;
                }

                if (context == null || Thread.CurrentThread.ManagedThreadId == threadId)
                {
                    handler(getValue());
                }
                else
                {
                    context.Post(state => handler(getValue()), null);
                }
            };

            if (invokeNow)
            {
                handler(getValue());
            }
        }
    }
}
