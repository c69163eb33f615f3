/*
 * Defines the handler abstraction for POS API calls and the builder that turns inner handlers into
 * request-level ones. An inner handler receives a tuple of CallContext and the request, while the
 * wrapped handler takes the request alone. The builder supplies that context, and its cached
 * variant only accepts requests implementing IPosCachedRequest.
 */
using System;
using NHibernate;
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.RequestPipeline
{
    public interface IPosApiHandler<TRequest, TResponse>
    {
        TResponse Handle(TRequest request, params object[] p);
    }

    /// <summary>
    /// Adapts a plain delegate to the handler interface; the extra params arguments are ignored and
    /// only the request reaches the delegate.
    /// </summary>
    public class FuncPosApiHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
        private readonly Func<TRequest, TResponse> func;

        public FuncPosApiHandler(Func<TRequest, TResponse> func)
        {
            this.func = func;
        }

        public TResponse Handle(TRequest request, params object[] p)
        {
            return func(request);
        }
    }

    public class CallContext
    {
        public ISession Session { get; set; }
        public string TerminalId { get; set; }
    }

    public interface IPosApiPipelineBuilder
    {
        IPosApiHandler<TRequest, TResponse> WrapHandlerCached<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler,
            string methodName, string frontErrorMessage) where TRequest : IPosCachedRequest;

        IPosApiHandler<TRequest, TResponse> WrapHandler<TRequest, TResponse>(IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> internalHandler,
            string methodName, string frontErrorMessage);
    }
}
