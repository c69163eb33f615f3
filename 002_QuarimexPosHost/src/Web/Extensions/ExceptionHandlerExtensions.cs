using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using System;
using System.Net;
using jalneLio.Service.Contracts.Api.Data;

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

                    if (exceptionHandler?.Error != null)
                    {
                        context.Response.ContentType = "application/json; charset=utf-8";
                        var error = new ErrorInfo { HttpStatusCode = HttpStatusCode.InternalServerError, Message = exceptionHandler.Error.Message };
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
                if (context.Response.StatusCode != 404) return;
                context.Response.ContentType = "application/json; charset=utf-8";
                var error = new ErrorInfo { HttpStatusCode = HttpStatusCode.NotFound, Message = "Endpoint not found" };
                await context.Response.WriteAsync(JsonConvert.SerializeObject(error));

                pathHandler?.Invoke(context.Request);
            });
        }
    }
}
