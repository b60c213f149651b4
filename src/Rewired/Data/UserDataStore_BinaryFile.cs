/*
 * Saves and loads the players' keyboard bindings as a flat binary file under the persistent data
 * path. Every binding is one record of four 32-bit integers: player id, action id, axis pole and
 * key code, 16 bytes in all. Save rewrites the whole file from every keyboard map of every player.
 * Load leaves the defaults alone when there is no file. Otherwise it clears every keyboard map and
 * recreates each record in all the keyboard maps of that record's player. Save and Load must keep
 * the same field order.
 */
using System.IO;
using UnityEngine;

namespace Rewired.Data
{
    /// <summary>
    /// Keeps the players' keyboard maps in a binary file: Save writes each element map (player,
    /// action, axis pole, key), Load puts them back in place of the defaults.
    /// </summary>
    public class UserDataStore_BinaryFile : UserDataStore
    {
        private const string FILE = "input_maps.sav";

        private string FilePath => Path.Combine(Application.persistentDataPath, FILE);

        /// <summary>
        /// File.Create truncates any earlier file, so the file always holds only the current maps.
        /// </summary>
        public override void Save()
        {
            using BinaryWriter writer = new BinaryWriter(File.Create(FilePath));
            foreach (Player player in ReInput.players.Players)
            {
                foreach (ControllerMap map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
                {
                    foreach (ActionElementMap elementMap in map.AllMaps)
                    {
                        writer.Write(player.id);
                        writer.Write(elementMap.actionId);
                        // The pole is stored as its integer value and cast back to Pole on load.
                        writer.Write((int)elementMap.axisContribution);
                        writer.Write((int)elementMap.keyboardKeyCode);
                    }
                }
            }
        }

        public override void Load()
        {
            if (!File.Exists(FilePath))
            {
                return;
            }

            using BinaryReader reader = new BinaryReader(File.OpenRead(FilePath));
            foreach (Player player in ReInput.players.Players)
            {
                foreach (ControllerMap map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
                {
                    // Clearing first makes saved bindings replace the defaults instead of adding
                    // to them. An empty file therefore leaves every keyboard map without bindings.
                    map.ClearElementMaps();
                }
            }
            // The loop reads 16-byte records until the stream ends.
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                Player player = ReInput.players.GetPlayer(reader.ReadInt32());
                int actionId = reader.ReadInt32();
                Pole pole = (Pole)reader.ReadInt32();
                KeyboardKeyCode key = (KeyboardKeyCode)reader.ReadInt32();
                // The record is created in every keyboard map of the player, not only in the map
                // it was saved from.
                foreach (ControllerMap map in player.controllers.maps.GetAllMaps(ControllerType.Keyboard))
                {
                    map.CreateElementMap(actionId, pole, key);
                }
            }
        }
    }
}
