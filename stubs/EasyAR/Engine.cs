// Stand-in for EasyAR's Engine (the SDK's native engine): pause/resume/quit do nothing but keep the state.
namespace EasyAR
{
    public static class Engine
    {
        public static bool Paused { get; private set; }

        public static void Pause() { Paused = true; }

        public static void Resume() { Paused = false; }

        public static void OnApplicationQuit() { }
    }
}
