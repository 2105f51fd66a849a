// Stand-in for TinyMessenger: a publish/subscribe hub delivering messages by type, synchronously, to its subscribers.
using System;
using System.Collections.Generic;

namespace TinyMessenger
{
    public interface ITinyMessage
    {
        object Sender { get; }
    }

    /// <summary>Identifies one subscription; hand it back to Unsubscribe.</summary>
    public sealed class TinyMessageSubscriptionToken
    {
        internal readonly Type MessageType;

        internal TinyMessageSubscriptionToken(Type messageType)
        {
            MessageType = messageType;
        }
    }

    public sealed class TinyMessengerHub
    {
        sealed class Subscription
        {
            public TinyMessageSubscriptionToken Token;
            public Type MessageType;
            public Action<object> Deliver;
        }

        readonly List<Subscription> subscriptions = new List<Subscription>();

        public TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
        {
            if (deliveryAction == null) throw new ArgumentNullException("deliveryAction");
            var token = new TinyMessageSubscriptionToken(typeof(TMessage));
            subscriptions.Add(new Subscription { Token = token, MessageType = typeof(TMessage), Deliver = m => deliveryAction((TMessage)m) });
            return token;
        }

        public void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
        {
            if (subscriptionToken == null) throw new ArgumentNullException("subscriptionToken");
            subscriptions.RemoveAll(s => s.Token == subscriptionToken);
        }

        /// <summary>
        /// Delivers the message to every subscriber of its type (or of a type it derives from), in subscription order. A subscriber's
        /// exception does not stop the delivery to the others (it is logged).
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
        {
            if (message == null) throw new ArgumentNullException("message");
            foreach (var s in subscriptions.ToArray())
            {
                if (!s.MessageType.IsInstanceOfType(message) || !subscriptions.Contains(s)) continue;
                try
                {
                    s.Deliver(message);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogException(ex);
                }
            }
        }
    }
}
