/*
 * Gives a scene object a display name and forwards "spoken to" events to one NpcManager, which is
 * found once and kept in a static field shared by every instance.
 */
using Assets.Scripts.Manager;

using UnityEngine;

namespace Assets.Scripts.NPC
{
    public class Npc : MonoBehaviour
    {
        public string NpcName
        {
            get
            {
                // An empty serialized name falls back to the parent object's name, or to this
                // object's own name when there is no parent.
                if (string.IsNullOrEmpty(npcName))
                {
                    return transform.parent != null ? transform.parent.name : name;
                }

                return npcName;
            }
            private set => npcName = value;
        }

        [SerializeField]
        private string npcName;

        private static NpcManager npcManager;

        private void Awake()
        {
            if (!npcManager)
            {
                npcManager = FindObjectOfType<NpcManager>();
            }
        }

        private void Reset()
        {
            npcName = transform.parent != null ? transform.parent.name : name;
        }

        public void SpokenTo()
        {
            // Needs a manager to have been found in some Awake; if none exists, npcManager is null
            // here.
            npcManager.NpcSpokenTo(this);
        }
    }
}
