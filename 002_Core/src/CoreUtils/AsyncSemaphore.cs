/*
 * Lets async callers take and return permits without blocking a thread. WaitAsync either takes a
 * permit or queues a pending task, and Release either completes the oldest queued task or adds a
 * permit back. Both methods work under a lock on the waiter queue.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.CoreUtils
{
 public class AsyncSemaphore
 {
  private readonly Queue<TaskCompletionSource<bool>> m_waiters = new Queue<TaskCompletionSource<bool>>();
  private static Task s_completed;
  private int m_currentCount;

  public AsyncSemaphore(int initialCount)
  {
   TaskCompletionSource<bool> completionSource = new TaskCompletionSource<bool>();
   completionSource.SetResult(true);
   Task<bool> task = completionSource.Task;
   s_completed = task;
   if (initialCount < 0)
    throw new ArgumentOutOfRangeException(f.a(20601));
   m_currentCount = initialCount;
  }

  public Task WaitAsync()
  {
   lock (m_waiters)
   {
    // A free permit is taken at once, and the caller gets the shared already-completed task.
    if (m_currentCount > 0)
    {
     m_currentCount = m_currentCount - 1;
     return s_completed;
    }

    TaskCompletionSource<bool> completionSource = new TaskCompletionSource<bool>();
    m_waiters.Enqueue(completionSource);
    return completionSource.Task;
   }
  }

  public void Release()
  {
   TaskCompletionSource<bool> completionSource = null;
   lock (m_waiters)
   {
    if (m_waiters.Count > 0)
     completionSource = m_waiters.Dequeue();
    else
     ++m_currentCount;
   }
   if (completionSource == null)
    return;
   // This is completed outside the lock, since SetResult can run the waiter's continuation inline.
   completionSource.SetResult(true);
  }
 }
}
