/*
 * Pipeline extensions that turn failures into JSON bodies. The exception handler writes a
 * QuarimexServiceFault's detail with the fault's own status, and turns an ApiException into an
 * ErrorInfo with its status. Any other exception becomes an ErrorInfo with 500. The 404 handler
 * runs after the rest of the pipeline, writes a not-found ErrorInfo for any 404 response and then
 * passes the request to an optional callback.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Net;
using jalneLio.Service.Contracts.Api.Data;
using jalneLio.Common.Exceptions;
using Quarimex.Pos.Contracts.Exceptions;

namespace Quarimex.Pos.Host.Web.Extensions
{
    public static class ExceptionHandlerExtensions
    {
        public static void UseCustomExceptionHandler(this IApplicationBuilder app)
        {
            app.UseExceptionHandler(errorApp =>
            {
                errorApp.Run(async context =>
                {
                    var exceptionHandler = context.Features.Get<IExceptionHandlerPathFeature>();

                    // When the feature or its error is missing, nothing is written and the
                    // response is left as it stands.
                    if (exceptionHandler?.Error != null)
                    {
                        context.Response.ContentType = "application/json; charset=utf-8";
                        // A front fault answers with its own body and status, as it does over WCF.
                        if (exceptionHandler.Error is WebFaultException<QuarimexServiceFault> fault)
                        {
                            context.Response.StatusCode = (int)fault.StatusCode;
                            await context.Response.WriteAsync(JsonConvert.SerializeObject(fault.Detail));
                            return;
                        }
                        // Example: the filter's "Wrong access token" ApiException gives status 401
                        // and a body with that message; an exception of any other type gives 500.
                        var status = (exceptionHandler.Error as ApiException)?.StatusCode ?? HttpStatusCode.InternalServerError;
                        context.Response.StatusCode = (int)status;
                        var error = new ErrorInfo { HttpStatusCode = status, Message = exceptionHandler.Error.Message };
                        await context.Response.WriteAsync(JsonConvert.SerializeObject(error));
                    }
                });
            });
        }

        public static void UseCustom404Handler(this IApplicationBuilder app, Action<HttpRequest> pathHandler = null)
        {
            app.Use(async (context, next) =>
            {
                await next();
                // The check runs after the rest of the pipeline, so it covers both unmatched
                // routes and actions that set 404 themselves.
                if (context.Response.StatusCode != 404) return;
                context.Response.ContentType = "application/json; charset=utf-8";
                var error = new ErrorInfo { HttpStatusCode = HttpStatusCode.NotFound, Message = "Endpoint not found" };
                await context.Response.WriteAsync(JsonConvert.SerializeObject(error));

                // The callback runs only after the error body has been written.
                pathHandler?.Invoke(context.Request);
            });
        }
    }
}
