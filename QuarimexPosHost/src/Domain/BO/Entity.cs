/*
 * Entity base: each instance starts with a new Guid Id, which stays settable.
 */
using System;

namespace Quarimex.Pos.Domain.BO
{
    public abstract class Entity
    {
        private Guid id = Guid.NewGuid();

        public virtual Guid Id
        {
            get => id;
            set => id = value;
        }
    }
}
