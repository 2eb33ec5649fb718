/*
 * Runs delegates on the UI thread that owns a Windows Forms control, marshalling with
 * Control.Invoke when called from another thread and calling directly otherwise. Both overloads
 * skip the delegate if the control is already disposed and do nothing for a null delegate.
 */
using NLog;
using System;
using System.Windows.Forms;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
  public static class InvokeExtensions
  {
    
    private static readonly Logger logger = LogManager.GetCurrentClassLogger();

    public static void WithInvoke(this Control syncControl, Action action)
    {
      // InvokeRequired is true when the caller is not on the thread that created the control's
      // handle.
      if (syncControl.InvokeRequired)
      {
        if (action != null)
        {
          try
          {
            syncControl.Invoke(new MethodInvoker(() =>
            {
              // Disposal is checked again on the UI thread, because the control may be disposed
              // between queuing the call and running it.
              if (syncControl.IsDisposed) return;
              action();
            }), null);
          }
          catch (Exception exception)
          {
            // Exceptions from the marshalled call, including those thrown by the action, are
            // logged and swallowed here. On the direct path below, they reach the caller instead.
            logger.LogExceptionTrace(exception);
          }
        }
      }
      else
      {
        if (action != null)
        {
          if (syncControl.IsDisposed) return;
          action();
        }
      }
    }

    /// <summary>
    /// Returns default(TResult) when the delegate is null, the control is disposed, or a marshalled
    /// call throws. Callers cannot tell these cases apart from a real default result.
    /// </summary>
    public static TResult WithInvoke<TResult>(this Control syncControl, Func<TResult> resultDelegate)
    {
      if (syncControl.InvokeRequired)
      {
        if (resultDelegate != null)
        {
          try
          {
            return (TResult)syncControl.Invoke(new InvokeResult<TResult>(() =>
            {
              if (syncControl.IsDisposed) return default(TResult);
              return resultDelegate();
            }), null);
          }
          catch (Exception exception)
          {
            logger.LogExceptionTrace(exception);
          }
        }
      }
      else
      {
        if (resultDelegate != null)
        {
          if (syncControl.IsDisposed) return default(TResult);
          return resultDelegate();
        }
      }
      return default(TResult);
    }
  }
}
