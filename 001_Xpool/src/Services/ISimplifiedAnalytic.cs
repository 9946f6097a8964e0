/*
 * Analytics events across the session and level lifecycle, from session start, player creation and
 * avatar choice to districts, harvests, out-of-moves use, tutorial, GDPR and game end.
 */
using GameCode.Table;

namespace XPool.Services
{
    public enum LevelRewardType
    {
        Complete, Combo, Attempts
    }

    public interface ISimplifiedAnalytic
    {
        void SessionStart();
        void GameStart(int movesAtStart);
        void PlayerCreated();
        void ChooseAvatar(string characterChoose, string characterLeft);
        void NewDistrict(string districtName, ushort id, string prevDistrictName);
        void CoinsHarvest(uint coinsCollected, uint amountOfDistricts);
        void OOMUsed(uint coinCost);
        void TutorialComplete();
        void GDPR(string privacyPolicyLink, string termOfuseLink, int gdprVersion);
        /// <summary>
        /// GameEnd takes the GameResult plus raw counts and their score parts, all as int.
        /// </summary>
        void GameEnd(GameResult gameResult, int coinsReward, int moveUsed, int movesAtStart, int movesLeft,
            int movesLeftScore, int comboCount, int comboCountScore, int districtBaseScore, int goalsComplete);
        void SessionEnd();
    }
}
