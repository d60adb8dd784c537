// A stand-in for the GarboDev core's video manager: it holds what presents and what draws a frame.
namespace GarboDev
{
    public class VideoManager
    {
        public delegate void OnPresent(object data);

        public OnPresent Presenter { get; set; }

        public Renderer Renderer { get; set; }
    }
}
