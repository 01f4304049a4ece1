/*
 * Starts EasyAR once per component: Awake calls Initialize, which passes Key to ARBuilder and then
 * builds the AR objects, logging an error if the build fails. Pause, resume and quit are forwarded
 * to the engine.
 */
using UnityEngine;

namespace EasyAR
{
    /// <summary>
    /// EasyAR入口，用以在Unity中初始化EasyAR。
    /// </summary>
    public class EasyARBehaviour : MonoBehaviour
    {
        [TextArea(1, 10)] public string Key;

        private bool initialized;

        protected virtual void Awake()
        {
            Initialize();
        }

        protected virtual void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                Engine.Pause();
            }
            else
            {
                Engine.Resume();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            Engine.OnApplicationQuit();
        }

        /// <summary>
        /// 初始化EasyAR，如果之前没有初始化，此函数将被自动调用。
        /// </summary>
        public void Initialize()
        {
            if (initialized)
            {
                return;
            }
            // Set before the build, so a failed build is logged once and later calls do not retry
            // it.
            initialized = true;
            ARBuilder.Instance.InitializeEasyAR(Key);
            if (!ARBuilder.Instance.EasyBuild())
            {
                Debug.LogError("fail to build AR");
            }
        }
    }
}
