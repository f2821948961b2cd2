/*
 * Lock contract that reports whether the client holds the lock, with a closing event handlers can
 * cancel and a changed event.
 */
namespace ZALNERO.Common.DatabaseExtensions
{
    public delegate void CurrentClientChangedDelegate();
    public delegate void CurrentClientChangingDelegate(ref bool cancel);

    public interface IDatabaseLock
    {
        bool IsClientLocked { get; }

        event CurrentClientChangingDelegate CurrentClientClosing;
        event CurrentClientChangedDelegate CurrentClientChanged;
    }
}
