/*
 * Names the channels that G_EventHandler.SendEvent takes; DragMe sends its drag events on UI.
 */
namespace G_Engine
{
    public enum G_EventChannel
    {
        Empty,
        UI
    }
}
