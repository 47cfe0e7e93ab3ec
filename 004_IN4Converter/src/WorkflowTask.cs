/*
 * A task pairs a handler with a sender and an argument, and a queue runs tasks on a fixed set of
 * worker threads. AddTask enqueues under a lock and sets a manual-reset event that wakes idle
 * workers. Each worker dequeues a task, counts it as in work, runs it, and records any exception
 * in the task's argument. WaitWhileTasksFinished blocks until the queue is empty and no task is
 * running; a worker that finds nothing to do gives that signal. Dispose enqueues one null per
 * thread as a stop marker, then joins every thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using log4net;
using RALTAZO.DataProcessing;
using System.Threading;

namespace IN4Converter
{
    /// <summary>
    /// Класс задачи для помещения в очередь задач, реализует вызов обработчика с аргументом
    /// </summary>
    public class WorkflowTask
    {
        private Object _sender = null;
        private TaskArgument _argument = null;
        private WorkflowTaskHandler _workflowTaskHandler = null;

        public TaskArgument Argument
        {
            get { return _argument; }
        }

        public WorkflowTask(Object sender, WorkflowTaskHandler workflowTaskHandler, TaskArgument argument)
        {
            _sender = sender;
            _argument = argument;
            _workflowTaskHandler = workflowTaskHandler;
        }

        public void Run()
        {
            // Calls the handler with the stored sender and argument; a null handler makes this
            // throw, and the worker's catch handles it.
            _workflowTaskHandler(_sender, _argument);
        }

        public override string ToString()
        {
            // Describes the task by the argument's TaskType, else by the handler's ToString, else
            // by an empty string.
            if (_argument == null)
            {
                if (_workflowTaskHandler == null)
                {
                    return "";
                }
                return _workflowTaskHandler.ToString();
            }
            return _argument.TaskType;
        }
    }

    /// <summary>
    /// Очередь задач, обрабатываемых несколькими потоками
    /// </summary>
    public class WorkflowTaskQueue : IDisposable
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(WorkflowTaskQueue));

        /// <summary>
        /// Filled once in InitThreads; its count also decides how many stop markers Dispose
        /// enqueues.
        /// </summary>
        List<Thread> listThread = null;

        /// <summary>
        /// Manual-reset, so one Set wakes every idle worker. A worker resets it only while holding
        /// locker and seeing an empty queue.
        /// </summary>
        EventWaitHandle wh = new EventWaitHandle(false, EventResetMode.ManualReset);
        /// <summary>
        /// Guards the queue and isWaitStarted; the idle check in Work and the check in
        /// WaitWhileTasksFinished both run under it.
        /// </summary>
        Object locker = new Object();

        Queue<WorkflowTask> workflowTasks = new Queue<WorkflowTask>();

        /// <summary>
        /// Auto-reset: each Set releases one waiting caller, then the event closes again.
        /// </summary>
        EventWaitHandle mainWH = new AutoResetEvent(false);
        bool isWaitStarted = false;

        Object countTasksLocker = new Object();
        /// <summary>
        /// Raised under locker at dequeue and lowered after the task ends, so a task counts as in
        /// work from dequeue to completion.
        /// </summary>
        int countTasksInWork = 0;
        /// <summary>
        /// A single flag shared by all workers: each sets it at the top of its loop, and an idle
        /// worker clears it when nothing is queued or running.
        /// </summary>
        bool isThreadInWork = false;

        public WorkflowTaskQueue()
        {
            // One worker per logical processor the runtime reports.
            int threadCount = Environment.ProcessorCount;
            InitThreads(threadCount, ThreadPriority.AboveNormal);
        }

        public WorkflowTaskQueue(int threadCount)
        {
            InitThreads(threadCount, ThreadPriority.AboveNormal);
        }

        public WorkflowTaskQueue(int threadCount, ThreadPriority threadPriority)
        {
            InitThreads(threadCount, threadPriority);
        }

        private void InitThreads(int threadCount, ThreadPriority threadPriority)
        {
            // A count of zero or less still creates one worker.
            if (threadCount <= 0)
            {
                threadCount = 1;
            }
            listThread = new List<Thread>();
            for (int i = 0; i < threadCount; i++)
            {
                // Threads are foreground (IsBackground is left unset) and start at once, waiting
                // on wh until a task arrives.
                Thread thread = new Thread(Work);
                thread.Priority = threadPriority;
                thread.Name = "Thread #" + (i + 1);
                listThread.Add(thread);
                thread.Start();
            }
        }

        /// <summary>
        /// Counts only queued tasks; tasks being run are counted by TaskCountInWork.
        /// </summary>
        public int TaskCount
        {
            get
            {
                int count = 0;
                lock (locker)
                {
                    count = workflowTasks.Count;
                }
                return count;
            }
        }

        public int TaskCountInWork
        {
            get { return countTasksInWork; }
        }

        public void AddTask(WorkflowTask task)
        {
            lock (locker)
            {
                // A null task is accepted and acts as the stop marker for one worker.
                workflowTasks.Enqueue(task);
            }
            // Set runs after the lock is released. Workers reset the event only under locker while
            // seeing an empty queue, so this Set cannot be lost.
            wh.Set();
        }

        public void Dispose()
        {                      
            if (listThread != null)
            {
                // The markers go behind any pending tasks, so queued work still runs first. Each
                // worker exits on the first null it dequeues, and Join waits for all of them
                // before the events are closed.
                for (int i = 0; i < listThread.Count; i++)
                {
                    AddTask(null);
                }

                for (int i = 0; i < listThread.Count; i++)
                {
                    listThread[i].Join();
                }
            }
            wh.Close();
            mainWH.Close();
        }

        public void WaitWhileTasksFinished()
        {
            WaitWhileTasksFinished(Timeout.InfiniteTimeSpan);
        }

        public void WaitWhileTasksFinished(TimeSpan timeout)
        {
            // Reads the queue and counter under the lock; it returns at once when nothing is
            // queued or running.
            bool mustWait = false;
            lock (locker)
            {
                if (workflowTasks.Count > 0 || countTasksInWork > 0)
                {
                    isWaitStarted = true;
                    mustWait = true;
                }
            }
            if (mustWait)
            {
                // With a finite timeout the caller can return while tasks still run; WaitOne's
                // result is not passed on.
                mainWH.WaitOne(timeout);
            }
        }

        public bool IsThreadInWork
        {
            get { return isThreadInWork; }
            set { isThreadInWork = value; }
        }

        private void Work()
        {                        
            while (true)
            {
                isThreadInWork = true;
                WorkflowTask workflowTask = null;
                lock (locker)
                {
                    if (workflowTasks.Count > 0)
                    {
                        workflowTask = workflowTasks.Dequeue();
                        if (workflowTask == null)
                        {
                            // Leaving the loop here also releases locker; a worker stops only
                            // after dequeuing a stop marker.
                            break;
                        }
                        lock (countTasksLocker)
                        {
                            // The count rises while locker is still held, so no waiter can see an
                            // empty queue and a zero count between dequeue and start.
                            countTasksInWork++;
                        }
                    }
                    else
                    {
                        wh.Reset();
                    }
                }

                if (workflowTask != null)
                {
                    try
                    {
                        workflowTask.Run();
                    }
                    catch (Exception e)
                    {
                        // A failure goes into the argument's Report and IsSuccess instead of
                        // stopping the worker; without an argument, nothing is recorded.
                        if (workflowTask.Argument != null)
                        {
                            StringBuilder report = new StringBuilder();
                            RALTAZO.DataProcessing.ExceptionHandler.processException(report, e);
                            workflowTask.Argument.Report = report.ToString();
                            workflowTask.Argument.IsSuccess = false;
                        }
                        if (e is ThreadAbortException)
                        {
                            // Rethrown so a thread stopped by Abort ends rather than looping on.
                            throw;
                        }
                    }
                    finally
                    {
                        lock (countTasksLocker)
                        {
                            // Runs in finally, so a failed task also leaves the in-work count.
                            countTasksInWork--;
                        }
                    }
                }
                else
                {
                    // The last idle worker releases a waiting caller; this check runs under the
                    // same lock as the wait's check, so the signal is not missed.
                    lock (locker)
                    {
                        if (countTasksInWork == 0 && workflowTasks.Count == 0)
                        {
                            if (isWaitStarted)
                            {
                                isWaitStarted = false;
                                mainWH.Set();
                            }
                            isThreadInWork = false;
                        }
                    }
                    // Blocks until AddTask sets the event; if it is still set, the loop runs again
                    // at once and re-checks the queue.
                    wh.WaitOne();
                }
            }
        }

        public void Abort()
        {
            if (listThread != null)
            {
                for (int i = 0; i < listThread.Count; i++)
                {
                    // Stops every worker without draining the queue, interrupting any handler that
                    // is running.
                    listThread[i].Abort();
                }
            }
        }
    }
}
