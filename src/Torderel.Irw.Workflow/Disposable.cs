/*
 * Turns an action into an IDisposable; Dispose invokes the action on every call, so disposing
 * twice runs it twice.
 */
namespace Torderel.Irw.Workflow
{
  using System;

  public static class Disposable
  {
    public static IDisposable Create(Action action)
    {
      return new GenericDisposable(action);
    }

    private sealed class GenericDisposable : IDisposable
    {
      private readonly Action dispose;

      public GenericDisposable(Action dispose)
      {
        this.dispose = dispose;
      }

      public void Dispose()
      {
        this.dispose.Invoke();
      }
    }
  }
}
