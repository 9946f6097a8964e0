/*
 * Serializable FAQ entry that holds a title and its description text.
 */
using System;

namespace XPool.GameData.StaticData.FAQs
{
    [Serializable]
    public class FAQStaticData
    {
        public string Title;
        public string Description;
    }
}
