// Stand-in for Easy Decal's EasyDecal component: it holds whether the decal is baked; it projects nothing.
using UnityEngine;

namespace ch.sycoforge.Decal
{
    public class EasyDecal : MonoBehaviour
    {
        public bool Baked { get; set; }
    }
}
