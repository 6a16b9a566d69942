/*
 * Callback contract: each implementer receives a tracking event argument of whatever type the
 * caller passes.
 */
namespace Percent.Event
{
    public interface ITrackingEventListener
    {
        void onTriggerTrackingEvent<T>(T arg);
    }
}
