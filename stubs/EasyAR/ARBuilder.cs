// Stand-in for EasyAR's ARBuilder (the SDK's set-up entry). The key is a licence: every key is refused.
namespace EasyAR
{
    public class ARBuilder
    {
        private static readonly ARBuilder _instance = new ARBuilder();
        public static ARBuilder Instance { get { return _instance; } }

        /// <summary>False: no key is accepted, so the engine never starts.</summary>
        public bool Initialized { get; private set; }

        public void InitializeEasyAR(string key)
        {
            Initialized = false;
        }

        /// <summary>Builds the AR scene; fails while no licence key was accepted (always).</summary>
        public bool EasyBuild()
        {
            return Initialized;
        }
    }
}
