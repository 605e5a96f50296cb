/*
 * A ScriptableObject asset that holds only a name for a kind of goods.
 */
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    [CreateAssetMenu(menuName = "Post Poners/Proto/GoodsData", fileName = "GoodsData")]
    public class GoodsData : ScriptableObject
    {
        public string goodsName;
    }
}
