// Stand-in for EasyAR's Engine (the SDK's native engine): pause/resume/quit do nothing.
namespace EasyAR
{
    public static class Engine
    {
        public static void Pause() { }

        public static void Resume() { }

        public static void OnApplicationQuit() { }
    }
}
