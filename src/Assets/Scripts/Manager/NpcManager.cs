/*
 * Tracks whether the player speaks to every NPC in each scene while TalkedToAllNpcs is set. Clear
 * arms tracking. The first Start in a new scene either drops the flag, when names from the
 * previous scene remain, or loads that scene's Npc names into the static set. NpcSpokenTo removes
 * one name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.NPC;

namespace Assets.Scripts.Manager
{
    public class NpcManager : MonoBehaviour
    {
        private static string lastScene;
        private static readonly HashSet<string> npcs = new();

        public static bool TalkedToAllNpcs { get; set; } = false;

        private void Start()
        {
            if (TalkedToAllNpcs)
            {
                if (lastScene != SceneManager.GetActiveScene().name)
                {
                    lastScene = SceneManager.GetActiveScene().name;

                    // Example: after Clear, scene A has NPCs X and Y. Speaking only to X leaves
                    // {Y}, so entering scene B clears the flag. Speaking to both empties the set,
                    // and B's NPCs are loaded instead.
                    if (npcs.Count > 0)
                    {
                        TalkedToAllNpcs = false;
                    }
                    else
                    {
                        List<Npc> sceneNpcs = new(FindObjectsOfType<Npc>());
                        foreach (Npc npc in sceneNpcs)
                        {
                            // Names go into a set, so NPCs that share a name count once.
                            npcs.Add(npc.NpcName);
                        }
                    }
                }
            }
        }

        public void NpcSpokenTo(Npc npc)
        {
            if (TalkedToAllNpcs)
            {
                npcs.Remove(npc.NpcName);
            }
        }

        public static void Clear()
        {
            TalkedToAllNpcs = true;
            lastScene = null;
            npcs.Clear();
        }
    }
}
