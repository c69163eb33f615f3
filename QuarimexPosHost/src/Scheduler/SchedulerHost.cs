/*
 * Hosts an in-memory Quartz scheduler with four worker threads. Start creates it, installs a job
 * factory that resolves jobs from Autofac, schedules each template's job with its trigger and then
 * starts it, blocking on each asynchronous Quartz call. Stop shuts the scheduler down and does
 * nothing if Start never ran. The factory gives each job run its own child lifetime scope and
 * disposes that scope when Quartz returns the job.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using Autofac;
using jalneLio.Common.Logging;
using Quartz;
using Quartz.Impl;
using Quartz.Spi;

namespace jalneLio.Base.Configuration.Quartz
{
    public interface ISchedulerHost
    {
        void Start();
        void Stop(bool waitForJobs);
    }

    /// <summary>
    /// In-memory Quartz scheduler that runs every registered job template.
    /// </summary>
    public class QuartzSchedulerHost : ISchedulerHost
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(QuartzSchedulerHost));

        private readonly IEnumerable<IJobTemplate> templates;
        private readonly ILifetimeScope scope;
        private IScheduler scheduler;

        public QuartzSchedulerHost(IEnumerable<IJobTemplate> templates, ILifetimeScope scope)
        {
            this.templates = templates;
            this.scope = scope;
        }

        public void Start()
        {
            var properties = new NameValueCollection
            {
                ["quartz.scheduler.instanceName"] = "QuarimexPosScheduler",
                ["quartz.jobStore.type"] = "Quartz.Simpl.RAMJobStore, Quartz",
                ["quartz.threadPool.threadCount"] = "4"
            };
            scheduler = new StdSchedulerFactory(properties).GetScheduler().Result;
            // Installed before any job is scheduled, so every run, the first included, is created
            // through Autofac.
            scheduler.JobFactory = new AutofacJobFactory(scope);
            foreach (var template in templates)
            {
                var nextFire = scheduler.ScheduleJob(template.CreateJob(), template.CreateTrigger()).Result;
                Log.Debug($"Job {template.Name} scheduled, first run at {nextFire}");
            }
            scheduler.Start().Wait();
        }

        public void Stop(bool waitForJobs)
        {
            scheduler?.Shutdown(waitForJobs).Wait();
        }
    }

    /// <summary>
    /// Resolves each job run from its own child scope, disposed when the run ends.
    /// </summary>
    public class AutofacJobFactory : IJobFactory
    {
        private readonly ILifetimeScope scope;
        private readonly ConcurrentDictionary<IJob, ILifetimeScope> jobScopes = new ConcurrentDictionary<IJob, ILifetimeScope>();

        public AutofacJobFactory(ILifetimeScope scope)
        {
            this.scope = scope;
        }

        public IJob NewJob(TriggerFiredBundle bundle, IScheduler scheduler)
        {
            var jobType = bundle.JobDetail.JobType;
            // Registers the job type in the child scope itself, so job classes need no
            // registration of their own, while their dependencies still come from the parent
            // scope.
            var jobScope = scope.BeginLifetimeScope(b => b.RegisterType(jobType));
            var job = (IJob)jobScope.Resolve(jobType);
            // Keeps the scope keyed by job instance so ReturnJob can dispose it; a job with no
            // entry is ignored there.
            jobScopes[job] = jobScope;
            return job;
        }

        public void ReturnJob(IJob job)
        {
            if (jobScopes.TryRemove(job, out var jobScope))
                jobScope.Dispose();
        }
    }
}
