using UnityEngine;

namespace Quavelia.PostPoners.Interactables
{
    /// <summary>
    /// Marks a bit of money that can be dragged around the desk.
    /// </summary>
    public class BitInstance : MonoBehaviour
    {
    }
}
