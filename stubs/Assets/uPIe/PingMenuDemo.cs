// Stand-in for the uPIe pie menu's PingMenuDemo, with the game's emote buttons (MoreButtons): a holder.
using UnityEngine;
using UnityEngine.UI;

public class PingMenuDemo : MonoBehaviour
{
    public Button[] MoreButtons;
}
