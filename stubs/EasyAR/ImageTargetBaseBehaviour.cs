// Stand-in for EasyAR's ImageTargetBaseBehaviour (an image the AR camera tracks).
// The player calls Found()/Lost() (its `found NAME` / `lost NAME` commands) when the camera sees or loses it.
using System;
using UnityEngine;

namespace EasyAR
{
    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        public event Action<ImageTargetBaseBehaviour> TargetFound;
        public event Action<ImageTargetBaseBehaviour> TargetLost;

        /// <summary>Whether the camera sees the target now.</summary>
        public bool IsTracked { get; private set; }

        public void Found()
        {
            IsTracked = true;
            if (TargetFound != null) TargetFound(this);
        }

        public void Lost()
        {
            IsTracked = false;
            if (TargetLost != null) TargetLost(this);
        }
    }
}
