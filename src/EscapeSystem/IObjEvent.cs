namespace EscapeSystem
{
    /// <summary>
    /// タップできるオブジェクトのイベント.
    /// BgObjEvent and UpObjEvent: CameraController.Touch calls ButtonDown then ButtonUp.
    /// </summary>
    public interface IObjEvent
    {
        void ButtonDown();
        void ButtonUp();
    }
}
