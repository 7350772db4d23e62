// Stand-in for the maker's cross-promotion server (BI.Backend). No network: the one entry is read
// from the local data asset Assets/Resources/CrossPromo.asset on first use, with a blank sprite.
using UnityEngine;

namespace BI.Backend
{
    public class CrossPromoData : ScriptableObject
    {
        public string bundleID;
        public Sprite sprite;
    }

    public static class CrossPromo<T> where T : CrossPromoData
    {
        private static T data;

        public static T currentData
        {
            get
            {
                if (data == null)
                {
                    data = Resources.Load<T>("CrossPromo");
                    if (data != null)
                        data.sprite = new Sprite { name = "blank" };
                }
                return data;
            }
        }
    }
}
