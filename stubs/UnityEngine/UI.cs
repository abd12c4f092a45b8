// Stand-in for Unity's UI Text and UnityEvent, written for this project.
namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        UnityAction listeners;
        public void AddListener(UnityAction call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}
