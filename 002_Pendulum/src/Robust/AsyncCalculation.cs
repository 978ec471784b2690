using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

namespace Robust
{
    public delegate void CalcCompletedDelegate();
    public delegate void CalcFailedDelegate(Exception ex);
    public delegate void CalcProgressDelegate(int ready);

    // runs a simulator on a worker thread; its events come on the thread that called StartCalculations
    public class AsyncCalculation
    {
        private Simulator sim;
        private AsyncOperation operation;
        // progress counts, then null (completed) or the exception
        private Queue pending = Queue.Synchronized(new Queue());

        public event CalcCompletedDelegate CalculationsCompleted;
        public event CalcFailedDelegate CalculationsFailed;
        public event CalcProgressDelegate CalculationsProgress;

        public AsyncCalculation(Simulator sim)
        {
            this.sim = sim;
        }

        public void StartCalculations()
        {
            operation = AsyncOperationManager.CreateOperation(null);
            Thread worker = new Thread(new ThreadStart(Calculate));
            worker.IsBackground = true;
            worker.Start();
        }

        private void Calculate()
        {
            object result = null;
            try
            {
                sim.Calculate(new CalcProgressDelegate(PostProgress));
            }
            catch (Exception ex)
            {
                result = ex;
            }
            pending.Enqueue(result);
            operation.PostOperationCompleted(new SendOrPostCallback(Raise), null);
        }

        private void PostProgress(int ready)
        {
            pending.Enqueue(ready);
            operation.Post(new SendOrPostCallback(Raise), null);
        }

        // raises the queued events in the order they came, whichever post runs first
        // (Mono's Windows Forms may run posts out of order)
        private void Raise(object state)
        {
            while (pending.Count > 0)
            {
                object e = pending.Dequeue();
                if (e is int)
                {
                    if (CalculationsProgress != null)
                        CalculationsProgress((int)e);
                }
                else if (e is Exception)
                {
                    if (CalculationsFailed != null)
                        CalculationsFailed((Exception)e);
                }
                else if (CalculationsCompleted != null)
                    CalculationsCompleted();
            }
        }
    }
}
