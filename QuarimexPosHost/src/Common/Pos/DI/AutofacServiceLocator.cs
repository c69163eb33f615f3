/*
 * Lets CommonServiceLocator resolve from an Autofac scope. Requests without a key resolve by type,
 * and keyed requests resolve by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using CommonServiceLocator;

namespace midaRex.Pos.Common.DI
{
    public class AutofacServiceLocator : ServiceLocatorImplBase
    {
        private readonly IComponentContext context;

        public AutofacServiceLocator(IComponentContext context)
        {
            this.context = context;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return key == null ? context.Resolve(serviceType) : context.ResolveNamed(key, serviceType);
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            var enumerableType = typeof(IEnumerable<>).MakeGenericType(serviceType);
            // Resolving IEnumerable<T> for the runtime type returns all registrations, or an empty
            // array when there are none. ToArray materializes them at once.
            return ((System.Collections.IEnumerable)context.Resolve(enumerableType)).Cast<object>().ToArray();
        }
    }
}
