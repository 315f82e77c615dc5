/*
 * Keeps the save state of a list of ScriptableObject assets in files under Unity's persistent data
 * folder, one file per save name. OnEnable picks out the assets that implement IWoofSavable, in
 * list order, and lists the save files already on disk by extension. Saving asks each of those
 * assets to write into its own memory stream, gathers the bytes into an array of byte arrays and
 * binary-serializes that array to the path from BuildPath. Loading reads the array back and hands
 * entry i to asset i. Empty names and missing files are reported through OnError, and each
 * operation has an overload that also returns a success flag.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using ValraRia.API;
using ValraRia.Utilities;
using System;
using ValraRia.Events;
using System.Text;

namespace ValraRia.Models
{
    [CreateAssetMenu(fileName = "WoofSave Manager", menuName = "ScriptableObject Asset/ValraRia/Serialization/WoofSave Manager")]
    public class WoofSaveManagerData : ScriptableObject
    {
        #region Constants
        /// <summary>The extension for the filepath</summary>
        [HideInInspector, SerializeField]
        private string saveExtension = ".WoofSav";
        public string SaveExtension
        {
            get { return saveExtension; }
            // Prefixes a dot, removes invalid file name characters, then keeps only the text from
            // the last dot, so "sav" gives ".sav" and "my.save" gives ".save". A result shorter
            // than two characters, such as the one from an empty value, falls back to ".WoofSav".
            set { saveExtension = Path.GetExtension(string.Join(string.Empty, ("." + value).Split(Path.GetInvalidFileNameChars()))); if (saveExtension.Length < 2) { saveExtension = ".WoofSav"; } }
        }

        private const string pathSeparator = @"/";
        #endregion

        /// <summary>
        /// Receives the message text whenever a save name is empty or a save file to load is
        /// missing.
        /// </summary>
        public StringEvent OnError;
        #region ScriptableObject Data

        #region Errors
        private readonly static string invalidSaveName = "Savefile name is invalid. File could not be saved";
        private readonly static string SaveMissing = "Savefile is missing. could not be loaded";
        #endregion

        /// <summary>All assets that have been added</summary>
        public List<ScriptableObject> SavableAssets;
        /// <summary>All <see cref="IWoofSavable"/> found in the Assets List</summary>
        private IWoofSavable[] WoofSavables;
        /// <summary>All of the saves found on the disk</summary>
        public List<string> savefiles;

        /// <summary>
        /// Bytes of the last save or load, one entry per savable asset in WoofSavables order.
        /// </summary>
        private byte[][] savedata;
        /// <summary>
        /// Name given to the last completed save or load; NewGame saves to it before resetting the
        /// assets.
        /// </summary>
        private string currentsavefile;

        /// <summary>Lets a savefile name only the game's own and the engine's types, the ones <see cref="IWoofSavable"/> assets save</summary>
        private sealed class SavedTypesBinder : SerializationBinder
        {
            /// <summary>
            /// The only two assemblies whose types the binder resolves.
            /// </summary>
            private static readonly Assembly[] savedAssemblies = { typeof(WoofSaveManagerData).Assembly, typeof(ScriptableObject).Assembly };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Assemblies are matched by simple name only, so any version of either assembly is
                // accepted. A type outside both assemblies, or one not found in them, throws
                // SerializationException and ends the load.
                var assembly = savedAssemblies.FirstOrDefault(a => a.GetName().Name == new AssemblyName(assemblyName).Name);
                var type = assembly == null ? null : assembly.GetType(typeName);
                if (type == null) throw new SerializationException("Savefile holds a type that is not saved by the game: " + typeName);
                return type;
            }
        }

        private void OnEnable()
        {
            // Cleans the serialized extension the same way the setter does, but without the
            // fallback to the default.
            saveExtension = Path.GetExtension(string.Join(string.Empty, ("." + saveExtension).Split(Path.GetInvalidFileNameChars())));
            if (OnError == null) OnError = new StringEvent();
            if (SavableAssets == null) SavableAssets = new List<ScriptableObject>();
            // Order follows SavableAssets, and LoadGame matches file entries to assets by index,
            // so the asset list must keep its order between saving and loading.
            WoofSavables = SavableAssets.Select(asset => asset as IWoofSavable).Where(asset => asset != null).ToArray();
            // Full paths of the files in the persistent data folder that end in the extension; the
            // list is filled only here.
            savefiles = Directory.GetFiles(Application.persistentDataPath, "*" + SaveExtension).ToList();
        }
        #endregion
        #region Interface
        public bool SaveExists(string saveName)
        {
            var path = BuildPath(saveName);
            // An empty path means BuildPath rejected the name and has already raised OnError.
            if (path == string.Empty) return false;
            return File.Exists(path);
        }

        public string BuildPath(string saveName)
        {
            if (string.IsNullOrEmpty(saveName))
            {
                OnError.Invoke(invalidSaveName);

                return string.Empty;
            }

            //The StringBuilder is not implicitly converted to a string. This means that we need the extra .ToString() call.
            var newsavepath = new StringBuilder();
            newsavepath.Append(Application.persistentDataPath);
            newsavepath.Append(pathSeparator);
            // Only the bare file name is kept, so "saves/slot1.txt" becomes the persistent data
            // path followed by "/slot1.WoofSav".
            newsavepath.Append(Path.GetFileNameWithoutExtension(saveName));
            newsavepath.Append(SaveExtension);

            return newsavepath.ToString();
        }

        public void NewGame(string saveName)
        {
            // Stores the current game first; before any save or load currentsavefile is null, so
            // this step only raises OnError.
            SaveGame(currentsavefile);
            SavableAssets
                .Where(asset => asset is IWoofSavable)
                .ForEachAlloc(asset => (asset as IWoofSavable).Reset());
            SaveGame(saveName);
        }

        public void SaveGame(string saveName)
        {
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            var formatter = new BinaryFormatter();
            // Each Save call gets a fresh stream and the shared formatter and must return a
            // MemoryStream, because Cast throws on anything else; each stream's bytes become one
            // entry.
            savedata = Enumerable.Range(0, WoofSavables.Length)
                .Select(index => WoofSavables[index].Save(new MemoryStream(), formatter))
                .Cast<MemoryStream>()
                .Select(stream => stream.ToArray())
                .ToArray();
            // File.Create replaces any existing save of the same name.
            FileStream file = File.Create(path);
            formatter.Serialize(file, savedata);
            file.Close();
            currentsavefile = saveName;
        }

        public void LoadGame(string saveName)
        {
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            if (!File.Exists(path))
            {
                OnError.Invoke(SaveMissing);

                return;
            }

            // The binder limits which types the file may name, and the same formatter is handed to
            // each asset's Load.
            var formatter = new BinaryFormatter { Binder = new SavedTypesBinder() };
            FileStream file = File.Open(path, FileMode.Open);
            savedata = (byte[][])formatter.Deserialize(file);
            file.Close();
            // Entry i is loaded into WoofSavables[i], matching the order used when saving.
            Enumerable.Range(0, savedata.Length).ForEachAlloc(i => WoofSavables[i].Load(new MemoryStream(savedata[i]), formatter));

            currentsavefile = saveName;
        }

        public void DeleteGame(string saveName)
        {
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            // A missing file is skipped silently, whereas LoadGame reports it.
            if (!File.Exists(path)) return;

            File.Delete(path);
        }

        public void NewGame(string saveName, out bool successful)
        {
            successful = false;
            SaveGame(currentsavefile);
            // The name is checked before the reset, so an invalid name leaves the assets' state
            // untouched and successful false.
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            SavableAssets
                .Where(asset => asset is IWoofSavable)
                .ForEachAlloc(asset => (asset as IWoofSavable).Reset());
            SaveGame(saveName, out successful);
        }

        public void SaveGame(string saveName, out bool successful)
        {
            // The flag stays false on an invalid name, and exceptions thrown while saving
            // propagate instead of setting it.
            successful = false;
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            savedata = new byte[WoofSavables.Length][];
            var formatter = new BinaryFormatter();
            savedata = Enumerable.Range(0, WoofSavables.Length)
                .Select(index => WoofSavables[index].Save(new MemoryStream(), formatter))
                .Cast<MemoryStream>()
                .Select(stream => stream.ToArray())
                .ToArray();
            FileStream file = File.Create(path);
            formatter.Serialize(file, savedata);
            file.Close();
            currentsavefile = saveName;

            successful = true;

        }

        public void LoadGame(string saveName, out bool successful)
        {
            // The flag stays false when the name is invalid or the file is missing.
            successful = false;
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            if (!File.Exists(path))
            {
                OnError.Invoke(SaveMissing);

                return;
            }

            var formatter = new BinaryFormatter { Binder = new SavedTypesBinder() };
            FileStream file = File.Open(path, FileMode.Open);
            savedata = (byte[][])formatter.Deserialize(file);
            file.Close();
            Enumerable.Range(0, savedata.Length).ForEachAlloc(i => WoofSavables[i].Load(new MemoryStream(savedata[i]), formatter));

            currentsavefile = saveName;

            successful = true;
        }

        public void DeleteGame(string saveName, out bool successful)
        {
            // The flag becomes true only when a file was found and deleted.
            successful = false;
            var path = BuildPath(saveName);
            if (path == string.Empty) return;

            if (!File.Exists(path)) return;

            File.Delete(path);

            successful = true;
        }
        #endregion
    }
}
