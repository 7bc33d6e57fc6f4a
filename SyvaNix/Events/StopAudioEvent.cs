/*
 * A Prism publish-subscribe event whose payload is a single bool.
 */
using Prism.Events;

namespace SyvaNix.Events
{
    public class StopAudioEvent : PubSubEvent<bool>
    {
    }
}
