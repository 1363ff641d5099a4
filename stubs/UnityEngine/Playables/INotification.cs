// Stand-in for UnityEngine.Playables.INotification and INotificationReceiver: what a timeline marker sends and what receives it.
namespace UnityEngine.Playables
{
    public interface INotification
    {
        PropertyName id { get; }
    }

    public interface INotificationReceiver
    {
        void OnNotify(Playable origin, INotification notification, object context);
    }
}
