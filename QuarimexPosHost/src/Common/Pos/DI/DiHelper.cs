/*
 * Container setup helpers built around one tagged lifetime scope. BuildContainer runs the caller's
 * registrations, BeginMainScope opens the scope tagged mainScope, and SetScopeLocatorProvider
 * makes ServiceLocator.Current resolve from that scope. Components registered with
 * SingleInstanceForMainScope then get one instance per main scope.
 */
using System;
using Autofac;
using Autofac.Builder;
using CommonServiceLocator;
using jalneLio.Base.Configuration.Quartz;

namespace midaRex.Pos.Common.DI
{
    public static class DiHelper
    {
        public const string MainScopeTag = "mainScope";

        public static IContainer BuildContainer(Action<ContainerBuilder> register)
        {
            var builder = new ContainerBuilder();
            ConfigureContainer(builder, register);
            return builder.Build();
        }

        public static void ConfigureContainer(ContainerBuilder builder, Action<ContainerBuilder> register)
        {
            register(builder);
        }

        public static ILifetimeScope BeginMainScope(this IContainer container)
        {
            return container.BeginLifetimeScope(MainScopeTag);
        }

        /// <summary>
        /// Makes the scope the one CommonServiceLocator.ServiceLocator.Current resolves from.
        /// </summary>
        public static ILifetimeScope SetScopeLocatorProvider(this ILifetimeScope scope)
        {
            var locator = new AutofacServiceLocator(scope);
            // The locator is created once and captured, so every ServiceLocator.Current call
            // returns the same locator until another scope is set.
            ServiceLocator.SetLocatorProvider(() => locator);
            return scope;
        }

        public static IRegistrationBuilder<TLimit, TActivatorData, TStyle> SingleInstanceForMainScope<TLimit, TActivatorData, TStyle>(
            this IRegistrationBuilder<TLimit, TActivatorData, TStyle> registration)
        {
            // Autofac fails to resolve such a component outside a scope tagged mainScope.
            return registration.InstancePerMatchingLifetimeScope(MainScopeTag);
        }

        public static void RegisterJobTemplate(this ContainerBuilder builder, Func<IComponentContext, IJobTemplate> createTemplate)
        {
            // Each call adds another IJobTemplate registration, so resolving all templates returns
            // one per call.
            builder.Register(createTemplate).As<IJobTemplate>();
        }
    }
}
