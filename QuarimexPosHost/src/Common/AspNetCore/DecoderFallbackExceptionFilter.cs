using System.Net;
using System.Text;
using jalneLio.Service.Contracts.Api.Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace jalneLio.Common.AspNetCore.Middleware.Filters
{
    /// <summary>
    /// A request body that cannot be decoded is the client's fault: answers 400 instead of 500.
    /// </summary>
    public class DecoderFallbackExceptionFilter : IExceptionFilter
    {
        public void OnException(ExceptionContext context)
        {
            if (!(context.Exception is DecoderFallbackException))
                return;

            context.Result = new BadRequestObjectResult(new ErrorInfo { HttpStatusCode = HttpStatusCode.BadRequest, Message = context.Exception.Message });
            context.ExceptionHandled = true;
        }
    }
}
