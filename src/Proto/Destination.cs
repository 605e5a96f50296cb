/*
 * A ScriptableObject asset for one mail destination, holding its display name, an icon sprite, a
 * location stamp sprite and a stamp count.
 */
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    [CreateAssetMenu(menuName ="Post Poners/Proto/Destination", fileName="Destination")]
    public class Destination : ScriptableObject
    {
        [SerializeField]
        string destName;
        public string DestName { get => destName; set => destName = value; }

        [SerializeField]
        Sprite icon;
        public Sprite Icon { get => icon; set => icon = value; }
        
        [SerializeField]
        Sprite locationStamp;
        public Sprite LocationStamp { get => locationStamp; set => locationStamp = value; }
        
        /// <summary>
        /// Base number of postage stamps. GameManager copies it into StampsRequired and multiplies
        /// it by a package's weight class.
        /// </summary>
        [SerializeField] int stamps;
        public int Stamps { get => stamps; set => stamps = value; }
    }
}
