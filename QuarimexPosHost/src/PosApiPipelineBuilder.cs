/*
 * Builds the handler chain a POS API call goes through: an inner handler taking a CallContext and
 * the request is wrapped with call context, a type-conditional lock, caching or skip-caching, and
 * execution-time measurement, and the result is put inside ExceptionWrapperHandler. Cached and
 * uncached requests use separate methods.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Common;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Synchronization.Metrics;

namespace Quarimex.Pos.Host
{
    public class PosApiPipelineBuilder : IPosApiPipelineBuilder
    {
        private readonly ISessionManager sessionManager;
        private readonly ILog log;
        private readonly ISharedCacheProvider cacheProvider;
        private readonly IExecTimeMetricService metricService;

        public PosApiPipelineBuilder(ISessionManager sessionManager, ILog log, ISharedCacheProvider cacheProvider, IExecTimeMetricService metricService)
        {
            this.sessionManager = sessionManager;
            this.log = log;
            this.cacheProvider = cacheProvider;
            this.metricService = metricService;
        }

        /// <summary>
        /// Each Wrap call wraps the previous result, so the time measurement is the outermost step
        /// inside the exception wrapper and the call context the innermost.
        /// </summary>
        public IPosApiHandler<TRequest, TResponse> WrapHandlerCached<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler,
            string methodName, string frontErrorMessage) where TRequest : IPosCachedRequest
        {
            return new ExceptionWrapperHandler<TRequest, TResponse>(
                internalHandler
                    .WrapCallContext(sessionManager)
                    .WrapTypeConditionalLock(cacheProvider)
                    .WrapCachingHandler(
                        log,
                        cacheProvider,
                        methodName)
                    .WrapExecutionTimeHandler(
                        log,
                        methodName,
                        metricService,
                        sessionManager),
                sessionManager,
                log,
                frontErrorMessage);
        }

        public IPosApiHandler<TRequest, TResponse> WrapHandler<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler,
            string methodName, string frontErrorMessage)
        {
            // The check uses the type argument TRequest, so a request type implementing
            // IPosCachedRequest has to go through WrapHandlerCached.
            if (typeof(IPosCachedRequest).IsAssignableFrom(typeof(TRequest)))
                throw new InvalidOperationException("Caching builder should be used for processing requests implementing IPosCachedRequest");

            return new ExceptionWrapperHandler<TRequest, TResponse>(
                internalHandler
                    .WrapCallContext(sessionManager)
                    .WrapTypeConditionalLock(cacheProvider)
                    .WrapSkipCachingHandler(cacheProvider)
                    .WrapExecutionTimeHandler(
                        log,
                        methodName,
                        metricService,
                        sessionManager),
                sessionManager,
                log,
                frontErrorMessage);
        }
    }
}
