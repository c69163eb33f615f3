// Stands in for the RabbitMQ client library's listener hoster (RabbitMqClient), which is not
// available: it starts the listeners registered in the container. The host registers none.
using System.Collections.Generic;

namespace RabbitMqClient
{
    public interface IRabbitMqListener
    {
        void Start();
    }

    public class RabbitMqListenerHoster
    {
        private readonly IEnumerable<IRabbitMqListener> listeners;

        public RabbitMqListenerHoster(IEnumerable<IRabbitMqListener> listeners)
        {
            this.listeners = listeners;
        }

        public void StartAll()
        {
            foreach (var listener in listeners)
                listener.Start();
        }
    }
}
