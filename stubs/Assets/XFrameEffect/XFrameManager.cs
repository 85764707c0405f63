// Stand-in for XFrameEffect's XFrameManager: a component that is only switched on; it changes nothing.
using UnityEngine;

namespace XFrameEffect
{
    public class XFrameManager : MonoBehaviour { }
}
