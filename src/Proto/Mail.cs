/*
 * Serializable mail records. Both letters and packages carry a destination, a weight, the number
 * of stamps attached and the number required. A package adds goods and dimensions and turns its
 * weight into a weight class.
 */
using System;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    [Serializable]
    public class MailData
    {
        [SerializeField]
        Destination dest;
        public Destination Dest { get => dest; set => dest = value; }

        [SerializeField] 
        int weight;
        public int Weight { get => weight; set => weight = value; }
        
        [SerializeField] 
        int stampAmount;
        public int StampAmount { get => stampAmount; set => stampAmount = value; }
        
        [SerializeField] 
        int stampsRequired;
        public int StampsRequired { get => stampsRequired; set => stampsRequired = value; }
    }
    
    [Serializable]
    public class Letter : MailData
    {
        
    }

    [Serializable]
    public class Package : MailData
    {
        [SerializeField]
        GoodsData goods;

        [SerializeField] 
        private BoundsInt dimensions;

        public BoundsInt Dimensions { get => dimensions; set => dimensions = value; }

        /// <summary>
        /// Weight up to 2 gives class 1, 3 to 5 gives 2, and 6 to 8 gives 3. Anything above 8 gives
        /// 0, which makes the required stamps 0.
        /// </summary>
        public int GetWeightClass()
        {
            if (Weight <= 2) return 1;
            if (Weight <= 5) return 2;
            if (Weight <= 8) return 3;
            return 0;
        }
    }
}
