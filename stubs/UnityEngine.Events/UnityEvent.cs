// Stand-in for UnityEngine.Events: the scripts import the namespace but call nothing in it.
namespace UnityEngine.Events {
    public class UnityEvent {
    }
}
