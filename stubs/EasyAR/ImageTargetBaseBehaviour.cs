// Stand-in for EasyAR's ImageTargetBaseBehaviour (an image the AR camera tracks).
// The tracker never runs without an accepted AR key, and ARBuilder refuses every key: the game subscribes
// to TargetFound/TargetLost, and nothing raises them.
using System;
using UnityEngine;

namespace EasyAR
{
    public class ImageTargetBaseBehaviour : MonoBehaviour
    {
        public event Action<ImageTargetBaseBehaviour> TargetFound;
        public event Action<ImageTargetBaseBehaviour> TargetLost;
    }
}
