/*
 * Shows the boss's phrase for a foul: the failed rule's phrase from the rules asset, or the level's own
 * phrase when the rule has none. One phrase is on screen at a time; it goes when the popup closes.
 */
using System.Linq;
using XPool.GameData.StaticData.Rules;
using XPool.Table.ECS.Components;
using XPool.Table.Handler;
using XPool.UI.Popups;

namespace XPool.Table
{
    public class BossPhraseHandler : ISystemHandler
    {
        private readonly IBossPhrasePopup _popup;
        private readonly RuleAssetStaticData[] _rulesAsset;
        private readonly string _levelPhrase;
        private BossPhraseEvent? _shown;

        public BossPhraseHandler(IBossPhrasePopup popup, RuleAssetStaticData[] rulesAsset, string levelPhrase)
        {
            _popup = popup;
            _rulesAsset = rulesAsset ?? new RuleAssetStaticData[0];
            _levelPhrase = levelPhrase;
            _popup.CloseButtonClick += Close;
        }

        public bool IsPopupPresent(BossPhraseEvent phrase)
        {
            return _shown == phrase;
        }

        public void ShowPopup(BossPhraseEvent phrase)
        {
            var text = _rulesAsset.FirstOrDefault(r => r.Id == phrase.FailedRuleType)?.BossPhrase;
            text = string.IsNullOrEmpty(text) ? _levelPhrase : text;
            if (!string.IsNullOrEmpty(text))
            {
                _shown = phrase;
                _popup.Show(text);
            }
        }

        public void Close()
        {
            _shown = null;
            _popup.Close();
        }

        public void Dispose()
        {
            _popup.CloseButtonClick -= Close;
        }
    }
}
