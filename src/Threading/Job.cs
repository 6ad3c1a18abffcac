/*
 * Runs work as a tree of jobs. Start lets StartingJob handlers cancel; otherwise the job waits for
 * sibling dependencies named by Id, starts all children and waits for them, then runs its own
 * action. That work runs on a BackgroundWorker thread or inline, depending on IsThreadSafe. Status
 * lives in Store, and completion is signalled both by an AutoResetEvent that Wait blocks on and by
 * JobCompleted. Abort only marks status, so actions must check it. Progress goes to an optional
 * callback as JobProgressArgs.
 */
namespace MefBasic.Threading
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public class Job
    {
        /// <summary>
        /// The action receives the job itself, which is how it reads Store, checks for an abort and
        /// reports progress.
        /// </summary>
        public Action<Job> JobAction { get; private set; }
        public Action<JobProgressArgs> ProgressNotifyAction { get; private set; }
        private EventHandler _jobCompleted;
        /// <summary>
        /// Handlers are added and removed through a compare-exchange retry loop, so concurrent
        /// subscriptions are not lost.
        /// </summary>
        public event EventHandler JobCompleted
        {
            add
            {
                EventHandler previous;
                EventHandler jobCompleted = this._jobCompleted;
                do
                {
                    previous = jobCompleted;
                    EventHandler updated = (EventHandler) Delegate.Combine(previous, value);
                    jobCompleted = Interlocked.CompareExchange(ref this._jobCompleted, updated, previous);
                }
                while (jobCompleted != previous);
            }
            remove
            {
                EventHandler previous;
                EventHandler jobCompleted = this._jobCompleted;
                do
                {
                    previous = jobCompleted;
                    EventHandler updated = (EventHandler) Delegate.Remove(previous, value);
                    jobCompleted = Interlocked.CompareExchange(ref this._jobCompleted, updated, previous);
                }
                while (jobCompleted != previous);
            }
        }
        private CancelEventHandler _startingJob;
        public event CancelEventHandler StartingJob
        {
            add
            {
                CancelEventHandler previous;
                CancelEventHandler startingJob = this._startingJob;
                do
                {
                    previous = startingJob;
                    CancelEventHandler updated = (CancelEventHandler) Delegate.Combine(previous, value);
                    startingJob = Interlocked.CompareExchange(ref this._startingJob, updated, previous);
                }
                while (startingJob != previous);
            }
            remove
            {
                CancelEventHandler previous;
                CancelEventHandler startingJob = this._startingJob;
                do
                {
                    previous = startingJob;
                    CancelEventHandler updated = (CancelEventHandler) Delegate.Remove(previous, value);
                    startingJob = Interlocked.CompareExchange(ref this._startingJob, updated, previous);
                }
                while (startingJob != previous);
            }
        }
        /// <summary>
        /// Each id is looked up through Parent when the job runs. A job with dependencies must
        /// therefore have a parent whose children carry those ids.
        /// </summary>
        protected List<string> DependentJobs { get; set; }
        protected void InvokeStartingJob(CancelEventArgs e)
        {
            if (this._startingJob != null)
            {
                this._startingJob(this, e);
            }
        }
        /// <summary>
        /// When true, the work runs on a BackgroundWorker thread; when false, it runs on the thread
        /// that calls Start.
        /// </summary>
        public bool IsThreadSafe { get; set; }
        public JobStore Store { get; set; }
        public string Id { get; set; }
        public AutoResetEvent WaitEvent { get; private set; }

        public Job(Action<Job> jobAction) : this(jobAction, null)
        {
        }

        /// <summary>
        /// Returns this for chaining. Ids are resolved only when the job runs, so the siblings may
        /// be added later.
        /// </summary>
        public Job Dependency(params string[] dependentJobs)
        {
            this.DependentJobs.AddRange(dependentJobs);
            return this;
        }

        public Job(Action<Job> jobAction, Action<JobProgressArgs> progressNotifyAction)
        {
            this.ProgressNotifyAction = progressNotifyAction;
            this.JobAction = jobAction;
            // A fresh GUID keeps ids distinct unless they are overwritten, as MultiThreadedJob
            // does for its children.
            this.Id = System.Guid.NewGuid().ToString();
            // The event starts unsignalled, so Wait blocks until the first run ends.
            this.WaitEvent = new AutoResetEvent(false);
            this.Store = new JobStore { Status = JobStatus.NotStarted };
            this.ChildreenJob = new List<Job>();
            this.IsThreadSafe = true;
            this.DependentJobs = new List<string>();
        }

        /// <summary>
        /// AbortRequested becomes Aborted and Started becomes Completed. Any other status, such as
        /// Aborted set by a cancelled StartingJob or by an action that threw, is left unchanged.
        /// </summary>
        protected void OnJobCompleted(EventArgs e)
        {
            switch (this.Store.Status)
            {
                case JobStatus.AbortRequested:
                    this.Store.Status = JobStatus.Aborted;
                    break;
                case JobStatus.Started:
                    this.Store.Status = JobStatus.Completed;
                    break;
            }
            // IsComplete is set before handlers run, so a handler that calls Wait returns at once.
            this.IsComplete = true;
            if (this._jobCompleted != null)
            {
                this._jobCompleted(this, e);
            }
        }

        protected void OnProgressAction(JobProgressArgs args)
        {
            if (this.ProgressNotifyAction != null)
            {
                this.ProgressNotifyAction(args);
            }
        }

        public virtual void Start()
        {
            // A cancelling StartingJob handler ends the job as Aborted without running
            // dependencies, children or the action.
            if (!InvokeStartingJob())
            {
                this.DoStart();
            }
        }

        protected void DoStart()
        {
            // An abort requested before the start, such as through the parent while it waits for
            // its dependencies, is kept so that the action can see it.
            if (this.Store.Status != JobStatus.AbortRequested) this.Store.Status = JobStatus.Started;
            // Both are reset for each run, so Wait blocks for this run even if an earlier run left
            // the event signalled.
            this.IsComplete = false;
            this.WaitEvent.Reset();
            if (this.IsThreadSafe)
            {
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += (s, e) => this.DoWork(e.Argument);
                worker.RunWorkerCompleted += delegate (object s, RunWorkerCompletedEventArgs e) {
                    // An action that threw ends the job Aborted before waiters are released. Else
                    // they are released before OnJobCompleted changes Status and IsComplete, so a
                    // woken waiter can still read Started.
                    if (e.Error != null) this.Store.Status = JobStatus.Aborted;
                    this.WaitEvent.Set();
                    this.OnJobCompleted(new EventArgs());
                };
                // Passing this makes it e.Argument, which DoWork hands to JobAction as the job.
                worker.RunWorkerAsync(this);
            }
            else
            {
                // In the inline case, an exception from the action reaches the caller of Start
                // before the event is set and before OnJobCompleted.
                this.DoWork(this);

                this.WaitEvent.Set();
                this.OnJobCompleted(new EventArgs());
            }
        }

        protected bool InvokeStartingJob()
        {
            //Invoke StartingJob event and abort if request
            CancelEventArgs e = new CancelEventArgs();
            this.InvokeStartingJob(e);
			
            // All handlers share one args object, so the Cancel value left after the last handler
            // decides.
            var abortRequested = e.Cancel;		

            if (abortRequested)
            {				
                this.Store.Status = JobStatus.Aborted;
                // Waiters are signalled so that Wait on a cancelled job does not block forever.
                this.WaitEvent.Set();
                this.OnJobCompleted(new EventArgs());
            }
            return abortRequested;
        }

        private void DoWork(object args)
        {			
            //First wait for the dependent jobs
            WaitForDependentJobs();
			
            Job job = (Job)args;
            // All children are started before any is waited on, so background children run side by
            // side; inline children run one after another inside the loop. The job's own action
            // runs only after every child has finished.
            if (ChildreenJob.Count > 0)
            {
                foreach (var childJob in ChildreenJob)
                {
                    childJob.Start();
                }

                ChildreenJob.ForEach(c => c.Wait());
            }
            if (this.JobAction != null)
            {	
                this.JobAction(job);
            }
        }

        protected void WaitForDependentJobs()
        {
            foreach (string dependentJob in DependentJobs)
            {
                // Each id must match a sibling's Id, and Parent must be set.
                Parent.GetChild(dependentJob).Wait();
            }
        }

        public bool IsComplete { get; protected set; }

        public void Wait()
        {
            // Returns immediately once the run has finished.
            if (IsComplete) return;

            if (!IsComplete)
            {
                this.WaitEvent.WaitOne();
                // WaitOne on an AutoResetEvent consumes the signal and releases one waiter, so
                // setting it again passes the signal on. With two threads waiting, both wake in
                // turn, and later Wait calls also return.
                this.WaitEvent.Set();
            }
        }

        protected List<Job> ChildreenJob { get; set; }

        public void AddChild(Job childJob)
        {
            // Parent is set so dependency lookups, GetSibling and Root work. The child is started
            // only when this job runs.
            childJob.Parent = this;
            this.ChildreenJob.Add(childJob);
        }

        public Job Parent { get; set; }

        public Job Root
        {
            get
            {
                // Follows Parent links up to the job that has none.
                if (Parent != null) return Parent.Root;
                else return this;
            }
        }

        public IEnumerable<Job> GetChildreen()
        {
            // Returns the list itself, not a copy.
            return this.ChildreenJob;
        }

        public void NotifyProgress()
        {
            this.OnProgressAction(new JobProgressArgs { Sender = this });
        }

        public void Abort()
        {
            // Marks this job and every descendant. A running action keeps going unless it reads
            // Store.Status, and when the run ends AbortRequested becomes Aborted.
            Store.Status = JobStatus.AbortRequested;
            ChildreenJob.ForEach(c => c.Abort());
        }

        public Job GetChild(string childId)
        {
            // Gives the first child with a matching Id, or null. With duplicate ids, the earliest
            // added child wins.
            return GetChildreen().FirstOrDefault(child => child.Id == childId);
        }

        public void NotifyProgress(int progress)
        {
            this.OnProgressAction(new JobProgressArgs { Sender = this, Progress = progress });
        }

        public void StartBlocked()
        {
            // Start and Wait run on a BackgroundWorkerEx while the calling thread pumps the WPF
            // dispatcher until they return. Without a WPF Application, the call returns
            // immediately.
            var bw = new BackgroundWorkerEx();
            bw.DoWork += (s, e) =>
                {
                    Start();
                    Wait();
                };
            bw.RunWorkerBlocked();
        }

        public Job GetSibling(string id)
        {
            // Needs Parent. The search covers all of the parent's children, including this job.
            return Parent.GetChild(id);            
        }
    }
    
    public class JobProgressArgs : EventArgs
    {
        public JobProgressArgs()
        {
            // Defaults to 1, so NotifyProgress() with no count reports one unit.
            this.Progress = 1;
        }
        public Job Sender { get; set; }
        public int Progress { get; set; }
    }
}
