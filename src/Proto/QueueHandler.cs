/*
 * Builds the day's queue of waiting ponies in Start and moves it along. Each pony gets random
 * looks and a random letter or package, is added to the shared state's pony list, and gets a queue
 * sprite placed 2 units after the previous one. MakeFirstPonyLeave sends the front pony away and
 * removes it from the list; MoveAllPonies then steps the rest forward by the same 2 units.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Quavelia.PostPoners.Proto
{
    public class QueueHandler : MonoBehaviour
    {
        public float packageSpawnChance = 0.6f;

        public List<QueuePony> queuedPonies = new List<QueuePony>();

        public GameState state;

        public GameObject queuePonyObj;
        public Transform queueParent;
        public Transform queuePointExit;

        public void Start()
        {
            state.ponies = new List<PonyData>();
            // Days count from 1, and ponies left unhelped are added to the day's quota; for
            // example, 5 ponies per day plus 2 left over gives 7.
            var ponyCount = state.poniesPerDay[state.day - 1] + state.unhelpedPonyCount;
            for (int i = 0; i < ponyCount; i++)
            {
                var randomModifier = 1f;
                if (state.enablePackages)
                {
                    randomModifier = UnityEngine.Random.value;
                }
                // With packages off, the modifier stays at 1 and every pony brings a letter; with
                // packages on, a value at or below packageSpawnChance gives a package.
                MailData mailData = randomModifier > packageSpawnChance ?
                    new Letter()
                    {
                        Dest = state.destinations[UnityEngine.Random.Range(0, state.destinations.Count)]
                    } : new Package()
                    {
                        Dest = state.destinations[UnityEngine.Random.Range(0, state.destinations.Count)],
                        Weight = UnityEngine.Random.Range(1, 9)
                    };
                state.ponies.Add(new PonyData(null, Color.clear, Color.clear, Color.clear)
                {
                    Mail = mailData
                });
                var pony = Instantiate(queuePonyObj, queueParent).GetComponent<QueuePony>();
                pony.Assign(state.ponies[i]);
                pony.transform.localPosition = new Vector3(2 * i, 0);
                queuedPonies.Add(pony);
            }
        }

        public void MakeFirstPonyLeave()
        {
            // Captured before RemoveAt so the completion callback destroys this pony's object.
            var ponyObj = queuedPonies[0].gameObject;
            queuedPonies[0].Flip();
            queuedPonies[0].transform.DOMove(queuePointExit.position, 5).OnComplete(() => { Destroy(ponyObj); });
            queuedPonies.RemoveAt(0);
        }

        public void MoveAllPonies()
        {
            for (int i = 0; i < queuedPonies.Count; i++)
            {
                // Each pony takes a random 1 to 2 seconds, so the queue closes up unevenly.
                queuedPonies[i].transform.DOMoveX(queuedPonies[i].transform.position.x - 2, UnityEngine.Random.value + 1);
            }
        }
    }
}
