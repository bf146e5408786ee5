using System;
using System.Collections.Concurrent;
using System.Threading;
namespace Calririx.Common
{
    /// <summary>
    /// Slouží pro asynchronní výpočty a zdarma zpracovává výstup tak, aby v tom UI zase nemuselo kombinovat
    /// </summary>
    class AsyncTask<T>
    {
        /// <summary>
        /// Funkce, která se provádí asynchroně
        /// </summary>
        private Func<T> func;
  
        /// <summary>
        /// Funkce spouštěná po skončení zadaného bloku
        /// </summary>
        private Action<T,object> callback;
  
        /// <summary>
        /// Kontext, ze kterého je volána calback funkce
        /// </summary>
        private SynchronizationContext context;
  
        /// <summary>
        /// Objekt předáná callback funkci
        /// </summary>
        private object userObject;

        /// <summary>
        /// Funkce volána při vzniku exceptionu
        /// </summary>
        private Action<Exception,object> exceptionCallback;

        /// <summary>
        /// Vlastní konstruktor
        /// </summary>
        /// <param name="asyncFunc">Funkce, která se provádí asynchroně</param>
        /// <param name="context">Kontext, ze kterého je volána calback funkce</param>
        /// <param name="callback">Funkce spouštěná po skončení zadaného bloku</param>
        /// <param name="userObject">Objekt předáná callback funkci</param>
        /// <param name="exceptionCallback">Funkce volána při vzniku exceptionu</param>
        /// <exception cref="System.ArgumentNullException"> Argument je null</exception>
        public AsyncTask(Func<T> asyncFunc, SynchronizationContext context, Action<T, object> callback, object userObject, Action<Exception,object> exceptionCallback)
        {
            // Only asyncFunc is required. A null callback, context or exceptionCallback is simply
            // skipped when the task runs.
            if (asyncFunc == null)
                throw new ArgumentNullException("asyncFunc");
            this.func = asyncFunc;
            this.callback = callback;
            this.context = context;
            this.userObject = userObject;
            this.exceptionCallback = exceptionCallback;
        }

        /// <summary>
        /// Spustí asynchronní funkci a poté callback
        /// </summary>
        public void Start()
        {
            // Metoda je volána na background threadu.
            T result = default(T);
            // With no context, the callback runs inside this try, so an exception thrown by the
            // callback itself also reaches exceptionCallback. With no exceptionCallback, the
            // exception is dropped and the calling loop carries on.
            try
            {
                result = func.Invoke();
                if (callback != null)
                {
                    /**
                     * Vrací se ze spuštěné funkce do kontextu callbacku, kde se zavolá callback
                     * s výsledkem a objektem userObject.
                     * */
                    Invoke(o => callback.Invoke(result,userObject), null);
                }
            }
            catch(Exception ex)
            {
                if (exceptionCallback != null)
                    Invoke(o => this.exceptionCallback.Invoke(ex,userObject), null);
            }
        }

        /// <summary>
        /// Kontext volá zadanou akci se zadaným objektem
        /// </summary>
        /// <param name="toInvoke">Volaný akce</param>
        /// <param name="state">Objekt předaný akci</param>
        private void Invoke(SendOrPostCallback toInvoke, object state)
        {
            // Post does not wait, so Start returns before the callback has run on the context.
            // Without a context, the action runs at once on the worker thread.
            if (context == null)
                toInvoke.Invoke(state);
            else
                context.Post(toInvoke, state);
        }
    }

    /// <summary>
    /// Slouží pro asynchronní výpočty a zdarma zpracovává výstup tak, aby v tom UI zase nemuselo kombinovat
    /// </summary>
    /// <typeparam name="T">Návratová hodnota funkce</typeparam>
    public class AsyncProcessing<T> : IDisposable
    {
        /// <summary>
        /// Mod zpracovávání zpráv
        /// </summary>
        private AsyncProcessingMode mode;

        /// <summary>
        /// Kontejner pro fronu procesů k vykonání
        /// </summary>
        ConcurrentQueue<AsyncTask<T>> tasks;

        /// <summary>
        /// Signalizace nové úlohy pro mód SingleThread
        /// </summary>
        AutoResetEvent syncEvent;

        /// <summary>
        /// Vlastní thread zvoleného módu
        /// </summary>
        Thread thread;

        /// <summary>
        /// Zamykání objektu
        /// </summary>
        object lck = new object();

        /// <summary>
        /// Synchronizační kontext vracení hodnot calbacku
        /// </summary>
        private SynchronizationContext callbackSyncContext;

        /// <summary>
        /// Určuje zda thread pro mód ThreadPool má být spuštěn
        /// </summary>
        volatile bool startThreadRequired;

        /// <summary>
        /// Určuje zda byl volán Dispose
        /// </summary>
        volatile bool disposed;

        /// <summary>
        /// Vlastní konstruktor
        /// </summary>
        /// <param name="mode">Mód provádění</param>
        /// <param name="callbackSyncContext">Kontext volání calbacku</param>
        /// <exception cref="System.ArgumentOutOfRangeException">Zadaný mod není přítomen v této třídě</exception>
        public AsyncProcessing(AsyncProcessingMode mode, SynchronizationContext callbackSyncContext)
        {
            // Any other value, such as a cast integer, is rejected because the rest of the class
            // branches only on these two modes.
            if (mode != AsyncProcessingMode.SingleThread &&
                mode != AsyncProcessingMode.ThreadPool)
            {
                throw new ArgumentOutOfRangeException("mode", "AsyncProcessing: Hodnota mode typu AsyncProcessingMode není platná");
            }


            this.tasks = new ConcurrentQueue<AsyncTask<T>>();
            this.mode = mode;
            this.callbackSyncContext = callbackSyncContext;

            //Podle módu se odlišuje
            //V módu ThreadPool nemusí být zřízen thread
            startThreadRequired = mode == AsyncProcessingMode.ThreadPool;
            // SingleThread keeps one background thread for the object's lifetime. ThreadPool
            // borrows a pool thread only while the queue holds work.
            if (mode == AsyncProcessingMode.SingleThread)
            {
                syncEvent = new AutoResetEvent(false);
                thread = new Thread(() => Loop()) { IsBackground = true };
                thread.Start();
            }
        }

        /// <summary>
        /// Kontruktor s předepsaným kontextem
        /// </summary>
        /// <param name="mode">Mód provádění</param>
        public AsyncProcessing(AsyncProcessingMode mode) : this(mode, null)
        { }

        /// <summary>
        /// Zařadí funkci ke zpracování
        /// </summary>
        /// <param name="func">Funkce provedená asynchronně</param>
        /// <param name="callback">Funkce volána po dokončení 'func'</param>
        /// <param name="userObject">Pomocný objket pro funkce</param>
        /// <param name="exceptionCallback">Funkce po ntace Exceptionu</param>
        public void StartAsync(Func<T> func, Action<T, object> callback, object userObject, Action<Exception,object> exceptionCallback)
        {
            // This lock pairs with the one in Loop. The empty check that sets startThreadRequired
            // there and the enqueue plus flag test here never interleave, so a task queued just as
            // the worker leaves still gets a new worker.
            lock (lck)
            {
                if (disposed)
                {
                    throw new ObjectDisposedException("AsyncProcessing");
                }
                tasks.Enqueue(CreateAsyncTask(func, callback, userObject, exceptionCallback));
                if (startThreadRequired && mode == AsyncProcessingMode.ThreadPool)
                {
                    // Clearing the flag under the lock means at most one pool worker drains the
                    // queue. Tasks therefore still run one at a time, in queue order.
                    ThreadPool.QueueUserWorkItem(o => Loop());
                    startThreadRequired = false;
                }
                if (mode == AsyncProcessingMode.SingleThread)
                {
                    // An AutoResetEvent stays set until it is consumed, so a Set that comes before
                    // the loop reaches WaitOne is not lost.
                    syncEvent.Set();
                }
            }
        }

        /// <summary>
        /// Zařadí funkci ke zpracování
        /// </summary>
        /// <param name="func">Funkce provedená asynchronně</param>
        /// <param name="callback">Funkce volána po dokončení 'func'</param>
        public void StartAsync(Func<T> func, Action<T, object> callback)
        {
            StartAsync(func, callback, null, null);
        }

        /// <summary>
        /// Vrátí novou Instanci třídy AsyncTask
        /// </summary>
        /// <param name="func">Funkce provedená asynchronně</param>
        /// <param name="callback">Funkce volána po dokončení 'func'</param>
        /// <param name="userObject">Pomocný objket pro funkce</param>
        /// <param name="exceptionCallback">Funkce po ntace Exceptionu</param>
        /// <returns>Nová instance třídy AsyncTask</returns>
        private AsyncTask<T> CreateAsyncTask(Func<T> func, Action<T, object> callback,object userObject, Action<Exception,object> exceptionCallback)
        {
            // Without a fixed context, the context current on the thread calling StartAsync is
            // captured at enqueue time. If that is null as well, callbacks run on the worker
            // thread.
            if (Object.ReferenceEquals(this.callbackSyncContext, null))
            {
                return new AsyncTask<T>(func, SynchronizationContext.Current, callback, userObject,exceptionCallback);
            }
            else
            {
                return new AsyncTask<T>(func, this.callbackSyncContext, callback, userObject,exceptionCallback);
            }
        }

        /// <summary>
        /// Smyčka zpracovávající úlohy z fronty
        /// </summary>
        private void Loop()
        {
            startThreadRequired = false;
            bool break_ = false;
            while (true)
            {
                if (break_)
                {
                    return;
                }
                // After Dispose the loop stops before the next task, and tasks still queued are
                // never run.
                if (disposed)
                {
                    return;
                }
                AsyncTask<T> task;
                lock (lck)
                {
                    // The task is only peeked and stays queued while it runs, so the queue never
                    // reads as empty mid-task. This keeps a second ThreadPool worker from starting
                    // until the task has finished.
                    task = PeekOrDequeue(false);
                    if (mode == AsyncProcessingMode.ThreadPool && tasks.IsEmpty)
                    {
                        break_ = true;
                        startThreadRequired = true;
                    }
                }
                if (task == null)
                {
                    if (mode == AsyncProcessingMode.ThreadPool)
                    {
                        return;
                    }
                    if (mode == AsyncProcessingMode.SingleThread)
                    {
                        syncEvent.WaitOne();
                    }
                }
                else
                {
                    try
                    {
                        task.Start();
                    }
                    finally
                    {
                        // Removed in finally, so a task whose exception callback throws out of
                        // Start is not run again. Only one consumer takes from the queue, so this
                        // dequeue can happen outside the lock.
                        PeekOrDequeue(true);
                    }
                }
            }
        }

        /// <summary>
        /// Vrátí první úlohu z fronty, případně ji z fronty odebere
        /// </summary>
        /// <param name="dequeue">Zda úlohu z fronty odebrat</param>
        private AsyncTask<T> PeekOrDequeue(bool dequeue)
        {
            AsyncTask<T> task;
            bool found;
            if (dequeue)
            {
                found = tasks.TryDequeue(out task);
            }
            else
            {
                found = tasks.TryPeek(out task);
            }
            if (found)
            {
                return task;
            }
            return null;
        }

        /// <summary>
        /// Metoda nastaví disposed a probudí čekající thread
        /// </summary>
        public void Dispose()
        {
            // Dispose does not wait for a running task. It only stops the loop at its next check
            // and, in SingleThread mode, wakes it from WaitOne so the thread can exit.
            disposed = true;
            if (mode == AsyncProcessingMode.SingleThread)
            {
                syncEvent.Set();
            }
        }

        /// <summary>
        /// Statická metoda AsyncProcessingu 
        /// </summary>
        /// <param name="func">Funkce spuštěna asynchronně</param>
        /// <param name="callback">Následující funkce volaná po dokončení předchozí</param>
        /// <param name="userObject">Pomocný parametr pro funkci</param>
        /// <param name="exceptionCallback">Funkce volána při vyskytnutí exceptionu</param>
        public static void StartAsyncParallel(Func<T> func, Action<T, object> callback, object userObject = null, Action<Exception,object> exceptionCallback = null)
        {
            // This bypasses the queue. Each call gets its own pool work item, so these tasks may
            // run in parallel and in any order. Callbacks go to the caller's current context.
            AsyncTask<T> task = new AsyncTask<T>(func, SynchronizationContext.Current, callback, userObject,exceptionCallback);
            ThreadPool.QueueUserWorkItem(t => task.Start(), task);
        }
    }
}
