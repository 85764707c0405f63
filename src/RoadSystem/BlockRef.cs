/*
 * Ties a UI button to its road Block and, on Start, shows that block's number in a child Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

namespace RoadSystem
{
    public class BlockRef : MonoBehaviour
    {
        public Block block;

        // Use this for initialization
        void Start()
        {
            GetComponentInChildren<Text>().text = block.BlockNumber.ToString();
        }

    }
}
