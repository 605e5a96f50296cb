using UnityEngine;
using TMPro;

namespace Quavelia.PostPoners.Proto
{
    public class CalenderUI : MonoBehaviour
    {
        public TextMeshPro dateName;
        public GameState state;

        // Start is called before the first frame update
        void Start()
        {
            // Takes the first three letters of the enum name; a name shorter than three throws.
            dateName.text = state.weekDay.ToString().Substring(0,3);
        }
    }
}
