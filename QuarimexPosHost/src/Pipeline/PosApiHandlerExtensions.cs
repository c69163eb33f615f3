/*
 * Decorators that each wrap an API handler in another handler. One runs the handler in a
 * transaction and passes it the session and terminal id. One takes a shared read lock for cached
 * requests and an exclusive write lock otherwise. One answers from a shared cache and stores new
 * responses, one clears that cache after a write, and one times, logs and records each call. Each
 * returns a FuncPosApiHandler that calls the wrapped handler, so the steps stack.
 */
using System;
using System.Diagnostics;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Synchronization.Metrics;

namespace midaRex.Pos.Common.RequestPipeline
{
    /// <summary>The steps PosApiPipelineBuilder chains around an operation, innermost first.</summary>
    public static class PosApiHandlerExtensions
    {
        /// <summary>Runs the handler in one transaction and hands it the session and the caller's terminal id.</summary>
        public static IPosApiHandler<TRequest, TResponse> WrapCallContext<TRequest, TResponse>(this IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> handler,
            ISessionManager sessionManager)
        {
            // The terminal id comes from a thread-local value and is null when unset. The inner
            // handler runs inside CallTransacted, so an exception rolls the transaction back.
            return new FuncPosApiHandler<TRequest, TResponse>(request => sessionManager.CallTransacted(session =>
                handler.Handle(Tuple.Create(new CallContext { Session = session, TerminalId = ThreadLocalCollection.GetValue("terminalId")?.ToString() }, request))));
        }

        /// <summary>Cached reads share the read lock; every other request is a write and runs alone.</summary>
        public static IPosApiHandler<TRequest, TResponse> WrapTypeConditionalLock<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> handler,
            ISharedCacheProvider cacheProvider)
        {
            // Decided once per request type when the wrapper is built, not on each request.
            var isRead = typeof(IPosCachedRequest).IsAssignableFrom(typeof(TRequest));
            return new FuncPosApiHandler<TRequest, TResponse>(request =>
            {
                // The same flag picks the matching exit in finally, so the lock taken is always
                // released, even when the handler throws.
                if (isRead) cacheProvider.Lock.EnterReadLock(); else cacheProvider.Lock.EnterWriteLock();
                try
                {
                    return handler.Handle(request);
                }
                finally
                {
                    if (isRead) cacheProvider.Lock.ExitReadLock(); else cacheProvider.Lock.ExitWriteLock();
                }
            });
        }

        public static IPosApiHandler<TRequest, TResponse> WrapCachingHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> handler,
            ILog log, ISharedCacheProvider cacheProvider, string methodName) where TRequest : IPosCachedRequest
        {
            return new FuncPosApiHandler<TRequest, TResponse>(request =>
            {
                // The method name prefixes the request's own key so that different operations with
                // equal keys don't share entries; for example, getGuest with key 42 becomes
                // getGuest:42.
                var key = methodName + ":" + request.GetCacheKey();
                if (cacheProvider.TryGet(key, out var cached))
                {
                    log.Debug($"{methodName} answered from cache, key {key}");
                    // The cast relies on this key having been stored only by this method with the
                    // same response type.
                    return (TResponse)cached;
                }
                var response = handler.Handle(request);
                // Only responses that return normally are cached; an exception from the handler
                // skips Set.
                cacheProvider.Set(key, response);
                return response;
            });
        }

        /// <summary>A completed write may change what cached reads return, so the cache is dropped.</summary>
        public static IPosApiHandler<TRequest, TResponse> WrapSkipCachingHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> handler,
            ISharedCacheProvider cacheProvider)
        {
            return new FuncPosApiHandler<TRequest, TResponse>(request =>
            {
                var response = handler.Handle(request);
                // Runs only after the handler returns, so a write that throws leaves the cache as
                // it was.
                cacheProvider.Clear();
                return response;
            });
        }

        /// <summary>The session manager is part of the builder's call; the time is recorded in memory.</summary>
        public static IPosApiHandler<TRequest, TResponse> WrapExecutionTimeHandler<TRequest, TResponse>(this IPosApiHandler<TRequest, TResponse> handler,
            ILog log, string methodName, IExecTimeMetricService metricService, ISessionManager sessionManager)
        {
            return new FuncPosApiHandler<TRequest, TResponse>(request =>
            {
                var stopwatch = Stopwatch.StartNew();
                try
                {
                    return handler.Handle(request);
                }
                finally
                {
                    stopwatch.Stop();
                    log.Debug($"{methodName} executed in {stopwatch.ElapsedMilliseconds} ms");
                    // Recorded in finally, so failed calls are timed and counted too.
                    metricService.Record(methodName, stopwatch.Elapsed);
                }
            });
        }
    }
}
