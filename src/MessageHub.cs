using System;
using TinyMessenger;

/// <summary>
/// Game-wide message bus: one TinyMessenger hub behind static calls. Subscribers keep the token
/// to unsubscribe.
/// </summary>
public static class MessageHub
{
    private static readonly TinyMessengerHub hub = new TinyMessengerHub();

    public static TinyMessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, ITinyMessage
    {
        return hub.Subscribe(deliveryAction);
    }

    public static void Unsubscribe<TMessage>(TinyMessageSubscriptionToken subscriptionToken) where TMessage : class, ITinyMessage
    {
        hub.Unsubscribe<TMessage>(subscriptionToken);
    }

    public static void Publish<TMessage>(TMessage message) where TMessage : class, ITinyMessage
    {
        hub.Publish(message);
    }
}
