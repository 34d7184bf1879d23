/*
 * Contract that accepts any object as a message to publish.
 */
namespace App
{
    public interface IMessageBus
    {
        void Publish(object message);
    }
}
