using UnityEngine;
using UnityEngine.Events;

namespace BI.Save
{
    /// <summary>
    /// Local save: the string is kept in PlayerPrefs under the key.
    /// </summary>
    public class PlayerPrefsService : ISaveService
    {
        private readonly string saveKey;

        public PlayerPrefsService(string saveKey)
        {
            this.saveKey = saveKey;
        }

        public void Save(string data)
        {
            PlayerPrefs.SetString(saveKey, data);
            PlayerPrefs.Save();
        }

        public void Load(UnityAction<string> callback)
        {
            callback(PlayerPrefs.HasKey(saveKey) ? PlayerPrefs.GetString(saveKey) : null);
        }
    }
}
