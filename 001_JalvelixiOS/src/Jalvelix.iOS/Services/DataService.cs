using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Jalvelix.iOS.Services
{
    /// <summary>
    /// Items that the app keeps in a file of its data folder (Root/Dir/the item type's name.json), by their Id.
    /// </summary>
    public class DataService<T>
    {
        readonly string _Path;
        List<T> _Items;

        public DataService(string Root, string Dir)
        {
            // For example, Root "a", Dir "b/c" and T ReminderData give a/b/c/ReminderData.json.
            _Path = Path.Combine(Root, Dir, typeof(T).Name + ".json");
        }

        /// <summary>
        /// The file is read once, on first use; after that the list in memory wins. No file gives
        /// an empty list.
        /// </summary>
        List<T> Items => _Items ?? (_Items = File.Exists(_Path) ? JsonSerializer.Deserialize<List<T>>(File.ReadAllText(_Path)) : new List<T>());

        public Task RemoveSavedData(int Id)
        {
            // Matches a public property named Id by reflection. A type without one removes
            // nothing, and only an int Id equals the int given.
            Items.RemoveAll(item => Equals(typeof(T).GetProperty("Id")?.GetValue(item), Id));
            return Task.CompletedTask;
        }

        public Task AddSavedData(T dataItem)
        {
            // Changes memory only; SaveItemsAsync writes the file.
            Items.Add(dataItem);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes the items, the one given among them, to the file.
        /// </summary>
        public async Task SaveItemsAsync(T item)
        {
            if (!Items.Contains(item))
                Items.Add(item);

            // The folder may not exist yet, and writing into a missing folder would throw.
            Directory.CreateDirectory(Path.GetDirectoryName(_Path));
            await File.WriteAllTextAsync(_Path, JsonSerializer.Serialize(Items));
        }
    }
}
