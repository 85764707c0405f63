// Stand-in for Rewired's Control Mapper (ControlMapper, LanguageData): it holds the language it is given.
using UnityEngine;

namespace Rewired.UI.ControlMapper
{
    public class ControlMapper : MonoBehaviour
    {
        public LanguageData language { get; set; }
    }

    public class LanguageData : ScriptableObject { }
}
