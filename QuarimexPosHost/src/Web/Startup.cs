/*
 * Configures the ASP.NET Core application. Service registrations are copied into an Autofac
 * container whose main scope becomes the application's service provider and is also published
 * through a static property. Configure then builds the request pipeline and signals through a
 * static semaphore, on success and on failure. This lets the code that started the host block
 * until setup ends and then read the scope.
 */
using System;
using System.Buffers;
using System.Threading;
using Autofac;
using Autofac.Builder;
using Autofac.Extensions.DependencyInjection;
using Quarimex.Pos.Host.Web.Auth;
using Quarimex.Pos.Host.Web.Extensions;
using midaRex.Pos.Common.DI;
using jalneLio.Common;
using jalneLio.Common.AspNetCore.Data;
using jalneLio.Common.AspNetCore.Middleware.Filters;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Cors.Infrastructure;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Internal;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Formatters;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using jalneLio.Common.AspNetCore.Middleware;

namespace Quarimex.Pos.Host.Web
{
    public class Startup
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(Startup));

        /// <summary>
        /// Starts with no count and allows at most one, so a waiter blocks until the first release.
        /// </summary>
        public static SemaphoreSlim InitFinished = new SemaphoreSlim(0, 1);
        public IConfiguration Configuration { get; }
        public static ILifetimeScope Scope { get; protected set; }

        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IServiceProvider ConfigureServices(IServiceCollection services)
        {
            services.AddAutofac();
            services.AddCors(options =>
            {
                // ASP.NET Core rejects AllowAnyOrigin together with AllowCredentials. A predicate
                // that returns true for every origin admits all origins while still allowing
                // credentials.
                options.AddDefaultPolicy(corsPolicyBuilder =>
                    corsPolicyBuilder.AllowAnyMethod()
                    .AllowAnyHeader()
                    .AllowCredentials()
                    .SetIsOriginAllowed(hostName => true));
              });

            services.AddMvc(options =>
                {
                    options.OutputFormatters.Add(new JsonOutputFormatter(new JsonSerializerSettings(), ArrayPool<char>.Shared));
                    // With these formatters removed, string results are written as JSON strings,
                    // and null results go through the JSON formatter instead of becoming an empty
                    // 204 response.
                    options.OutputFormatters.RemoveType<StringOutputFormatter>();
                    options.OutputFormatters.RemoveType<HttpNoContentOutputFormatter>();

                    options.Filters.Add(new DecoderFallbackExceptionFilter());

                    options.Filters.Add(new AccessTokenAuthorizationFilter());
                }
            ).AddJsonOptions(options =>
                {
                    var jsonSettings = options.SerializerSettings;
                    jsonSettings.ContractResolver = new OrderedContractResolver();
                    jsonSettings.DateFormatHandling = DateFormatHandling.MicrosoftDateFormat;
                    jsonSettings.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
                    ((DefaultContractResolver)options.SerializerSettings.ContractResolver).NamingStrategy = new CamelCaseNamingStrategy();
                    jsonSettings.Converters.Add(new CustomDateTimeOffsetConverter());
                })
                .AddControllersAsServices()
                .SetCompatibilityVersion(CompatibilityVersion.Version_2_2);

            services.Configure<KestrelServerOptions>(options =>
            {
                // Permits synchronous reads and writes of request and response bodies in Kestrel.
                options.AllowSynchronousIO = true;
            });

            services.Configure<ApiBehaviorOptions>(options =>
            {
                // Invalid model state no longer yields an automatic 400 response; actions receive
                // the request and must check ModelState themselves.
                options.SuppressModelStateInvalidFilter = true;
            });

            services.AddLogging(builder =>
            {
                builder.AddFilter("Microsoft", LogLevel.Critical)
                    .AddFilter("System", LogLevel.Warning)
                    .AddFilter("NToastNotify", LogLevel.Warning)
                    .AddConsole();
            });

            services.AddAuthentication(options =>
                {
                    options.DefaultScheme = StubAuthHandler.StubAuthScheme;
                })
                .AddScheme<StubAuthSchemeOptions, StubAuthHandler>(StubAuthHandler.StubAuthScheme, options =>
                {
                });

            services.AddAuthentication();

            var containerBuilder = new ContainerBuilder();

            // Populate copies the framework registrations in before the project's own
            // registrations are added, so a later registration of the same service becomes the
            // default one Autofac resolves.
            containerBuilder.Populate(services);

            DiHelper.ConfigureContainer(containerBuilder, Program.RegisterAssembly);

            // The built container's main scope is kept statically and also becomes the provider
            // the framework resolves from, including controllers, since they are registered as
            // services.
            Scope = containerBuilder.Build().BeginMainScope().SetScopeLocatorProvider();

            return new AutofacServiceProvider(Scope);
        }

        public void Configure(IApplicationBuilder app, IHostingEnvironment env, IApplicationLifetime applicationLifetime)
        {
            try
            {
                Scope.SetScopeLocatorProvider();

                // If the host is already stopping, the pipeline is not built.
                if (applicationLifetime.ApplicationStopping.IsCancellationRequested)
                    return;

                ConfigureAspNet(app, env);
                InitFinished.Release();
            }
            catch (Exception ex)
            {
                // A failure stops the host, which through the stopping handler registered by the
                // service cancels the start. The semaphore is still released so the waiting thread
                // does not block forever.
                LogExceptionHelper.LogException(Log, "Fatal error. Exception while starting midaRexPOS service" +
                                                     " with asp.net core.", ex);
                Log.Debug("Trying to stop services...");
                applicationLifetime.StopApplication();
                InitFinished.Release();
            }
        }

        private static void ConfigureAspNet(IApplicationBuilder app, IHostingEnvironment env)
        {            
            // In development the detailed exception page is shown; otherwise unhandled exceptions
            // are re-executed against the /Error path.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Error");
            }

            app.UseMiddleware<FixDoubleSlashesMiddleware>();
            app.UseEndpointRouting();
            // Replaces the connection's remote address and scheme with the values from the
            // X-Forwarded-For and X-Forwarded-Proto headers sent by a proxy.
            app.UseForwardedHeaders(new ForwardedHeadersOptions
            {
                ForwardedHeaders = ForwardedHeaders.XForwardedFor | ForwardedHeaders.XForwardedProto
            });
            app.UseCustomExceptionHandler();

            app.UseCustom404Handler(request => 
            {
                Log.Warn($"Endpoint not found : {request.Method} {request.Path}");
            });
            
            app.Use(async (context, next) =>
            {
                // Makes the request body seekable, so middleware and handlers added after this can
                // read it and then rewind it for later readers.
                context.Request.EnableBuffering();
                
                await next();
            });

            app.UseMiddleware<CorrelationIdMiddleware>();
            app.UseMiddleware<UnWrappingMiddleware>();
            app.UseAuthentication();

            app.UseEndpoint();
        }


    }
}
