// Stands in for the Unity engine's UI, timeline and input modules, and the namespaces only named in
// `using` lines (one exists for another assembly once it holds a type).
namespace Unity.VisualScripting { class Named { } }
namespace UnityEngine.UIElements { class Named { } }

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputValue
    {
        public bool isPressed;
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public class PlayableDirector : Component
    {
        public double duration;
        public PlayState state;
        double time;

        public void Play() => (time, state) = (0.0, PlayState.Playing);

        // A playing timeline advances with the frame and pauses once it has run its length.
        internal override void Step()
        {
            if (state == PlayState.Playing && (time += Time.deltaTime) >= duration)
            {
                state = PlayState.Paused;
            }
        }
    }
}
