using UnityEngine.Events;

namespace BI.Save
{
    /// <summary>
    /// A place the player save is kept in, as one string.
    /// </summary>
    public interface ISaveService
    {
        void Save(string data);

        /// <summary>
        /// Hands the stored string to the callback, or null when there is none.
        /// </summary>
        void Load(UnityAction<string> callback);
    }
}
