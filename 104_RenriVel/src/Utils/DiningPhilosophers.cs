/*
 * Produces a deadlock: the calling thread and a new thread take two auto-reset events in opposite
 * order, sleeping 200 ms in between. Each then blocks on the event the other holds.
 */
using System.Threading;

namespace RenriVel.Utils
{
  public class DiningPhilosophers
  {
    private AutoResetEvent fork = new AutoResetEvent(true);
    private AutoResetEvent knife = new AutoResetEvent(true);

    /// <summary>
    /// Never returns, because Sokrates loops on the calling thread.
    /// </summary>
    public void EnterDeadlock()
    {
      new Thread(new ThreadStart(Descartes))
      {
        Name = "Descartes",
      }.Start();
      Sokrates();
    }

    void Eat()
    {
      Thread.Sleep(100);
    }

    void Sokrates()
    {
      while (true)
      {
        fork.WaitOne();
        Thread.Sleep(200);
        knife.WaitOne();
        Eat();
        fork.Set();
        knife.Set();
      }
    }

    void Descartes()
    {
      while (true)
      {
        knife.WaitOne();
        Thread.Sleep(200);
        fork.WaitOne();
        Eat();
        knife.Set();
        fork.Set();
      }
    }
  }
}
