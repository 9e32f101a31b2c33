// Stands in for Unity's input devices: the host sets the mouse and the typed text before each frame.
namespace UnityEngine.EventSystems
{
    public static class EventSystem
    {
        // Mouse button 0 held or not at screen pixel x, y (origin bottom left).
        public static void Pointer(float x, float y, bool held)
        {
            Input.down = held && !Input.held;
            Input.up = !held && Input.held;
            Input.held = held;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        public static void Type(string text)
        {
            Input.inputString = text;
        }
    }
}
