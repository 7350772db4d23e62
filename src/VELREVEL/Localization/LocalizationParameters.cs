/*
 * Asset holding a list of LocalizationData entries, which can be created from the editor's Create
 * asset menu.
 */
namespace VELREVEL.Localization {
    using System.Collections.Generic;
    using UnityEngine;
    [CreateAssetMenu(fileName = "LocalizationParameters", menuName = "TeldaLix/LocalizationParameters")]
    public class LocalizationParameters : ScriptableObject {
        public List<LocalizationData> localizations;
    }
}
